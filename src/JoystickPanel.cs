/*
 * In-game control panel. It owns the bomb, prop, skill, shield and violent buttons and the touch
 * joystick, and mirrors them to the side chosen in LocalDataMgr. It routes clicks to game messages
 * or to server protocols picked by the online mode. It shows ping and room number, and runs a
 * looping progress bar over a reconnect overlay while the socket is down. Listeners are attached
 * in OnShow and detached in OnHide, and button counts arrive through EventManager events.
 */
using System.Collections.Generic;
using UnityEngine;

public class JoystickPanel : Mediator
{
    private UISprite pingIcon;
    private UILabel pingLb;
    private UIPanel panel;

    private BombBtnItem bombBtn;
    private JoystickBtnItem needleBtn;
    private SkillBtnItem skillBtn;
    private SkillBtnItem violentBtn;
    private SkillBtnItem shieldBtn;
    private JoystickSubItem joystick;

    private GameObject reconnectPanel;
    private UIProgressBar progressBar;

    private GameCtrlBase mvc;

    private LocalMsg.PropInfo SkillProp;
    /// <summary>
    /// Positions matter: IndexOf on this list gives the row used in SkillBtnItem's icon table, e.g.
    /// 103 maps to 2 and 105 to 3; an id absent from the list yields -1.
    /// </summary>
    private List<uint> skillList = new List<uint> { 1001, 1002, 103, 105 };
    private SingleUpdateCS timer;
    /// <summary>
    /// Countdown state for the reconnect progress bar; timer drives it and both are created lazily
    /// in StartTimer.
    /// </summary>
    private galrera.TimerItem timerItem;

    //房间号
    private GameObject roomNumObj;
    private UILabel roomNumLb;

    public JoystickPanel()
    { }

    public override void Init()
    {
        base.Init();
        this.showMode = UIShowMode.destroy;

        panel = gameObject.GetComponent<UIPanel>();
        pingIcon = GetChild("pingBG/pingIcon").GetComponent<UISprite>();
        pingLb = GetChild("pingBG/pingLb").GetComponent<UILabel>();

        roomNumObj = GetChild("roomNum");
        roomNumLb = GetChild("roomNum/Num").GetComponent<UILabel>();

        bombBtn = new BombBtnItem(GetChild("BallBtn"));
        needleBtn = new JoystickBtnItem(GetChild("PropBtn"));
        skillBtn = new SkillBtnItem(GetChild("SkillBtn"));
        violentBtn = new SkillBtnItem(GetChild("violentBtn"));
        shieldBtn = new SkillBtnItem(GetChild("shieldBtn"));
        joystick = new JoystickSubItem(GetChild("TouchControl"));

        reconnectPanel = GetChild("ReconnectPanel");
        progressBar = GetChild("ReconnectPanel/progressBar").GetComponent<UIProgressBar>();

        // Shield and violent types are fixed here once; skillBtn's type is instead reset on every
        // show and changed by prop events.
        shieldBtn.SetSkillType(skillList.IndexOf(103u));
        violentBtn.SetSkillType(skillList.IndexOf(105u));

        // The bomb, prop and joystick items start hidden here; this panel's code never shows them
        // again.
        bombBtn.SetActive(false);
        needleBtn.SetActive(false);
        joystick.SetActive(false);
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        StopTimer();
        bombBtn = null;
        needleBtn = null;
        skillBtn = null;
        shieldBtn = null;
        violentBtn = null;
        joystick = null;
    }

