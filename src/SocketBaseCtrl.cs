/*
 * Base controller for one socket connection, whose listeners are keyed by socketId. Init registers
 * game events and Stop tears everything down. Start stores the server address, registers the
 * connect, disconnect and exception handlers, sets status to ConnectGame and connects through
 * NetworkMgr. The heartbeat timer is shared by the start and stop helpers, and subclasses fill in
 * OnHeartBeatTimer and the event handlers. On connection errors the class shows dialogs and sends
 * the UI to login or a stage change, depending on SocketInfo.status.
 */
using System;
using galrera.mvc;
using UnityEngine;
using msg;

public class SocketBaseCtrl : GameCtrlBase
{
	/// <summary>
	/// Message keys merge the protocol with socketId, so it must not change between AddMsgListeners
	/// and RemoveMsgListeners, or removal targets different keys.
	/// </summary>
	public int socketId { get; protected set; }
	protected ServerInfo serverInfo;
	protected SingleUpdateCS heartTimer;
	protected bool isAppFocus = false;
	protected float sendHeartBeatTime;
	protected Action OnStop;


	public virtual void Init(Action callStop)
	{
		OnStop = callStop;
		AddListeners();
		isAppFocus = true;
	}

	public virtual void Stop()
	{
		// ConnectToServer reads serverInfo, so once it is cleared here only a new Start can
		// connect again.
		serverInfo = null;
		CloseSocket();
        RemoveListeners();
		RemoveMsgListeners();
	}

	public virtual void Start(ServerInfo info)
	{
		serverInfo = info;
		AddMsgListeners();
		SocketInfo.SetStatus(MatchStatus.ConnectGame);
		ConnectToServer(true);
	}

	override public void AddListeners()
	{
		base.AddListeners();
		AddListener(GameEvent.ON_LOGIN_COMPLETE, onLoginHandler);
		AddListener(GameEvent.ON_APPLICATION_FOCUS, OnAppFocusHandler);
	}

	override public void RemoveListeners()
	{
		base.RemoveListeners();
		RemoveListener(GameEvent.ON_LOGIN_COMPLETE, onLoginHandler);
		RemoveListener(GameEvent.ON_APPLICATION_FOCUS, OnAppFocusHandler);
	}

	protected void StartHeartBeatTimer ()
	{
		// A second call while the timer runs does nothing. The interval comes from the
		// "RoomHeartBeatTime" config value, and OnHeartBeatTimer also runs at once, so the first
		// beat doesn't wait a full interval.
		if (heartTimer == null)
		{
			heartTimer = SingleUpdateCS.GetInstance();
			var time = GameClientConfig.Get<int>("RoomHeartBeatTime");
			heartTimer.StartTimer (OnHeartBeatTimer, time);
            OnHeartBeatTimer();
		}
	}

	protected void OnAppFocusHandler(object e)
	{
		// Payloads that are not a boxed bool are ignored, and isAppFocus keeps its last value.
		if (e is bool)
		{
			isAppFocus = (bool) e;
		}
	}

	protected virtual void OnHeartBeatTimer()
	{
	}

	protected void StopHeartBeatTimer ()
	{
		if (heartTimer != null)
		{
			heartTimer.StopTimer(true);
			// Clearing the reference lets StartHeartBeatTimer create a fresh timer. A repeated
			// stop finds null and does nothing.
			heartTimer = null;
		}
	}


	/**
     *尝试重连socket
     * */
	protected void TryConnectToServer()
	{
		ConnectToServer(false);
	}

	protected bool ConnectToServer(bool tryMore)
	{
        LocalDataMgr.isOnlineMode = socketId;
        NetworkMgr networkMgr = NetworkMgr.Instance;

		// NetworkMgr is a single shared instance, so each connect overwrites its address and port
		// with this controller's serverInfo.
		networkMgr.SocketAddress = serverInfo.Ip;
        networkMgr.SocketPort = serverInfo.Porp;

        networkMgr.SendConnect(socketId);
        tryMore = false;
		if (tryMore)
		{
			var ctrl = GetSingleton<SocketReconnectCtrl>();
            if (SocketInfo.status == MatchStatus.InGame)
            {
                ctrl.StartCheckTimer(socketId, TryConnectToServer, OnTimeout);
            }
            else {
                ctrl.StartCheckTimer(socketId, TryConnectToServer, null);
            }
		}
		return true;
	}


