/*
 * Lists followers page by page from the server, with name, level and state header buttons that
 * pick a sort code, return to page 1 and fetch again. Showing the page resets page and totalPage
 * to 1, opens OperatingPanel and sends the request. Each successful response refills
 * RelationPageBase's dataList and passes it to the grid, and every response closes that panel. The
 * paging, dataList, tipLb and SetTotalNum all come from the base class.
 */
using UnityEngine;

public class RpFansListPage : RelationPageBase
{
    private GameObject nameBtn;
    private GameObject levelBtn;
    private GameObject stateBtn;
    private UIToggle toggle;

    private UIGridItemList<RpFansListItem> itemList;
    /// <summary>
    /// The sort code: 1 for name, 2 for level and 5 for state. Show resets the page but not this
    /// value.
    /// </summary>
    private int sortType = 1;

    public RpFansListPage(GameObject go, GameObject pageCtrlGO)
        : base(go, pageCtrlGO)
    {

    }
    protected override void OnConfig()
    {
        base.OnConfig();
        nameBtn = GetChild("titleBox/nameBtn");
        levelBtn = GetChild("titleBox/levelBtn");
        stateBtn = GetChild("titleBox/stateBtn");
        toggle = GetChild("checkBox").GetComponent<UIToggle>();
        // The toggle starts off and is hidden, though addEvents still binds OnToggleChanged to it.
        toggle.value = false;
        toggle.gameObject.SetActive(false);

        itemList = new UIGridItemList<RpFansListItem>(GetChild("itemList"));
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        itemList.Dispose();
        nameBtn = null;
        levelBtn = null;
        stateBtn = null;
        toggle = null;

        itemList = null;

    }

    protected override void addEvents()
    {
        UIEventListener.Get(nameBtn, true).onClick = OnNameBtnClick;
        UIEventListener.Get(levelBtn, true).onClick = OnLevelBtnClick;
        UIEventListener.Get(stateBtn, true).onClick = OnStateBtnClick;

        toggle.onChange.Add(new EventDelegate(OnToggleChanged));
    }


    protected override void removeEvents()
    {
        UIEventListener.Get(nameBtn, true).onClick = null;
        UIEventListener.Get(levelBtn, true).onClick = null;
        UIEventListener.Get(stateBtn, true).onClick = null;

        toggle.onChange.Clear();
    }

    protected override void onShow()
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
        pageCtrl.page = 1;
        // totalPage is reset to 1 until the response's total is applied through SetTotalNum.
        pageCtrl.totalPage = 1;
        RequestHttp();
        // The grid stays hidden until a successful response activates it.
        itemList.SetActive(false);
    }

    protected override void onPageChanged()
    {
        RequestHttp();
    }

    protected void RequestHttp()
    {
        NetworkUpdater.Instance.HttpReqGetFansList(OnHttpResult, pageCtrl.page, sortType);
    }

    private void OnNameBtnClick(GameObject go)
    {
        sortType = 1;
        pageCtrl.page = 1;
        RequestHttp();
    }

    private void OnLevelBtnClick(GameObject go)
    {
        sortType = 2;
        pageCtrl.page = 1;
        RequestHttp();
    }

    private void OnStateBtnClick(GameObject go)
    {
        sortType = 5;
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
        // The loading panel closes whatever the result; only a result of 1 updates the list.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);

        int result = int.Parse(json["result"].ToString());

        if (result == 1)
        {

            if (!itemList.isActived)
                itemList.SetActive(true);
            int page = int.Parse(json["page"].ToString());
            int total = int.Parse(json["total"].ToString());
            // The server total goes to SetTotalNum before dataList is cleared and rebuilt from
            // list.
            SetTotalNum(total);

            dataList.Clear();

            LitJson.JsonData laws = json["list"];

            for (int i = 0; i < laws.Count; i++)
            {
                dataList.Add(laws[i]);
            }

            // The tip is shown only when the returned page is empty, and it is hidden again as
            // soon as a page has entries.
            tipLb.gameObject.SetActive(laws.Count < 1);

            itemList.SetDataList(dataList);
        }
    }
}
