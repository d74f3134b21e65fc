/*
 * Drives a friend-search page that looks up a player by name and lets the user follow the result,
 * and it also shows the user's own ID and a QR code of their share link. OnActive attaches every
 * button and input handler when the page is shown and clears them when it is hidden, so handlers
 * only fire while it is visible. On show, the QR image is fetched at once if LocalDataMgr.MyURL is
 * already set; otherwise the share info is requested first and the image loads from that callback.
 * A successful search fills the user info box and stores the found uid, which the follow button
 * reads back through UserInfoVo.
 */
using UnityEngine;

public class FindFriendPage : UIBaseItem
{
    private GameObject searchBtn;
    private GameObject clearBtn;
    private GameObject qrcodeBtn;
    private GameObject addressBtn;
    private UIInputAutoSubmit inputText;

    private GameObject resultBox;
    private UserInfoBox userInfoBox;
    private GameObject closeFoundBtn;
    private UIButton followBtn;
    private UILabel followLb;

    private UILabel qrcodeLb;
    private UITexture qrcodeImage;
    /// <summary>
    /// Uid of the user last shown in resultBox, set by OnFindResult and read by the follow request
    /// and its callback; it is null until a search succeeds.
    /// </summary>
    private string uid;
    private GameObject loadingIcon;
    /// <summary>
    /// The QR image request in flight, kept so it can be cancelled on hide, dispose or reload;
    /// OnImageLoaded sets it back to null once the texture arrives.
    /// </summary>
    private HttpLoader loader;

    /// <summary>
    /// Placeholder text for the empty input; OnSearchBtnClick rejects this exact text so the hint
    /// is never sent as a name.
    /// </summary>
    private readonly string defaultText = "泡泡号/用户名";

    public FindFriendPage(GameObject go)
        : base(go)
    {

    }

    protected override void OnConfig()
    {
        base.OnConfig();
        searchBtn = GetChild("searchBtn");
        clearBtn = GetChild("clearBtn");
        qrcodeBtn = GetChild("qrcodeBtn");
        addressBtn = GetChild("addressBtn");
        inputText = new UIInputAutoSubmit(GetChild("inputBox"));
        inputText.undoList.Add(clearBtn);

        resultBox = GetChild("resultBox");
        userInfoBox = new UserInfoBox(GetChild("resultBox/userInfoBox"));
        followBtn = GetChild("resultBox/followBtn").GetComponent<UIButton>();
        followLb = GetChild("resultBox/followBtn/Label").GetComponent<UILabel>();

        qrcodeLb = GetChild("qrcodeLb").GetComponent<UILabel>();
        qrcodeImage = GetChild("qrcodeImage").GetComponent<UITexture>();
        loadingIcon = GetChild("qrcodeImage/loading");

        closeFoundBtn = GetChild("resultBox/closeBtn");

        // The result panel stays hidden until a search succeeds, and the address-book button is
        // hidden from the start even though addEvents still binds its click.
        resultBox.SetActive(false);
        addressBtn.SetActive(false);
    }

    protected override void OnDispose()
    {
        // The child wrappers are disposed before base.OnDispose runs and before their references
        // are cleared.
        userInfoBox.Dispose();
        inputText.Dispose();
        base.OnDispose();
        searchBtn = null;
        clearBtn = null;
        qrcodeBtn = null;
        addressBtn = null;
        inputText = null;

        resultBox = null;
        userInfoBox = null;
        followBtn = null;
        followLb = null;
        closeFoundBtn = null;

        qrcodeLb = null;
        qrcodeImage = null;
        loadingIcon = null;
        // A pending QR download is cancelled with the same callback it was started with, so the
        // callback no longer targets the fields cleared above.
        if (loader != null)
            loader.Cancel(OnImageLoaded);
        loader = null;
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        // Handlers are attached on show and detached on hide, so clicks and input events on an
        // inactive page reach no method.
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
        UIEventListener.Get(searchBtn, true).onClick = OnSearchBtnClick;
        UIEventListener.Get(clearBtn, true).onClick = OnClearBtnClick;
        UIEventListener.Get(qrcodeBtn, true).onClick = OnQrcodeBtnClick;
        UIEventListener.Get(addressBtn, true).onClick = OnAddressBtnClick;

        UIEventListener.Get(followBtn.gameObject, true).onClick = OnFollowBtnClick;
        UIEventListener.Get(closeFoundBtn, true).onClick = OnCloseBtnClick;

        // Finishing or submitting the input runs the same search as the search button.
        inputText.onFinished = OnSubmit;
        inputText.onSubmit = OnSubmit;
        inputText.onChanged = OnTextChanged;
    }

