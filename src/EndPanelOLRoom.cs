/*
 * Shows per-round and final results for room mode. OnShow takes this round's reports, ranks them
 * by score gained in the round and fills the grid. Before the last round it counts down ten
 * seconds and advances RoundNum; on the last round it waits for a tap. The tap swaps in the
 * cumulative reports from reportListS, ranks them the same way, marks them final and clears
 * RoomModeData. Back and share stay hidden until that final view, and back also shows any pending
 * award popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EndPanelOLRoom : Mediator
{
    private GameObject saveBtn;
    private GameObject backBtn;
    private GameObject againBtn;
    private GameObject showBtn;
    private EasyToggle toggle;
    private UIGridItemList<EndRankRoomListItem> itemList;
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

    
    private UILabel titleLb;
    private UILabel tipLb;


    private UILabel killTabLb;
    private UILabel deathTabLb;
    private UILabel enterScoreTabLb;
    private UILabel curScoreTabLb;
    private GameObject rewardTab;

    /// <summary>
    /// Timer id and seconds left for the countdown between rounds; CountDown deletes the timer
    /// after 0 is shown.
    /// </summary>
    private uint countDownTimerId;
    private int timeCount;

    /// <summary>
    /// Tap targets, enabled only after the last round; clicking either one shows the final
    /// settlement.
    /// </summary>
    private GameObject tap1;
    private GameObject tap2;

    /// <summary>
    /// Final cumulative reports, set elsewhere. ShowGameEndRes takes this when the screen is
    /// tapped and clears it, so a later room cannot show these totals.
    /// </summary>
    public static List<BattleReport> reportListS;


    public override void Init()
    {
        base.Init();
        saveBtn = GetChild("saveBtn");
        backBtn = GetChild("backBtn");
        againBtn = GetChild("againBtn");
        showBtn = GetChild("showBtn");

        GameObject rankGOrank = GetChild("BG/rank");
        rankGOrank.SetActive(false);
        killCount10 = GetChild("BG/rank/killCount10").GetComponent<UISprite>();
        killCount1 = GetChild("BG/rank/killCount1").GetComponent<UISprite>();
        killCount1_ = GetChild("BG/rank/killCount1_").GetComponent<UISprite>();

        resultLbl = GetChild("BG/resultLbl").GetComponent<UILabel>();
        this.itemList = new UIGridItemList<EndRankRoomListItem>(GetChild("BG/bg/Scroll View/randGrid"));

        titleLb = GetChild("title").GetComponent<UILabel>();
        tipLb = GetChild("tip").GetComponent<UILabel>();

        GameObject grid = GetChild("BG/bg/titleBG/Grid");
        // Column headers whose text InitData and ClickScreen switch between round and total
        // wording.
        killTabLb = GetChild(grid, "cName3P").GetComponent<UILabel>();
        deathTabLb = GetChild(grid, "cName4").GetComponent<UILabel>();
        enterScoreTabLb = GetChild(grid, "cName5").GetComponent<UILabel>();
        curScoreTabLb = GetChild(grid, "cName8").GetComponent<UILabel>();
        rewardTab = GetChild(grid, "cName7");

        tap1 = GetChild("BG/bg/Scroll View/tap1");
        tap2 = GetChild("tap2");
    }

    #region 显示数据

    private void InitData()
    {
        // The loop does not stop early, so the last matching report is the one kept.
        foreach (var item in brList)
        {
            if (LocalDataMgr.IsHero(item.PlayerId))
            {
                myReport = item;
            }
        }

        // Back and share are hidden and the tip is shown; SetButtons keeps them hidden while the
        // tip is active.
        backBtn.SetActive(false);
        showBtn.SetActive(false);
        tipLb.gameObject.SetActive(true);

        // Rank is the position after sorting, so rank 1 has the largest gain. isFinal false marks
        // these entries as round results.
        brList.Sort(SortReport);

        for (int i = 0; i < brList.Count; i++)
        {
            brList[i].Rank = i + 1;
            brList[i].isFinal = false;
        }

        this.itemList.SetDataList(brList);

        
        titleLb.text = string.Format("第{0}/{1}局", RoomModeData.Instance.RoundNum, RoomModeData.Instance.roundCount);
       
        killTabLb.text = "击杀";
        deathTabLb.text = "死亡";
        enterScoreTabLb.text = "带入积分";
        curScoreTabLb.text = "当前积分";

        rewardTab.SetActive(false);

        // Example: RoundNum 2 of 3 titles the panel 2/3, starts the ten-second countdown and then
        // moves RoundNum to 3. At 3 of 3 the tap path is taken and RoundNum stays.
        if (RoomModeData.Instance.RoundNum < RoomModeData.Instance.roundCount)
        {
            tipLb.text = "(10)秒后开始下一局";
            timeCount = 10;
            countDownTimerId = TimerHeap.AddTimer(1000, 1000, CountDown);
        }
        else
        {
            tipLb.text = "点击屏幕返回";

            tap1.SetActive(true);
            tap2.SetActive(true);
            UIEventListener.Get(tap1).onClick = ClickScreen;
            UIEventListener.Get(tap2).onClick = ClickScreen;
        }

        if (RoomModeData.Instance.RoundNum < RoomModeData.Instance.roundCount)
        {
            RoomModeData.Instance.RoundNum++;
        }
    }

    /// <summary>
    /// Orders by score gained, highest first, with ties broken by higher PlayerId first. Gains of
    /// 30 and 10 return 10 - 30 = -20, so a comes first. Equal gains with ids 5 and 8 return 1, so
    /// b comes first.
    /// </summary>
    private int SortReport(BattleReport a, BattleReport b)
    {
        int scoreA = a.Score - a.enterScore;
        int scoreB = b.Score - b.enterScore;

        if (scoreA == scoreB)
        {
            if (a.PlayerId == b.PlayerId)
            {
                return 0;
            }
            else if (b.PlayerId > a.PlayerId)
            {
                return 1;
            }
            return -1;
        }

        return scoreB - scoreA;
    }

    private void ClickScreen(GameObject go)
    {
        // The handlers are removed and the tap targets hidden, so the final view is built only
        // once. Hiding the tip lets SetButtons show back and share again.
        UIEventListener.Get(tap1).onClick = null;
        UIEventListener.Get(tap2).onClick = null;

        tap1.SetActive(false);
        tap2.SetActive(false);
        tipLb.gameObject.SetActive(false);
        backBtn.SetActive(true);
        showBtn.SetActive(true);

        titleLb.text = "最终结算";

        killTabLb.text = "总击杀";
        deathTabLb.text = "总死亡";

        ShowGameEndRes();
    }

    /// <summary>
    /// Expects reportListS to hold the cumulative reports; it is taken and set to null so it is
    /// used only once. Sorting reuses SortReport, ranks are reassigned and isFinal is set, then the
    /// room data is cleared.
    /// </summary>
    public void ShowGameEndRes()
    {
        brList = reportListS;
        reportListS = null;
        foreach (var item in brList)
        {
            if (LocalDataMgr.IsHero(item.PlayerId))
            {
                myReport = item;
            }
        }

        brList.Sort(SortReport);

        for (int i = 0; i < brList.Count; i++)
        {
            brList[i].Rank = i + 1;
            brList[i].isFinal = true;
        }

        this.itemList.SetDataList(brList);
        
        RoomModeData.Instance.Clear();
    }


    /// <summary>
    /// Each tick lowers the count and shows it, so the tip reads 9 down to 0. The tick that reaches
    /// -1 deletes the timer instead.
    /// </summary>
    void CountDown()
    {
        timeCount--;
        if (timeCount >= 0)
        {
            tipLb.text = string.Format("({0})秒后开始下一局", timeCount);
        }
        else
        {
            
            TimerHeap.DelTimer(countDownTimerId);
            countDownTimerId = 0;
        }
    }
    #endregion

    #region 事件处理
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
        brList = this.m_data as List<BattleReport>;
        InitData();
        AddEvent();

        // Clears the NPC manager's warnings when the result panel appears.
        Singleton<NpcMgrOL>.Instance.ClearWarnings();
    }
    protected override void OnHide()
    {
        RemoveEvent();
        base.OnHide();
    }

    private void onHidePanelHandler(object data, EventArgs args)
    {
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

        // Hides back and share, then captures the screenshot from a short timer.
        SetButtons(false);

        this.saveDelayTimeID = TimerHeap.AddTimer(100, 0, DoOnSaveBtnClick);
    }

    private void DoOnSaveBtnClick()
    {
        // Deleting the timer and zeroing its id keeps the capture to one run per click.
        // SetButtons(true) shows back and share only if the tip is gone.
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

        // Closes this panel, goes to the Login stage and sets the status to Online before checking
        // for awards.
        Singleton<UIManager>.Instance.CloseUI(m_strUIName);

        Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);

        NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.Online);

        //弹银豆领取界面
        if (RoomModeData.Instance.getAwardSweetCount > 0)
        {
            // A positive award count opens the award popup with the count, type 2 and the player's
            // name. The count is then zeroed so the popup appears only once.
            SinginAwardVo vo = new SinginAwardVo();
            vo.number = RoomModeData.Instance.getAwardSweetCount;
            vo.type = 2;
            vo.tipText = LocalDataMgr.PlayerName;
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignGotAwardPopPanel, vo);
            RoomModeData.Instance.getAwardSweetCount = 0;
        }
    }

    /// <summary>
    /// 再开一局
    /// </summary>
    /// <param name="go"></param>
    private void OnAgainBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("record_03");

        // Same flow as the single-match panel: Login stage and advanced in-game status, then
        // either the level message when the limit level id exceeds the current one, or closing
        // this panel and opening the online game panel.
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

        // Sharing needs a saved screenshot; the buttons return either way.
        if (PhotoUtil.CaptureAndSaveScreenshot(fileName_big))
        {
            ImplUtil.ShareContent(fileName_big);
        }
        SetButtons(true);
    }

    private void SetButtons(bool visible)
    {
        // Back and share stay hidden while the tip is up, until the final settlement is shown.
        visible = visible && !tipLb.gameObject.activeSelf;
        backBtn.SetActive(visible);
        showBtn.SetActive(visible);
    }
    #endregion
}