    protected override void OnShow()
    {
        base.OnShow();
        
        UpdatePing();
        panel.alpha = LocalDataMgr.Alpha;
        bool leftSide = LocalDataMgr.IsLeft == 1;
        bombBtn.SetLeftSide(leftSide);
        needleBtn.SetLeftSide(leftSide);
        skillBtn.SetLeftSide(leftSide);
        joystick.SetLeftSide(leftSide);
        shieldBtn.SetLeftSide(leftSide);
        violentBtn.SetLeftSide(leftSide);
        reconnectPanel.SetActive(false);
        UIEventListener.Get(bombBtn.gameObject, true).onClick = OnBombBtnClick;
        UIEventListener.Get(needleBtn.gameObject, true).onClick = OnNeedleBtnClick;
        UIEventListener.Get(skillBtn.gameObject, true).onClick = OnSkillBtnClick;
        UIEventListener.Get(shieldBtn.gameObject, true).onClick = OnShieldBtnClick;
        UIEventListener.Get(violentBtn.gameObject, true).onClick = OnViolentBtnClick;

        // The controller is created once and reused across shows; OnHide uses the same instance to
        // remove the listeners added below.
        if (mvc == null)
        {
            mvc = new GameCtrlBase();
        }
        mvc.AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.RoomHeartbeatReqs)), OnPingEvent);
        mvc.AddMsgListener(ProtocolConfig.GetMsgId(typeof(playroom.PlayRoomHeartbeatReqs)), OnPingEvent);

        mvc.AddListener(GameEvent.ON_GAME_SOCKET_CONNECTED, OnConnectedHandler);
        mvc.AddListener(GameEvent.ON_GAME_SOCKET_DISCONNECTED, OnDisconnectEventHandler);
        Singleton<EventManager>.Instance.AddEventListener("SkillPropChange", OnPropInfoChanged);
        Singleton<EventManager>.Instance.AddEventListener("PlayerBaseInfoChange", OnBaseInfoChanged);

        // Each show resets the skill button to type 1001 and all three counts to 0; the real
        // counts arrive later through the "SkillPropChange" and "PlayerBaseInfoChange" events.
        skillBtn.SetSkillType(skillList.IndexOf(1001u));
        skillBtn.SetCount(0);
        shieldBtn.SetCount(0);
        violentBtn.SetCount(0);

        Singleton<EventManager>.Instance.AddEventListener("ShowBuffBnMessage", OnShowBuffBnChanged);
        // The room number row is shown only in PlayRoom mode, using that mode's room id.
        if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom) {
            roomNumObj.SetActive(true);
            roomNumLb.text = RoomModeData.Instance.PlayRoomId.ToString();
        } else {
            roomNumObj.SetActive(false);
        }
    }

    protected override void OnHide()
    {
        base.OnHide();

        UIEventListener.Get(bombBtn.gameObject, true).onClick = null;
        UIEventListener.Get(needleBtn.gameObject, true).onClick = null;
        UIEventListener.Get(skillBtn.gameObject, true).onClick = null;
        UIEventListener.Get(shieldBtn.gameObject, true).onClick = null;
        UIEventListener.Get(violentBtn.gameObject, true).onClick = null;
        mvc.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.RoomHeartbeatReqs)), OnPingEvent);
        mvc.RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(playroom.PlayRoomHeartbeatReqs)), OnPingEvent);
        mvc.RemoveListener(GameEvent.ON_GAME_SOCKET_CONNECTED, OnConnectedHandler);
        mvc.RemoveListener(GameEvent.ON_GAME_SOCKET_DISCONNECTED, OnDisconnectEventHandler);
        Singleton<EventManager>.Instance.RemoveEventListener("SkillPropChange", OnPropInfoChanged);
        Singleton<EventManager>.Instance.RemoveEventListener("PlayerBaseInfoChange", OnBaseInfoChanged);
        Singleton<EventManager>.Instance.RemoveEventListener("ShowBuffBnMessage", OnShowBuffBnChanged);
    }

    private void OnPingEvent(object data)
    {
        UpdatePing();
        Singleton<EventManager>.Instance.FireEvent("BattlePointChange", null, null);
    }

    private void UpdatePing()
    {
        int ping = NetworkMgr.Instance.Ping;
        // Thresholds: under 100 ms is green, 100 to 199 ms yellow, 200 ms and above red. The label
        // uses NGUI color markup, so a ping of 150 becomes "[FFFF00]150ms[-]".
        int color = 0x00ff00; string sprName = "z-xinhao-lv";
        if (ping >= 200)
        {
            color = 0xff0000; sprName = "z-xinhao-hong";
        }
        else if (ping >= 100)
        {
            color = 0xffff00; sprName = "z-xinhao-huang";
        }
        pingIcon.spriteName = sprName;
        pingLb.text = string.Format("[{1:X6}]{0}ms[-]", ping, color);
    }

    private void OnBombBtnClick(GameObject go)
    {
        // The effect plays on every press; the bomb message is only sent while the button is
        // enabled.
        bombBtn.ShowEffect();
        if (bombBtn.Enabled)
        {
            mvc.SendMessage(GameEvent.ON_PLACE_BOMB);
        }

    }

    private void OnNeedleBtnClick(GameObject go)
    {
    }

    private void OnSkillBtnClick(GameObject go)
    {
        // Each buff button sends the request type of the current online mode (Room, PlayRoom or
        // Team); in any other mode nothing is sent. The analytics event below is logged in every
        // case, even when the button is disabled.
        if (skillBtn.Enabled)
        {
            if (LocalDataMgr.isOnlineMode == SocketInfo.Room)
            {
                mvc.SendProtocol<room.PlayerPlacePropReq>(new room.PlayerPlacePropReq());
            }
            else if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom)
            {
                mvc.SendProtocol<playroom.PlayerPlacePropReq>(new playroom.PlayerPlacePropReq());
            }
            else if (LocalDataMgr.isOnlineMode == SocketInfo.Team)
            {
                mvc.SendProtocol<grouproom.PlayerPlacePropReq>(new grouproom.PlayerPlacePropReq());
            }
        }
        Umeng.Analytics.Event("advancemode_04");
    }

    private void OnShieldBtnClick(GameObject go)
    {
        if (shieldBtn.Enabled)
        {
            if (LocalDataMgr.isOnlineMode == SocketInfo.Room)
            {
                mvc.SendProtocol<room.PlayerPlaceShieldReq>(new room.PlayerPlaceShieldReq());
            }
            else if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom)
            {
                mvc.SendProtocol<playroom.PlayerPlaceShieldReq>(new playroom.PlayerPlaceShieldReq());
            }
            else if (LocalDataMgr.isOnlineMode == SocketInfo.Team)
            {
                mvc.SendProtocol<grouproom.PlayerPlaceShieldReq>(new grouproom.PlayerPlaceShieldReq());
            }
        }
        
        Umeng.Analytics.Event("advancemode_05");
    }

    private void OnViolentBtnClick(GameObject go)
    {
        if (violentBtn.Enabled)
        {
            if (LocalDataMgr.isOnlineMode == SocketInfo.Room)
            {
                mvc.SendProtocol<room.PlayerPlaceViolentReq>(new room.PlayerPlaceViolentReq());
            }
            else if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom)
            {
                mvc.SendProtocol<playroom.PlayerPlaceViolentReq>(new playroom.PlayerPlaceViolentReq());
            }
            else if (LocalDataMgr.isOnlineMode == SocketInfo.Team)
            {
                mvc.SendProtocol<grouproom.PlayerPlaceViolentReq>(new grouproom.PlayerPlaceViolentReq());
            }
        }
        
        Umeng.Analytics.Event("advancemode_06");
    }

    void OnPropInfoChanged(object data, System.EventArgs args)
    { 
        if (data is LocalMsg.PropInfo)
        {
            SkillProp = (LocalMsg.PropInfo)data;
        }
        else
        {
            SkillProp = null;
        }

        // With no prop or a count below 1 only the count is zeroed, so the previous icon type
        // stays, drawn in its disabled form.
        if (SkillProp == null || SkillProp.PropNum < 1)
        {
            skillBtn.SetCount(0);
        }
        else
        {
            // The type is set before the count so that the enabled change triggered by SetCount
            // redraws the icon of the new type.
            skillBtn.SetSkillType(skillList.IndexOf(SkillProp.PropId));
            skillBtn.SetCount(SkillProp.PropNum);
        }
    }

    void OnBaseInfoChanged(object data, System.EventArgs args)
    {
        // Both payload types carry Shield and Violent counts; any other payload is ignored.
        if (data is LocalMsg.PlayerBaseInfo)
        {
            LocalMsg.PlayerBaseInfo info = (LocalMsg.PlayerBaseInfo)data;
            shieldBtn.SetCount(info.Shield);
            violentBtn.SetCount(info.Violent);
        }
        else if (data is LocalMsg.PlayerInfo)
        {
            LocalMsg.PlayerInfo info = (LocalMsg.PlayerInfo)data;
            shieldBtn.SetCount(info.Shield);
            violentBtn.SetCount(info.Violent);
        }
    }

    private void OnConnectedHandler(object e)
    {
        StopTimer();
        reconnectPanel.SetActive(false);
    }

    private void OnDisconnectEventHandler(object e)
    {
        reconnectPanel.SetActive(true);
        StartTimer();
    }

    /// <summary>
    /// Each call restarts the countdown at SocketInfo.CheckTime. The SingleUpdateCS callback is
    /// registered only when no timer exists, so repeated disconnects or loop restarts do not
    /// register OnTimer twice.
    /// </summary>
    private void StartTimer()
    {
        if (timerItem == null)
        {
            timerItem = new galrera.TimerItem();
        }
        timerItem.totalTime = SocketInfo.CheckTime;
        timerItem.Reset();
        if (timer == null)
        {
            timer = SingleUpdateCS.GetInstance();
            timer.StartTimer(OnTimer);
        }
        OnTimer();
    }

    /// <summary>
    /// Updates the bar from the countdown and, once it completes, calls StartTimer again, so the
    /// bar keeps cycling until StopTimer runs on reconnect or dispose.
    /// </summary>
    void OnTimer()
    {
        progressBar.value = timerItem.progress;
        if (timerItem.isComplete)
        {
            StartTimer();
        }
    }

    private void StopTimer()
    {
        if (timer != null)
        {
            timer.StopTimer(true);
            timer = null;
        }
    }

    void OnShowBuffBnChanged(object data, System.EventArgs args)
    {
        BoolResultEventArgs temp = args as BoolResultEventArgs;
        if (temp != null)
        {
            SetBuffBnShow(temp.Result);
        }
    }

    void SetBuffBnShow(bool show)
    {
        // The null checks cover events arriving after OnDispose has cleared the button fields.
        if(skillBtn != null){
            skillBtn.SetActive(show);
        }
        if(shieldBtn != null){
            shieldBtn.SetActive(show);
        }
        if(violentBtn != null){
            violentBtn.SetActive(show);
        }
    }
}