    private void removeEvents()
    {
        UIEventListener.Get(searchBtn, true).onClick = null;
        UIEventListener.Get(clearBtn, true).onClick = null;
        UIEventListener.Get(qrcodeBtn.gameObject, true).onClick = null;
        UIEventListener.Get(addressBtn, true).onClick = null;

        UIEventListener.Get(followBtn.gameObject, true).onClick = null;
        UIEventListener.Get(closeFoundBtn, true).onClick = null;

        inputText.onFinished = null;
        inputText.onSubmit = null;
        inputText.onChanged = null;
    }

    private void onShow()
    {
        inputText.defaultText = defaultText;

        // loadingIcon stays visible until OnImageLoaded hides it, and the clear button starts
        // hidden until the first text change.
        loadingIcon.SetActive(true);
        clearBtn.SetActive(false);
        qrcodeLb.text = "泡泡号：" + LocalDataMgr.PPID.ToString();
        // With no cached share URL, the share info is fetched and OnHttpResult loads the QR image
        // after the short URL arrives; otherwise the cached URL is used right away.
        if (string.IsNullOrEmpty(LocalDataMgr.MyURL))
        {
            NetworkUpdater.Instance.HttpReqGetMyShareInfo(OnHttpResult);
        }
        else
        {
            LoadQrCodeImage();
        }
    }

