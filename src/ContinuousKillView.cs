/*
 * Shows the continuous-kill tag together with the current hero's maximum continuous kill count as
 * two digit sprites. Show turns the tag and the count container on, then sets the digit sprites
 * from PlayerMgr. Hide turns both off again after the base hide, so the two calls bracket the
 * display.
 */
using UnityEngine;

public class ContinuousKillView : UIBaseView
{
    GameObject continuousKillTag;
    GameObject continuousKillCount;
    UISprite continuousKillCount10;
    UISprite continuousKillCount1;


    public ContinuousKillView()
	{
	}

	protected override void InitView()
    {
        base.InitView();
        continuousKillTag = _opLogicBase.GetGameObject("continuousKillTag");
        continuousKillCount = _opLogicBase.GetGameObject("continuousKillCount");
        continuousKillCount10 = _opLogicBase.GetGameObject("continuousKillCount10").GetComponent<UISprite>();
        continuousKillCount1 = _opLogicBase.GetGameObject("continuousKillCount1").GetComponent<UISprite>();
    }

	/// <summary>
	/// 第一个元素标示 连杀数量  第二个元素标示 连杀图片类型
	/// </summary>
	/// <param name="arg"></param>
    public override void Show(object arg = null)
    {
        base.Show(arg);

        // arg must be an int[] with at least two elements, or this indexing throws.
        int top = (arg as int[])[0];
        int bottom = (arg as int[])[1];


        continuousKillTag.SetActive(true);
        // continuousKillCount is already a GameObject, so .gameObject returns the same object.
        continuousKillCount.gameObject.SetActive(true);
        int killCount = Singleton<PlayerMgr>.Instance.CurHero.DataModel.MaxContinuousKillCount; //连杀数量  两位数

        int data10Level = killCount / 10; //10 位上的数据
        // For example, 35 gives tens 3 and ones 5; tens above 9 are capped, so 150 shows 9 and 0.
        string spStr10 = CommonValue.numSpName[data10Level <= 9 ? data10Level : 9]; //拿到10位上的图片sprite的名称

        int data1Leve = killCount % 10;//1位上的数据
        string spStr1 = CommonValue.numSpName[data1Leve];//拿到1位上的图片sprite的名称


        //更新UI

        if (data10Level == 0)
        {
            // Single-digit counts hide the tens sprite and show only the ones digit.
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
		continuousKillTag.SetActive(false);
        continuousKillCount.gameObject.SetActive(false);

    }

    protected override void AddEvent()
    {
    }
    protected override void RemoveEvent()
    {
    }
}
