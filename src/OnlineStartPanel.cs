/*
 * Entry popup for the advanced online mode. The close and block buttons dismiss it, and the start
 * button opens the matchmaking panel if the player's level is high enough. Passing true as the
 * show data runs the start check at once.
 */
using UnityEngine;

public class OnlineStartPanel : Mediator
{
	private GameObject closeBtn;
    private GameObject blockBtn;
	private GameObject startBtn;
    private UILabel contentLb;

    public OnlineStartPanel()
	{
	}

	public override void Init()
	{
        showMode = UIShowMode.destroy;

		this.closeBtn = this.GetChild("frame/closeBtn");
        this.blockBtn = this.GetChild("Block");
		this.startBtn = this.GetChild("frame/startBtn");
        this.contentLb = this.GetChild("frame/contentLb").GetComponent<UILabel>();
	}

	protected override void OnDispose()
	{
		base.OnDispose ();

        this.closeBtn = null;
        this.blockBtn = null;
        this.startBtn = null;
        this.contentLb = null;
	}

	protected override void OnShow()
	{
		base.OnShow();

        // Any other data, null or false included, waits for a click.
        if(m_data is bool && (bool)m_data)
        {
            OnStartBtnClick(null);
        }

        UIEventListener.Get(this.closeBtn, true).onClick = OnCloseBtnClick;
        UIEventListener.Get(this.blockBtn, true).onClick = OnCloseBtnClick;
        UIEventListener.Get(this.startBtn, true).onClick = OnStartBtnClick;
	}

	protected override void OnHide()
	{
		base.OnHide ();

		UIEventListener.Get(this.closeBtn, true).onClick = null;
        UIEventListener.Get(this.blockBtn, true).onClick = null;
		UIEventListener.Get(this.startBtn, true).onClick = null;
	}

    void OnStartBtnClick(GameObject go)
    {
        // Example: LimitLevel 5 with a star count that maps to level id 3 shows the name of level
        // 5, or "黄金1段" when that level is not configured; a level id of 5 or higher proceeds.
        int lv = GameClientConfig.Get<int>("LimitLevel");
        var userLv = LevelConfig.GetDataByStar(LocalDataMgr.Star);

        if (lv > userLv.Id)
        {
            var levelTip = LevelConfig.Get(lv);
            Singleton<PopMessageItemMgr>.Instance.ShowMsg(string.Format("达到{0}开启进阶模式", levelTip != null ? levelTip.Name : "黄金1段"), PopType.Common);
        }
        else
        {
            this.OnCloseBtnClick(null);
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OnlineGamePanel, null);
        }

        // Logged on every press, whether or not the level check passed.
        Umeng.Analytics.Event("advancemode_01");
    }
}
