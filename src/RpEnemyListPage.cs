/*
 * Lists enemies page by page from the server through RelationPageBase's paging control, dataList,
 * tipLb and SetTotalNum. The name, level and state header buttons each set a sort code, go back to
 * page 1 and request again; the search button only shows a message. Each successful response
 * refills dataList and hands it to the grid, which stays hidden until the first success, and every
 * response closes OperatingPanel.
 */
using UnityEngine;

public class RpEnemyListPage : RelationPageBase
{
    private GameObject searchBtn;
    private GameObject nameBtn;
    private GameObject levelBtn;
    private GameObject stateBtn;
    private UIToggle toggle;

    private UIGridItemList<RpEnemyListItem> itemList;
    /// <summary>
    /// The sort code sent with each request: 1 for name, 4 for level and 3 for state, as set by the
    /// header buttons.
    /// </summary>
    private int sortType = 1;

    public RpEnemyListPage(GameObject go, GameObject pageCtrlGO)
        : base(go, pageCtrlGO)
    {

    }
    protected override void OnConfig()
    {
        base.OnConfig();
        searchBtn = GetChild("searchBtn");
        nameBtn = GetChild("titleBox/nameBtn");
        levelBtn = GetChild("titleBox/levelBtn");
        stateBtn = GetChild("titleBox/stateBtn");
        toggle = GetChild("checkBox").GetComponent<UIToggle>();

        itemList = new UIGridItemList<RpEnemyListItem>(GetChild("itemList"));
        // The toggle is hidden, but addEvents still attaches OnToggleChanged to it.
        toggle.gameObject.SetActive(false);
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        itemList.Dispose();
        searchBtn = null;
        nameBtn = null;
        levelBtn = null;
        stateBtn = null;
        toggle = null;

        itemList = null;

    }

    protected override void addEvents()
    {
        UIEventListener.Get(searchBtn, true).onClick = OnSearchBtnClick;
        UIEventListener.Get(nameBtn, true).onClick = OnNameBtnClick;
        UIEventListener.Get(levelBtn, true).onClick = OnLevelBtnClick;
        UIEventListener.Get(stateBtn, true).onClick = OnStateBtnClick;

        toggle.onChange.Add(new EventDelegate(OnToggleChanged));
    }


    protected override void removeEvents()
    {
        UIEventListener.Get(searchBtn, true).onClick = null;
        UIEventListener.Get(nameBtn, true).onClick = null;
        UIEventListener.Get(levelBtn, true).onClick = null;
        UIEventListener.Get(stateBtn, true).onClick = null;

        // Clear removes every onChange delegate on the toggle, not only the one added in
        // addEvents.
        toggle.onChange.Clear();
    }

    protected override void onShow()
    {
        // Unlike the block and fans lists, show does not reset the page or the sort, so the list
        // reopens with the last page and order used.
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
        RequestHttp();
        itemList.SetActive(false);
    }

    protected override void onPageChanged()
    {
        RequestHttp();
    }

    protected void RequestHttp()
    {
        NetworkUpdater.Instance.HttpReqGetEnemyList(OnHttpResult, pageCtrl.page, sortType);
    }

    private void OnSearchBtnClick(GameObject go)
    {
        Singleton<PopMessageItemMgr>.Instance.ShowMsg("功能未开放!", PopType.Common);
    }

    private void OnNameBtnClick(GameObject go)
    {
        sortType = 1;
        // Every sort change goes back to page 1 so the new order starts from the top.
        pageCtrl.page = 1;
        RequestHttp();
    }

    private void OnLevelBtnClick(GameObject go)
    {
        sortType = 4;
        pageCtrl.page = 1;
        RequestHttp();
    }

    private void OnStateBtnClick(GameObject go)
    {
        sortType = 3;
        pageCtrl.page = 1;
        RequestHttp();
    }

    private void OnToggleChanged()
    {
        pageCtrl.page = 1;
        RequestHttp();
    }

    private void OnHttpResult(LitJson.JsonData json)
    {
        // The loading panel closes on every response; a result other than 1 leaves the earlier
        // items in place.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        int result = int.Parse(json["result"].ToString());

        if (result == 1)
        {

            if (!itemList.isActived)
                itemList.SetActive(true);
            int page = int.Parse(json["page"].ToString());
            int total = int.Parse(json["total"].ToString());

            // The server total goes to SetTotalNum, then dataList is rebuilt from every entry of
            // list.
            SetTotalNum(total);
            dataList.Clear();

            LitJson.JsonData laws = json["list"];

            for (int i = 0; i < laws.Count; i++)
            {
                dataList.Add(laws[i]);
            }
            // The empty-list tip shows only when this page has no entries.
            tipLb.gameObject.SetActive(laws.Count < 1);
            itemList.SetDataList(dataList);
        }
    }


}
