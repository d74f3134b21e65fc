/*
 * Uses the same two-digit sprite display as the continuous-kill view, but reads the current hero's
 * KillCount instead. InitView binds the killCount10 and killCount1 sprites, and each Show works
 * out both digits again from PlayerMgr.
 */
using UnityEngine;

/// <summary>
/// 备份的击杀数量UIView
/// </summary>
public class BackupMaxKillView : UIBaseView
{
    UISprite killCount10;
    UISprite killCount1;


    public BackupMaxKillView()
	{
	}

	protected override void InitView()
    {
        base.InitView();
        killCount10 = _opLogicBase.GetGameObject("killCount10").GetComponent<UISprite>();
        killCount1 = _opLogicBase.GetGameObject("killCount1").GetComponent<UISprite>();
    }

	/// <summary>
	/// 第一个元素标示 连杀数量  第二个元素标示 连杀图片类型
	/// </summary>
	/// <param name="arg"></param>
    public override void Show(object arg = null)
    {
        base.Show(arg);
        // Show expects an int[] of at least two elements; a null arg throws here.
        int top = (arg as int[])[0];
        int bottom = (arg as int[])[1];

        int killCount = Singleton<PlayerMgr>.Instance.CurHero.DataModel.KillCount; //击杀数量  两位数

        int data10Level = killCount / 10; //10 位上的数据
        // Tens above 9 are capped, so a count of 40 shows 4 and 0, while 210 shows 9 and 0.
        string spStr10 = CommonValue.numSpName[data10Level <= 9 ? data10Level : 9]; //拿到10位上的图片sprite的名称

        int data1Leve = killCount % 10;//1位上的数据
        string spStr1 = CommonValue.numSpName[data1Leve];//拿到1位上的图片sprite的名称


        //更新UI

        if (data10Level == 0)
        {
            // Counts from 0 to 9 hide the tens sprite and show a single digit.
            killCount10.gameObject.SetActive(false);
        }
        else
        {
            killCount10.gameObject.SetActive(true);
        }
        // The name is set even while the sprite is hidden, so it is already current when the
        // sprite reappears.
        killCount10.spriteName = spStr10;
        killCount1.spriteName = spStr1;

    }
	public override void Hide(object arg = null)
	{
		base.Hide(arg);
		
	}

    protected override void AddEvent()
    {
    }
    protected override void RemoveEvent()
    {
    }
}
