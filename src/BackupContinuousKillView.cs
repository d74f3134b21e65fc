/*
 * Shows the current hero's maximum continuous kill count as two digit sprites, one for tens and
 * one for ones. InitView binds both UISprite widgets by object name. Each Show reads the count
 * again from PlayerMgr's current hero and picks a sprite name for each digit. Hide and the event
 * hooks add nothing beyond the base view.
 */
using UnityEngine;

/// <summary>
/// 备份连杀UI显示(客户端无备份数据记录,所以这里取当前数据)
/// </summary>
public class BackupContinuousKillView : UIBaseView
{
    UISprite continuousKillCount10;
    UISprite continuousKillCount1;

    public BackupContinuousKillView() { }

    protected override void InitView()
    {
        base.InitView();
        continuousKillCount10 = _opLogicBase.GetGameObject("backupContinuousKillCount10").GetComponent<UISprite>();
        continuousKillCount1 = _opLogicBase.GetGameObject("backupContinuousKillCount1").GetComponent<UISprite>();
    }

    /// <summary>
    /// 第一个元素标示 连杀数量  第二个元素标示 连杀图片类型
    /// </summary>
    /// <param name="arg"></param>
    public override void Show(object arg = null)
    {
        base.Show(arg);

        // arg must be an int[] with at least two elements; a null arg or any other type makes this
        // indexing throw.
        int top = (arg as int[])[0];
        int bottom = (arg as int[])[1];
        int killCount = Singleton<PlayerMgr>.Instance.CurHero.DataModel.MaxContinuousKillCount; //连杀数量  两位数

        int data10Level = killCount / 10; //10 位上的数据
        // The tens digit is capped at 9, so a count of 123 gives tens 12, shown as 9, with ones 3.
        string spStr10 = CommonValue.numSpName[data10Level <= 9 ? data10Level : 9]; //拿到10位上的图片sprite的名称

        int data1Leve = killCount % 10;//1位上的数据
        string spStr1 = CommonValue.numSpName[data1Leve];//拿到1位上的图片sprite的名称


        //更新UI

        if (data10Level == 0)
        {
            // Counts from 0 to 9 hide the tens sprite, so 7 shows as a single digit.
            continuousKillCount10.gameObject.SetActive(false);
        }
        else
        {
            continuousKillCount10.gameObject.SetActive(true);
        }
        continuousKillCount10.spriteName = spStr10;
        continuousKillCount1.spriteName = spStr1;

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
