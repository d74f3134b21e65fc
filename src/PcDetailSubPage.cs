/*
 * Shows one player's game statistics for the uid passed as page data, split into base, advanced
 * and team data fetched over HTTP, with a skill radar, bar grids, a row list and a
 * share-by-screenshot button. Showing the page requests base data. The first successful base reply
 * is cached and starts the advanced and team requests, whose first replies are cached and combined
 * into the summary in teamDataList. Each of the three data buttons then redraws the rows and skill
 * scores from its cached reply, or requests it if nothing is cached. Hiding the page drops all
 * three cached replies, so the next show starts the chain again.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PcDetailSubPage : UIBaseItem
{
    private UILabel scoreLb;

    private UILabel tipLb;

    private GameObject helpBtn;

    private UIGridItemList<UIBaseItem> yellowList;

    private UIGridItemList<UIBaseItem> blueList;

    private UIGridItemList<UIBaseItem> redList;

    private UIGridItemList<UIBaseItem> greenList;

    private UIGridItemList<PcDetailTeamListItem> teamDataList;

    private UIGridItemList<PcDetailDataListItem> dataItemList;

    private List<UIButton> btnList;

    /// <summary>
    /// Id of the pending share-capture timer; 0 means none is pending, which OnShareBtnClick checks
    /// before scheduling another.
    /// </summary>
    private uint timerId;

    private GameObject shareBtn;

    private GameObject logoIcon;

    /// <summary>
    /// Player uid read from the page data in onShow and sent with every base, advanced and team
    /// request.
    /// </summary>
    private string currUid;

    private SkillScoreGraph ssg1;

    private SkillScoreGraph ssg2;

    private SkillScoreGraph ssg3;

    private SkillScoreGraph ssg4;

    private SkillScoreGraph ssg5;

    private GameObject texture2;

    /// <summary>
    /// First successful base reply of a show; while it is null, advanced and team replies are
    /// dropped, and storing it is what triggers their requests.
    /// </summary>
    private JsonData baseJson;

    /// <summary>
    /// First successful advanced reply; once it is set, later calls to OnAdvanceDataResult draw the
    /// advanced rows instead of the summary.
    /// </summary>
    private JsonData AdvanceJson;

    /// <summary>
    /// Team reply; it can be parked here while AdvanceJson is still null and is then replayed by
    /// OnAdvanceDataResult.
    /// </summary>
    private JsonData teamJson;

    private UIScrollView scrollView;

    public PcDetailSubPage(GameObject go) : base(go)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        this.scoreLb = base.GetChild("Sprite/scoreLb").GetComponent<UILabel>();
        this.helpBtn = base.GetChild("Sprite/helpBtn");
        // Grid children map to colours as (1) blue, (2) red, (3) green and (4) yellow;
        // OnTechniqueResult feeds yellow attack, blue score, green live and red pop.
        this.blueList = new UIGridItemList<UIBaseItem>(base.GetChild("Texture/grid (1)"));
        this.redList = new UIGridItemList<UIBaseItem>(base.GetChild("Texture/grid (2)"));
        this.greenList = new UIGridItemList<UIBaseItem>(base.GetChild("Texture/grid (3)"));
        this.yellowList = new UIGridItemList<UIBaseItem>(base.GetChild("Texture/grid (4)"));
        this.teamDataList = new UIGridItemList<PcDetailTeamListItem>(base.GetChild("teamDataList"));
        this.dataItemList = new UIGridItemList<PcDetailDataListItem>(base.GetChild("Scroll View/dataList"));
        this.btnList = new List<UIButton>();
        // Index order matters: ShowBtns and the click handlers treat 0 as base, 1 as advanced and
        // 2 as team data.
        this.btnList.Add(base.GetChild("dataBtnList/button (1)").GetComponent<UIButton>());
        this.btnList.Add(base.GetChild("dataBtnList/button (2)").GetComponent<UIButton>());
        this.btnList.Add(base.GetChild("dataBtnList/button (3)").GetComponent<UIButton>());
        this.shareBtn = base.GetChild("shareBtn");
        this.logoIcon = base.GetChild("logo");
        this.texture2 = base.GetChild("Texture2");
        this.tipLb = base.GetChild("Texture2/Label").GetComponent<UILabel>();
        // Each of the five graphs draws one segment between two adjacent axes of the ring set up
        // in OnTechniqueResult.
        this.ssg1 = base.GetChild("Texture2/netIcon").GetComponent<SkillScoreGraph>();
        this.ssg2 = base.GetChild("Texture2/netIcon (1)").GetComponent<SkillScoreGraph>();
        this.ssg3 = base.GetChild("Texture2/netIcon (2)").GetComponent<SkillScoreGraph>();
        this.ssg4 = base.GetChild("Texture2/netIcon (3)").GetComponent<SkillScoreGraph>();
        this.ssg5 = base.GetChild("Texture2/netIcon (4)").GetComponent<SkillScoreGraph>();
        this.scrollView = base.GetChild("Scroll View").GetComponent<UIScrollView>();
    }

    /// <summary>
    /// Drops references to widgets and cached replies after the base disposal runs.
    /// </summary>
    protected override void OnDispose()
    {
        base.OnDispose();
        this.scoreLb = null;
        this.helpBtn = null;
        this.blueList = null;
        this.redList = null;
        this.greenList = null;
        this.yellowList = null;
        this.teamDataList = null;
        this.dataItemList = null;
        this.btnList = null;
        this.tipLb = null;
        this.shareBtn = null;
        this.logoIcon = null;
        this.baseJson = null;
        this.AdvanceJson = null;
    }

    /// <summary>
    /// Showing binds the handlers and then starts loading; hiding unbinds them and clears the
    /// cached replies, so each show begins from an empty cache.
    /// </summary>
    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        if (value)
        {
            this.addEvents();
            this.onShow();
        }
        else
        {
            this.removeEvents();
            this.onHide();
        }
    }

    protected void addEvents()
    {
        // onClick is assigned rather than added, so repeated shows replace the handler instead of
        // stacking it.
        UIEventListener.Get(this.helpBtn, true).onClick = new UIEventListener.VoidDelegate(this.OnHelpBtnClick);
        UIEventListener.Get(this.shareBtn, true).onClick = new UIEventListener.VoidDelegate(this.OnShareBtnClick);
        // Added on every show and removed in removeEvents on every hide, so the two methods must
        // stay in step to avoid duplicate callbacks.
        EventDelegate.Add(this.btnList[0].onClick, new EventDelegate.Callback(this.OnDataBtnClick1));
        EventDelegate.Add(this.btnList[1].onClick, new EventDelegate.Callback(this.OnDataBtnClick2));
        EventDelegate.Add(this.btnList[2].onClick, new EventDelegate.Callback(this.OnDataBtnClick3));
    }

    protected void removeEvents()
    {
        UIEventListener.Get(this.helpBtn, true).onClick = null;
        UIEventListener.Get(this.shareBtn, true).onClick = null;
        EventDelegate.Remove(this.btnList[0].onClick, new EventDelegate.Callback(this.OnDataBtnClick1));
        EventDelegate.Remove(this.btnList[1].onClick, new EventDelegate.Callback(this.OnDataBtnClick2));
        EventDelegate.Remove(this.btnList[2].onClick, new EventDelegate.Callback(this.OnDataBtnClick3));
    }

    protected void onShow()
    {
        // The row list stays hidden until a successful base reply shows it.
        this.dataItemList.SetActive(false);
        this.shareBtn.SetActive(CommonValue.sh == 0);
        this.logoIcon.SetActive(false);
        // With no page data nothing is requested, and the tip label below is still shown.
        if (this.data != null)
        {
            // The OperatingPanel opened here is closed by OnBaseDataResult when the reply comes
            // back.
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
            // Page data is either a ViewParamVo wrapping the uid or the uid string itself; any
            // other type makes the cast throw.
            if (this.data is ViewParamVo)
            {
                ViewParamVo viewParamVo = (ViewParamVo)this.data;
                this.currUid = (string)viewParamVo.data;
            }
            else
            {
                this.currUid = (string)this.data;
            }
            NetworkUpdater.Instance.HttpReqGetGameBaseData(new HttpCallBack(this.OnBaseDataResult), this.currUid);
        }
        // The tip stays visible until ShowZeroTip sees a match count above zero.
        this.tipLb.gameObject.SetActive(true);
    }

    protected void onHide()
    {
        // Clearing all three caches makes the next base reply take the first-reply path again and
        // re-request advanced and team data.
        this.baseJson = null;
        this.AdvanceJson = null;
        this.teamJson = null;
    }

    /// <summary>
    /// Shows item i only when i &lt;= value, so the grid works as a bar: a value of 3 shows items 0
    /// to 3, and a value of 0 still shows item 0. Values are raw axis scores up to 1200, so any
    /// value at or above the item count shows every item.
    /// </summary>
    protected void SetChatList(UIGridItemList<UIBaseItem> itemList, float value)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            UIBaseItem item = itemList.GetItemAt(i);
            item.SetActive((float)i <= value);
        }
    }

    /// <summary>
    /// Each axis score is divided by 1200 to get a 0..1 fill. The graphs chain the axes in a ring
    /// (attack, score, pop, team, live, back to attack), each taking its start and end axis; e.g.
    /// attack 300 and score 600 give ssg1 fills of 0.25 and 0.5. The team axis has no bar grid.
    /// </summary>
    protected void OnTechniqueResult(int total, int attack, int score, int live, int pop, int team)
    {
        this.scoreLb.text = total.ToString();
        this.ssg1.SetFillAmount((float)attack / 1200f, (float)score / 1200f);
        this.ssg2.SetFillAmount((float)score / 1200f, (float)pop / 1200f);
        this.ssg3.SetFillAmount((float)pop / 1200f, (float)team / 1200f);
        this.ssg4.SetFillAmount((float)team / 1200f, (float)live / 1200f);
        this.ssg5.SetFillAmount((float)live / 1200f, (float)attack / 1200f);
        this.SetChatList(this.yellowList, (float)attack);
        this.SetChatList(this.blueList, (float)score);
        this.SetChatList(this.greenList, (float)live);
        this.SetChatList(this.redList, (float)pop);
    }

    /// <summary>
    /// Pushes four values in fixed order (matches, win rate, MVP count, today-best count) as row
    /// data for teamDataList; its items decide how each value is shown.
    /// </summary>
    protected void OnTeamResult(string totalCount, string winPercent, string mvp, string todayBest)
    {
        List<object> list = new List<object>();
        list.Add(totalCount);
        list.Add(winPercent);
        list.Add(mvp);
        list.Add(todayBest);
        this.teamDataList.SetDataList(list);
    }

    /// <summary>
    /// With zero matches, or a negative count, the radar graphs are hidden and the tip label is
    /// shown instead.
    /// </summary>
    private void ShowZeroTip(int playSum)
    {
        bool hasPlayed = playSum > 0;
        this.tipLb.gameObject.SetActive(!hasPlayed);
        this.ssg1.gameObject.SetActive(hasPlayed);
        this.ssg2.gameObject.SetActive(hasPlayed);
        this.ssg3.gameObject.SetActive(hasPlayed);
        this.ssg4.gameObject.SetActive(hasPlayed);
        this.ssg5.gameObject.SetActive(hasPlayed);
    }

    protected void OnBaseDataResult(JsonData json)
    {
        // The loading panel is closed before the result is checked, so a failed reply also removes
        // it; any result other than 1 changes nothing else.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            // The list is shown only if the page is still active, since the reply can arrive after
            // the page was hidden.
            if (!this.dataItemList.isActived && base.isActived)
            {
                this.dataItemList.SetActive(true);
            }
            string playSumText = json["play_sum"].ToString();
            List<object> list = new List<object>();
            list.Add(new PcBaseVo("最高段位：", json["star_max"].ToString(), 2));
            list.Add(new PcBaseVo("金豆：", json["bean"].ToString(), 1));
            list.Add(new PcBaseVo("泡泡糖：", json["sweet"].ToString(), 1));
            list.Add(new PcBaseVo("场次：", playSumText, 0));
            int winSum = int.Parse(json["win_sum"].ToString());
            int playSum = int.Parse(playSumText);
            // Win rate is truncated to a whole percent and capped at 100, and zero matches give
            // 0%; e.g. 7 wins in 9 matches gives 77%.
            int winRate = 0;
            if (playSum != 0)
            {
                winRate = (int)((float)winSum / (float)playSum * 100f);
                if (winRate > 100)
                {
                    winRate = 100;
                }
            }
            string winRateText = winRate + "%";
            list.Add(new PcBaseVo("胜率：", winRateText, 0));
            this.ShowZeroTip(playSum);
            list.Add(new PcBaseVo("最高积分：", json["round_score_max"].ToString(), 0));
            list.Add(new PcBaseVo("最高连杀：", json["round_multi_kill_max"].ToString(), 0));
            list.Add(new PcBaseVo("最大击杀：", json["round_kill_max"].ToString(), 0));
            list.Add(new PcBaseVo("MVP：", json["mvp_sum"].ToString(), 0));
            list.Add(new PcBaseVo("超神：", json["super_god_sum"].ToString() + "次", 0));
            list.Add(new PcBaseVo("今日最佳：", json["today_best_sum"].ToString(), 0));
            // kill_sum is both shown and parsed; a value that is not an integer throws here.
            int killSum = int.Parse(json["kill_sum"].ToString());
            list.Add(new PcBaseVo("累计击杀：", json["kill_sum"].ToString(), 0));
            int dieSum = int.Parse(json["die_sum"].ToString());
            list.Add(new PcBaseVo("累计死亡：", dieSum.ToString(), 0));
            this.dataItemList.SetDataList(list);
            int helpSum = int.Parse(json["help_sum"].ToString());
            int propSum = int.Parse(json["prop_sum"].ToString());
            int scoreSum = int.Parse(json["score_sum"].ToString());
            // The base view feeds the score sum and the prop sum into the radar axes.
            this.CalSkillScore(playSum, killSum, dieSum, scoreSum, propSum);
            // Only the first base reply of a show is cached: it selects the base button and starts
            // the advanced and team requests, whose handlers need baseJson set. Replaying the
            // cache from OnDataBtnClick1 skips this block.
            if (this.baseJson == null)
            {
                this.baseJson = json;
                this.ShowBtns(0);
                NetworkUpdater.Instance.HttpReqGetGameAdvancedData(new HttpCallBack(this.OnAdvanceDataResult), this.currUid);
                NetworkUpdater.Instance.HttpReqGetGameTeamData(new HttpCallBack(this.OnTeamDataResult), this.currUid);
            }
            // Scrolls the row list back to its start after the rows change.
            this.scrollView.ResetPosition();
        }
    }

    /// <summary>
    /// Turns totals into four axis scores in 0..1200 and their sum. The weight is 0.5 below
    /// 200 matches and 1.0 at 200, because cappedCount / 200 is integer division: 150 matches
    /// gives 0.5, 200 or more gives 1.0.
    /// </summary>
    private void CalSkillScore(int totalCount, int kill_sum, int die_sum, int score_sum, int prop_sum)
    {
        // Only the weight uses the capped count; the per-match averages below divide by the real
        // count.
        int cappedCount = totalCount;
        if (cappedCount > 200)
        {
            cappedCount = 200;
        }
        float weight = 0.5f + (float)(cappedCount / 200) * 0.5f;
        int attack = 0;
        // Each axis is 0 when there are no matches, which also keeps the divisions below from
        // dividing by zero.
        if (totalCount > 0)
        {
            float killsPerMatch = (float)kill_sum / (float)totalCount;
            // 20 kills per match maps to the 1200 cap; e.g. 5 kills per match gives 300, then 150
            // at weight 0.5.
            float attackValue = killsPerMatch / 20f * 1200f;
            if (attackValue > 1200f)
            {
                attackValue = 1200f;
            }
            if (attackValue < 0f)
            {
                attackValue = 0f;
            }
            // Clamping to 0..1200 happens before weighting, so with fewer than 200 matches an axis
            // tops out at 600.
            attackValue *= weight;
            attack = (int)attackValue;
        }
        int live = 0;
        if (totalCount > 0)
        {
            float liveKillsPerMatch = (float)kill_sum / (float)totalCount;
            float deathsPerMatch = (float)die_sum / (float)totalCount;
            // Deaths count 1.5 times against kills, scaled by 100; e.g. 4 kills and 2 deaths per
            // match give (4 − 3) × 100 = 100, and a larger death share clamps to 0.
            float liveValue = (liveKillsPerMatch - deathsPerMatch * 1.5f) * 100f;
            if (liveValue > 1200f)
            {
                liveValue = 1200f;
            }
            if (liveValue < 0f)
            {
                liveValue = 0f;
            }
            liveValue *= weight;
            live = (int)liveValue;
        }
        int score = 0;
        if (totalCount > 0)
        {
            float scorePerMatch = (float)score_sum / (float)totalCount;
            // 4000 points per match maps to 1200; e.g. 2000 per match gives 600, or 300 at weight
            // 0.5.
            float scoreValue = scorePerMatch / 4000f * 1200f;
            if (scoreValue > 1200f)
            {
                scoreValue = 1200f;
            }
            if (scoreValue < 0f)
            {
                scoreValue = 0f;
            }
            scoreValue *= weight;
            score = (int)scoreValue;
        }
        int pop = 0;
        if (totalCount > 0)
        {
            float propsPerMatch = (float)prop_sum / (float)totalCount;
            // 100 props per match maps to 1200; e.g. 10 per match gives 120.
            float popValue = propsPerMatch / 100f * 1200f;
            if (popValue > 1200f)
            {
                popValue = 1200f;
            }
            if (popValue < 0f)
            {
                popValue = 0f;
            }
            popValue *= weight;
            pop = (int)popValue;
        }
        // The team axis is always 0 here, so total is the sum of the other four and at most 4800.
        int team = 0;
        int total = attack + live + score + pop + team;
        this.OnTechniqueResult(total, attack, score, live, pop, team);
    }

    protected void OnAdvanceDataResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            // The first advanced reply is dropped without caching if baseJson is null; otherwise
            // it is cached and fills the summary with base plus advanced totals. It does not draw
            // the advanced rows; those come from later calls with the cached reply.
            if (this.AdvanceJson == null)
            {
                if (this.baseJson == null)
                {
                    return;
                }
                this.AdvanceJson = json;
                int basePlaySum = int.Parse(this.baseJson["play_sum"].ToString());
                int advancePlaySum = int.Parse(this.AdvanceJson["play_sum"].ToString());
                float playSum = (float)(basePlaySum + advancePlaySum);
                int baseWinSum = int.Parse(this.baseJson["win_sum"].ToString());
                int advanceWinSum = int.Parse(this.AdvanceJson["win_sum"].ToString());
                int winRate = 0;
                if (playSum > 0f)
                {
                    // 100 times the integer win sum is divided by the float match count, so the
                    // result is truncated but not capped; e.g. 30 + 10 wins over 60 + 20 matches
                    // gives 4000 / 80 = 50%.
                    winRate = (int)(100 * (baseWinSum + advanceWinSum) / playSum);
                }
                int baseMvpSum = int.Parse(this.baseJson["mvp_sum"].ToString());
                int advanceMvpSum = int.Parse(this.AdvanceJson["mvp_sum"].ToString());
                int baseTodayBestSum = int.Parse(this.baseJson["today_best_sum"].ToString());
                int advanceTodayBestSum = int.Parse(this.AdvanceJson["today_best_sum"].ToString());
                // playSum is a float, but whole counts print without decimals, e.g. "80".
                this.OnTeamResult(playSum.ToString(), winRate + "%", (baseMvpSum + advanceMvpSum).ToString(), (baseTodayBestSum + advanceTodayBestSum).ToString());
                // If the team reply arrived first, it was parked in teamJson; clearing the field
                // before the replay makes OnTeamDataResult take its first-reply path and redo the
                // summary with all three sums.
                if (this.teamJson != null)
                {
                    JsonData pendingTeamJson = this.teamJson;
                    this.teamJson = null;
                    this.OnTeamDataResult(pendingTeamJson);
                }
            }
            else
            {
                // Later calls, from OnDataBtnClick2 replaying the cache, draw the advanced rows
                // and radar the same way the base view does, without the first three base rows.
                if (!this.dataItemList.isActived)
                {
                    this.dataItemList.SetActive(true);
                }
                string playSumText = json["play_sum"].ToString();
                List<object> list = new List<object>();
                list.Add(new PcBaseVo("场次：", playSumText, 0));
                int winSum = int.Parse(json["win_sum"].ToString());
                int playSum = int.Parse(playSumText);
                int winRate = 0;
                if (playSum != 0)
                {
                    winRate = (int)((float)winSum / (float)playSum * 100f);
                    if (winRate > 100)
                    {
                        winRate = 100;
                    }
                }
                string winRateText = winRate + "%";
                list.Add(new PcBaseVo("胜率：", winRateText, 0));
                this.ShowZeroTip(playSum);
                list.Add(new PcBaseVo("最高积分：", json["round_score_max"].ToString(), 0));
                list.Add(new PcBaseVo("最高连杀：", json["round_multi_kill_max"].ToString(), 0));
                list.Add(new PcBaseVo("最大击杀：", json["round_kill_max"].ToString(), 0));
                list.Add(new PcBaseVo("MVP：", json["mvp_sum"].ToString(), 0));
                list.Add(new PcBaseVo("超神：", json["super_god_sum"].ToString() + "次", 0));
                list.Add(new PcBaseVo("今日最佳：", json["today_best_sum"].ToString(), 0));
                int killSum = int.Parse(json["kill_sum"].ToString());
                list.Add(new PcBaseVo("累计击杀：", killSum.ToString(), 0));
                int dieSum = int.Parse(json["die_sum"].ToString());
                list.Add(new PcBaseVo("累计死亡：", dieSum.ToString(), 0));
                this.dataItemList.SetDataList(list);
                int helpSum = int.Parse(json["help_sum"].ToString());
                int propSum = int.Parse(json["prop_sum"].ToString());
                int scoreSum = int.Parse(json["score_sum"].ToString());
                this.CalSkillScore(playSum, killSum, dieSum, scoreSum, propSum);
                this.scrollView.ResetPosition();
            }
        }
    }

    protected void OnTeamDataResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            // The first team reply sums all three modes and reads AdvanceJson; until the advanced
            // reply arrives the json is only stored, and the advanced reply replays it here. The
            // MVP and today-best counts add all three modes too.
            if (this.teamJson == null)
            {
                // A team reply that comes before any base reply is dropped without caching.
                if (this.baseJson == null)
                {
                    return;
                }
                this.teamJson = json;
                if (this.AdvanceJson == null)
                {
                    return;
                }
                int basePlaySum = int.Parse(this.baseJson["play_sum"].ToString());
                int teamPlaySum = int.Parse(this.teamJson["play_sum"].ToString());
                int advancePlaySum = int.Parse(this.AdvanceJson["play_sum"].ToString());
                float playSum = (float)(basePlaySum + teamPlaySum + advancePlaySum);
                int baseWinSum = int.Parse(this.baseJson["win_sum"].ToString());
                int teamWinSum = int.Parse(this.teamJson["win_sum"].ToString());
                int advanceWinSum = int.Parse(this.AdvanceJson["win_sum"].ToString());
                int winRate = 0;
                if (playSum > 0f)
                {
                    // Same truncating arithmetic as the advanced summary, now over three match
                    // counts.
                    winRate = (int)(100 * (baseWinSum + teamWinSum + advanceWinSum) / playSum);
                }
                int baseMvpSum = int.Parse(this.baseJson["mvp_sum"].ToString());
                int teamMvpSum = int.Parse(this.teamJson["mvp_sum"].ToString());
                int baseTodayBestSum = int.Parse(this.baseJson["today_best_sum"].ToString());
                int teamTodayBestSum = int.Parse(this.teamJson["today_best_sum"].ToString());
                int advanceMvpSum = int.Parse(this.AdvanceJson["mvp_sum"].ToString());
                int advanceTodayBestSum = int.Parse(this.AdvanceJson["today_best_sum"].ToString());
                this.OnTeamResult(playSum.ToString(), winRate + "%", (baseMvpSum + teamMvpSum + advanceMvpSum).ToString(), (baseTodayBestSum + teamTodayBestSum + advanceTodayBestSum).ToString());
            }
            else
            {
                // Later calls draw the team rows. The radar gets score_max in the score-sum slot
                // and 0 props, so the score axis is score_max per match and the pop axis is always
                // 0.
                if (!this.dataItemList.isActived)
                {
                    this.dataItemList.SetActive(true);
                }
                string playSumText = json["play_sum"].ToString();
                List<object> list = new List<object>();
                list.Add(new PcBaseVo("场次：", playSumText, 0));
                int winSum = int.Parse(json["win_sum"].ToString());
                int playSum = int.Parse(playSumText);
                int winRate = 0;
                if (playSum != 0)
                {
                    winRate = (int)((float)winSum / (float)playSum * 100f);
                    if (winRate > 100)
                    {
                        winRate = 100;
                    }
                }
                string winRateText = winRate + "%";
                list.Add(new PcBaseVo("胜率：", winRateText, 0));
                this.ShowZeroTip(playSum);
                list.Add(new PcBaseVo("队伍最高得分：", json["team_score_max"].ToString(), 0));
                list.Add(new PcBaseVo("个人最高得分：", json["score_max"].ToString(), 0));
                list.Add(new PcBaseVo("MVP：", json["mvp_sum"].ToString(), 0));
                list.Add(new PcBaseVo("超神：", json["super_god_sum"].ToString(), 0));
                list.Add(new PcBaseVo("最高击杀：", json["kill_max"].ToString() + "次", 0));
                list.Add(new PcBaseVo("最高连杀：", json["multi_kill_max"].ToString(), 0));
                list.Add(new PcBaseVo("最高救人：", json["help_max"].ToString(), 0));
                list.Add(new PcBaseVo("累计击杀：", json["kill_sum"].ToString(), 0));
                list.Add(new PcBaseVo("累计死亡：", json["die_sum"].ToString(), 0));
                list.Add(new PcBaseVo("累计救人：", json["help_sum"].ToString(), 0));
                this.dataItemList.SetDataList(list);
                int killSum = int.Parse(json["kill_sum"].ToString());
                int dieSum = int.Parse(json["die_sum"].ToString());
                int helpSum = int.Parse(json["help_sum"].ToString());
                int scoreMax = int.Parse(json["score_max"].ToString());
                this.CalSkillScore(playSum, killSum, dieSum, scoreMax, 0);
                this.scrollView.ResetPosition();
            }
        }
    }

    private void OnHelpBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.TechniqueScoreHelpPopPanel, null);
    }

    /// <summary>
    /// Disables the button at index and enables the others; an index outside 0..2 enables all
    /// three.
    /// </summary>
    private void ShowBtns(int index)
    {
        for (int i = 0; i < this.btnList.Count; i++)
        {
            this.btnList[i].isEnabled = (i != index);
        }
    }

    /// <summary>
    /// Selects the base button and redraws from the cached base reply, or requests it if nothing is
    /// cached; that reply then also starts the advanced and team requests.
    /// </summary>
    private void OnDataBtnClick1()
    {
        this.ShowBtns(0);
        Umeng.Analytics.Event("personalcenter_03_04");
        if (this.baseJson == null)
        {
            NetworkUpdater.Instance.HttpReqGetGameBaseData(new HttpCallBack(this.OnBaseDataResult), this.currUid);
        }
        else
        {
            this.OnBaseDataResult(this.baseJson);
        }
    }

    /// <summary>
    /// Selects the team button. A cached team reply is redrawn through OnTeamDataResult's
    /// later-call path; otherwise a request is sent, and its reply takes the first-reply path.
    /// </summary>
    private void OnDataBtnClick3()
    {
        this.ShowBtns(2);
        Umeng.Analytics.Event("personalcenter_03_05");
        if (this.teamJson == null)
        {
            NetworkUpdater.Instance.HttpReqGetGameTeamData(new HttpCallBack(this.OnTeamDataResult), this.currUid);
        }
        else
        {
            this.OnTeamDataResult(this.teamJson);
        }
    }

    /// <summary>
    /// Selects the advanced button. A cached reply is redrawn as advanced rows; otherwise the
    /// request's reply takes the first-reply path in OnAdvanceDataResult.
    /// </summary>
    private void OnDataBtnClick2()
    {
        this.ShowBtns(1);
        Umeng.Analytics.Event("personalcenter_03_05");
        if (this.AdvanceJson == null)
        {
            NetworkUpdater.Instance.HttpReqGetGameAdvancedData(new HttpCallBack(this.OnAdvanceDataResult), this.currUid);
        }
        else
        {
            this.OnAdvanceDataResult(this.AdvanceJson);
        }
    }

    /// <summary>
    /// Cancels any pending capture and swaps the share button for the logo, so the capture shows
    /// the logo. DoOnShowBtnClick is then scheduled on a timer with a first argument of 100, not
    /// run at once.
    /// </summary>
    private void OnShareBtnClick(GameObject go)
    {
        if (this.timerId > 0u)
        {
            TimerHeap.DelTimer(this.timerId);
        }
        this.shareBtn.SetActive(false);
        this.logoIcon.SetActive(true);
        this.timerId = TimerHeap.AddTimer(100u, 0, new Action(this.DoOnShowBtnClick));
    }

    /// <summary>
    /// Clears timerId so a later share click has nothing to cancel, shares the file only if the
    /// capture reports success, and restores the share button and logo either way.
    /// </summary>
    private void DoOnShowBtnClick()
    {
        TimerHeap.DelTimer(this.timerId);
        this.timerId = 0u;
        string fileName = "PcDetailSubPage.png";
        if (PhotoUtil.CaptureAndSaveScreenshot(fileName))
        {
            ImplUtil.ShareContent(fileName);
        }
        this.shareBtn.SetActive(true);
        this.logoIcon.SetActive(false);
    }
}