    protected virtual void OnTimeout()
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ConfirmPanel, new ConfirmMsg { text = "服务器连接失败！", ToDo = ConfirmToDo.ConnectError });
    }

	protected void CloseSocket ()
	{
		var ctrl = GetSingleton<SocketReconnectCtrl>();
		// Removes the id from reconnect checking and stops the heartbeat before NetworkMgr closes
		// the socket.
		ctrl.RemoveSocketId(socketId);
		StopHeartBeatTimer();
		var networkMgr = NetworkMgr.Instance;
		networkMgr.CloseSockectAt(socketId);
	}


	/**
	 *添加message监听事件
	 * */
	override public void AddMsgListeners()
	{
        base.AddMsgListeners();
        AddMsgListener (ProtocolConfig.MergeKey (Protocol.Connect, socketId), this.OnConnectEventHandler);
        AddMsgListener (ProtocolConfig.MergeKey (Protocol.Disconnect, socketId), this.OnDisconnectEventHandler);
        AddMsgListener (ProtocolConfig.MergeKey (Protocol.Exception, socketId), this.OnExceptionEventHandler);
	}


	/**
	 *移除message监听事件
	 * */
	override public void RemoveMsgListeners()
	{
		base.RemoveMsgListeners();
		// Removing message listeners also stops any running heartbeat.
		StopHeartBeatTimer();
		RemoveMsgListener (ProtocolConfig.MergeKey (Protocol.Connect, socketId), this.OnConnectEventHandler);
		RemoveMsgListener (ProtocolConfig.MergeKey (Protocol.Disconnect, socketId), this.OnDisconnectEventHandler);
		RemoveMsgListener (ProtocolConfig.MergeKey (Protocol.Exception, socketId), this.OnExceptionEventHandler);
	}


    protected virtual void onLoginHandler(object data)
	{
	}


	/**
	 *会返回的连接通知
	 * */
	protected virtual void OnConnectEventHandler(object data)
	{
        // Both connect and disconnect notices stop the heartbeat, and restarting it is left to
        // overrides.
        StopHeartBeatTimer();
	}


	/**
	 *连接丢失通知
	 * */
	protected virtual void OnDisconnectEventHandler(object e)
	{
		StopHeartBeatTimer();
	}


	/**
	 *连接异常通知
	 * */
	protected virtual void OnExceptionEventHandler(object e)
	{
		// Exceptions do not stop the timer here. They broadcast ON_GAME_SOCKET_DISCONNECTED for
		// other listeners to handle.
		SendMessage(GameEvent.ON_GAME_SOCKET_DISCONNECTED);
	}

	protected virtual void CallRelogin()
	{
		StopHeartBeatTimer();
		SendMessage(GameEvent.CALL_LOGIN_AGAIN);
	}

	protected virtual void ConnectErrorTip()
	{
		StopHeartBeatTimer();
        DialogViewData data = new DialogViewData();
		data.onDialogClick = OnServerErrorClick;
		data.title = "连接异常";
		data.text = "服务器维护中，请稍后再登陆！";
		data.yesLabel = "我知道了";
		data.flags = DialogViewData.YES;
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MiniDialogPopPanel, data);
	}

	protected virtual void OnServerErrorClick(int flag)
	{
        
        Debug.Log (SocketInfo.status.ToString());
		// The clicked flag is ignored. Matching, Matched or ConnectGame returns to the login
		// panel, InGame switches the stage machine to Login, and any other status does nothing.
		if (SocketInfo.status == MatchStatus.Matching || SocketInfo.status == MatchStatus.Matched || SocketInfo.status == MatchStatus.ConnectGame)
        {
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OnlineGamePanel);
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoginPanel);
        }
        else if (SocketInfo.status == MatchStatus.InGame)
        {
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LoadingPanel);
            Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);
        }
	}
}
