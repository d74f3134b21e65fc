/*
 * Shows the results at the end of a team match. ShowUI takes a list of TeamBattleReport objects
 * and groups them by GroupId. It then orders players and teams by score, gives each team a rank,
 * calls UpdateStar on every report, saves the local player's results and fills the rank grid. The
 * panel stays hidden while an achievement or level tips panel is shown. It becomes visible only
 * when an "OnPanelHide" event names the level tips panel. The share button takes a screenshot
 * after a 100 ms timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TeamEndPanel : Mediator
{
    public GameObject backBtn;
    public GameObject showBtn;
    public UIGrid rankGrid;
    public UIGridItemList<TeamEndRankItem> endItemList;
    public UIScrollView scrollView;
    private EasyToggle toggle;
    private TeamBattleReport myReport;
    private uint saveDelayTimeID = 0;
    /// <summary>
    /// This is nonzero only while a share capture is pending; DoOnShowBtnClick deletes the timer
    /// and sets it back to 0.
    /// </summary>
    private uint showDelayTimeID = 0;
    private string fileName_small = "EndPanel_small.png";
    private string fileName_big = "EndPanel_big.png";

    public static Dictionary<int, int> teamRankDic = new Dictionary<int, int>();
    protected override void OnShow()
    {
        base.OnShow();
    }
    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName, arg);
        //缓存帧更新，否则不会刷新滚动层
        scrollView.ResetPosition();
        //进入面板到展示结算面板需要较长等待时间时，将界面隐藏。等待第二个面板关闭后再展示
        gameObject.SetActive(false);

        // If the achievement panel is shown instead of the level tips panel, this panel stays
        // hidden until a later hide event names the level tips panel.
        Singleton<EventManager>.Instance.AddEventListener("OnPanelHide", onHidePanelHandler);

        List<TeamBattleReport> infos = (List<TeamBattleReport>)arg;

        // SortData has to run before the lookup below, because it sets each report's Rank and
        // NewStar, and SetLocalData and the toggle read them.
        List<TeamBattleReport> reportList = SortData(infos);

        // The reports in infos are the same objects SortData ranked, so the local player's entry
        // already holds its new values.
        foreach (var item in infos)
        {
            if (LocalDataMgr.IsHero(item.PlayerId))
            {
                myReport = item;
                SetLocalData(myReport);
                break;
            }
        }

        if (myReport.HasHonor())
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.AchievementPanel, myReport);
        }
        else
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LevelTipsPanel, myReport);
        }

        // The toggle picks the win texture for team rank 1, the lost texture for rank 3, and the
        // draw texture for any other rank.
        if (myReport.Rank == 1)
        {
            toggle.selectedIndex = 0;
        }
        else if (myReport.Rank == 3)
        {
            toggle.selectedIndex = 1;
        }
        else
        {
            toggle.selectedIndex = 2;
        }
        endItemList.SetDataList(reportList);
        scrollView.ResetPosition();
    }

    private void SetLocalData(TeamBattleReport report)
    {
        if (LocalDataMgr.IsHero(report.PlayerId))
        {
            LocalDataMgr.IsUpgrade = report.IsUpgrade;
            // Star and the analytics user level are written only when the star total has changed.
            if (LocalDataMgr.Star != report.NewStar)
            {
                LocalDataMgr.Star = report.NewStar;
                Umeng.GA.SetUserLevel(report.NewStar);
            }
            // Each history record only rises; a lower value from this match is ignored.
            if (LocalDataMgr.HistoryMaxKill < report.KillCount)
            {
                LocalDataMgr.HistoryMaxKill = report.KillCount;
            }
            if (LocalDataMgr.HistoryContinuousKill < report.ContinuousKill)
            {
                LocalDataMgr.HistoryContinuousKill = report.ContinuousKill;
            }
            if (LocalDataMgr.HistoryMaxPoint < report.Score)
            {
                LocalDataMgr.HistoryMaxPoint = report.Score;
            }
            // Updates the cached user info so any later view of this player shows the new star
            // count.
            UserInfoVo.GetData(report.PlayerId.ToString()).star = report.NewStar;
        }
    }

    private void onHidePanelHandler(object data, EventArgs args)
    {
        if (data == (object)GamePanelResName.LevelTipsPanel)
        {
            Singleton<EventManager>.Instance.RemoveEventListener("OnPanelHide", onHidePanelHandler);
            gameObject.SetActive(true);
        }
    }

    private List<TeamBattleReport> SortData(List<TeamBattleReport> infos)
    {
        Dictionary<int, List<TeamBattleReport>> dic = new Dictionary<int, List<TeamBattleReport>>();
        //按战队分组
        foreach (var item in infos)
        {
            if (dic.ContainsKey(item.accountInfo.GroupId))
            {
                dic[item.accountInfo.GroupId].Add(item);
            }
            else
            {
                List<TeamBattleReport> list = new List<TeamBattleReport>();
                list.Add(item);
                dic.Add(item.accountInfo.GroupId, list);
            }
        }

        //战队列表
        List<List<TeamBattleReport>> teamList = new List<List<TeamBattleReport>>();
        //一个战队队员排序
        foreach (var item in dic)
        {
            item.Value.Sort(Sort);
            teamList.Add(item.Value);
        }

        //队伍排序
        teamList.Sort(SortList);

        //重新排序并赋值
        List<TeamBattleReport> resultList = new List<TeamBattleReport>();
        // rankIndex holds the rank of the last team that started a new total score. Teams tied on
        // total share that rank, and the next team with a different total jumps to its position.
        // Example: totals 30, 30, 20 give ranks 1, 1, 3.
        int rankIndex = 0;
        for (int i = 0; i < teamList.Count; i++)
        {
            if (i == 0)
            {
                resultList.AddRange(teamList[i]);
                rankIndex = i + 1;
                SetRank(teamList[i], rankIndex);
                continue;
            }
            if (GetTotalScore(teamList[i]) == GetTotalScore(teamList[i - 1]))
            {
                SetRank(teamList[i], rankIndex);
                resultList.AddRange(teamList[i]);
            }
            else
            {
                rankIndex = i + 1;
                SetRank(teamList[i], i + 1);
                resultList.AddRange(teamList[i]);
            }
        }
        return resultList;
    }

    /// <summary>
    /// Rank is set before UpdateStar because UpdateStar reads Rank to pick the star change.
    /// </summary>
    private void SetRank(List<TeamBattleReport> list, int rank)
    {
        foreach (var item in list)
        {
            item.Rank = rank;
            item.UpdateStar();
        }
    }
    /// <summary>
    /// Orders players by Score, highest first.
    /// </summary>
    int Sort(TeamBattleReport a, TeamBattleReport b)
    {
        if (a.Score <= b.Score)
        {
            return 1;
        }
        return -1;
    }
    /// <summary>
    /// Orders teams by the total from GetTotalScore, highest first.
    /// </summary>
    int SortList(List<TeamBattleReport> a, List<TeamBattleReport> b)
    {
        if (GetTotalScore(a) <= GetTotalScore(b))
        {
            return 1;
        }
        return -1;
    }

    int GetTotalScore(List<TeamBattleReport> list)
    {
        int score = 0;
        foreach (var item in list)
        {
            score += item.Score;
        }
        return score;
    }
    protected override void OnHide()
    {
        base.OnHide();
    }

    public override void Init()
    {
        this.toggle = new EasyToggle();
        this.toggle.Add(GetChild("BG/winTexture"));
        this.toggle.Add(GetChild("BG/lostTexture"));
        this.toggle.Add(GetChild("BG/dogfallTexture"));
        rankGrid = GetChild("BG/bg/Scroll View/randGrid").GetComponent<UIGrid>();
        scrollView = GetChild("BG/bg/Scroll View").GetComponent<UIScrollView>();
        endItemList = new UIGridItemList<TeamEndRankItem>(rankGrid.gameObject);

        backBtn = GetChild("backBtn");
        showBtn = GetChild("showBtn");
        UIEventListener.Get(backBtn).onClick = OnBack;
        UIEventListener.Get(showBtn).onClick = OnShowToFriend;

        base.Init();
    }

    /// <summary>
    /// Closes the panel, switches to the login stage and reports the user as online over HTTP.
    /// </summary>
    private void OnBack(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(m_strUIName);
        //改变状态
        Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);
        NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.Online);
    }
    private void OnScrollEnd(GameObject go)
    {
    }

    private void OnShow(GameObject go)
    {
        SetButtons(false);

        showDelayTimeID = TimerHeap.AddTimer(100, 0, DoOnShowBtnClick);
    }

    /// <summary>
    /// Runs once from the 100 ms timer. It deletes the timer, captures the screen to
    /// EndPanel_big.png, shares that file only if the capture succeeded, and then shows both
    /// buttons.
    /// </summary>
    void DoOnShowBtnClick()
    {
        TimerHeap.DelTimer(showDelayTimeID);
        showDelayTimeID = 0;

        if (PhotoUtil.CaptureAndSaveScreenshot(fileName_big))
        {
            ImplUtil.ShareContent(fileName_big);
        }
        SetButtons(true); 
    }

    private void SetButtons(bool visible)
    {
        backBtn.SetActive(visible);
        showBtn.SetActive(visible);
    }

    /// <summary>
    /// Starts a 100 ms one-shot timer before the capture.
    /// </summary>
    private void OnShowToFriend(GameObject go)
    {
        showDelayTimeID = TimerHeap.AddTimer(100, 0, DoOnShowBtnClick);
    }
}
