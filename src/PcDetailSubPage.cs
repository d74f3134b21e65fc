using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Profile page showing one player's stats for three modes: button 1 shows the base record, 2 the
/// advanced record, 3 the team record. Each set is fetched once and reused.
/// </summary>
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

    private uint timerId;

    private GameObject shareBtn;

    private GameObject logoIcon;

    private string currUid;

    private SkillScoreGraph ssg1;

    private SkillScoreGraph ssg2;

    private SkillScoreGraph ssg3;

    private SkillScoreGraph ssg4;

    private SkillScoreGraph ssg5;

    private GameObject texture2;

    private JsonData baseJson;

    private JsonData AdvanceJson;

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
        this.blueList = new UIGridItemList<UIBaseItem>(base.GetChild("Texture/grid (1)"));
        this.redList = new UIGridItemList<UIBaseItem>(base.GetChild("Texture/grid (2)"));
        this.greenList = new UIGridItemList<UIBaseItem>(base.GetChild("Texture/grid (3)"));
        this.yellowList = new UIGridItemList<UIBaseItem>(base.GetChild("Texture/grid (4)"));
        this.teamDataList = new UIGridItemList<PcDetailTeamListItem>(base.GetChild("teamDataList"));
        this.dataItemList = new UIGridItemList<PcDetailDataListItem>(base.GetChild("Scroll View/dataList"));
        this.btnList = new List<UIButton>();
        this.btnList.Add(base.GetChild("dataBtnList/button (1)").GetComponent<UIButton>());
        this.btnList.Add(base.GetChild("dataBtnList/button (2)").GetComponent<UIButton>());
        this.btnList.Add(base.GetChild("dataBtnList/button (3)").GetComponent<UIButton>());
        this.shareBtn = base.GetChild("shareBtn");
        this.logoIcon = base.GetChild("logo");
        this.texture2 = base.GetChild("Texture2");
        this.tipLb = base.GetChild("Texture2/Label").GetComponent<UILabel>();
        this.ssg1 = base.GetChild("Texture2/netIcon").GetComponent<SkillScoreGraph>();
        this.ssg2 = base.GetChild("Texture2/netIcon (1)").GetComponent<SkillScoreGraph>();
        this.ssg3 = base.GetChild("Texture2/netIcon (2)").GetComponent<SkillScoreGraph>();
        this.ssg4 = base.GetChild("Texture2/netIcon (3)").GetComponent<SkillScoreGraph>();
        this.ssg5 = base.GetChild("Texture2/netIcon (4)").GetComponent<SkillScoreGraph>();
        this.scrollView = base.GetChild("Scroll View").GetComponent<UIScrollView>();
    }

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
        UIEventListener.Get(this.helpBtn, true).onClick = new UIEventListener.VoidDelegate(this.OnHelpBtnClick);
        UIEventListener.Get(this.shareBtn, true).onClick = new UIEventListener.VoidDelegate(this.OnShareBtnClick);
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
        this.dataItemList.SetActive(false);
        this.shareBtn.SetActive(CommonValue.sh == 0);
        this.logoIcon.SetActive(false);
        if (this.data != null)
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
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
        this.tipLb.gameObject.SetActive(true);
    }

    protected void onHide()
    {
        this.baseJson = null;
        this.AdvanceJson = null;
        this.teamJson = null;
    }

    protected void SetChatList(UIGridItemList<UIBaseItem> itemList, float value)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            UIBaseItem itemAt = itemList.GetItemAt(i);
            itemAt.SetActive((float)i <= value);
        }
    }

    protected void OnTechniqueResult(int total, int attack, int score, int live, int pop, int team)
    {
        this.scoreLb.text = total.ToString();
        // Each radar slice is drawn between two adjacent axes, so the five calls chain attack,
        // score, pop, team, live and back to attack. 1200 is the cap CalSkillScore clamps every
        // axis to, giving fill amounts of 0 to 1.
        this.ssg1.SetFillAmount((float)attack / 1200f, (float)score / 1200f);
        this.ssg2.SetFillAmount((float)score / 1200f, (float)pop / 1200f);
        this.ssg3.SetFillAmount((float)pop / 1200f, (float)team / 1200f);
        this.ssg4.SetFillAmount((float)team / 1200f, (float)live / 1200f);
        this.ssg5.SetFillAmount((float)live / 1200f, (float)attack / 1200f);
        // The bar grids are lit up to the raw score, not a scaled one: with attack 3 items 0 to 3
        // show, so any value at or above the item count lights the whole grid.
        this.SetChatList(this.yellowList, (float)attack);
        this.SetChatList(this.blueList, (float)score);
        this.SetChatList(this.greenList, (float)live);
        this.SetChatList(this.redList, (float)pop);
    }

    protected void OnTeamResult(string totalCount, string winPercent, string mvp, string todayBest)
    {
        List<object> list = new List<object>();
        list.Add(totalCount);
        list.Add(winPercent);
        list.Add(mvp);
        list.Add(todayBest);
        this.teamDataList.SetDataList(list);
    }

    private void ShowZeroTip(int playSum)
    {
        // With no matches played the radar is hidden and the tip label shown instead.
        bool flag = playSum > 0;
        this.tipLb.gameObject.SetActive(!flag);
        this.ssg1.gameObject.SetActive(flag);
        this.ssg2.gameObject.SetActive(flag);
        this.ssg3.gameObject.SetActive(flag);
        this.ssg4.gameObject.SetActive(flag);
        this.ssg5.gameObject.SetActive(flag);
    }

    protected void OnBaseDataResult(JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        int num = int.Parse(json["result"].ToString());
        if (num == 1)
        {
            // The list stays hidden until data arrives; the isActived check keeps a reply that
            // lands after the page closed from reopening it.
            if (!this.dataItemList.isActived && base.isActived)
            {
                this.dataItemList.SetActive(true);
            }
            string text = json["play_sum"].ToString();
            List<object> list = new List<object>();
            list.Add(new PcBaseVo("最高段位：", json["star_max"].ToString(), 2));
            list.Add(new PcBaseVo("金豆：", json["bean"].ToString(), 1));
            list.Add(new PcBaseVo("泡泡糖：", json["sweet"].ToString(), 1));
            list.Add(new PcBaseVo("场次：", text, 0));
            int num2 = int.Parse(json["win_sum"].ToString());
            int num3 = int.Parse(text);
            int num4 = 0;
            if (num3 != 0)
            {
                // Win rate is a truncated percent, e.g. 7 wins of 9 matches gives 77. It is
                // clamped to 100 in case the server reports more wins than matches.
                num4 = (int)((float)num2 / (float)num3 * 100f);
                if (num4 > 100)
                {
                    num4 = 100;
                }
            }
            string text2 = num4 + "%";
            list.Add(new PcBaseVo("胜率：", text2, 0));
            this.ShowZeroTip(num3);
            list.Add(new PcBaseVo("最高积分：", json["round_score_max"].ToString(), 0));
            list.Add(new PcBaseVo("最高连杀：", json["round_multi_kill_max"].ToString(), 0));
            list.Add(new PcBaseVo("最大击杀：", json["round_kill_max"].ToString(), 0));
            string text3 = json["mvp_sum"].ToString();
            list.Add(new PcBaseVo("MVP：", text3, 0));
            list.Add(new PcBaseVo("超神：", json["super_god_sum"].ToString() + "次", 0));
            string text4 = json["today_best_sum"].ToString();
            list.Add(new PcBaseVo("今日最佳：", text4, 0));
            int num5 = int.Parse(json["kill_sum"].ToString());
            list.Add(new PcBaseVo("累计击杀：", json["kill_sum"].ToString(), 0));
            int num6 = int.Parse(json["die_sum"].ToString());
            list.Add(new PcBaseVo("累计死亡：", num6.ToString(), 0));
            this.dataItemList.SetDataList(list);
            int num7 = int.Parse(json["help_sum"].ToString());
            int num8 = int.Parse(json["prop_sum"].ToString());
            int num9 = int.Parse(json["score_sum"].ToString());
            this.CalSkillScore(num3, num5, num6, num9, num8);
            // Only the first base reply is cached and triggers the advanced and team requests.
            // Replaying the cached json from button 1 skips this block, so the other requests are
            // never repeated.
            if (this.baseJson == null)
            {
                this.baseJson = json;
                this.ShowBtns(0);
                // Both replies read baseJson in their first-time branch, so it must be stored
                // before these requests go out.
                NetworkUpdater.Instance.HttpReqGetGameAdvancedData(new HttpCallBack(this.OnAdvanceDataResult), this.currUid);
                NetworkUpdater.Instance.HttpReqGetGameTeamData(new HttpCallBack(this.OnTeamDataResult), this.currUid);
            }
            this.scrollView.ResetPosition();
        }
    }

    /// <summary>
    /// Turns totals into four axis scores in 0..1200 and their sum. The weight num2 is 0.5 below
    /// 200 matches and 1.0 at 200, because num / 200 is integer division: 150 matches gives 0.5,
    /// 200 or more gives 1.0.
    /// </summary>
    private void CalSkillScore(int totalCount, int kill_sum, int die_sum, int score_sum, int prop_sum)
    {
        int num = totalCount;
        if (num > 200)
        {
            num = 200;
        }
        float num2 = 0.5f + (float)(num / 200) * 0.5f;
        int num3 = 0;
        if (totalCount > 0)
        {
            float num4 = (float)kill_sum / (float)totalCount;
            // An average of 20 kills per match maps to the full 1200, e.g. 5 kills per match gives
            // 300 before the weight.
            float num5 = num4 / 20f * 1200f;
            if (num5 > 1200f)
            {
                num5 = 1200f;
            }
            if (num5 < 0f)
            {
                num5 = 0f;
            }
            num5 *= num2;
            num3 = (int)num5;
        }
        int num6 = 0;
        if (totalCount > 0)
        {
            float num7 = (float)kill_sum / (float)totalCount;
            float num8 = (float)die_sum / (float)totalCount;
            // Each death per match costs 1.5 kills, times 100: 3 kills and 1 death per match give
            // (3 - 1.5) * 100 = 150. Negative results clamp to 0.
            float num9 = (num7 - num8 * 1.5f) * 100f;
            if (num9 > 1200f)
            {
                num9 = 1200f;
            }
            if (num9 < 0f)
            {
                num9 = 0f;
            }
            num9 *= num2;
            num6 = (int)num9;
        }
        int num10 = 0;
        if (totalCount > 0)
        {
            float num11 = (float)score_sum / (float)totalCount;
            // An average of 4000 score per match maps to 1200, e.g. 2000 gives 600.
            float num12 = num11 / 4000f * 1200f;
            if (num12 > 1200f)
            {
                num12 = 1200f;
            }
            if (num12 < 0f)
            {
                num12 = 0f;
            }
            num12 *= num2;
            num10 = (int)num12;
        }
        int num13 = 0;
        if (totalCount > 0)
        {
            float num14 = (float)prop_sum / (float)totalCount;
            // 100 props per match map to 1200, e.g. 25 gives 300.
            float num15 = num14 / 100f * 1200f;
            if (num15 > 1200f)
            {
                num15 = 1200f;
            }
            if (num15 < 0f)
            {
                num15 = 0f;
            }
            num15 *= num2;
            num13 = (int)num15;
        }
        // The team axis is always 0 here, so the total is the sum of the other four.
        int num16 = 0;
        int num17 = num3 + num6 + num10 + num13 + num16;
        // Argument order differs from the locals: the kill/death result goes in as live and the
        // score result as score.
        this.OnTechniqueResult(num17, num3, num10, num6, num13, num16);
    }

    protected void OnAdvanceDataResult(JsonData json)
    {
        int num = int.Parse(json["result"].ToString());
        if (num == 1)
        {
            // The first advanced reply only fills the summary row with base plus advanced totals;
            // the detailed list for this mode is drawn when the button replays the cached json
            // into the else branch. baseJson must already be set.
            if (this.AdvanceJson == null)
            {
                if (this.baseJson == null)
                {
                    return;
                }
                this.AdvanceJson = json;
                int num2 = int.Parse(this.baseJson["play_sum"].ToString());
                int num3 = int.Parse(this.AdvanceJson["play_sum"].ToString());
                float num4 = (float)(num2 + num3);
                int num5 = int.Parse(this.baseJson["win_sum"].ToString());
                int num6 = int.Parse(this.AdvanceJson["win_sum"].ToString());
                int num7 = 0;
                if (num4 > 0f)
                {
                    // Summed win rate as a truncated percent, e.g. 30 wins of 45 matches gives 66.
                    num7 = (int)(100 * (num5 + num6) / num4);
                }
                int num8 = int.Parse(this.baseJson["mvp_sum"].ToString());
                int num9 = int.Parse(this.AdvanceJson["mvp_sum"].ToString());
                int num10 = int.Parse(this.baseJson["today_best_sum"].ToString());
                int num11 = int.Parse(this.AdvanceJson["today_best_sum"].ToString());
                this.OnTeamResult(num4.ToString(), num7 + "%", (num8 + num9).ToString(), (num10 + num11).ToString());
                if (this.teamJson != null)
                {
                    JsonData json2 = this.teamJson;
                    this.teamJson = null;
                    this.OnTeamDataResult(json2);
                }
            }
            else
            {
                if (!this.dataItemList.isActived)
                {
                    this.dataItemList.SetActive(true);
                }
                string text = json["play_sum"].ToString();
                List<object> list = new List<object>();
                list.Add(new PcBaseVo("场次：", text, 0));
                int num12 = int.Parse(json["win_sum"].ToString());
                int num13 = int.Parse(text);
                int num14 = 0;
                if (num13 != 0)
                {
                    num14 = (int)((float)num12 / (float)num13 * 100f);
                    if (num14 > 100)
                    {
                        num14 = 100;
                    }
                }
                string text2 = num14 + "%";
                list.Add(new PcBaseVo("胜率：", text2, 0));
                this.ShowZeroTip(num13);
                list.Add(new PcBaseVo("最高积分：", json["round_score_max"].ToString(), 0));
                list.Add(new PcBaseVo("最高连杀：", json["round_multi_kill_max"].ToString(), 0));
                list.Add(new PcBaseVo("最大击杀：", json["round_kill_max"].ToString(), 0));
                string text3 = json["mvp_sum"].ToString();
                list.Add(new PcBaseVo("MVP：", text3, 0));
                list.Add(new PcBaseVo("超神：", json["super_god_sum"].ToString() + "次", 0));
                string text4 = json["today_best_sum"].ToString();
                list.Add(new PcBaseVo("今日最佳：", text4, 0));
                int num15 = int.Parse(json["kill_sum"].ToString());
                list.Add(new PcBaseVo("累计击杀：", num15.ToString(), 0));
                int num16 = int.Parse(json["die_sum"].ToString());
                list.Add(new PcBaseVo("累计死亡：", num16.ToString(), 0));
                this.dataItemList.SetDataList(list);
                int num17 = int.Parse(json["help_sum"].ToString());
                int num18 = int.Parse(json["prop_sum"].ToString());
                int num19 = int.Parse(json["score_sum"].ToString());
                this.CalSkillScore(num13, num15, num16, num19, num18);
                this.scrollView.ResetPosition();
            }
        }
    }

    protected void OnTeamDataResult(JsonData json)
    {
        int num = int.Parse(json["result"].ToString());
        if (num == 1)
        {
            // The first team reply sums all three modes and reads AdvanceJson; until the advanced
            // reply arrives the json is only stored, and the advanced reply replays it here. The
            // MVP and today-best counts add all three modes too.
            if (this.teamJson == null)
            {
                if (this.baseJson == null)
                {
                    return;
                }
                this.teamJson = json;
                if (this.AdvanceJson == null)
                {
                    return;
                }
                int num2 = int.Parse(this.baseJson["play_sum"].ToString());
                int num3 = int.Parse(this.teamJson["play_sum"].ToString());
                int num4 = int.Parse(this.AdvanceJson["play_sum"].ToString());
                float num5 = (float)(num2 + num3 + num4);
                int num6 = int.Parse(this.baseJson["win_sum"].ToString());
                int num7 = int.Parse(this.teamJson["win_sum"].ToString());
                int num8 = int.Parse(this.AdvanceJson["win_sum"].ToString());
                int num9 = 0;
                if (num5 > 0f)
                {
                    num9 = (int)(100 * (num6 + num7 + num8) / num5);
                }
                int num10 = int.Parse(this.baseJson["mvp_sum"].ToString());
                int num11 = int.Parse(this.teamJson["mvp_sum"].ToString());
                int num12 = int.Parse(this.baseJson["today_best_sum"].ToString());
                int num13 = int.Parse(this.teamJson["today_best_sum"].ToString());
                int num21 = int.Parse(this.AdvanceJson["mvp_sum"].ToString());
                int num22 = int.Parse(this.AdvanceJson["today_best_sum"].ToString());
                this.OnTeamResult(num5.ToString(), num9 + "%", (num10 + num11 + num21).ToString(), (num12 + num13 + num22).ToString());
            }
            else
            {
                if (!this.dataItemList.isActived)
                {
                    this.dataItemList.SetActive(true);
                }
                string text = json["play_sum"].ToString();
                List<object> list = new List<object>();
                list.Add(new PcBaseVo("场次：", text, 0));
                int num14 = int.Parse(json["win_sum"].ToString());
                int num15 = int.Parse(text);
                int num16 = 0;
                if (num15 != 0)
                {
                    num16 = (int)((float)num14 / (float)num15 * 100f);
                    if (num16 > 100)
                    {
                        num16 = 100;
                    }
                }
                string text2 = num16 + "%";
                list.Add(new PcBaseVo("胜率：", text2, 0));
                this.ShowZeroTip(num15);
                list.Add(new PcBaseVo("队伍最高得分：", json["team_score_max"].ToString(), 0));
                list.Add(new PcBaseVo("个人最高得分：", json["score_max"].ToString(), 0));
                list.Add(new PcBaseVo("MVP：", json["mvp_sum"].ToString(), 0));
                list.Add(new PcBaseVo("超神：", json["super_god_sum"].ToString(), 0));
                list.Add(new PcBaseVo("最高击杀：", json["kill_max"].ToString() + "次", 0));
                list.Add(new PcBaseVo("最高连杀：", json["multi_kill_max"].ToString(), 0));
                list.Add(new PcBaseVo("最高救人：", json["help_max"].ToString(), 0));
                list.Add(new PcBaseVo("累计击杀：", json["kill_sum"].ToString().ToString(), 0));
                list.Add(new PcBaseVo("累计死亡：", json["die_sum"].ToString(), 0));
                list.Add(new PcBaseVo("累计救人：", json["help_sum"].ToString(), 0));
                this.dataItemList.SetDataList(list);
                int num17 = int.Parse(json["kill_sum"].ToString());
                int num18 = int.Parse(json["die_sum"].ToString());
                int num19 = int.Parse(json["help_sum"].ToString());
                int num20 = int.Parse(json["score_max"].ToString());
                // The team mode has no score total or prop count: the best single score is passed
                // as the score total and props as 0, so the prop axis is always 0 here.
                this.CalSkillScore(num15, num17, num18, num20, 0);
                this.scrollView.ResetPosition();
            }
        }
    }

    private void OnHelpBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.TechniqueScoreHelpPopPanel, null);
    }

    private void ShowBtns(int index)
    {
        for (int i = 0; i < this.btnList.Count; i++)
        {
            this.btnList[i].isEnabled = (i != index);
        }
    }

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

    private void OnDataBtnClick2()
    {
        this.ShowBtns(1);
        // Buttons 2 and 3 send the same analytics event id.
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

    private void OnShareBtnClick(GameObject go)
    {
        // A repeated press cancels the pending capture so only one screenshot runs.
        if (this.timerId > 0u)
        {
            TimerHeap.DelTimer(this.timerId);
        }
        this.shareBtn.SetActive(false);
        this.logoIcon.SetActive(true);
        // The button is hidden and the logo shown before capture; the 100 timer delay lets one
        // frame render in that state so the screenshot holds the logo without the button.
        this.timerId = TimerHeap.AddTimer(100u, 0, new Action(this.DoOnShowBtnClick));
    }

    private void DoOnShowBtnClick()
    {
        // The timer is removed and its id reset here so the next press does not try to remove a
        // finished timer.
        TimerHeap.DelTimer(this.timerId);
        this.timerId = 0u;
        string text = "PcDetailSubPage.png";
        if (PhotoUtil.CaptureAndSaveScreenshot(text))
        {
            ImplUtil.ShareContent(text);
        }
        // The button and logo are restored whether or not the capture succeeded.
        this.shareBtn.SetActive(true);
        this.logoIcon.SetActive(false);
    }
}
