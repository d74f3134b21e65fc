/*
 * Lists blocked users one page at a time from the server, using the paging control, dataList,
 * tipLb and SetTotalNum from RelationPageBase. Showing the page resets the sort and the page to 1,
 * opens OperatingPanel and sends the request. Each successful response refills dataList and hands
 * it to the grid, and every response closes that panel. The list is also fetched again on page
 * change, on the time button, and when the update_black_list event fires.
 */
using UnityEngine;

public class RpBlackListPage : RelationPageBase
{
    private GameObject nameBtn;
    private GameObject timeBtn;

    private UIGridItemList<RpBlackListItem> itemList;
    /// <summary>
    /// The sort code sent with each request. Every handler here sets it to 1 except
    /// OnStateBtnClick, which sets 3.
    /// </summary>
    int sortType = 1;

    public RpBlackListPage(GameObject go, GameObject pageCtrlGO)
        : base(go, pageCtrlGO)
    {

    }

    protected override void OnConfig()
    {
        base.OnConfig();
        nameBtn = GetChild("titleBox/nameBtn");
        timeBtn = GetChild("titleBox/timeBtn");

        itemList = new UIGridItemList<RpBlackListItem>(GetChild("itemList"));
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        itemList.Dispose();
        nameBtn = null;
        timeBtn = null;

        itemList = null;
    }

    protected override void addEvents()
    {
        // Only the time button and the update_black_list event are bound here.
        UIEventListener.Get(timeBtn, true).onClick = OnTimeBtnClick;
        Singleton<EventManager>.Instance.AddEventListener("update_black_list", OnUpdateList);
    }

    protected override void removeEvents()
    {
        UIEventListener.Get(timeBtn, true).onClick = null;

        Singleton<EventManager>.Instance.RemoveEventListener("update_black_list", OnUpdateList);
    }

    protected override void onShow()
    {
        sortType = 1;
        pageCtrl.page = 1;
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
        RequestHttp();
        // The grid stays hidden until the first successful response turns it on.
        itemList.SetActive(false);
    }

    protected override void onPageChanged()
    {
        RequestHttp();
    }

    protected void RequestHttp()
    {
        NetworkUpdater.Instance.HttpReqGetBlackList(OnHttpResult, pageCtrl.page, sortType);
    }

    private void OnSearchBtnClick(GameObject go)
    {
        Singleton<PopMessageItemMgr>.Instance.ShowMsg("功能未开放!", PopType.Common);
    }

    private void OnNameBtnClick(GameObject go)
    {
        sortType = 1;
        pageCtrl.page = 1;
    }

    private void OnTimeBtnClick(GameObject go)
    {
        sortType = 1;
        pageCtrl.page = 1;
        RequestHttp();
    }

    private void OnStateBtnClick(GameObject go)
    {
        sortType = 3;
        pageCtrl.page = 1;
    }

    private void OnToggleChanged()
    {
        pageCtrl.page = 1;
        RequestHttp();
    }

    /// <summary>
    /// Raised when the block list changes, and fetches the current page again with the current
    /// sort.
    /// </summary>
    private void OnUpdateList(object sender, System.EventArgs e)
    {
        RequestHttp();
    }

    private void OnHttpResult(LitJson.JsonData json)
    {
        // The loading panel closes on every response; a result other than 1 leaves the shown items
        // and tip unchanged.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            if (!itemList.isActived)
                itemList.SetActive(true);
            int page = int.Parse(json["page"].ToString());
            int total = int.Parse(json["total"].ToString());
            // SetTotalNum receives the server total, then dataList is cleared and refilled with
            // every entry of list for this page.
            SetTotalNum(total);
            dataList.Clear();
            LitJson.JsonData laws = json["list"];
            for (int i = 0; i < laws.Count; i++)
            {
                dataList.Add(laws[i]);
            }
            // tipLb is shown only when the page has no entries; for example, an empty list array
            // turns it on.
            tipLb.gameObject.SetActive(laws.Count < 1);

            itemList.SetDataList(dataList);
        }
    }
}