    private void onHide()
    {
        // Only the image download is cancelled here; search and follow requests are left as they
        // are.
        if (loader != null)
            loader.Cancel(OnImageLoaded);
    }
    private void OnCloseBtnClick(GameObject go)
    {
        resultBox.SetActive(false);
    }
    private void OnSearchBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("findfriends_01");
        // Checks run in order: empty input, placeholder text, sensitive-word filter, then length.
        // Each failure shows a message and returns without a request.
        string txt = inputText.value;
        if (string.IsNullOrEmpty(txt))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("输入不能为空哦！", PopType.Common);
            return;
        }
        if (txt == defaultText)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("输入不能用默认文字！", PopType.Common);
            return;
        }

        if (!UnsafeConfig.CheckTextSafe(txt))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("用户名包含敏感词汇！", PopType.Warning);
            // After a filter hit, the input is selected again so the user can edit the text.
            inputText.isSelected = true;
            return;
        }

        {
            // The length limit is checked locally. For example, a 33-character name is refused
            // with a message that includes 32, while a 32-character name is sent.
            int nameLen = 32;
            if (txt.Length > nameLen)
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg(string.Format("名字超过{0}个字的玩家还没有注册哦！", nameLen), PopType.Common);
                return;
            }
            NetworkUpdater.Instance.HttpReqUserInfoByName(OnFindResult, txt);
        }
        // Any earlier result is hidden once the request is sent; OnFindResult shows the panel
        // again on success.
        resultBox.SetActive(false);
    }

    private void OnClearBtnClick(GameObject go)
    {
        clearBtn.SetActive(false);
        inputText.value = string.Empty;
    }

    private void OnQrcodeBtnClick(GameObject go)
    {
        Singleton<PopMessageItemMgr>.Instance.ShowMsg("功能未开放!", PopType.Common);
    }

    private void OnAddressBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("findfriends_02");
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.AddressBookPopPanel, null);

    }

    //关注
    private void OnFollowBtnClick(GameObject go)
    {
        UserInfoVo data = UserInfoVo.GetData(uid);
        // A relation of 2 or more stops here with a message; 0 and 1 send the follow request, even
        // though UpdateFollowState already labels 1 as followed.
        if (data.relation >= 2)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("你已关注过了", PopType.Common);
        }
        else
        {
            NetworkUpdater.Instance.HttpReqGetFollowAddGame(OnFollowResult, uid);
        }
    }

    private void OnFindResult(LitJson.JsonData json)
    {
        // A result of 1 means the player was found. The record is taken from UserInfoVo by the
        // response's fid, filled from the whole JSON, and its uid is kept for the follow button.
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            resultBox.SetActive(true);
            UserInfoVo data = UserInfoVo.GetData(json["fid"].ToString());
            data.ParseJson(json);
            uid = data.uid;
            UpdateFollowState(data.relation);

            userInfoBox.SetData(data);
            userInfoBox.SetAgeText(string.Format("{0}岁/", data.age));
        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("该玩家不存在，请重新查找", PopType.Common);
        }
    }

    private void OnFollowResult(LitJson.JsonData json)
    {
        // The relation from the response is written to the cached record and the button before
        // result is checked, so the label follows the server value whatever the result; only the
        // success message depends on result being 1.
        int result = int.Parse(json["result"].ToString());
        UserInfoVo data = UserInfoVo.GetData(uid);
        data.relation = int.Parse(json["relation"].ToString());
        UpdateFollowState(data.relation);
        UserInfoVo.UpdateRelation(data);
        if (result == 1)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("关注成功！", PopType.Common);
        }
    }

    /// <summary>
    /// Maps a relation code to the button's look and label. Any positive value uses the second
    /// sprite; 1 or 2 read as followed, 3 as mutual, and anything else as the follow prompt. For
    /// example, 3 gives the second sprite with the mutual label, while 4 gives the second sprite
    /// with the follow prompt.
    /// </summary>
    void UpdateFollowState(int state)
    {
        if (state > 0)
            followBtn.normalSprite = "g-shangchuanluyin2";
        else
            followBtn.normalSprite = "g-shangchuanluyin1";

        if (state == 1 || state == 2)
        {
            followLb.text = "已关注";
        }
        else if (state == 3)
        {
            followLb.text = "互相关注";
        }
        else
        {
            followLb.text = "+关注";
        }
    }

    private void OnSubmit()
    {
        // Input callbacks pass null as the button, and OnSearchBtnClick does not use its argument.
        OnSearchBtnClick(null);
    }

    void OnTextChanged()
    {
        // Any change shows the clear button, including one that leaves the field empty; only
        // OnClearBtnClick hides it again.
        if (!clearBtn.activeSelf)
        {
            clearBtn.SetActive(true);
        }
    }

    private void OnHttpResult(LitJson.JsonData json)
    {
        // On success a short URL is requested. Its callback does not use its url parameter,
        // because LoadQrCodeImage reads LocalDataMgr.MyURL. Any other result leaves the loading
        // icon showing.
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            //短链请求链接
            ShorUrlDownloadCtrl.Instance.GetShortUrl((url) =>
            {
                LoadQrCodeImage();
            });
        }
    }

    void LoadQrCodeImage()
    {
        // An earlier download is cancelled first, so only the newest request sets the texture.
        if (loader != null)
            loader.Cancel(OnImageLoaded);

        string url = LocalDataMgr.MyURL;
        Debug.Log("LoadQrCodeImage()" + url);
        // The share URL is escaped and sent as the data parameter of a QR image service; the size
        // parameter is 11 here and 8 on PptAwardPage.
        url = "http://api.k780.com:88/?app=qr.get&level=L&size=11&data=" + WWW.EscapeURL(url);
        loader = HttpLoader.GetInstance(url, true);
        loader.Request(OnImageLoaded, 0);
    }

    private void OnImageLoaded(WWW www)
    {
        qrcodeImage.mainTexture = www.texture;
        // Setting loader to null records that no download is pending, so later cancel calls are
        // skipped.
        loader = null;
        loadingIcon.SetActive(false);
    }
}
