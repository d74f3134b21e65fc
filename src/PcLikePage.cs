/*
 * Shows a player's like count and a paged list of likers under weekly and total tabs. The uid
 * comes from the item's data when it is a string, otherwise the local player. Showing selects the
 * total tab and requests page 1. Tab clicks reset to page 1 and request again, and pager changes
 * request the current page for the active tab. Each reply callback closes the busy panel but
 * passes the reply on only if tabIndex still names its tab. OnHttpLikeListResult then updates the
 * count, the page total, and the entries when the reply's page matches the pager.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class PcLikePage : UIBaseItem
{
    protected string currUid;
    /// <summary>
    /// 0 selects the weekly tab and 1 the total tab; reply callbacks check it to drop stale
    /// results.
    /// </summary>
    protected int tabIndex;

    private UIGridItemList<PcLikeIconListItem> itemList;

    private UILabel countLb;

    private UIToggle weekRankBtn;
    private UIToggle totalRankBtn;

    private UIPageCtrlBox pageCtrlBox;

    public PcLikePage(GameObject go) : base(go) { }

    protected override void OnConfig()
    {
        base.OnConfig();

        countLb = GetChild("likeBox/countLb").GetComponent<UILabel>();

        itemList = new UIGridItemList<PcLikeIconListItem>(GetChild("listBox/itemList"));

        weekRankBtn = GetChild("likeBox/tabBtnList/tabBtn (1)").GetComponent<UIToggle>();
        totalRankBtn = GetChild("likeBox/tabBtnList/tabBtn (2)").GetComponent<UIToggle>();

        pageCtrlBox = new UIPageCtrlBox(GetChild("pageCtrlBox"));
    }

    protected override void OnDispose()
    {
        base.OnDispose();

        itemList.Dispose();
        pageCtrlBox.Dispose();

        countLb = null;
        itemList = null;
        weekRankBtn = null;
        totalRankBtn = null;
        pageCtrlBox = null;
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);

        if (value)
        {
            addEvents();
            onShow();
        }
        else
        {
            removeEvents();
            onHide();
        }
    }

    private void addEvents()
    {
        UIEventListener.Get(weekRankBtn.gameObject).onClick = OnWeekRankBtn;
        UIEventListener.Get(totalRankBtn.gameObject).onClick = OnTotalRankBtn;

        pageCtrlBox.onChanged = onPageChanged;
    }

    private void removeEvents()
    {
        UIEventListener.Get(weekRankBtn.gameObject).onClick = null;
        UIEventListener.Get(totalRankBtn.gameObject).onClick = null;

        pageCtrlBox.onChanged = null;
    }

    private void onShow()
    {
        if (data is string)
        {
            currUid = (string)data;
        }
        else
        {
            currUid = LocalDataMgr.UID;
        }

        UserInfoVo vo = UserInfoVo.GetData(currUid);

        countLb.text = vo.GetFormatLike();
        // The list stays hidden until a successful reply arrives.
        itemList.SetActive(false);

        // Sets the toggle's visual state, then calls the handler directly; the null argument is
        // not read.
        totalRankBtn.value = true;
        OnTotalRankBtn(null);
    }

    private void onHide()
    {

    }

    
    /// <summary>
    /// Unlike the tab handlers, this does not open the busy panel, though the reply callbacks still
    /// close it.
    /// </summary>
    private void onPageChanged()
    {
        if (tabIndex == 0)
        {
            NetworkUpdater.Instance.HttpReqGetWeekLikeList(OnOnWeekResult, currUid, pageCtrlBox.page);
        }
        else
        {
            NetworkUpdater.Instance.HttpReqGetLikeList(OnOnTotalResult, currUid, pageCtrlBox.page);
        }
    }

    private void OnWeekRankBtn(GameObject go)
    {
        UIManager.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
        pageCtrlBox.page = 1;
        tabIndex = 0;
        NetworkUpdater.Instance.HttpReqGetWeekLikeList(OnOnWeekResult, currUid, pageCtrlBox.page);
    }

    private void OnTotalRankBtn(GameObject go)
    {
        UIManager.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
        pageCtrlBox.page = 1;
        tabIndex = 1;
        NetworkUpdater.Instance.HttpReqGetLikeList(OnOnTotalResult, currUid, pageCtrlBox.page);
    }

    private void OnOnWeekResult(JsonData json)
    {
        UIManager.Instance.CloseUI(GamePanelResName.OperatingPanel);
        // Drops a weekly reply that arrives after the user switched to the total tab.
        if (tabIndex == 0)
        {
            OnHttpLikeListResult(json);
        }
    }

    private void OnOnTotalResult(JsonData json)
    {
        UIManager.Instance.CloseUI(GamePanelResName.OperatingPanel);
        if (tabIndex == 1)
        {
            OnHttpLikeListResult(json);
        }
    }

    private void OnHttpLikeListResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        // Only a result of 1 is handled; any other value leaves the page unchanged.
        if (1 == result)
        {
            // The list is shown only while the page itself is active.
            if (!itemList.isActived && isActived)
            {
                itemList.SetActive(true);
            }

            UserInfoVo vo = UserInfoVo.GetData(currUid);
            vo.likeNum = int.Parse(json["like_num"].ToString());
            countLb.text = vo.GetFormatLike();

            int p= int.Parse(json["page"].ToString());

            int emllm = int.Parse(json["user_num"].ToString());

            // Total pages is user_num divided by 10, rounded up. For example, 23 gives 2.3, floor
            // 2, which differs, so 3; 20 gives exactly 2; 0 gives 0.
            float tplm = emllm/10f;
            emllm = Mathf.FloorToInt(tplm);
            if (tplm != emllm)
            {
                ++emllm;
            }
            pageCtrlBox.totalPage = emllm;

            // Entries are replaced only when the reply's page matches the pager, so a late reply
            // for an earlier page does not overwrite the current one.
            if (pageCtrlBox.page == p)
            {
                JsonData likeListJD = json["likes"];

                // Copies the JsonData elements into a plain list for SetDataList.
                List<object> arr = new List<object>();

                for (int i = 0; i < likeListJD.Count; i++)
                {
                    arr.Add(likeListJD[i]);
                }

                itemList.SetDataList(arr);
            }
        }
    }
}
