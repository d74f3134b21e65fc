/*
 * Runs the account and settings panel: the login-state layout, name, age, sex, head icon and three
 * setting tabs. Init binds widgets by object name and creates the user, game and operation setting
 * sub-views. ShowUI picks the registered or unregistered layout from its argument, fills the
 * widgets from LocalDataMgr and selects a tab. Only then does it attach handlers, which CloseUI
 * removes. Age and sex edits are stored in LocalDataMgr first and then sent through
 * NetworkUpdater. Global events such as AgeChange or UserNameChange push outside changes back into
 * the widgets. Logging out asks for confirmation and then signs in again as a guest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Umeng;
using LitJson;
public class UserPanel : UIBase
{
	GameObject closeBtn;
	UIButton registerBtn;
	GameObject unregisterBtn;
	GameObject securityBtn;
	GameObject registerPanel;
	GameObject unregisterPanel;
	GameObject changeNameBtn;
	GameObject changePasswordBtn;

	/// <summary>
	/// Chooses the layout: true shows registerPanel and false shows unregisterPanel. It is set by
	/// ShowUI and by the RegisterChange event.
	/// </summary>
	bool isRegistered;
	UILabel userNamelbl;
	UILabel passwordlbl;
	UIInput ageIpt;
	UIToggle maleTG;
	UIToggle femaleTG;

    /// <summary>
    /// Holds the current user name plus a fixed second entry that opens the login panel.
    /// </summary>
    UIPopupList UserNamePopup;
    UILabel ChooseUserName;

    UIButton IconBtn;
    UITexture headImage;

    /// <summary>
    /// The three tab bodies; each tab handler shows exactly one of them and hides the other two.
    /// </summary>
    UserSettingView userSettingView;
    GameSettingView gameSettingView;
    OperationSettingView operationSettingView;
    UIToggle TabTg1;
    UIToggle TabTg2;
    UIToggle TabTg3;

    UIToggle agreementBtn;
    GameObject policyLabel;
    /// <summary>
    /// All lookups are by object name. ShowUI, AddEvent and RemoveEvent use these fields, so Init
    /// must have run first.
    /// </summary>
    public override void Init()
    {
        base.Init();
        TabTg1 = _OPLogicBase.GetComponent<UIToggle>("Tab1");
        TabTg2 = _OPLogicBase.GetComponent<UIToggle>("Tab2");
        TabTg3 = _OPLogicBase.GetComponent<UIToggle>("Tab3");

        closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
		registerBtn = _OPLogicBase.GetGameObject("RegisterBtn").GetComponent<UIButton>();
		unregisterBtn = _OPLogicBase.GetGameObject("UnregisterBtn");
		securityBtn = _OPLogicBase.GetGameObject("SecurityBtn");
		registerPanel = _OPLogicBase.GetGameObject("Register");
		unregisterPanel = _OPLogicBase.GetGameObject("UnRegister");
		changeNameBtn = _OPLogicBase.GetGameObject("ChangeNameBtn");
		changePasswordBtn = _OPLogicBase.GetGameObject("ChangePasswordBtn");

		userNamelbl = _OPLogicBase.GetGameObject("userNamelbl").GetComponent<UILabel>();
		passwordlbl = _OPLogicBase.GetGameObject("passwordlbl").GetComponent<UILabel>();
		ageIpt = _OPLogicBase.GetGameObject("ageIpt").GetComponent<UIInput>();

		maleTG = _OPLogicBase.GetGameObject("maleTG").GetComponent<UIToggle>();
		femaleTG = _OPLogicBase.GetGameObject("femaleTG").GetComponent<UIToggle>();

		UserNamePopup = _OPLogicBase.GetGameObject("UserNamePopup").GetComponent<UIPopupList>();
		ChooseUserName = _OPLogicBase.GetGameObject("ChooseUserName").GetComponent<UILabel>();
		IconBtn = _OPLogicBase.GetGameObject("IconBtn").GetComponent<UIButton>();
		headImage = _OPLogicBase.GetGameObject("headImage").GetComponent<UITexture>();
        userSettingView = new UserSettingView();
        userSettingView.SetDisplayObject(_OPLogicBase.GetGameObject("UserSetting"));
        gameSettingView = new GameSettingView();
        gameSettingView.SetDisplayObject(_OPLogicBase.GetGameObject("GameSetting"));
        operationSettingView = new OperationSettingView();
        operationSettingView.SetDisplayObject(_OPLogicBase.GetGameObject("OperationSetting"));
        agreementBtn = _OPLogicBase.GetGameObject("agreementBtn").GetComponent<UIToggle>();
        policyLabel = _OPLogicBase.GetGameObject("policyLabel");
    }

    void AddEvent()
    {
        // Each onClick is assigned, not added, so a second AddEvent replaces these click handlers
        // instead of stacking them.
        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(registerBtn.gameObject).onClick = OnRegisterBtnClick;
        UIEventListener.Get(unregisterBtn).onClick = OnUnregisterBtnClick;
        UIEventListener.Get(securityBtn).onClick = OnSecurityBtnClick;
        UIEventListener.Get(changeNameBtn).onClick = OnChangeNameBtnClick;
        UIEventListener.Get(changePasswordBtn).onClick = OnChangePasswordBtnClick;
        UIEventListener.Get(maleTG.gameObject).onClick = OnMaleTGClick;
        UIEventListener.Get(femaleTG.gameObject).onClick = OnFemaleTGClick;
        UIEventListener.Get(IconBtn.gameObject).onClick = OnIconBtnClick;
        UIEventListener.Get(TabTg1.gameObject).onClick = OnTab1Click;
        UIEventListener.Get(TabTg2.gameObject).onClick = OnTab2Click;
        UIEventListener.Get(TabTg3.gameObject).onClick = OnTab3Click;

        // Each of these global listeners has a matching removal in RemoveEvent that uses the same
        // method group.
        Singleton<EventManager>.Instance.AddEventListener("RegisterChange", RegisterChangeEventHandler);
        Singleton<EventManager>.Instance.AddEventListener("UserNameChange", UserNameChangeEventHandler);

        Singleton<EventManager>.Instance.AddEventListener("TouXiangChange", TouXiangChangeEventHandler);
        Singleton<EventManager>.Instance.AddEventListener("AgeChange", AgeChangeEventHandler);
        Singleton<EventManager>.Instance.AddEventListener("SexChange", SexChangeEventHandler);

        // Replaces any existing onChange list with a single delegate, so only OnAgeChangeCallback
        // runs on age edits.
        ageIpt.onChange = new List<EventDelegate>() { new EventDelegate(OnAgeChangeCallback) };
        UserNamePopup.onChange = new List<EventDelegate>() { new EventDelegate(OnAccountChangeCallback) };
        UIEventListener.Get(agreementBtn.gameObject).onClick = OnAgreementBtnClick;
        UIEventListener.Get(policyLabel).onClick = OnPolicyLabelClick;
    }

    /// <summary>
    /// Detaches the global listeners, the onChange lists and the click handlers set to null below;
    /// called from CloseUI.
    /// </summary>
    void RemoveEvent()
    {
        UIEventListener.Get(closeBtn).onClick = null;
        UIEventListener.Get(registerBtn.gameObject).onClick = null;
        UIEventListener.Get(unregisterBtn).onClick = null;
        UIEventListener.Get(securityBtn).onClick = null;
        UIEventListener.Get(changeNameBtn).onClick = null;
        UIEventListener.Get(changePasswordBtn).onClick = null;
        UIEventListener.Get(maleTG.gameObject).onClick = null;
        UIEventListener.Get(femaleTG.gameObject).onClick = null;
        UIEventListener.Get(IconBtn.gameObject).onClick = null;
        UIEventListener.Get(TabTg1.gameObject).onClick = null;
        UIEventListener.Get(TabTg2.gameObject).onClick = null;
        UIEventListener.Get(TabTg3.gameObject).onClick = null;

        Singleton<EventManager>.Instance.RemoveEventListener("RegisterChange", RegisterChangeEventHandler);
        Singleton<EventManager>.Instance.RemoveEventListener("UserNameChange", UserNameChangeEventHandler);

        Singleton<EventManager>.Instance.RemoveEventListener("TouXiangChange", TouXiangChangeEventHandler);
        Singleton<EventManager>.Instance.RemoveEventListener("AgeChange", AgeChangeEventHandler);
        Singleton<EventManager>.Instance.RemoveEventListener("SexChange", SexChangeEventHandler);

        // With onChange nulled, edits to the age input and the name popup send no requests while
        // the panel is closed.
        ageIpt.onChange = null;
        UserNamePopup.onChange = null;
        UIEventListener.Get(policyLabel).onClick = null;
    }

    /// <summary>
    /// Any non-null arg whose text is not empty means registered: an arg of "abc" shows
    /// registerPanel, while null or an empty string shows unregisterPanel. The widgets are filled
    /// before AddEvent, so these writes do not reach the handlers this class attaches.
    /// </summary>
    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName);

        isRegistered = arg != null && !string.IsNullOrEmpty(arg.ToString());
        registerPanel.SetActive(isRegistered);
        unregisterPanel.SetActive(!isRegistered);
        RefreshUI();
        userNamelbl.text = LocalDataMgr.UserName;
		ageIpt.value = LocalDataMgr.Age.ToString();
		// Sex 1 checks the male toggle and 2 the female toggle; any other value leaves both
		// unchecked.
		maleTG.value = LocalDataMgr.Sex == 1;
        femaleTG.value = LocalDataMgr.Sex == 2;

        UserNamePopup.items = new List<string>() { LocalDataMgr.UserName ,"切换用户"};
        ChooseUserName.text = LocalDataMgr.UserName;

        // With CommonValue.sh at 0, tab 1 is shown and selected; otherwise tab 1 is hidden and tab
        // 2 is selected. The click handler is called directly because click listeners are attached
        // only later, in AddEvent.
        if (CommonValue.sh == 0)
        {
            TabTg1.gameObject.SetActive(true);
            TabTg1.Set(true);
            OnTab1Click(TabTg1.gameObject);
        }
        else
        {
            TabTg1.gameObject.SetActive(false);
            TabTg2.Set(true);
            OnTab2Click(TabTg2.gameObject);
        }
        AddEvent();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();
    }
    //年龄改变
    public void OnAgeChangeCallback()
    {
        // Empty text is skipped. Otherwise the age is stored locally and the raw text is sent with
        // the UID. Text that is not an integer makes int.Parse throw before any request is made.
        if (!string.IsNullOrEmpty(ageIpt.value))
        {
            LocalDataMgr.Age = int.Parse(ageIpt.value);
            NetworkUpdater.Instance.HttpReqChangeAge(HttpChangeAgeCallBack,LocalDataMgr.UID,ageIpt.value);
        }
    }

    /// <summary>
    /// The reply to the age request is not read.
    /// </summary>
    void HttpChangeAgeCallBack(JsonData data)
    {
    }

    void OnCloseBtnClick(GameObject go)
    {
		Singleton<UIManager>.Instance.CloseUI(GamePanelResName.UserPanel);
    }

	void OnRegisterBtnClick(GameObject go)
	{
       // Records an analytics event, then opens the register panel with the argument "reg".
       Analytics.Event("seting_01");
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RegisterPanel,"reg");
	}

	void OnUnregisterBtnClick(GameObject go)
	{
        // Logging out is not immediate: a confirmation dialog reports the choice to onDialogClick.
        DialogViewData msgarg = new DialogViewData();
        msgarg.text = "你确定要退出当前帐号吗？";
        msgarg.onDialogClick = onDialogClick;
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MiniDialogPopPanel, msgarg);
    }

    void onDialogClick(int flag)
    {
        // Only YES acts. It switches to the unregistered layout, clears the stored password and
        // requests a UID login with null arguments, and LoginAsGuest handles the reply.
        if (flag == DialogViewData.YES)
        {
            registerPanel.SetActive(false);
            unregisterPanel.SetActive(true);
            LocalDataMgr.Password = string.Empty;
            NetworkUpdater.Instance.HttpReqUIDLogin(LoginAsGuest,null,null);
        }
    }

	private void LoginAsGuest(JsonData data)
	{
		// Only a result of 1 acts. Any other result leaves the panel in the unregistered layout
		// with the password already cleared.
		int result = int.Parse(data["result"].ToString());
		if (result == 1)
		{
            // Order matters here. LogoutMessage and the offline status go out before the local
            // login data is cleared and replaced from the reply. The online status, the reopened
            // login panel and LoginMessage follow once the new UID is loaded.
            Singleton<EventManager>.Instance.FireEvent("LogoutMessage", this, null);
            NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.Offline);
            LocalDataMgr.UserLoginOut();
			LocalDataMgr.ParseJson(data);
            LocalDataMgr.ReLoadSetting();
            UserInfoVo.UpdateMe();
            GA.ProfileSignIn(LocalDataMgr.UID);
            NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.Online);
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LoginPanel);
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoginPanel,null);
            ShorUrlDownloadCtrl.Instance.GetShortUrl(null);

            Singleton<EventManager>.Instance.FireEvent("LoginMessage", this, null);
        }
	}
	void OnSecurityBtnClick(GameObject go)
	{
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SecurityPanel, null);
	}
	void OnChangeNameBtnClick(GameObject go)
	{
        // Name and password changes both go through GetCodePanel1, which receives the target panel
        // name as its argument.
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.GetCodePanel1, GamePanelResName.ChangeNamePanel);
	}
	void OnChangePasswordBtnClick(GameObject go)
	{
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.GetCodePanel1, GamePanelResName.ChangePasswordPanel);
	}
	void OnMaleTGClick(GameObject go)
	{
		// The local sex is set before the request, so the request and its callback both use the
		// new value.
		LocalDataMgr.Sex = 1;
        NetworkUpdater.Instance.HttpReqChangeSex(HttpChangeSexCallBack,LocalDataMgr.UID, LocalDataMgr.Sex);
	}
	void OnFemaleTGClick(GameObject go)
	{
		LocalDataMgr.Sex = 2;
        NetworkUpdater.Instance.HttpReqChangeSex(HttpChangeSexCallBack,LocalDataMgr.UID, LocalDataMgr.Sex);
	}

    void HttpChangeSexCallBack(JsonData data)
    {
        // Copies LocalDataMgr.Sex, not a value from the reply, into the cached UserInfoVo for this
        // UID.
        UserInfoVo userInfo = UserInfoVo.GetData(LocalDataMgr.UID);
        userInfo.sex = LocalDataMgr.Sex;
    }

	void RegisterChangeEventHandler(object sender, EventArgs e)
	{
		// Args of any other type are ignored, and the layout stays as it is.
		if (e is BoolResultEventArgs)
		{
			isRegistered = ((e as BoolResultEventArgs)).Result;
			registerPanel.SetActive(isRegistered);
			unregisterPanel.SetActive(!isRegistered);
		}
	}

    void UserNameChangeEventHandler(object sender, EventArgs e)
    {
        // Refreshes the same three places that ShowUI fills with the user name.
        userNamelbl.text = LocalDataMgr.UserName;
        UserNamePopup.items = new List<string>() { LocalDataMgr.UserName, "切换用户" };
        ChooseUserName.text = LocalDataMgr.UserName;
    }

    void OnIconBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.HeadIconsPopPanel, null);
    }

    void TouXiangChangeEventHandler(object sender, EventArgs e)
    {
        // A head icon change redraws both the custom head image and the icon sprite.
        RefreshUI();
    }

    void AgeChangeEventHandler(object sender, EventArgs e)
	{
        // onChange is detached while the value is written, so an age change coming from elsewhere
        // is not sent back through OnAgeChangeCallback; it is then attached again.
        ageIpt.onChange = null;
		ageIpt.value = LocalDataMgr.Age.ToString();
        ageIpt.onChange = new List<EventDelegate>() { new EventDelegate(OnAgeChangeCallback) };
    }

	void SexChangeEventHandler(object sender, EventArgs e)
	{
		// An unset sex of 0 is replaced by a random 1 or 2 and saved locally; Random.Range with
		// int bounds excludes 3. Setting toggle values here sends no request, because requests go
		// out only from the click handlers.
		var temp = LocalDataMgr.Sex == 0 ? UnityEngine.Random.Range(1,3):LocalDataMgr.Sex;
        if (LocalDataMgr.Sex == 0)
        {
            LocalDataMgr.Sex = temp;
        }
        maleTG.value =  temp == 1;
		femaleTG.value = temp == 2;
	}
    void LoadSelfHeadFinish(Texture2D text)
    {
        // Runs when the asynchronous download finishes and puts the loaded texture on the head
        // image.
        headImage.mainTexture = text;
    }
    void RefreshUI()
    {
        // HeadImage 1 means a custom head image, so the pooled texture for this UID and version is
        // used. If none is cached and a downloader exists, the image is loaded and applied later
        // by LoadSelfHeadFinish.
        if (LocalDataMgr.HeadImage == 1)
        {
            headImage.gameObject.SetActive(true);
            headImage.mainTexture = HeadImagePool.GetHeadImage(LocalDataMgr.UID, LocalDataMgr.HeadImageVersion);
            if (headImage.mainTexture == null && DownloadHeadImage.Instance != null)
            {
                DownloadHeadImage.Instance.LoadHeadImage(LocalDataMgr.UID, LoadSelfHeadFinish, LocalDataMgr.HeadImageVersion);
            }
        }
        else
        {
            headImage.gameObject.SetActive(false);
        }

        // Touxiang 1 to 6 picks a built-in icon sprite; other values leave the current sprite
        // unchanged.
        switch (LocalDataMgr.Touxiang)
        {
            case 1:
                IconBtn.normalSprite = "y-touxiang1";
                break;
            case 2:
                IconBtn.normalSprite = "y-touxiang2";
                break;
            case 3:
                IconBtn.normalSprite = "y-touxiang3";
                break;
            case 4:
                IconBtn.normalSprite = "y-touxiang4";
                break;
            case 5:
                IconBtn.normalSprite = "y-touxiang5";
                break;
            case 6:
                IconBtn.normalSprite = "y-touxiang6";
                break;
        }
    }

    public void OnAccountChangeCallback()
    {
        // Acts only when the pick differs from the label. The fixed second entry opens
        // NewLoginPanel and leaves the label alone; any other entry becomes the label.
        if (ChooseUserName.text != UserNamePopup.value)
        {
            if(UserNamePopup.value == "切换用户")
            {
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.NewLoginPanel, null);
            }
            else
            {
                ChooseUserName.text = UserNamePopup.value;
            }
        }
    }

    void OnTab1Click(GameObject go)
    {
        userSettingView.Show();
        gameSettingView.Hide();
        operationSettingView.Hide();
        
    }

    void OnTab2Click(GameObject go)
    {
        userSettingView.Hide();
        gameSettingView.Show();
        operationSettingView.Hide();

    }

    void OnTab3Click(GameObject go)
    {
        userSettingView.Hide();
        gameSettingView.Hide();
        operationSettingView.Show();
    }
    void OnAgreementBtnClick(GameObject go)
    {
        // The register button is usable only while the agreement toggle is checked.
        registerBtn.isEnabled = agreementBtn.value;
    }
    void OnPolicyLabelClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.PolicyPanel, null);
    }
}
