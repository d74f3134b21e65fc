/*
 * Monthly sign-in calendar. OnShow builds the day entries from SignConfig and the cumulative
 * reward tiers from SignAccumulativeAwardCofing for the current month, selects today, and asks the
 * server for sign info to mark signed days and claimed tiers. Day status is 0 for today and later
 * days, 1 for missed past days and 2 for signed days; tier status is 0 when not reached, 1 when
 * claimable and 2 when claimed. The sign button signs today, opens a paid make-up popup for a past
 * day, or refuses a future day. HttpReqSign applies the server result and opens the reward popup.
 * Popups and other panels reach this one through EventManager events, which are registered in
 * OnShow and removed in OnHide.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using System;

public class SignPanel : Mediator
{
    GameObject closeBtn;
    GameObject blockBtn;

    GameObject effect;

    UIButton signBtn;
    UILabel signBtnLb;
    UILabel hadSingLb;
    UILabel notSingLb;
    UIGridItemList<SignDayListItem> itemList;
    UIGridItemList<SignAccumulativeAwardListItem> accumulativeList;
    UIGridItemList<SignAwardListItem> awardList;

    List<SignConfig> dataList;
    List<SignAccumulativeAwardCofing> awardDataList;

    /// <summary>
    /// Number of days in the current month, used to cut dataList down to size.
    /// </summary>
    int totalDays;
    int today;
    /// <summary>
    /// Days signed this month as the server reports them. It is compared with each tier's SignDays
    /// and used in the missed-days label.
    /// </summary>
    int totalSign;

    /// <summary>
    /// Make-up cost inputs. HttpReqGetSignInfo replaces them with the server's base and multiple;
    /// the formula is in OnSignBtnClick.
    /// </summary>
    int moneyBase = 10;
    int moneyMultiple = 2;

    /// <summary>
    /// The day entry selected in the calendar. The sign button and HttpReqSign act on it.
    /// </summary>
    SignConfig currSignVo;

    public SignPanel()
    {

    }

    public override void Init()
    {
        showMode = UIShowMode.destroy;
        	
		blockBtn = GetChild("Block");
        closeBtn = GetChild("closeBtn");

        signBtn = GetChild("signBtn").GetComponent<UIButton>();
        signBtnLb = GetChild("signBtn/Label").GetComponent<UILabel>();
        hadSingLb = GetChild("hadSingLb").GetComponent<UILabel>();
        notSingLb = GetChild("notSingLb").GetComponent<UILabel>();

        itemList = new UIGridItemList<SignDayListItem>(GetChild("Grid"));
        accumulativeList = new UIGridItemList<SignAccumulativeAwardListItem>(GetChild("moreAwardBox/Grid"));
        awardList = new UIGridItemList<SignAwardListItem>(GetChild("moreAwardBox/awardList"));

        effect = GetChild("fx_qiandao_01");
        effect.SetActive(false);
    }

    protected override void OnDispose()
    {
        itemList.Dispose();
        accumulativeList.Dispose();
        awardList.Dispose();

        base.OnDispose();

        blockBtn = null;
        closeBtn = null;
        signBtn = null;
        signBtnLb = null;
        hadSingLb = null;
        notSingLb = null;
        itemList = null;
        accumulativeList = null;
        awardList = null;

        effect = null;
    }

    /// <summary>
    /// Names of panels opened above this one. While any remain in the list, the sign effects stay
    /// hidden.
    /// </summary>
    List<object> popiList = new List<object>();

    protected override void OnShow()
    {
        base.OnShow();
        popiList.Clear();

        var today = DateTime.Now;
        totalDays = DateTime.DaysInMonth(today.Year, today.Month);
        this.today = today.Day;

        //获取打卡活动数据
        dataList = SignConfig.Get(today.Month);
        for (int i = 0; i < totalDays; i++)
        {
            SignConfig vo = dataList[i];
            // Day ids are 1-based days of the month. With today = 10, ids 1 to 9 get status 1 and
            // ids from 10 on get 0; the server reply later raises signed days to 2.
            vo.status = vo.Id >= this.today ? 0 : 1;
            vo.isToday = vo.Id == this.today;
        }
        // Entries beyond the month's length are dropped from the end, so a 31-entry list in a
        // 30-day month loses its last entry.
        while (dataList.Count > totalDays)
        {
            dataList.RemoveAt(dataList.Count - 1);
        }
        itemList.SetDataList(dataList);

        //获取累计签到活动数据
        awardDataList = SignAccumulativeAwardCofing.Get(today.Month);
        for (int i = 0; i < awardDataList.Count; i++)
        {
            // Every tier starts at 0. Server data and UpdateAwwardStatus then set claimed or
            // claimable states.
            awardDataList[i].status = 0;
        }
        accumulativeList.SetDataList(awardDataList);

        // Because today is 1-based, index today - 1 is today's entry; it is selected first.
        ShowToDayAward(dataList[this.today - 1]);

        SignDayListItem item = itemList.GetItemAt(this.today - 1);
        if (item == null)
        {
            effect.SetActive(false);
        }
        else
        {
            effect.SetActive(true);
            // The grid's offset is added to the item's local position to place the effect over
            // today's cell.
            Vector3 localPosition = itemList.uiGrid.transform.localPosition + item.gameObject.transform.localPosition;
            effect.transform.localPosition = localPosition;
        }

        // OperatingPanel stays up while the sign info request runs. HttpReqGetSignInfo closes it
        // first, whatever the result.
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);


        UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
        UIEventListener.Get(blockBtn, true).onClick = OnCloseBtnClick;
        EventDelegate.Add(signBtn.onClick, OnSignBtnClick);

        Singleton<EventManager>.Instance.AddEventListener("OnClickSignDayListItem", OnItemClick);
        Singleton<EventManager>.Instance.AddEventListener("OnSignByMoney", OnSignByMoney);
        Singleton<EventManager>.Instance.AddEventListener("UpdateSignAccumulativeList", UpdateSignAccumulativeList);


        NetworkUpdater.Instance.HttpReqGetSignInfo(new HttpCallBack(HttpReqGetSignInfo));

        Singleton<EventManager>.Instance.AddEventListener("OnPanelShow", OnPanelShow);
        Singleton<EventManager>.Instance.AddEventListener("OnPanelHide", OnPanelHide);

        NetworkUpdater.Instance.UpdateMoney();
    }

    protected override void OnHide()
    {
        base.OnHide();

        UIEventListener.Get(closeBtn, true).onClick = null;
        UIEventListener.Get(blockBtn, true).onClick = null;
        EventDelegate.Remove(signBtn.onClick, OnSignBtnClick);

        Singleton<EventManager>.Instance.RemoveEventListener("OnClickSignDayListItem", OnItemClick);
        Singleton<EventManager>.Instance.RemoveEventListener("OnSignByMoney", OnSignByMoney);
        Singleton<EventManager>.Instance.RemoveEventListener("UpdateSignAccumulativeList", UpdateSignAccumulativeList);

        Singleton<EventManager>.Instance.RemoveEventListener("OnPanelShow", OnPanelShow);
        Singleton<EventManager>.Instance.RemoveEventListener("OnPanelHide", OnPanelHide);

    }

    void ShowEffects()
    {
        effect.SetActive(true);

        for(int i = 0; i < awardDataList.Count; i++)
        {
            awardDataList[i].effectShow = true;
        }
        accumulativeList.Refresh();
    }

    void HideEffects()
    {
        effect.SetActive(false);
        
        for (int i = 0; i < awardDataList.Count; i++)
        {
            awardDataList[i].effectShow = false;
        }
        accumulativeList.Refresh();
    }

    void UpdateButton(bool value)
    {
        signBtn.isEnabled = value;
        signBtnLb.text = value ? "签到" : "已签";
    }

    void OnSignBtnClick()
    {
        var vo = currSignVo;

        // A day already signed (status 2) only shows a message.
        if (vo.status == 2)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("奖励已领取", PopType.Common);
            return;
        }

        // Delay is 0 for today, negative for past days and positive for future days.
        int delay = vo.Id - today;

        if (delay == 0)
        {
            NetworkUpdater.Instance.HttpReqSign(new HttpCallBack(HttpReqSign), vo.Id);

            Umeng.Analytics.Event("signin_01");

            // The button stays disabled until ShowToDayAward runs again after a successful sign.
            signBtn.isEnabled = false;
        }
        else if (delay < 0)
        {

            // Delay is negative here, so the cost grows with distance. With base 10 and multiple
            // 2, a day 3 days back costs 10 - (-3 * 2) = 16.
            vo.needNum = moneyBase - delay * moneyMultiple;

            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignByMoneyPopPanel, vo);

            Umeng.Analytics.Event("signin_02");
        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg(String.Format("超出时间范围", delay), PopType.Common);
        }

    }

    void ShowToDayAward(SignConfig vo)
    {
        currSignVo = vo;

        awardList.SetDataList(vo.awardList);

        // The first sprite is used when the day is not missed and is either not today or already
        // signed. Missed days and today when unsigned use the second sprite.
        signBtn.normalSprite = (vo.status != 1 && (!vo.isToday || vo.status == 2)) ? "g-shangchuanluyin2" : "g-shangchuanluyin1";

        // selectedId is set before itemList.Refresh so that the refresh runs with the new
        // selection.
        SignConfig.selectedId = vo.Id;
        itemList.Refresh();

        // Status 2 changes only the label and leaves isEnabled as it was. Status 1 and status 0
        // enable the button again.
        if (vo.status == 2)
        {
            signBtnLb.text = "已签";
        }
        else if (vo.status == 1)
        {
            signBtn.isEnabled = true;
            signBtnLb.text = "补签";
        }
        else
        {
            signBtn.isEnabled = true;
            signBtnLb.text = "签到";
        }
    }

    void OnItemClick(object data, EventArgs args)
    {
        SignConfig vo = data as SignConfig;
        ShowToDayAward(vo);
    }

    void OnSignByMoney(object data, EventArgs args)
    {
        SignConfig vo = data as SignConfig;
        // This uses the same HttpReqSign callback as a sign for today, then closes the
        // confirmation popup.
        NetworkUpdater.Instance.HttpReqSign(new HttpCallBack(HttpReqSign), vo.Id);
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.SignByMoneyPopPanel);
    }

    void OnPanelShow(object data, EventArgs args)
    {
        Dictionary<string, UIBase> UIDict = Singleton<UIManager>.Instance.UIDict;

        string _PanelName = (string)data;

        if (UIDict.ContainsKey(_PanelName))
        {
            UIBase uiBase = UIDict[_PanelName];

            UIPanel _uipanel = uiBase.m_gameobj.GetComponent<UIPanel>();
            // Only a panel whose UIPanel depth is above 1 counts as covering this one. It hides
            // the effects and is recorded in popiList.
            if (_uipanel != null && _uipanel.depth > 1)
            {
                HideEffects();

                popiList.Add(data);
            }
        }

    }

    void OnPanelHide(object data, EventArgs args)
    {
        if (popiList.IndexOf(data) >= 0)
        {
            popiList.Remove(data);
        }

        // The effects come back once the list is empty. A hide for a panel that was never recorded
        // still shows them again if nothing else is recorded.
        if (popiList.Count <= 0)
        {
            ShowEffects();
        }
    }

    void UpdateSignAccumulativeList(object data, EventArgs args)
    {
        accumulativeList.Refresh();
    }

    void UpdateAwwardStatus()
    {
        for (int i = 0; i < awardDataList.Count; i++)
        {
            SignAccumulativeAwardCofing vo = awardDataList[i];
            if (vo.status != 2)
            {
                // Tiers not yet claimed become claimable once totalSign reaches SignDays. With 5
                // days signed, a 5-day tier gets 1 and a 7-day tier gets 0.
                vo.status = vo.SignDays > totalSign ? 0 : 1;
            }
        }
        accumulativeList.Refresh();
    }

    //获取活动信息
    void HttpReqGetSignInfo(JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            totalSign = int.Parse(json["sign_num"].ToString());
            moneyBase = int.Parse(json["base"].ToString());
            moneyMultiple = int.Parse(json["multiple"].ToString());
            int continue_sign_num = int.Parse(json["continue_sign_num"].ToString());
            JsonData sign_day_list = json["sign_day_list"];

            JsonData award_id_list = json["award_id_list"];

            hadSingLb.text = string.Format("[439B9E]连续签到：{0}天[-]", continue_sign_num);
            // Missed days are today minus days signed, so 3 on the 12th with 9 days signed.
            notSingLb.text = string.Format("[439B9E]漏签天数：[FF0000]{0}[-]天[-]", today - totalSign);


            for (int i = 0; i < sign_day_list.Count; i++)
            {
                var day = int.Parse(sign_day_list[i]["day"].ToString());
                // Server day values are 1-based days of the month and index straight into
                // dataList.
                SignConfig vo = dataList[day - 1];
                vo.status = 2;
            }
            itemList.Refresh();
            // Applied again to currSignVo so the button reflects a status that may now be 2.
            ShowToDayAward(currSignVo);

            for (int i = 0; i < award_id_list.Count; i++)
            {
                var award_id = int.Parse(award_id_list[i]["award_id"].ToString());
                // award_id is taken as a 1-based position in awardDataList.
                SignAccumulativeAwardCofing vo = awardDataList[award_id - 1];
                vo.status = 2;
            }
            UpdateAwwardStatus();
        }
    }

    void HttpReqSign(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());

        if (result == 1)
        {
            // Delay is worked out again from the still-selected day to tell a sign for today apart
            // from a make-up sign.
            int delay = currSignVo.Id - today;

            if (delay == 0)
            {
                var _ActivityOpenConfig = ActivityOpenConfig.Get(1);
                // The extra activity sign request goes out only for a sign for today, and only
                // when ActivityOpenConfig 1 exists, the channel is missing from its platfor_list,
                // and server time lies strictly between start_time and end_time.
                if (_ActivityOpenConfig != null && _ActivityOpenConfig.platfor_list.Contains(CommonValue.ChannelName) == false)
                {
                    DateTime time = MathUtil.GetDateTime(MathUtil.GetServerTimestamp());

                    if (time.CompareTo(_ActivityOpenConfig.start_time) > 0 &&
                        time.CompareTo(_ActivityOpenConfig.end_time) < 0)
                    {
                        NetworkUpdater.Instance.HttpReqActivitySign(null, 1, currSignVo.Id);
                    }
                }
            }


            totalSign = int.Parse(json["sign_num"].ToString());
            int continue_sign_num = int.Parse(json["continue_sign_num"].ToString());
            int day = int.Parse(json["day"].ToString());

            hadSingLb.text = string.Format("[439B9E]连续签到：{0}天[-]", continue_sign_num);
            notSingLb.text = string.Format("[439B9E]漏签天数：[FF0000]{0}[-]天[-]", today - totalSign);

            // A day of 0 or less skips the per-day update and the popup, but the tier states below
            // are still worked out again.
            if (day > 0)
            {
                SignConfig vo = dataList[day - 1];

                if (vo.status != 2)
                {
                    vo.status = 2;
                }

                // Only the signed day's item is refreshed, not the whole grid.
                itemList.GetItemAt(day - 1).Refresh();

                if (day == currSignVo.Id)
                {
                    ShowToDayAward(currSignVo);
                }

                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignGotAwardPopPanel, vo);

                NetworkUpdater.Instance.UpdateMoney();
            }

            // Runs after totalSign has been replaced with the server's sign_num, so tiers reached
            // by this sign turn claimable.
            UpdateAwwardStatus();
        }
    }
}
