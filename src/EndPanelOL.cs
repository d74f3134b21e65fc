/*
 * Shows the end-of-match result panel for online mode from a list of BattleReports passed as panel
 * data. OnShow reads the list, finds the local hero's report and opens an achievement or level tip
 * panel for it. This panel stays hidden until the level tip panel reports that it has hidden. The
 * hero's star change picks the result banner, its rank is drawn as digit sprites and all reports
 * fill the ranking grid. The buttons save or share a screenshot after a short delay, return to the
 * login stage, or start another game if the player's level allows it.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

public class EndPanelOL : Mediator
{
    private GameObject saveBtn;
    private GameObject backBtn;
    private GameObject againBtn;
    private GameObject showBtn;
    private EasyToggle toggle;
    private UIGridItemList<EndRankListItem> itemList;
    private uint saveDelayTimeID;
    private uint showDelayTimeID;
    private UISprite killCount10;
    private UISprite killCount1;
    private UISprite killCount1_;
    private UILabel resultLbl;
    private string fileName_small = "EndPanel_small.png";
    private string fileName_big = "EndPanel_big.png";
    private List<BattleReport> brList;
    private BattleReport myReport;
    public override void Init()
    {
        base.Init();
        saveBtn = GetChild("saveBtn");
        backBtn = GetChild("backBtn");
        againBtn = GetChild("againBtn");
        showBtn = GetChild("showBtn");

        // Child order fixes the banner indices that InitData chooses: 0 when stars rose, 1 when
        // they fell, 2 when they are unchanged.
        this.toggle = new EasyToggle();
        this.toggle.Add(GetChild("BG/winTexture"));
        this.toggle.Add(GetChild("BG/lostTexture"));
        this.toggle.Add(GetChild("BG/dogfallTexture"));

        GameObject rankGOrank = GetChild("BG/rank");
        rankGOrank.SetActive(false);
        killCount10 = GetChild("BG/rank/killCount10").GetComponent<UISprite>();
        killCount1 = GetChild("BG/rank/killCount1").GetComponent<UISprite>();
        killCount1_ = GetChild("BG/rank/killCount1_").GetComponent<UISprite>();

        resultLbl = GetChild("BG/resultLbl").GetComponent<UILabel>();
        this.itemList = new UIGridItemList<EndRankListItem>(GetChild("BG/bg/Scroll View/randGrid"));
    }

    #region 显示数据

    private void InitData()
    {
        // Hidden here and shown again by onHidePanelHandler once the level tip panel reports that
        // it has hidden.
        gameObject.SetActive(false);
        foreach (var item in brList)
        {
            // Only the first report that belongs to the local hero is used.
            if (LocalDataMgr.IsHero(item.PlayerId))
            {
                myReport = item;
                break;
            }
        }

        Singleton<EventManager>.Instance.AddEventListener("OnPanelHide", onHidePanelHandler);
        if (myReport.HasHonor())
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.AchievementPanel, myReport);
        }
        else
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LevelTipsPanel, myReport);
        }
        if (myReport.NewStar > myReport.OldStar)
            this.toggle.selectedIndex = 0;
        else if (myReport.NewStar < myReport.OldStar)
            this.toggle.selectedIndex = 1;
        else
            this.toggle.selectedIndex = 2;

        int rank = myReport.Rank;
        // The tens digit is capped at 9. For example, rank 27 uses sprites 2 and 7, and rank 123
        // uses 9 and 3.
        string rankTenSpName = CommonValue.numSpNameF[rank / 10 <= 9 ? rank / 10 : 9];
        string rankOneSpName = CommonValue.numSpNameF[rank % 10];

        // Single-digit ranks use the lone killCount1_ sprite, and two-digit ranks use the tens and
        // ones pair.
        if (rank < 10)
        {
            this.killCount10.gameObject.SetActive(false);
            this.killCount1.gameObject.SetActive(false);
            this.killCount1_.gameObject.SetActive(true);
        }
        else
        {
            this.killCount10.gameObject.SetActive(true);
            this.killCount1.gameObject.SetActive(true);
            this.killCount1_.gameObject.SetActive(false);
        }
        killCount10.spriteName = rankTenSpName;
        killCount1.spriteName = rankOneSpName;
        killCount1_.spriteName = rankOneSpName;
        this.itemList.SetDataList(brList);

        // Sets the user's status on the server to Online.
        NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.Online);
    }
    #endregion

    #region 事件处理
    /// <summary>
    /// AddEvent and RemoveEvent are paired in OnShow and OnHide, so the button handlers exist only
    /// while the panel is shown.
    /// </summary>
    private void AddEvent()
    {
        UIEventListener.Get(saveBtn).onClick = OnSaveBtnClick;
        UIEventListener.Get(backBtn).onClick = OnBackBtnClick;
        UIEventListener.Get(againBtn).onClick = OnAgainBtnClick;
        UIEventListener.Get(showBtn).onClick = OnShowBtnClick;
    }

    private void RemoveEvent()
    {
        UIEventListener.Get(saveBtn).onClick = null;
        UIEventListener.Get(backBtn).onClick = null;
        UIEventListener.Get(againBtn).onClick = null;
        UIEventListener.Get(showBtn).onClick = null;
    }

    protected override void OnShow()
    {
        base.OnShow();
        // m_data must be a List of BattleReport, because InitData reads it directly.
        brList = this.m_data as List<BattleReport>;
        InitData();
        AddEvent();
    }
    protected override void OnHide()
    {
        RemoveEvent();
        base.OnHide();
    }

    private void onHidePanelHandler(object data, EventArgs args)
    {
        // Compares references, so it matches only when the event data is the same string instance
        // as the panel name.
        if (data == (object)GamePanelResName.LevelTipsPanel)
        {
            Singleton<EventManager>.Instance.RemoveEventListener("OnPanelHide", onHidePanelHandler);
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 保存战报图片
    /// </summary>
    /// <param name="go"></param>
    private void OnSaveBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("record_01");

        // The buttons are hidden first and the capture runs from a short timer, so the hide has
        // taken effect before the screenshot is taken.
        SetButtons(false);

        this.saveDelayTimeID = TimerHeap.AddTimer(100, 0, DoOnSaveBtnClick);
    }

    private void DoOnSaveBtnClick()
    {
        // The timer is deleted and its id reset, so the capture runs once per click.
        TimerHeap.DelTimer(saveDelayTimeID);
        this.saveDelayTimeID = 0;

        if (PhotoUtil.CaptureAndSaveScreenshot(fileName_big))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("保存成功!", PopType.Common);
        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("保存失败!", PopType.Common);
        }
        SetButtons(true);
    }
    /// <summary>
    /// 返回联机主界面
    /// </summary>
    /// <param name="go"></param>
    private void OnBackBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("record_02");

        Singleton<UIManager>.Instance.CloseUI(m_strUIName);

        Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);


    }

    /// <summary>
    /// 再开一局
    /// </summary>
    /// <param name="go"></param>
    private void OnAgainBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("record_03");

        // The stage changes to Login and the status to advanced in-game before the level check. If
        // the limit level id is above the level for the player's stars (for example, limit 5 and
        // current 3), only a message naming the required level is shown. A fixed name is used if
        // that level has no config.
        Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);
        NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.InGame_Advance);
        int limit = GameClientConfig.Get<int>("LimitLevel");
        LevelConfig currLvl = LevelConfig.GetDataByStar(LocalDataMgr.Star);
        if (limit > currLvl.Id)
        {
            LevelConfig config = LevelConfig.Get(limit);
            Singleton<PopMessageItemMgr>.Instance.ShowMsg(string.Format("达到{0}开启进阶模式", config != null ? config.Name : "黄金1段"), PopType.Common);
        }
        else
        {
            // Otherwise this panel closes and the online game panel opens.
            OnCloseBtnClick(null);
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OnlineGamePanel, null);
        }
    }

    /// <summary>
    /// 分享战报图片
    /// </summary>
    /// <param name="go"></param>
    private void OnShowBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("record_04");

        SetButtons(false);

        this.showDelayTimeID = TimerHeap.AddTimer(100, 0, DoOnShowBtnClick);
    }

    private void DoOnShowBtnClick()
    {
        TimerHeap.DelTimer(showDelayTimeID);
        this.showDelayTimeID = 0;

        // Sharing happens only when the screenshot was saved.
        if (PhotoUtil.CaptureAndSaveScreenshot(fileName_big))
        {
            ImplUtil.ShareContent(fileName_big);
        }
        SetButtons(true);
    }

    private void SetButtons(bool visible)
    {
        backBtn.SetActive(visible);
        againBtn.SetActive(visible);
        showBtn.SetActive(visible);
    }
    #endregion
}
