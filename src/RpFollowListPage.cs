/*
 * Pages through the player's followed users, fetched from the server one page at a time with a
 * sort code and the check box value, and switches to a name search when text is submitted. A
 * search fetches all matches at once, and isShowFindResult then makes onPageChanged slice them six
 * per page locally, with the typed text highlighted, instead of asking the server; RequestHttp
 * turns that mode off again. onShow opens OperatingPanel, and both result handlers close it before
 * checking the result code.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class RpFollowListPage : RelationPageBase
{
    private GameObject searchBtn;
    private GameObject nameBtn;
    private GameObject levelBtn;
    private GameObject stateBtn;
    private GameObject followTimeBtn;

    private UIToggle toggle;
    private UIGridItemList<RpFollowListItem> itemList;

    /// <summary>
    /// Holds the rows of the last full-list page alongside dataList; search results go to
    /// searchResultList instead.
    /// </summary>
    private List<JsonData> listJsonData = new List<JsonData>();

    /// <summary>
    /// Sort code sent with the request: the name and follow-time buttons send 1, level sends 2 and
    /// state sends 3; opening or resetting the list uses 3.
    /// </summary>
    private int sortType = 1;

    private UIInputAutoSubmit inputText;
    private GameObject clearBtn;

    private bool isShowFindResult;
    private List<object> searchResultList = new List<object>();

    public RpFollowListPage(GameObject go, GameObject pageCtrlGO)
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
        followTimeBtn = GetChild("titleBox/timeBtn");

        toggle = GetChild("checkBox").GetComponent<UIToggle>();
        itemList = new UIGridItemList<RpFollowListItem>(GetChild("itemList"));

        GameObject input = GetChild("inputBox");
        inputText = new UIInputAutoSubmit(input);
        clearBtn = GetChild(input, "clearBtn");
        inputText.undoList.Add(clearBtn);
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        itemList.Dispose();
        searchBtn = null;
        nameBtn = null;
        levelBtn = null;
        stateBtn = null;
        followTimeBtn = null;
        toggle = null;
        itemList = null;

        inputText.Dispose();
        inputText = null;
        clearBtn = null;
    }

    protected override void addEvents()
    {
        UIEventListener.Get(searchBtn).onClick = OnSearchBtnClick;
        UIEventListener.Get(nameBtn).onClick = OnNameBtnClick;
        UIEventListener.Get(levelBtn).onClick = OnLevelBtnClick;
        UIEventListener.Get(stateBtn).onClick = OnStateBtnClick;
        UIEventListener.Get(followTimeBtn).onClick = OnFollowTimeBtnClick;
        UIEventListener.Get(toggle.gameObject).onClick = OnToggleChanged;
        // The list reloads from the server whenever "update_follow_list" is raised.
        Singleton<EventManager>.Instance.AddEventListener("update_follow_list", OnUpdateList);

        UIEventListener.Get(clearBtn).onClick = OnClearBtnClick;
        inputText.onFinished = OnSubmit;
        inputText.onSubmit = OnSubmit;
        inputText.onChanged = OnTextChanged;
    }

    protected override void removeEvents()
    {
        UIEventListener.Get(searchBtn).onClick = null;
        UIEventListener.Get(nameBtn).onClick = null;
        UIEventListener.Get(levelBtn).onClick = null;
        UIEventListener.Get(stateBtn).onClick = null;

        UIEventListener.Get(toggle.gameObject).onClick = null;
        Singleton<EventManager>.Instance.RemoveEventListener("update_follow_list", OnUpdateList);

        UIEventListener.Get(clearBtn).onClick = null;
        inputText.onFinished = null;
        inputText.onSubmit = null;
        inputText.onChanged = null;
    }

    protected override void onShow()
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);
        // Each opening starts from page 1 of the default list, kept hidden until a successful
        // reply activates it.
        pageCtrl.page = 1;
        pageCtrl.totalPage = 1;
        sortType = 3;
        RequestHttp();
        itemList.SetActive(false);

        inputText.SetActive(false);
        searchBtn.SetActive(true);
        if (inputText != null)
        {
            inputText.value = string.Empty;
        }
    }

    protected override void onHide()
    {
        if (inputText != null)
        {
            inputText.value = string.Empty;
            inputText.SetActive(false);
        }
        if (searchBtn != null)
        {
            searchBtn.SetActive(true);
        }

        ChangeListContent(null);

        isShowFindResult = false;
    }

    protected override void onPageChanged()
    {
        // In search mode the page is cut locally from searchResultList and the names are
        // re-highlighted; otherwise the server is asked for the new page.
        if (isShowFindResult)
        {
            List<object> subList = GetSearchPageResult(pageCtrl.page);
            itemList.SetDataList(subList);

            for (int i = 0; i < subList.Count; i++)
            {
                RpFollowListItem item = itemList.GetItemAt(i);
                JsonData data = (JsonData)(subList[i]);
                string name = data["username"].ToString();

                item.SetName(InsertColor(name, inputText.value, "[00FF00FF]"));
            }
        }
        else
        {
            RequestHttp();
        }
    }

    protected void RequestHttp()
    {
        // Any server list request ends search mode, so later page changes go back to the server.
        isShowFindResult = false;
        NetworkUpdater.Instance.HttpReqGetFollowList(OnHttpResult, pageCtrl.page, sortType, toggle.value);
    }

    void OnSearchBtnClick(GameObject go)
    {
        inputText.value = string.Empty;
        inputText.SetActive(true);
        // Swaps the search button for an empty, focused input field.
        inputText.isSelected = true;
        searchBtn.SetActive(false);
    }

    void OnNameBtnClick(GameObject go)
    {
        sortType = 1;
        pageCtrl.page = 1;
        RequestHttp();
    }

    void OnLevelBtnClick(GameObject go)
    {
        sortType = 2;
        pageCtrl.page = 1;
        RequestHttp();
    }

    void OnStateBtnClick(GameObject go)
    {
        sortType = 3;
        pageCtrl.page = 1;
        RequestHttp();
    }

    void OnFollowTimeBtnClick(GameObject go)
    {
        sortType = 1;
        pageCtrl.page = 1;
        RequestHttp();
    }

    void OnToggleChanged(GameObject go)
    {
        // Filtering changes the row set, so paging restarts at page 1.
        pageCtrl.page = 1;
        RequestHttp();
    }

    void OnUpdateList(object sender, System.EventArgs e)
    {
        RequestHttp();
    }

    void OnHttpResult(JsonData json)
    {
		Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        // Only result 1 refreshes the list; any other code leaves the current rows, though the
        // loading panel is closed either way.
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            if(!itemList.isActived)
            {
                itemList.SetActive(true);
            }

            int page = int.Parse(json["page"].ToString());
            int total = int.Parse(json["total"].ToString());

            // The server's total goes to the base class, and both lists are rebuilt from this
            // page's "list" only.
            SetTotalNum(total);

            dataList.Clear();
            listJsonData.Clear();
            JsonData items = json["list"];
            for (int i = 0; i < items.Count; i++)
            {
                listJsonData.Add(items[i]);
                dataList.Add(items[i]);
            }

            tipLb.text = "你还没有关注任何人";
            // The tip text is set every time but shown only for an empty list.
            tipLb.gameObject.SetActive(items.Count < 1);

            itemList.SetDataList(dataList);
        }
    }

    void SearchName(string name)
    {
        NetworkUpdater.Instance.HttpReqSearchFollowList(OnHttpSearchResult, name);
    }

    List<object> GetSearchPageResult(int page)
    {
        List<object> result = new List<object>();
        int numOfPage = 6;
        // Six rows per page: page 2 covers indices 6 to 11, so 8 results give rows 6 and 7 there,
        // and a page past the end gives an empty list.
        int startIndex = (page - 1) * numOfPage;
        for(int i = startIndex; i < startIndex + numOfPage; ++i)
        {
            if (i < searchResultList.Count)
            {
                result.Add(searchResultList[i]);
            }
        }

        return result;
    }

    void OnHttpSearchResult(JsonData json)
    {
		Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            if (!itemList.isActived)
            {
                itemList.SetActive(true);
            }

            // The whole match list is kept and the view jumps to page 1 of it.
            isShowFindResult = true;
            searchResultList.Clear();
            JsonData items = json["list"];
            for (int i = 0; i < items.Count; i++)
            {
                searchResultList.Add(items[i]);
            }

            tipLb.text = "无搜索结果";
            tipLb.gameObject.SetActive(items.Count < 1);

            pageCtrl.page = 1;
            List<object> subList = GetSearchPageResult(pageCtrl.page);
            itemList.SetDataList(subList);

            for (int i = 0; i < subList.Count; i++)
            {
                RpFollowListItem item = itemList.GetItemAt(i);
                JsonData data = (JsonData)(subList[i]);
                string name = data["username"].ToString();

                // Highlights, in each name, the text still in the input box, in green via an NGUI
                // colour tag.
                item.SetName(InsertColor(name, inputText.value, "[00FF00FF]"));
            }

            // totalPage is reset to 1 just before the match count is passed to SetTotalNum.
            pageCtrl.totalPage = 1;
            SetTotalNum(items.Count);
        }
    }

    void ChangeListContent(string nameFilter)
    {
        // Empty or null text means the default list (page 1, sort 3); anything else becomes a
        // server search.
        if (string.IsNullOrEmpty(nameFilter))
        {
            pageCtrl.page = 1;
            pageCtrl.totalPage = 1;
            sortType = 3;
            RequestHttp();
        }
        else
        {
            SearchName(nameFilter);
        }
    }

    string InsertColor(string full, string sub, string insertStr)
    {
        string result = string.Empty;

        // Only the first case-sensitive match is wrapped: full "abcde" with sub "cd" gives "ab" +
        // insertStr + "cd[-]e", and a name without the text comes back unchanged.
        int index = full.IndexOf(sub);
        UnityEngine.Debug.Log("index:" + index);
        if (index < 0)
        {
            return full;
        }

        string part1 = full.Substring(0, index);
        int startIndex = index + sub.Length;
        string part2 = full.Substring(startIndex, full.Length - startIndex);
        result = part1 + insertStr + sub + "[-]" + part2;

        UnityEngine.Debug.Log("result:" + result);

        return result;
    }

    private void OnClearBtnClick(GameObject go)
    {
        inputText.value = string.Empty;
        searchBtn.SetActive(true);
        inputText.SetActive(false);

        // Clearing also leaves search mode by reloading the default list.
        ChangeListContent(null);
    }

    void OnSubmit()
    {
        // Bound to both onFinished and onSubmit, so either one starts a search with the current
        // text.
        ChangeListContent(inputText.value);
    }

    void OnTextChanged()
    {
        // Typing shows the clear button; nothing here hides it again.
        if (!clearBtn.activeSelf)
        {
            clearBtn.SetActive(true);
        }
    }
}
