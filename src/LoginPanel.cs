/*
 * Drives the main lobby panel. Init finds its widgets by name and loads a channel XML that decides
 * whether the share button shows. ShowUI wires button and event-bus listeners, then fetches or
 * reuses the server list and handles pending reports, registration reminders and mail; CloseUI
 * unhooks the listeners again. The chosen server, ping and star count drive the labels. Landing
 * validates the nickname, sends any pending battle report and fetches skin and play data, then
 * hands over to the battle stage through a loading panel and a timer. The mvc controller is
 * created in ShowUI, so AddEvent and the handlers that send messages need ShowUI to have run
 * first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using LitJson;
using galrera.mvc;

public class LoginPanel : UIBase
{
    private UIInput accountIpt; //玩家昵称
    /// <summary>
    /// Last known ping in ms, shown by UpdateRegion; ShowUI resets it to a random value until
    /// OnUpdatePingHandler supplies one.
    /// </summary>
    private int ping = 33;
    private GameObject randomBtn; //随机名称
    private GameObject landBtn; //开始游戏
    private UIPopupList serverPopupList; //服务器列表
    private GameObject setBtn; //设置
    private GameObject teamModeBtn; //组队
    private GameObject roomModeBtn; //创建房间
    private GameObject onlineBtn; //必胜模式
    private GameObject relationBtn; //好友
    private GameObject rankBtn; //排行
    private GameObject clearBtn; //清缓存
    private GameObject signBtn;//签到
    private UILabel accountLbl; //玩家账号
    private UISprite iconSp; //段位图标
    private UILabel regionLbl; //区服
    private UISprite touXiangSp; //头像
    private GameObject listBtn; //下拉服务器列表
    private UILabel levelLbl; //段位
    private List<UIToggle> stars;  //星星按钮
    private UIGrid starGrid;
    private UILabel starLbl;//星星文本
    private GameObject receiveLogBtn;
    private GameObject showLogBtn;
    private UITable duanweiTable;
    private UISprite starSp;
    private GameObject UserInfo; //玩家详细信息
    private GameObject magicHouseBtn;//大厅按钮
    private GameObject shareBtn;
    private GameObject friendBtn;
    private  GameObject captureBtn;
    private UILabel versionLb;
    private UITexture headImage;		//头像
    private GameObject activityGrid;
    // 邮件
    private GameObject messageGrid;     
    private GameObject mailBtn;      // 邮件按钮
    private GameObject mailRedPoint; // 邮件红点提示

    /// <summary>
    /// Timer handle set in ShowBattleReadyPanel and zeroed by ChangeStage once the timer fires.
    /// </summary>
    private uint delayTimeID = 0;
    /// <summary>
    /// Set by Init and cleared in onDestroy; RemoveEvent and StarNumChangeEventHandler do nothing
    /// while it is false.
    /// </summary>
    private bool isInited = false;
    /// <summary>
    /// True once the server list has been fetched, so later ShowUI calls rebuild the popup from
    /// ServerConfig instead of requesting it again.
    /// </summary>
    private bool isRequested = false;
    /// <summary>
    /// Set when CheckRegRemind decides to raise the registration dialog, so CloseUI knows to close
    /// BigDialogPopPanel.
    /// </summary>
    private bool hasRegDialog = false;
    /// <summary>
    /// Created lazily in ShowUI; used to send game messages and to listen for ping updates.
    /// </summary>
    private GameCtrlBase mvc;
    private GameObject uiFx;
    public override void Init()
    {
        base.Init();
        isInited = true;
        // DestroyCS calls onDestroy when this panel's GameObject is destroyed.
        DestroyCS m = m_gameobj.AddComponent<DestroyCS>();
        m.onDestroy = onDestroy;
        accountIpt = _OPLogicBase.GetGameObject("accountIpt").GetComponent<UIInput>();
        randomBtn = _OPLogicBase.GetGameObject("randomBtn");
        landBtn = _OPLogicBase.GetGameObject("landBtn");
        serverPopupList = _OPLogicBase.GetGameObject("serverPopupList").GetComponent<UIPopupList>();
        setBtn = _OPLogicBase.GetGameObject("SetBtn");
        teamModeBtn = _OPLogicBase.GetGameObject("TeamMode");
        roomModeBtn = _OPLogicBase.GetGameObject("RoomMode");
        onlineBtn = _OPLogicBase.GetGameObject("onlineBtn");
        relationBtn = _OPLogicBase.GetGameObject("Friend");
        rankBtn = _OPLogicBase.GetGameObject("Rank");
        clearBtn = _OPLogicBase.GetGameObject("ClearBtn");
        accountLbl = _OPLogicBase.GetGameObject("account").GetComponent<UILabel>();
        iconSp = _OPLogicBase.GetGameObject("icon").GetComponent<UISprite>();
        regionLbl = _OPLogicBase.GetGameObject("Region").GetComponent<UILabel>();
        touXiangSp = _OPLogicBase.GetGameObject("touXiangBtn").GetComponent<UISprite>();
		headImage = _OPLogicBase.GetGameObject("headImage").GetComponent<UITexture>();
        listBtn = _OPLogicBase.GetGameObject("listBtn");
        levelLbl = _OPLogicBase.GetGameObject("levelLbl").GetComponent<UILabel>();
        starGrid = _OPLogicBase.GetGameObject("starGrid").GetComponent<UIGrid>();
        starLbl = _OPLogicBase.GetGameObject("starLbl").GetComponent<UILabel>();
        duanweiTable = _OPLogicBase.GetGameObject("duanwei").GetComponent<UITable>();
        starSp = _OPLogicBase.GetGameObject("star").GetComponent<UISprite>();
        versionLb = _OPLogicBase.GetGameObject("versionLb").GetComponent<UILabel>();
        receiveLogBtn = _OPLogicBase.GetGameObject("ReceiveLogBtn");
        showLogBtn = _OPLogicBase.GetGameObject("ShowLogBtn");
        magicHouseBtn = _OPLogicBase.GetGameObject("MagicHouseBtn");
        signBtn = _OPLogicBase.GetGameObject("SignBtn");
        shareBtn = _OPLogicBase.GetGameObject("ShareBtn");
        friendBtn = _OPLogicBase.GetGameObject("friendBtn");
        captureBtn = _OPLogicBase.GetGameObject("CaptureBtn");
        activityGrid = _OPLogicBase.GetGameObject("ActivityGrid");
        mailBtn = _OPLogicBase.GetGameObject("mailBtn");
        mailRedPoint = _OPLogicBase.GetGameObject("mailredpoint");
        messageGrid = _OPLogicBase.GetGameObject("MessageGrid");
        // Clear-cache, log-toggle and capture buttons are visible only when
        // GameConfig.ShowDebugBtn is on.
        clearBtn.SetActive(GameConfig.ShowDebugBtn);
        receiveLogBtn.SetActive(GameConfig.ShowDebugBtn);
        showLogBtn.SetActive(GameConfig.ShowDebugBtn);
        captureBtn.SetActive(GameConfig.ShowDebugBtn);
        // Seven star toggles in order; StarNumChangeEventHandler compares indexes 0 to 6 against
        // the star count and the level's star total.
        stars = new List<UIToggle>();
        stars.Add(_OPLogicBase.GetGameObject("Star1").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star2").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star3").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star4").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star5").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star6").GetComponent<UIToggle>());
        stars.Add(_OPLogicBase.GetGameObject("Star7").GetComponent<UIToggle>());
        UserInfo = _OPLogicBase.GetGameObject("UserInfo");
        accountIpt.value = LocalDataMgr.PlayerName;
        accountLbl.text = LocalDataMgr.UserName;
        uiFx = _OPLogicBase.GetGameObject("uiFx");
        // 初始化渠道号
        CommonValue.sh = 1;
        // 退托管渠道
        shareBtn.SetActive(false);
        // Init starts from channel flag 1, with the share button hidden and the short settings
        // label; OnXMLLoaded switches both only when the channel's flag turns out to be 0.
        UILabel setLbl = OPLogicBase.GetGameObject(setBtn, "Label").GetComponent<UILabel>();
        setLbl.text = "设置";

        // The current timestamp in the query makes each request URL distinct; the loaded text
        // arrives in OnXMLLoaded.
        HttpLoader loader = HttpLoader.GetInstance("platform_infos.xml?t=" + MathUtil.GetTimestamp(), false);
        loader.Request(OnXMLLoaded, VersionConfig.GetVersion("Platform"));
    }

    /**
     * 当渠道切换xml加载完成
     */
    public void OnXMLLoaded(WWW www)
    {
        // A null response skips parsing, leaving sh at its current value for the check below.
        if (null != www)
        {
            StringReader sr = new StringReader(www.text);
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, the XML loader does not fetch external resources the document
            // references.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(sr.ReadToEnd());
            try
            {
                // Looks for a child of the data root named after the current channel; a missing
                // node leaves sh unchanged, and non-numeric text throws into the catch, which only
                // logs.
                XmlNode node = xmlDoc.SelectSingleNode("/data/" + CommonValue.ChannelName);
                if (null != node)
                {
                    // 设置渠道标识
                    CommonValue.sh = int.Parse(node.InnerText);
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
        // Only flag 0 reveals the share button and renames the settings label; any other value
        // keeps the state set in Init.
        if (CommonValue.sh == 0)
        {
            // 开托管渠道
            shareBtn.SetActive(true);
            UILabel setLbl = OPLogicBase.GetGameObject(setBtn, "Label").GetComponent<UILabel>();
            setLbl.text = "账号&设置";
        }
    }

    /// <summary>
    /// Registers every UI and event-bus handler; RemoveEvent mirrors each line, so any handler
    /// added here needs a matching removal there. Runs from each ShowUI, after mvc exists.
    /// </summary>
    private void AddEvent()
    {
        UIEventListener.Get(randomBtn).onClick = OnRandName;
        UIEventListener.Get(landBtn).onClick = OnLandBtnClick;
        UIEventListener.Get(teamModeBtn).onClick = OnTeamModeClick;
        UIEventListener.Get(roomModeBtn).onClick = OnRoomModeClick;
        UIEventListener.Get(onlineBtn).onClick = OnOnlineClick;
        UIEventListener.Get(relationBtn).onClick = OnRelationBtnClick;
        UIEventListener.Get(rankBtn).onClick = OnRankBtnClick;
        UIEventListener.Get(clearBtn).onClick = OnClearBtnClick;
        UIEventListener.Get(captureBtn).onClick = OnCaptureBtnClick;
        UIEventListener.Get(setBtn.gameObject).onClick = OnSetBtnClick;
        UIEventListener.Get(listBtn).onClick = OnListBtnClick;
        // Replaces any existing onChange delegates on the input, so the nickname is saved on each
        // edit.
        accountIpt.onChange = new List<EventDelegate> { new EventDelegate(this.OnAccountChangeCallback) };
        Singleton<EventManager>.Instance.AddEventListener("UserNameChange", UserNameChangeEventHandler);
        Singleton<EventManager>.Instance.AddEventListener("TouXiangChange", TouXiangChangeEventHandler);
        Singleton<EventManager>.Instance.AddEventListener("StarNumChange", StarNumChangeEventHandler);
        UIEventListener.Get(receiveLogBtn).onClick = OnReceiveLogBtnClick;
        UIEventListener.Get(showLogBtn).onClick = OnShowLogBtnClick;
        UIEventListener.Get(UserInfo).onClick = OnUserInfoClick;
        UIEventListener.Get(magicHouseBtn).onClick = OnMagicHouseClick;
        UIEventListener.Get(signBtn).onClick = OnSignBtnClick;
        UIEventListener.Get(shareBtn).onClick = OnShareBtnClick;
        UIEventListener.Get(friendBtn).onClick = OnFriendBtnClick;
        UIEventListener.Get(mailBtn).onClick = OnMailBtnClick;
        EventDelegate.Add(serverPopupList.onChange, ChangeServer);
        mvc.AddListener(GameEvent.UPDATE_MAIN_PING, OnUpdatePingHandler);
        Singleton<EventManager>.Instance.AddEventListener("UpdateMailReadCountMessage", MailCountEventHandler);
    }
    /// <summary>
    /// Clears isInited before calling RemoveEvent, then drops the m_gameobj reference.
    /// </summary>
    private void onDestroy()
    {
        isInited = false;
        if (m_gameobj != null)
        {
            RemoveEvent();
            m_gameobj = null;
        }
    }
    private void RemoveEvent()
    {
        // Skips all removal when Init has not run or the panel has been destroyed.
        if (!isInited)
        {
            return;
        }
        UIEventListener.Get(randomBtn).onClick = null;
        UIEventListener.Get(landBtn).onClick = null;
        UIEventListener.Get(teamModeBtn).onClick = null;
        UIEventListener.Get(roomModeBtn).onClick = null;
        UIEventListener.Get(onlineBtn).onClick = null;
        UIEventListener.Get(relationBtn).onClick = null;
        UIEventListener.Get(rankBtn).onClick = null;
        UIEventListener.Get(clearBtn).onClick = null;
        UIEventListener.Get(captureBtn).onClick = null;
        UIEventListener.Get(setBtn).onClick = null;
        UIEventListener.Get(listBtn).onClick = null;
        accountIpt.onChange = null;
        Singleton<EventManager>.Instance.RemoveEventListener("UserNameChange", UserNameChangeEventHandler);
        Singleton<EventManager>.Instance.RemoveEventListener("TouXiangChange", TouXiangChangeEventHandler);
        Singleton<EventManager>.Instance.RemoveEventListener("StarNumChange", StarNumChangeEventHandler);
        UIEventListener.Get(receiveLogBtn).onClick = null;
        UIEventListener.Get(showLogBtn).onClick = null;
        UIEventListener.Get(UserInfo).onClick = null;
        UIEventListener.Get(magicHouseBtn).onClick = null;
        UIEventListener.Get(signBtn).onClick = null;
        UIEventListener.Get(shareBtn).onClick = null;
        UIEventListener.Get(friendBtn).onClick = null;
        UIEventListener.Get(mailBtn).onClick = null;
        EventDelegate.Remove(serverPopupList.onChange, ChangeServer);
        mvc.RemoveListener(GameEvent.UPDATE_MAIN_PING, OnUpdatePingHandler);
		Singleton<EventManager>.Instance.RemoveEventListener("UpdateMailReadCountMessage", MailCountEventHandler);
    }

    /**
	 * 更改昵称回调
	 */
    public void OnAccountChangeCallback()
    {
        // An empty name is rejected with a warning and is neither stored nor broadcast, so the
        // last valid name stays in LocalDataMgr.
        if (string.IsNullOrEmpty(this.accountIpt.value))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("不允许空名字！", PopType.Warning);
            return;
        }

        LocalDataMgr.PlayerName = this.accountIpt.value;
		this.mvc.SendMessage(GameEvent.ON_NICK_NAME_CHANGED, LocalDataMgr.PlayerName);
    }

    private void OnRandName(GameObject go)
    {
        Umeng.Analytics.Event("main_04");
        // The generated name is stored and broadcast the same way as a typed one, without the
        // empty-name check.
        this.accountIpt.value = StrUtil.GetName();
        LocalDataMgr.PlayerName = this.accountIpt.value;
        this.mvc.SendMessage(GameEvent.ON_NICK_NAME_CHANGED, LocalDataMgr.PlayerName);
    }
    private void NotReady(GameObject go)
    {
        Singleton<PopMessageItemMgr>.Instance.ShowMsg("功能未开放!", PopType.Common);
    }
    private void OnClearBtnClick(GameObject go)
    {
        LocalDataMgr.Clear();
        Singleton<PopMessageItemMgr>.Instance.ShowMsg("缓存清除成功!", PopType.Warning);
    }
    private void OnCaptureBtnClick(GameObject go)
    {
        PhotoUtil.CaptureAndSaveScreenshot("LoginPanel.png");
    }

    /// <summary>
    /// 发送日志信息
    /// </summary>
    /// <param name="go"></param>
    private void OnReceiveLogBtnClick(GameObject go)
    {
        // Flips the flag and echoes its new value in a popup, e.g. "CommonValue.IsReceiveLog
        // True".
        CommonValue.IsReceiveLog = !CommonValue.IsReceiveLog;
        Singleton<PopMessageItemMgr>.Instance.ShowMsg("CommonValue.IsReceiveLog " + CommonValue.IsReceiveLog, PopType.Warning);
    }

    /// <summary>
    /// 是否显示日志信息
    /// </summary>
    /// <param name="go"></param>
    private void OnShowLogBtnClick(GameObject go)
    {
        CommonValue.IsShowLog = !CommonValue.IsShowLog;
        Singleton<PopMessageItemMgr>.Instance.ShowMsg("CommonValue.IsShowLog " + CommonValue.IsShowLog, PopType.Warning);
    }

    /// <summary>
    /// 弹出个人信息
    /// </summary>
    /// <param name="go"></param>
    private void OnUserInfoClick(GameObject go)
    {
        Umeng.Analytics.Event("main_01");
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.PersonalCenterPanel);
    }

    private void CombatGainsCallBack()
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.CombatGainsPanel);
    }

    /**
	 * 弹出设置
	 */
    private void OnSetBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("main_07");
        // The stored password is passed as the panel argument.
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.UserPanel, LocalDataMgr.Password);
    }
    private void OnListBtnClick(GameObject go)
    {
        serverPopupList.Show();
    }

    /// <summary>
    /// Rebuilds the popup from ServerConfig, picks the saved server if it is listed and otherwise
    /// the first entry enumerated, then applies the choice through ChangeServer.
    /// </summary>
    private void ShowPopupList()
    {
        serverPopupList.Clear();
        Dictionary<string, ServerConfig> dict = ServerConfig.Get();
        Dictionary<string, ServerConfig>.ValueCollection collection = dict.Values;
        string currentServerName = string.Empty;
        foreach (ServerConfig config in collection)
        {
            serverPopupList.AddItem(config.Name);
            // Example: with servers A, B, C and saved name B, A is taken first because the name is
            // still empty, B then replaces it, and C matches neither test. If no name matches, A
            // stays.
            if (config.Name == LocalDataMgr.SelectedServerName || string.IsNullOrEmpty(currentServerName))
            {
                currentServerName = config.Name;
            }
        }
        serverPopupList.value = currentServerName;
        ChangeServer();
    }

    /// <summary>
    /// Also bound to the popup's onChange, so a user pick stores the server name, refreshes the
    /// region label and asks the controller to connect the socket.
    /// </summary>
    private void ChangeServer()
    {
        LocalDataMgr.SelectedServerName = serverPopupList.value;
        // 刷新服务器状态
        UpdateRegion();
        mvc.SendMessage(GameEvent.CONNECT_SOCKET);
    }
    /**
     * 更新当前区服的PING
     */
    private void UpdateRegion()
    {
        // Green under 100 ms, yellow from 100 to 199, red from 200 up.
        int color = 0x00FF00;
        string level = "优秀";
        if (ping >= 200)
        {
            color = 0xFF0000;
            level = "较差";
        }
        else if (ping >= 100)
        {
            color = 0xFFFF00;
            level = "良好";
        }

        // Example: server S1 with ping 150 gives "S1[FFFF00]●[-]150ms(良好)"; X6 pads the colour to
        // six hex digits for the colour tag, and [-] ends the coloured dot.
        regionLbl.text = string.Format("{0}[{2:X6}]●[-]{1}ms({3})", LocalDataMgr.SelectedServerName, ping, color, level);
    }

    /**
	 * 这是服务器返回数据后
	 */
    private void OnUpdatePingHandler(object e)
    {
        // Payloads that are not boxed ints are ignored.
        if (e is int)
        {
            ping = (int)e;
            UpdateRegion();
        }
    }

    /// <summary>
    /// Static, so it is shared by all LoginPanel instances: only the first ShowUI in the process
    /// builds the message grid, and later ones update it.
    /// </summary>
    private static bool isFirst = true;
    /// <summary>
    /// Runs on every display and refreshes the avatar, version, stars, activity and message grids,
    /// the server list, pending reports, the registration reminder and the mail tip.
    /// </summary>
    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName);
        if (mvc == null)
        {
            mvc = new GameCtrlBase();
        }
        RefreshTouXiang();
        AddEvent();
        versionLb.text = "V" + CommonValue.ClientVersion;
        // Called directly with null arguments to draw the current rank and stars.
        StarNumChangeEventHandler(null, null);
        UserInfoVo userinfo = UserInfoVo.GetData(LocalDataMgr.UID);

        ActivityCtrl.Instance.UpdateActivityBtn(activityGrid);
        if (isFirst)
        {
            isFirst = false;
            MessageCtrl.Instance.InitGrid(messageGrid);
        }
        else
        {
            MessageCtrl.Instance.UpdateMessage(messageGrid);
        }

        // Random.Range with ints excludes the upper bound, so this shows 16 to 59 ms, always in
        // the green band, until a ping update arrives.
        ping = UnityEngine.Random.Range(16, 60);
        if (isRequested) //之前已经获得数据
        {
            ShowPopupList();
        }
        else
        {
            NetworkUpdater.Instance.HttpReqGetFakeServerList(GetFakeServerListCallBack, LocalDataMgr.UID);
        }

        // A pending battle report is sent with an empty callback.
        if (Singleton<BattleDataModel>.Instance.HasReport())
        {
            Singleton<BattleDataModel>.Instance.SendReport(ReportCallBack);
        }

        // A negative status means the reminder settings have not been fetched yet, so they are
        // requested; status 1 schedules CheckRegRemind with a 0.5 delay. A fetch started here does
        // not schedule the check itself; a later ShowUI does once the status is 1.
        if (LocalDataMgr.remindStatus < 0)
        {
            NetworkUpdater.Instance.HttpReqRegRemind(OnRegRemindResult);
        }
        else if (LocalDataMgr.remindStatus == 1)
        {
            SingleUpdateCS su = SingleUpdateCS.GetInstance();
            su.StartTimer(CheckRegRemind, 0.5f);
        }
        MailCtrl.Instance.LoadMail(UpdateMailTip);

        // Reopens the team invite panel if it is marked as showing.
        if (Singleton<TeamModeDataMgr>.Instance.isAcceptPanelShow)
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.TeamInviteAcceptPanel, null);
        }
    }

    /// <summary>
    /// 更新邮件的红点显示
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void MailCountEventHandler(System.Object sender, System.EventArgs e)
    {
        UpdateMailTip();
    }

    /// <summary>
    /// 更新邮件红点显示（如果也存在没读的邮件为true,如果都读取了邮件为false)
    /// </summary>
    private void UpdateMailTip()
    {
        // Shows the red point if any mail has status 0; an empty list hides it.
        var hasTip = false;
        var mailList = MailCtrl.Instance.GetAllMailList();

        for (var i = 0; i < mailList.Count; i++)
        {
            if (mailList[i].status == 0)
            {
                hasTip = true;
                break;
            }
        }

        mailRedPoint.SetActive(hasTip);
    }

    private void ReportCallBack()
    {
    }

    /// <summary>
    /// Marks the list as fetched and stores the server-minus-local clock offset when a timestamp is
    /// present. It then parses the list into ServerConfig and fills the popup. Example: server 1005
    /// and local 1000 give an offset of 5.
    /// </summary>
    private void GetFakeServerListCallBack(JsonData obj)
    {
        isRequested = true;
        CloseLoading();
        if (obj.Keys.Contains("timestamp"))
        {
            int serverTimestamp = int.Parse(obj["timestamp"].ToString());
            int depTimestamp = MathUtil.GetTimestamp();
            CommonValue.TimestampOffset = serverTimestamp - depTimestamp;
        }
        ServerConfig.ParseJson(obj["list"]);
        ShowPopupList();
    }

    private void CloseLoading()
    {
        uiFx.SetActive(true);
    }

    /**
	 * 关闭界面
	 */
    public override void CloseUI()
    {
        // Unhooks listeners and closes the registration dialog only if CheckRegRemind flagged it,
        // then resets that flag.
        base.CloseUI();
        RemoveEvent();
        if (hasRegDialog)
        {
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.BigDialogPopPanel);
        }
        hasRegDialog = false;
    }

    private void OnLandBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("main_02");
        // Checks run in order: empty name, then sensitive words, which also refocuses the input.
        // On success, a pending battle report is sent first with GetSkin as its callback, so play
        // data is requested after it. The user status request goes out at once either way.
        if (string.IsNullOrEmpty(this.accountIpt.value))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("不允许空名字！", PopType.Warning);
            return;
        }
        if (!UnsafeConfig.CheckTextSafe(accountIpt.value))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("昵称包含敏感词汇！", PopType.Warning);
            accountIpt.isSelected = true;
            return;
        }
        if (Singleton<BattleDataModel>.Instance.HasReport())
        {
            Singleton<BattleDataModel>.Instance.SendReport(GetSkin);
        }
        else
        {
            GetSkin();
        }
        NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.InGame_Common);
    }

    private void GetSkin()
    {
        NetworkUpdater.Instance.HttpReqGetPlayBaseData(GetSkinCallBack);
    }

    private void GetSkinCallBack(JsonData data)
    {
        // A null response shows a one-button network error dialog and stays on this panel.
        // Otherwise skins, effects and the play timestamp are stored, and the play key is built
        // from the secret with the timestamp, UID and PPID before the switch to battle.
        if (data == null)
        {
            DialogViewData dialogViewData = new DialogViewData();
            dialogViewData.onDialogClick = OnDialogClick;
            dialogViewData.title = "网络连接失败";
            dialogViewData.text = "网络连接失败，请检查网络正常后再开始。";
            dialogViewData.yesLabel = "我知道了";
            dialogViewData.flags = DialogViewData.YES;
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MiniDialogPopPanel, dialogViewData);
            return;
        }
        LocalDataMgr.RoleID = int.Parse(data["user_skin"].ToString());
        LocalDataMgr.BombID = int.Parse(data["bomb_skin"].ToString());
        LocalDataMgr.RoleFxID = int.Parse(data["user_effect"].ToString());
        LocalDataMgr.BombFxID = int.Parse(data["bomb_effect"].ToString());
        LocalDataMgr.PlayTimestamp = int.Parse(data["timestamp"].ToString());
        LocalDataMgr.PlayKey = SecretInfo.EncodeSecretKey(data["play_secret"].ToString(), new string[] { LocalDataMgr.PlayTimestamp.ToString(), LocalDataMgr.UID.ToString(), LocalDataMgr.PPID.ToString() });
        ShowBattleReadyPanel();
    }

    private void OnDialogClick(int flag)
    {
    }

    /// <summary>
    /// 展示准备界面界面
    /// </summary>
    private void ShowBattleReadyPanel()
    {
        // Clears the online mode flag, swaps this panel for the loading panel and schedules
        // ChangeStage on TimerHeap, so the stage change follows the loading panel.
        LocalDataMgr.isOnlineMode = 0;
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LoginPanel);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoadingPanel);
        delayTimeID = TimerHeap.AddTimer(100, 0, ChangeStage);
    }

    private void ChangeStage()
    {
        // Removes the timer and zeroes its id before changing stage.
        TimerHeap.DelTimer(delayTimeID);
        delayTimeID = 0;
        Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Battle);
    }

    private void OnRelationBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("main_09");
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RelationPanel);
    }

    private void OnRankBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("main_03");
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RankPanel);
    }

    private void RankCallBack()
    {
        ShowRankPanel();
    }

    private void ShowRankPanel()
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RankPanel);
    }

    /**
	 * 更改玩家名称
	 */
    private void UserNameChangeEventHandler(object sender, System.EventArgs e)
    {
        accountLbl.text = LocalDataMgr.UserName;
    }
    /**
	 * 头像改变
	 */
    private void TouXiangChangeEventHandler(object sender, System.EventArgs e)
    {
        RefreshTouXiang();
    }



    private void LoadSelfHeadFinish(Texture2D text)
    {
		headImage.mainTexture = text;
    }

    /**
	 * 刷新头像
	 */
    private void RefreshTouXiang()
    {
        // HeadImage 1 shows a custom texture: a pooled one for this UID and version is used at
        // once, otherwise it is downloaded and applied in LoadSelfHeadFinish. With no downloader
        // instance, the previous texture remains.
        if (LocalDataMgr.HeadImage == 1)
        {
            headImage.gameObject.SetActive(true);
            Texture2D t = HeadImagePool.GetHeadImage(LocalDataMgr.UID, LocalDataMgr.HeadImageVersion);
            if (t != null)
            {
                this.headImage.mainTexture = t;
            }
            else if(DownloadHeadImage.Instance != null)
            {
                DownloadHeadImage.Instance.LoadHeadImage(LocalDataMgr.UID, LoadSelfHeadFinish, LocalDataMgr.HeadImageVersion);
            }
        }
        else
        {
            headImage.gameObject.SetActive(false);
        }

        // The sprite avatar is always shown; values 1 to 6 pick y-touxiang1 to y-touxiang6, and
        // any other value keeps the current sprite.
        touXiangSp.gameObject.SetActive(true);
        switch (LocalDataMgr.Touxiang)
        {
            case 1:
                touXiangSp.spriteName = "y-touxiang1";
                break;
            case 2:
                touXiangSp.spriteName = "y-touxiang2";
                break;
            case 3:
                touXiangSp.spriteName = "y-touxiang3";
                break;
            case 4:
                touXiangSp.spriteName = "y-touxiang4";
                break;
            case 5:
                touXiangSp.spriteName = "y-touxiang5";
                break;
            case 6:
                touXiangSp.spriteName = "y-touxiang6";
                break;
        }
    }
    /**
	 * 我的星星数改变
	 */
    private void StarNumChangeEventHandler(object sender, System.EventArgs e)
    {
        // Needs Init to have run, because the widgets below come from fields it fills.
        if (!isInited)
        {
            return;
        }
        try
        {
            LevelConfig level;
            uint count;
            uint totalStar;
            // GetLevel fills the level and the star count; the totalStar it outputs is then
            // replaced by level.Stars.
            MathUtil.GetLevel((uint)LocalDataMgr.Star, out totalStar, out count, out level);
            iconSp.spriteName = level.Icon;
            levelLbl.text = level.Name;
            levelLbl.AssumeNaturalSize();
            totalStar = level.Stars;
            // Seven toggles cannot show more stars, so a larger total shows the count as a number
            // beside a single star sprite.
            if (totalStar > 7)
            {
                starGrid.gameObject.SetActive(false);
                starLbl.gameObject.SetActive(true);
                starSp.gameObject.SetActive(true);
                starLbl.text = count.ToString();
                starLbl.AssumeNaturalSize();
            }
            else
            {
                starGrid.gameObject.SetActive(true);
                starLbl.gameObject.SetActive(false);
                starSp.gameObject.SetActive(false);
                // Example: level.Stars 5 and count 3 check toggles 0 to 2, leave 3 and 4 visible
                // but unchecked, and hide 5 and 6.
                for (int i = 0; i < stars.Count; i++)
                {
                    //有星星
                    if (count > i)
                    {
                        stars[i].value = true;
                    }
                    else
                    {
                        stars[i].value = false;
                    }
                    //星星显示隐藏
                    if (totalStar > i)
                    {
                        stars[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        stars[i].gameObject.SetActive(false);
                    }
                }
                starGrid.Reposition();
            }

            duanweiTable.Reposition();

        }
        catch (Exception e1)
        {
            // Any failure, such as a null level, is logged and not rethrown.
            Debug.LogError(e1);
        }
    }


    private void OnMagicHouseClick(GameObject go)
    {
        Umeng.Analytics.Event("main_10");
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MagicRoomPanel);
    }

    private void OnSignBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("main_06");
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignPanel);
    }

    private void OnShareBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("main_08");
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.PaoPaoTangPanel);
    }

    private void OnFriendBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("main_05");
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.FindFriendPopPanel);
    }

    // 点击邮件按钮
    private void OnMailBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MailPanel);
    }

    /// <summary>
    /// 组队模式
    /// </summary>
    private void OnTeamModeClick(GameObject go)
    {
        Umeng.Analytics.Event("main_11");
        // The team, room and online buttons differ only in the analytics key and the room type
        // sent with START_ONLINE_GAME.
        this.mvc.SendMessage(GameEvent.START_ONLINE_GAME, LocalRoomType.TEAM);
    }

    private void OnRoomModeClick(GameObject go)
    {
        Umeng.Analytics.Event("main_12");
        this.mvc.SendMessage(GameEvent.START_ONLINE_GAME, LocalRoomType.PLAYROOM);
    }

    private void OnOnlineClick(GameObject go)
    {
        Umeng.Analytics.Event("main_13");
        this.mvc.SendMessage(GameEvent.START_ONLINE_GAME, LocalRoomType.CHAOS);
    }

    private void OnRegRemindResult(JsonData json)
    {
        // Stores the reminder settings only when result is 1; otherwise remindStatus stays
        // negative and the next ShowUI asks again.
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            LocalDataMgr.crossNum = int.Parse(json["cross_num"].ToString());
            LocalDataMgr.remindStar = int.Parse(json["warn_star"].ToString());
            LocalDataMgr.remindDailyCount = int.Parse(json["warn_daily_num"].ToString());
            LocalDataMgr.remindStatus = int.Parse(json["is_warn"].ToString());
        }
    }

    private void CheckRegRemind()
    {
        // Raises the dialog only while this panel is active, a reminder is due and the socket is
        // disconnected. hasRegDialog is set even when an open online game panel suppresses the
        // dialog.
        if (m_gameobj.activeSelf && LocalDataMgr.HasRegRemind() && SocketInfo.status == ConnectStatus.DisConnected)
        {
            hasRegDialog = true;
            DialogViewData dialogViewData = new DialogViewData();
            TextContentConfig config = TextContentConfig.Get("RegRemind");
            dialogViewData.onDialogClick = OnRegRemindClick;
            dialogViewData.title = config.title;
            dialogViewData.text = config.content;
            dialogViewData.yesLabel = "前往注册";
            dialogViewData.flags = DialogViewData.YES;
            if (!Singleton<UIManager>.Instance.HasShow(GamePanelResName.OnlineGamePanel))
            {
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.BigDialogPopPanel, dialogViewData);
            }
        }
    }

    private void OnRegRemindClick(int flag)
    {
        // Only the YES flag opens the user panel.
        if (flag == DialogViewData.YES)
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.UserPanel);
        }
    }
}
