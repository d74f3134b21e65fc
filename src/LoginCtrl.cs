/*
 * Runs the login socket and what follows a successful login. Once the client reports ready it
 * connects the login socket and sends the login request on connect. After the first successful
 * login it walks a chain: room invite links, then unfinished chaos, play-room and team matches,
 * then the notify list. A second controller, subSocketCtrl, is pointed at the room, play-room or
 * team socket by StartSubLogic and given the server in roomInfo when a match is entered or
 * resumed. roomInfo and roomType are the shared state: match-found, resume and team messages fill
 * them, while end-of-game, reset and server-error paths clear them.
 */
using System;
using UnityEngine;
using System.IO;
using LitJson;
using System.Collections.Generic;
using ProtoBuf;
using msg;
using galrera.mvc;

public class LoginCtrl : GameCtrlBase
{
	/// <summary>
	/// Compared with endTime minus the server timestamp. With endTime 1000, server time 994 leaves
	/// 6 &gt; 5 and opens the continue panel; at 995 it leaves 5, which is not &gt; 5, so the start
	/// panel opens instead.
	/// </summary>
	const int againMinTime = 5;//剩余五秒就不能再进入比赛
	/// <summary>
	/// Gates ConnectToMainServer: no connection is attempted until CLIENT_IS_READY arrives.
	/// </summary>
	private bool isClientReady = false;
	/// <summary>
	/// Set true whenever a resume path is taken (continue panel opened or resume dialog accepted)
	/// and false when a fresh start or room entry begins.
	/// </summary>
	private bool isContinueGame = false;
	/// <summary>
	/// Server of the match to join. Set by GoRoomInfoRes, the resume chain and team server info;
	/// cleared by reset, end of game in online mode and the server error tip. CheckAndEnterRoom
	/// does nothing while it is null.
	/// </summary>
	private ServerInfo roomInfo;
	/// <summary>
	/// Chooses which panels open and which socket the sub controller uses; it returns to NONE when
	/// a game of the same type ends.
	/// </summary>
	private LocalRoomType roomType;
	private GameSocketMgrCtrl subSocketCtrl;
	private bool IsReconnectedTip = false;
	/// <summary>
	/// Time of the last focus change, in seconds of realtimeSinceStartup, so the next focus gain
	/// can measure how long the app was away.
	/// </summary>
	private float sleepStartTime = 0;
	/// <summary>
	/// Disconnect and exception handlers reconnect only when more than one second has passed since
	/// this time.
	/// </summary>
	private float lastConnectTime = 0;
	/// <summary>
	/// Counts heartbeats so a ping is sent on every fourth one.
	/// </summary>
	private int pingCount = 0;

	/// <summary>
	/// One-shot callback run after a successful HTTP relogin and then cleared; the focus handler
	/// sets it so the socket reconnects after the relogin.
	/// </summary>
	private EventListener onLoginComplete;

	protected bool isAppFocus = true;
	/// <summary>
	/// True while a join through an invite link is pending, so a JoinRoomFailMessage falls back to
	/// the resume chain once.
	/// </summary>
	private bool isHandleJoinRoom = false;
	/// <summary>
	/// 是否是初次登录
	/// </summary>
	private static bool firstLogin = true;

	/// <summary>
	/// The sub socket controller is created here and released in Dispose; the handlers below use it
	/// without a null check.
	/// </summary>
	public override void Initialize()
	{
		base.Initialize();
		subSocketCtrl = new GameSocketMgrCtrl();
		subSocketCtrl.Initialize();
	}

	public override void Dispose()
	{
		base.Dispose();

		if (subSocketCtrl != null)
		{
			subSocketCtrl.Dispose();
			subSocketCtrl = null;
		}
	}

	public override void AddListeners()
	{
		base.AddListeners();
		AddListener(GameEvent.START_ONLINE_GAME, onStartOnlineGameHandler);
		AddListener(GameEvent.CONNECT_SOCKET, onConnectSocketHandler);
		AddListener(GameEvent.ENTER_ROOM, CallEnterRoomHandler);
		AddListener(GameEvent.ON_END_GAME, onEndGameHandler);
		AddListener(GameEvent.CLIENT_IS_READY, onClientIsReadyHandler);
		AddListener(GameEvent.ON_NICK_NAME_CHANGED, OnNickNameChangedHandler);
		AddListener(GameEvent.CALL_LOGIN_AGAIN, CallReloginHandler);
		AddListener(GameEvent.ON_APPLICATION_FOCUS, OnAppFocusHandler);
		Singleton<EventManager>.Instance.AddEventListener("ResetUserInfo", OnResetData);
		Singleton<EventManager>.Instance.AddEventListener("JoinRoomFailMessage", OnJoinRoomFail);
	}

	/// <summary>
	/// Stops the reconnect check timer first so it cannot call TryToConnectToMainServer or
	/// OnTimeout after the listeners are gone.
	/// </summary>
	public override void RemoveListeners()
	{
		base.RemoveListeners();
		SocketReconnectCtrl socketReconnectCtrl = GetSingleton<SocketReconnectCtrl>();
		socketReconnectCtrl.StopCheckTimer();
		RemoveListener(GameEvent.START_ONLINE_GAME, onStartOnlineGameHandler);
		RemoveListener(GameEvent.CONNECT_SOCKET, onConnectSocketHandler);
		RemoveListener(GameEvent.ENTER_ROOM, CallEnterRoomHandler);
		RemoveListener(GameEvent.ON_END_GAME, onEndGameHandler);
		RemoveListener(GameEvent.CLIENT_IS_READY, onClientIsReadyHandler);
		RemoveListener(GameEvent.ON_NICK_NAME_CHANGED, OnNickNameChangedHandler);
		RemoveListener(GameEvent.CALL_LOGIN_AGAIN, CallReloginHandler);
		RemoveListener(GameEvent.ON_APPLICATION_FOCUS, OnAppFocusHandler);
		Singleton<EventManager>.Instance.RemoveEventListener("ResetUserInfo", OnResetData);
		Singleton<EventManager>.Instance.RemoveEventListener("JoinRoomFailMessage", OnJoinRoomFail);
	}

	/// <summary>
	/// Drops any pending match, resets the match status and closes the login socket, then
	/// reconnects with the retry timer. On connect, the login request is rebuilt from the current
	/// local data.
	/// </summary>
	private void OnResetData(object data, EventArgs args)
	{
		roomInfo = null;
		SocketInfo.SetStatus(MatchStatus.None);
		NetworkMgr.Instance.CloseSockectAt(SocketInfo.Login);
		ConnectToMainServer(true);
	}

	private void OnJoinRoomFail(object data, EventArgs args)
	{
		// Acts only when the failure belongs to a join started by HandleRoomInvite; the flag is
		// cleared first so a second failure message does nothing.
		if (isHandleJoinRoom)
		{
			isHandleJoinRoom = false;
			HandleAgainGame();
		}
	}

	/// <summary>
	/// Fired on both focus loss and focus gain. On a gain, sleepTime is the time since the last
	/// change: away from 100 to 125 gives 25 &gt; 20, so the login socket is closed and an HTTP
	/// relogin runs, with a reconnect once it succeeds.
	/// </summary>
	protected void OnAppFocusHandler(object e)
	{
		if (e is bool)
		{
			isAppFocus = (bool)e;
			if (isAppFocus)
			{
				float sleepTime = Time.realtimeSinceStartup - sleepStartTime;
				if (sleepTime > 20)
				{
					NetworkMgr.Instance.CloseSockectAt(SocketInfo.Login);
					onLoginComplete = onConnectSocketHandler;
					CallReloginHandler(null);
				}
				// Invite links are checked on every focus gain, however short the absence. A room
				// id takes priority over a team link.
				MainEntry.Instance.CheckInviteRoom();
				if (MainEntry.roomId != 0)
				{
					BattleRoomMsgCtrl battleRoomMsgCtrl = GetSingleton<BattleRoomMsgCtrl>();
					battleRoomMsgCtrl.OnFocusCheckRoom();
					NetworkUpdater.Instance.HttpReqRoomClickInviteLink(null);
				}
				else if (Singleton<TeamModeDataMgr>.Instance.IsLinkEnterGame)
				{
					BattleTeamMsgCtrl battleTeamMsgCtrl = GetSingleton<BattleTeamMsgCtrl>();
					battleTeamMsgCtrl.OnFocusCheckRoom();
				}
			}
			// Recorded on every focus change, so a gain followed by a loss measures the next
			// absence from that loss.
			sleepStartTime = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// Retry callback for the reconnect checker; it passes false so a retry does not start a second
	/// check timer.
	/// </summary>
	private void TryToConnectToMainServer()
	{
		ConnectToMainServer(false);
	}

	/// <summary>
	/// Does nothing before the client is ready or without a config for the selected server. When
	/// isCheck is true, the reconnect checker retries through TryToConnectToMainServer and reports
	/// through OnTimeout.
	/// </summary>
	private void ConnectToMainServer(bool isCheck = true)
	{
		if (isClientReady)
		{
			ServerConfig serverConfig = ServerConfig.Get(LocalDataMgr.SelectedServerName);
			NetworkMgr networkMgr = NetworkMgr.Instance;
			if (serverConfig != null && networkMgr != null)
			{
				int socketHash = SocketInfo.Login;
				// Contains gives the socket hash mapped to this domain and port. A different hash,
				// or a login socket that is not connected, means a new connection is needed.
				if (networkMgr.Contains(serverConfig.Domain, serverConfig.Port) != socketHash || !networkMgr.IsConnectedAt(socketHash))
				{
					networkMgr.SocketAddress = serverConfig.Domain;
					networkMgr.SocketPort = serverConfig.Port;
					networkMgr.SendConnect(socketHash);
					lastConnectTime = Time.realtimeSinceStartup;
					if (isCheck)
					{
						SocketReconnectCtrl c = GetSingleton<SocketReconnectCtrl>();
						c.StartCheckTimer(socketHash, TryToConnectToMainServer, OnTimeout);
					}
				}
				else
				{
					// Already connected to the right server, so listeners are told at once instead
					// of waiting for a login reply.
					SendMessage(GameEvent.ON_SOCKET_CONNECTED);
				}
			}
		}
	}

	/// <summary>
	/// A timeout shows the connection-failed dialog only while in game; at any other status it is
	/// only logged.
	/// </summary>
	protected virtual void OnTimeout()
	{
		Debug.Log("SocketInfo.status =" + SocketInfo.status);
		if (SocketInfo.status == MatchStatus.InGame)
		{
			ConfirmMsg popInfo = new ConfirmMsg();
			popInfo.text = "服务器连接失败！";
			popInfo.ToDo = ConfirmToDo.ConnectError;
			Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ConfirmPanel, popInfo);
		}
	}

	/// <summary>
	/// Any pending battle report is sent first, and CheckAgainGame runs as its callback, so the
	/// report goes out before a panel is chosen. If data is not a LocalRoomType, the previous
	/// roomType is kept.
	/// </summary>
	private void onStartOnlineGameHandler(object data)
	{
		isContinueGame = false;
		OnlineLevelConfig.LoadXml();
		if (data is LocalRoomType)
		{
			roomType = (LocalRoomType)data;
		}
		if (Singleton<BattleDataModel>.Instance.HasReport())
		{
			Singleton<BattleDataModel>.Instance.SendReport(CheckAgainGame);
		}
		else
		{
			CheckAgainGame();
		}
	}

	/// <summary>
	/// Decides between the start panel and the continue countdown panel for roomType, using the
	/// stored end time and againMinTime. An expired play-room or team record also clears the local
	/// play round.
	/// </summary>
	private void CheckAgainGame()
	{
		if (roomInfo == null)
		{
			// With no roomInfo, chaos always opens the start panel without checking any end time.
			if (roomType == LocalRoomType.CHAOS)
			{
				OpenStartPanel(roomType);
			}else if (roomType == LocalRoomType.PLAYROOM)
			{
				int endTime = AgainGameMgr.Instance.GetLocalEndTime(LocalRoomType.PLAYROOM);
				int time = endTime - MathUtil.GetServerTimestamp();
				Debug.Log("endTime:" + endTime + "," + MathUtil.GetServerTimestamp() + "," + time);
				if ((time > againMinTime))
				{
					isContinueGame = true;
					Debug.Log("roomInfo != null endTime - MathUtil.GetServerTimestamp() > 0," + roomType);
					OpenContinuePanel(roomType, endTime);
				}
				else
				{
					AgainGameMgr.Instance.ClearLocalPlayRound();
					OpenStartPanel(roomType);
				}
			}
			else if (roomType == LocalRoomType.TEAM)
			{
				int endTime = AgainGameMgr.Instance.GetLocalEndTime(LocalRoomType.TEAM);
				int time = endTime - MathUtil.GetServerTimestamp();
				Debug.Log("endTime:" + endTime + "," + MathUtil.GetServerTimestamp() + "," + time);
				if ((time > againMinTime))
				{
					isContinueGame = true;
					Debug.Log("roomInfo != null endTime - MathUtil.GetServerTimestamp() > 0," + roomType);
					OpenContinuePanel(roomType, endTime);
					// Marks the team data as resuming; the expired branch below resets it.
					Singleton<TeamModeDataMgr>.Instance.IsAgainGame = true;
				}
				else
				{
					Singleton<TeamModeDataMgr>.Instance.IsAgainGame = false;
					AgainGameMgr.Instance.ClearLocalPlayRound();
					OpenStartPanel(roomType);
				}
			}

		}
		else
		{
			// With roomInfo present, chaos is also checked against its stored end time. An expired
			// chaos record does not clear the local play round.
			if (roomType == LocalRoomType.CHAOS)
			{
				int endTime = AgainGameMgr.Instance.GetLocalEndTime(LocalRoomType.CHAOS);
				if ((endTime - MathUtil.GetServerTimestamp() > againMinTime))
				{
					isContinueGame = true;
					Debug.Log("roomInfo != null endTime - MathUtil.GetServerTimestamp() > 0," + roomType);
					OpenContinuePanel(roomType, endTime);
				}
				else
				{
					OpenStartPanel(roomType);
				}
			}
			else if (roomType == LocalRoomType.PLAYROOM)
			{
				int endTime = AgainGameMgr.Instance.GetLocalEndTime(LocalRoomType.PLAYROOM);
				int time = endTime - MathUtil.GetServerTimestamp();
				Debug.Log("endTime:" + endTime + "," + MathUtil.GetServerTimestamp() + "," + time);
				if ((time > againMinTime))
				{
					isContinueGame = true;
					Debug.Log("roomInfo != null endTime - MathUtil.GetServerTimestamp() > 0," + roomType);
					OpenContinuePanel(roomType, endTime);
				}
				else
				{
					AgainGameMgr.Instance.ClearLocalPlayRound();
					OpenStartPanel(roomType);
				}
			}
			else if (roomType == LocalRoomType.TEAM)
			{
				int endTime = AgainGameMgr.Instance.GetLocalEndTime(LocalRoomType.TEAM);
				int time = endTime - MathUtil.GetServerTimestamp();
				Debug.Log("endTime:" + endTime + "," + MathUtil.GetServerTimestamp() + "," + time);
				if ((time > againMinTime))
				{
					isContinueGame = true;
					Debug.Log("roomInfo != null endTime - MathUtil.GetServerTimestamp() > 0," + roomType);
					// Unlike the branch with no roomInfo, IsAgainGame is left as it is here.
					OpenContinuePanel(roomType, endTime);
				}
				else
				{
					Singleton<TeamModeDataMgr>.Instance.IsAgainGame = false;
					AgainGameMgr.Instance.ClearLocalPlayRound();
					OpenStartPanel(roomType);
				}
			}
		}
	}
	/// <summary>
	/// 打开比赛正常开始面板
	/// </summary>
	/// <param name="roomType"></param>
	private void OpenStartPanel(LocalRoomType roomType)
	{
		Debug.Log("OpenStartPanel:" + roomType);
		// Any type other than the three listed, NONE included, opens no panel.
		switch (roomType)
		{
			case LocalRoomType.CHAOS:
				Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OnlineStartPanel);
				break;
			case LocalRoomType.PLAYROOM:
				Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RoomModePanel);
				break;
			case LocalRoomType.TEAM:
				Singleton<UIManager>.Instance.ShowUI(GamePanelResName.TeamRoomModePanel);
				break;
		}
	}
	/// <summary>
	/// 打开比赛继续倒计时面板
	/// </summary>
	/// <param name="roomType"></param>
	/// <param name="endTime"></param>
	private void OpenContinuePanel(LocalRoomType roomType, int endTime)
	{
		// endTime is passed to the panel so it can count down to the end of the match.
		switch (roomType)
		{
			case LocalRoomType.CHAOS:
				Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OnlineContinuePanel, endTime);
				break;
			case LocalRoomType.PLAYROOM:
				Singleton<UIManager>.Instance.ShowUI(GamePanelResName.PlayRoomContinuePanel, endTime);
				break;
			case LocalRoomType.TEAM:
				Singleton<UIManager>.Instance.ShowUI(GamePanelResName.TeamGameContinuePanel, endTime);
				break;
		}
	}

	/// <summary>
	/// Reads the field this.roomType, not its parameter; every caller passes that field, so both
	/// agree.
	/// </summary>
	private void StartSubLogic(LocalRoomType roomType)
	{
		// Stays on the login socket when roomType is NONE.
		int mainthread = SocketInfo.Login;
		//根据目标社区类型切换子线程
		if (this.roomType == LocalRoomType.CHAOS)
		{
			mainthread = SocketInfo.Room;
		}
		else if (this.roomType == LocalRoomType.PLAYROOM)
		{
			mainthread = SocketInfo.PlayRoom;
		}
		else if (this.roomType == LocalRoomType.TEAM)
		{
			mainthread = SocketInfo.Team;
		}
		subSocketCtrl.StartLogic(mainthread);
	}

	private void onConnectSocketHandler(object data)
	{
		ConnectToMainServer(true);
	}

	private void OnDialogClick(int flag)
	{
		// Only the YES flag is acted on; the resume dialogs offer only that button.
		if (flag == DialogViewData.YES)
		{
			isContinueGame = true;
			// Clears the stored resume record for the current type, then enters without changing
			// the match status.
			if (isClientReady && roomInfo != null)
			{
				if (roomType == LocalRoomType.PLAYROOM)
				{
					AgainGameMgr.Instance.RemoveAgainGame(LocalRoomType.PLAYROOM);
				}
				else if (roomType == LocalRoomType.CHAOS)
				{
					AgainGameMgr.Instance.RemoveAgainGame(LocalRoomType.CHAOS);
				}
				else if (roomType == LocalRoomType.TEAM)
				{
					AgainGameMgr.Instance.RemoveAgainGame(LocalRoomType.TEAM);
				}
				CheckAndEnterRoom(false);
			}
		}
	}

	/// <summary>
	/// StartSubLogic runs before ConnectToServer so the sub controller is on the right socket
	/// before it connects. Returns false, doing nothing, when there is no roomInfo.
	/// </summary>
	private bool CheckAndEnterRoom(bool updateStatus)
	{
		if (roomInfo != null)
		{
			if (updateStatus)
			{
				SocketInfo.SetStatus(MatchStatus.ConnectGame);
			}
			StartSubLogic(roomType);

			subSocketCtrl.ConnectToServer(roomInfo);
			return true;
		}
		return false;
	}

	/// <summary>
	/// The event's type is used only when no type is set yet, so a type set by the resume chain or
	/// an invite link takes priority.
	/// </summary>
	private void CallEnterRoomHandler(object e)
	{
		isContinueGame = false;
		if (e is LocalRoomType)
		{
			if (roomType == LocalRoomType.NONE)
			{
				roomType = (LocalRoomType)e;
			}
		}
		CheckAndEnterRoom(true);
	}

	/// <summary>
	/// data is compared with the int value of the enum; roomType is reset only when the ended game
	/// is of the current type. The sub logic is stopped in every case.
	/// </summary>
	private void onEndGameHandler(object data)
	{
		if (data is int)
		{
			int endRoomType = (int)data;
			if (endRoomType == (int)roomType)
			{
				roomType = LocalRoomType.NONE;
			}
		}
		subSocketCtrl.StopLogic();
		// roomInfo is kept when isOnlineMode is 0 or below.
		if (LocalDataMgr.isOnlineMode > 0)
		{
			roomInfo = null;
		}
	}

	/// <summary>
	/// Marks the client ready, connects with the retry timer and checks for an invite link.
	/// </summary>
	private void onClientIsReadyHandler(object data)
	{
		isClientReady = true;
		ConnectToMainServer(true);
		MainEntry.Instance.CheckInviteRoom();
	}

	/// <summary>
	/// Only one path is taken: the invite room id first, then a team link, otherwise the resume
	/// chain.
	/// </summary>
	private void HandleRoomInvite(){
		Debug.Log("HandleRoomInvite()");
		if (MainEntry.roomId != 0)
		{
			isHandleJoinRoom = true;
			CheckRoomId();
			NetworkUpdater.Instance.HttpReqRoomClickInviteLink(null);
		}
		else if (Singleton<TeamModeDataMgr>.Instance.IsLinkEnterGame)
		{
			CheckTeamRoomId();
		}
		else
		{
			HandleAgainGame();
		}
	}

	/// <summary>
	/// Id of the pending resume-chain timer; 0 means none is pending.
	/// </summary>
	private uint delayAgainTimerId = 0;
	private void HandleAgainGame()
	{
		// Deletes an earlier timer so repeated calls (AgainGameRes, join failure, cleared room id)
		// leave a single pending run.
		if (delayAgainTimerId != 0)
		{
			TimerHeap.DelTimer(delayAgainTimerId);
			delayAgainTimerId = 0;
		}
		delayAgainTimerId = TimerHeap.AddTimer(300, 500000, HandleChaos);
	}

	/// <summary>
	/// First step of the chain chaos, play room, team, sign-in notice. Each step stops at the first
	/// match that can be resumed. It deletes its own timer so it runs once per schedule.
	/// </summary>
	private void HandleChaos()
	{
		firstLogin = false;
		if (delayAgainTimerId != 0)
		{
			TimerHeap.DelTimer(delayAgainTimerId);
			delayAgainTimerId = 0;
		}
		ServerInfo info = AgainGameMgr.Instance.GetAgainGameInfo(LocalRoomType.CHAOS);
		if (info != null)
		{
			int endTime = AgainGameMgr.Instance.GetLocalEndTime(LocalRoomType.CHAOS);
			int time = endTime - MathUtil.GetServerTimestamp();
			// Chaos accepts any match with more than 1 left, not againMinTime: endTime 1000 at
			// server time 998 gives 2 and resumes.
			if (time > 1)
			{
				roomInfo = info;
				roomType = LocalRoomType.CHAOS;
				StartSubLogic(roomType);
				// roomInfo and the sub logic are set even when already in game; only the dialog is
				// skipped.
				if (SocketInfo.status != MatchStatus.InGame)
				{
					DialogViewData d = new DialogViewData();
					d.onDialogClick = OnDialogClick;
					d.title = "比赛异常终止";
					d.text = "检测到你有一场比赛正在进行，是否恢复比赛？";
					d.yesLabel = "恢复比赛";
					d.flags = DialogViewData.YES;
					Singleton<UIManager>.Instance.ShowUI(GamePanelResName.GameDialogPopPanel, d);
				}
			}
			else
			{
				// An expired chaos record is removed before moving on to the play-room check.
				AgainGameMgr.Instance.RemoveAgainGame(LocalRoomType.CHAOS);
				HandlePlayRoom();
			}
		}
		else
		{
			HandlePlayRoom();
		}
	}

	/// <summary>
	/// Uses againMinTime as its threshold, unlike the chaos and team steps.
	/// </summary>
	private void HandlePlayRoom()
	{
		ServerInfo info = AgainGameMgr.Instance.GetAgainGameInfo(LocalRoomType.PLAYROOM);
		if (info != null)
		{
			int endTime = AgainGameMgr.Instance.GetLocalEndTime(LocalRoomType.PLAYROOM);
			int time = endTime - MathUtil.GetServerTimestamp();
			if (time > againMinTime)
			{
				roomInfo = info;
				roomType = LocalRoomType.PLAYROOM;
				StartSubLogic(roomType);
				if (SocketInfo.status != MatchStatus.InGame)
				{
					RoomModeData.Instance.isReConnect = true;
					DialogViewData d = new DialogViewData();
					d.onDialogClick = OnDialogClick;
					d.title = "比赛异常终止";
					d.text = "检测到你有一场比赛正在进行，是否恢复比赛？";
					d.yesLabel = "恢复比赛";
					d.flags = DialogViewData.YES;
					Singleton<UIManager>.Instance.ShowUI(GamePanelResName.GameDialogPopPanel, d);
				}
			}
			else
			{
				// Clears the local play round as well as the stored record before moving on.
				AgainGameMgr.Instance.ClearLocalPlayRound();
				AgainGameMgr.Instance.RemoveAgainGame(LocalRoomType.PLAYROOM);
				HandlePlayTeam();
			}
		}
		else
		{
			HandlePlayTeam();
		}
	}

	/// <summary>
	/// Same threshold as chaos, more than 1 left; it also marks team data as resuming when the
	/// dialog is shown.
	/// </summary>
	private void HandlePlayTeam()
	{
		ServerInfo info = AgainGameMgr.Instance.GetAgainGameInfo(LocalRoomType.TEAM);
		if (info != null)
		{
			int endTime = AgainGameMgr.Instance.GetLocalEndTime(LocalRoomType.TEAM);
			int time = endTime - MathUtil.GetServerTimestamp();
			if (time > 1)
			{
				roomInfo = info;
				roomType = LocalRoomType.TEAM;
				StartSubLogic(roomType);
				if (SocketInfo.status != MatchStatus.InGame)
				{
					RoomModeData.Instance.isReConnect = true;
					DialogViewData d = new DialogViewData();
					d.onDialogClick = OnDialogClick;
					d.title = "比赛异常终止";
					d.text = "检测到你有一场比赛正在进行，是否恢复比赛？";
					d.yesLabel = "恢复比赛";
					d.flags = DialogViewData.YES;
					Singleton<UIManager>.Instance.ShowUI(GamePanelResName.GameDialogPopPanel, d);
					Singleton<TeamModeDataMgr>.Instance.IsAgainGame = true;
				}
			}
			else
			{
				AgainGameMgr.Instance.RemoveAgainGame(LocalRoomType.TEAM);
				HandleSign();
			}
		}
		else
		{
			HandleSign();
		}
	}

	/// <summary>
	/// Per-instance flag that limits the notify-list request to once per controller.
	/// </summary>
	private bool hasHandleSign = false;
	private void HandleSign()
	{
		if (hasHandleSign)
		{
			return;
		}
		hasHandleSign = true;
		NetworkUpdater.Instance.HttpReqGetNotifyList(new HttpCallBack(OnNotifyResult));
	}

	private void OnNotifyResult(JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		// The full reply goes to MessageCtrl before this class looks at it, whatever the result.
		MessageCtrl.Instance.OnNotifyResult(json);
		if (result == 1)
		{
			JsonData messages = json["list"];
			for (int i = 0; i < messages.Count; i++)
			{
				JsonData m = messages[i];
				int id = int.Parse(m["id"].ToString());
				// Only entries with id 6 and a positive num open the sign panel, and only outside
				// the game stage with no loading panel shown.
				if (id == 6)
				{
					int num = int.Parse(m["num"].ToString());
					if (num > 0 &&
							!Singleton<GameStageMachine>.Instance.IsInGameStage() &&
							!Singleton<UIManager>.Instance.HasShow(GamePanelResName.LoadingPanel))//比赛中不提示
					{
						Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignPanel);
					}
				}
			}
		}
	}

	private void OnNickNameChangedHandler(object e)
	{
		// The new name is sent only while the login socket is connected.
		if (NetworkMgr.Instance.IsConnectedAt(SocketInfo.Login))
		{
			ChangeNicknameReq msg = new ChangeNicknameReq();
			msg.Name = LocalDataMgr.PlayerName;
			this.SendProtocol(msg);
		}
	}

	private void CallReloginHandler(object e)
	{
		// HTTP login with the stored UID and password; the reply is handled by ReqLoginCallBack.
		NetworkUpdater.Instance.HttpReqUIDLogin(ReqLoginCallBack, LocalDataMgr.UID, LocalDataMgr.Password);
	}

	public override void AddMsgListeners()
	{
		base.AddMsgListeners();
		// These three keys are merged with the login socket hash, so they fire only for events on
		// that socket.
		AddMsgListener(ProtocolConfig.MergeKey(10001, SocketInfo.Login), OnConnectEventHandler);
		AddMsgListener(ProtocolConfig.MergeKey(10003, SocketInfo.Login), OnDisconnectEventHandler);
		AddMsgListener(ProtocolConfig.MergeKey(10002, SocketInfo.Login), OnExceptionEventHandler);
		AddMsgListener(ProtocolConfig.GetMsgId(typeof(LoginRes)), OnLoginResEventHandler);
		AddMsgListener(ProtocolConfig.GetMsgId(typeof(AgainGameRes)), OnAgainGameResEventHandler);
		AddMsgListener(ProtocolConfig.GetMsgId(typeof(GoRoomInfoRes)), OnGoRoomInfoResEventHandler, 100);
		AddMsgListener(ProtocolConfig.GetMsgId(typeof(GoMatchingReqs)), OnGoMatchingReqsHandler);
		AddMsgListener(ProtocolConfig.GetMsgId(typeof(ExitMatchingReqs)), OnExitMatchingReqsHandler);
		AddMsgListener(ProtocolConfig.GetMsgId(typeof(HeartbeatReqs)), OnHeartbeatReqsHandler);
		AddMsgListener(ProtocolConfig.GetMsgId(typeof(ErrorRes)), OnErrorResHandler);
		AddMsgListener(ProtocolConfig.GetMsgId(typeof(PingReqs)), OnPingResHandler);

		//团战监听
		AddMsgListener(ProtocolConfig.GetMsgId(typeof(CreationGroupRoomRes)), OnCreatTeamRoom);
		AddMsgListener(ProtocolConfig.GetMsgId(typeof(ExitGroupRoomReqs)), OnExitTeam);
		AddMsgListener(ProtocolConfig.GetMsgId(typeof(GroupRoomGoGameReqs)), OnTeamServerInfoBack);
		AddMsgListener(ProtocolConfig.GetMsgId(typeof(GoGroupRoomRes)), OnEnterTeam);
		AddMsgListener(ProtocolConfig.GetMsgId(typeof(InvitationGroupRoomRes)), OnTeamInvite);
	}

	public override void RemoveMsgListeners()
	{
		base.RemoveMsgListeners();
		RemoveMsgListener(ProtocolConfig.MergeKey(10001, SocketInfo.Login), OnConnectEventHandler);
		RemoveMsgListener(ProtocolConfig.MergeKey(10003, SocketInfo.Login), OnDisconnectEventHandler);
		RemoveMsgListener(ProtocolConfig.MergeKey(10002, SocketInfo.Login), OnExceptionEventHandler);
		RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(LoginRes)), OnLoginResEventHandler);
		RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(AgainGameRes)), OnAgainGameResEventHandler);
		RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(GoRoomInfoRes)), OnGoRoomInfoResEventHandler);
		RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(GoMatchingReqs)), OnGoMatchingReqsHandler);
		RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(ExitMatchingReqs)), OnExitMatchingReqsHandler);
		RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(HeartbeatReqs)), OnHeartbeatReqsHandler);
		RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(ErrorRes)), OnErrorResHandler);
		RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(PingReqs)), OnPingResHandler);

		//团战移除
		RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(CreationGroupRoomRes)), OnCreatTeamRoom);
		RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(GoGroupRoomRes)), OnEnterTeam);
	}

	/// <summary>
	/// Each connect on the login socket sends a fresh login request with the current session token;
	/// the reply goes to OnLoginResEventHandler.
	/// </summary>
	private void OnConnectEventHandler(object data)
	{
		if (data is ByteBuffer)
		{
			LoginReq msg = new LoginReq();
			msg.PlayerId = LocalDataMgr.PlayerId;
			msg.Name = LocalDataMgr.PlayerName;
			msg.Token = NetworkUpdater.Instance.Session;
			SendProtocol(msg);
		}
	}

	private void OnDisconnectEventHandler(object e)
	{
		if (e is ByteBuffer)
			if (Time.realtimeSinceStartup > lastConnectTime + 1)
			{
				ConnectToMainServer(true);
			}
	}

	private void OnExceptionEventHandler(object e)
	{
		Debug.LogError("OnExceptionEventHandler");
		if (e is ByteBuffer)
			if (Time.realtimeSinceStartup > lastConnectTime + 1)
			{
				ConnectToMainServer(true);
			}
	}

	/// <summary>
	/// Shared by CheckRoomId and CheckTeamRoomId; whichever ran last owns it.
	/// </summary>
	private uint roomIdTimerId;

	private void CheckRoomId()
	{
		Debug.Log("CheckRoomId()");
		// Forces the play-room type so a later entry uses the play-room socket, then schedules
		// ClearRoomId.
		roomType = LocalRoomType.PLAYROOM;
		roomIdTimerId = TimerHeap.AddTimer(300, 10000, ClearRoomId);
	}

	private void CheckTeamRoomId()
	{
		// Forces the team type, then schedules ClearTeamRoomId.
		roomType = LocalRoomType.TEAM;
		roomIdTimerId = TimerHeap.AddTimer(300, 10000, ClearTeamRoomId);
	}

	/// <summary>
	/// Runs once from its timer. If the team link is still pending it rechecks the team room;
	/// otherwise it falls back to the resume chain.
	/// </summary>
	private void ClearTeamRoomId()
	{
		firstLogin = false;
		if (roomIdTimerId > 0)
		{
			TimerHeap.DelTimer(roomIdTimerId);
			roomIdTimerId = 0;
		}
		BattleTeamMsgCtrl battleTeamMsgCtrl = GetSingleton<BattleTeamMsgCtrl>();
		if (Singleton<TeamModeDataMgr>.Instance.IsLinkEnterGame)
		{
			battleTeamMsgCtrl.OnFocusCheckRoom();
		}
		else
		{
			HandleAgainGame();
		}
	}

	/// <summary>
	/// Runs once from its timer and clears the invite room id. If a waiting room id is 100000 or
	/// more, it joins that room; otherwise it starts the resume chain. waitRoomId is reset in
	/// either case.
	/// </summary>
	private void ClearRoomId()
	{
		firstLogin = false;
		MainEntry.roomId = 0;
		if (roomIdTimerId > 0)
		{
			TimerHeap.DelTimer(roomIdTimerId);
			roomIdTimerId = 0;
		}
		BattleRoomMsgCtrl battleRoomMsgCtrl = GetSingleton<BattleRoomMsgCtrl>();
		if (RoomModeData.Instance.waitRoomId >= 100000)
		{
			battleRoomMsgCtrl.JoinRoom(RoomModeData.Instance.waitRoomId);
		}
		else
		{
			HandleAgainGame();
		}
		RoomModeData.Instance.waitRoomId = 0;
	}

	private void OnLoginResEventHandler(object data)
	{
		if (data is ByteBuffer)
		{
			ByteBuffer buffer = (ByteBuffer)data;
			LoginRes msg = Serializer.Deserialize<LoginRes>(new MemoryStream(buffer.ReadProtobufBytes()));
			// On success, listeners are told the socket is connected and a ping is sent.
			if (msg.Code == Code.SUCCESSED)
			{
				SendMessage(GameEvent.ON_SOCKET_CONNECTED);
				if (IsReconnectedTip)
				{
					IsReconnectedTip = true;
					Singleton<PopMessageItemMgr>.Instance.ShowMsg("服务器连接成功！",PopType.Common);
				}

				// The invite and resume chain runs only while the static firstLogin is true.
				// Reconnect logins after the chain's timers have fired skip it.
				if (firstLogin)
				{
					HandleRoomInvite();
				}

				SendProtocol(new PingReqs());
			}
			else
			{
				// Every failure closes the login socket and removes it from the reconnect checker,
				// so no automatic retry follows. AUTHENTICATION_FAILED instead starts an HTTP
				// relogin.
				NetworkMgr.Instance.CloseSockectAt(SocketInfo.Login);
				SocketReconnectCtrl c = GetSingleton<SocketReconnectCtrl>();
				c.RemoveSocketId(SocketInfo.Login);
				if (msg.Code == Code.NOT_EXIST)
				{
					Singleton<PopMessageItemMgr>.Instance.ShowMsg("无角色！",PopType.Warning);
				}
				else if (msg.Code == Code.NO)
				{
					Singleton<PopMessageItemMgr>.Instance.ShowMsg("登录失败！",PopType.Warning);
				}
				else if (msg.Code == Code.BLOCKED)
				{
					Singleton<PopMessageItemMgr>.Instance.ShowMsg("帐号被封！",PopType.Warning);
				}
				else if (msg.Code == Code.AUTHENTICATION_FAILED)
				{
					CallReloginHandler(null);
				}
				else if (msg.Code == Code.SERVER_INTERNAL_ANOMALIES)
				{
					ConnectErrorTip();
				}
				// Broadcast for every failure code, including those with no message above.
				SendMessage(GameEvent.ON_MAIN_SOCKET_ERROR, msg.Code);
			}
		}
	}

	/// <summary>
	/// Stops reconnect checks and drops the pending match before showing the maintenance dialog.
	/// </summary>
	private void ConnectErrorTip()
	{
		SocketReconnectCtrl c = GetSingleton<SocketReconnectCtrl>();
		c.StopCheckTimer();
		roomInfo = null;
		DialogViewData d = new DialogViewData();
		d.onDialogClick = OnServerErrorClick;
		d.title = "连接异常";
		d.text = "服务器维护中，请稍后再登陆！";
		d.yesLabel = "我知道了";
		d.flags = DialogViewData.YES;
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MiniDialogPopPanel, d);
	}

	private void OnServerErrorClick(int flag)
	{
		// Returning to the login stage happens only when the click comes during a game.
		if (SocketInfo.status == MatchStatus.InGame)
		{
			Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LoadingPanel);
			Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);
		}
	}

	private void ReqLoginCallBack(JsonData data)
	{
		// A null reply shows an error and returns to the login stage.
		if (data == null)
		{
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("登录异常！",PopType.Warning);
			Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);
			return;
		}
		int result = int.Parse(data["result"].ToString());
		// Any result other than 1 returns to the login stage. On success the local data is parsed
		// and settings reloaded before ON_LOGIN_COMPLETE and the one-shot callback run.
		if (result == 1)
		{
			LocalDataMgr.ParseJson(data);
			LocalDataMgr.ReLoadSetting();
			SendMessage(GameEvent.ON_LOGIN_COMPLETE);
			if (onLoginComplete != null)
			{
				onLoginComplete(null);
				onLoginComplete = null;
			}
		}
		else
		{
			Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);
		}
	}

	private void OnAgainGameResEventHandler(object e)
	{
		if (e is ByteBuffer)
		{
			ByteBuffer buffer = e as ByteBuffer;
			AgainGameRes msg = Serializer.Deserialize<AgainGameRes>(new MemoryStream(buffer.ReadProtobufBytes()));
			Debug.Log("OnAgainGameResEventHandler:" + msg.Room);
			// The mapped type is used only for logging; the record is stored by the server's room
			// type either way.
			LocalRoomType type = ChangeLocalRoomType(msg.Room);//将proto 里 的RoomType 对应到本地的枚举LocalRoomType
			if (type == LocalRoomType.NONE)
			{
				Debug.LogError("not find LocalRoomType");
			}
			else
			{
				Debug.Log("change room type:" + type);
			}
			AgainGameMgr.Instance.AddAgainGame(msg.Room, msg.Server);
			// When the app is not focused the record is only stored and the chain does not start.
			if (isAppFocus)
				HandleAgainGame();
		}
	}

	/// <summary>
	/// GROUPROOM maps to TEAM; any value not listed gives NONE.
	/// </summary>
	private LocalRoomType ChangeLocalRoomType(RoomType type)
	{
		LocalRoomType localType = LocalRoomType.NONE;
		switch (type)
		{
			case RoomType.CHAOS:
				localType = LocalRoomType.CHAOS;
				break;
			case RoomType.PLAYROOM:
				localType = LocalRoomType.PLAYROOM;
				break;
			case RoomType.GROUPROOM:
				localType = LocalRoomType.TEAM;
				break;
		}
		return localType;
	}

	private void OnGoRoomInfoResEventHandler(object e)
	{
		if (e is ByteBuffer)
		{
			ByteBuffer buffer = e as ByteBuffer;
			GoRoomInfoRes msg = Serializer.Deserialize<GoRoomInfoRes>(new MemoryStream(buffer.ReadProtobufBytes()));
			// Stores the server and marks the match found; the room is entered only when
			// ENTER_ROOM arrives.
			roomInfo = msg.Server;
			SocketInfo.SetStatus(MatchStatus.Matched);
		}
	}

	private void OnGoMatchingReqsHandler(object e)
	{
		SocketInfo.SetStatus(MatchStatus.Matching);
	}

	private void OnExitMatchingReqsHandler(object e)
	{
		SocketInfo.SetStatus(MatchStatus.None);
	}

	private void OnHeartbeatReqsHandler(object e)
	{
		if (e is ByteBuffer)
		{
			ByteBuffer buffer = e as ByteBuffer;
			HeartbeatReqs msg = Serializer.Deserialize<HeartbeatReqs>(new MemoryStream(buffer.ReadProtobufBytes()));
			// new DateTime(long) reads Time as ticks. The offset is server time minus local now,
			// positive when the server is ahead.
			TimeSpan span = new DateTime(msg.Time).Subtract(DateTime.Now);
			NetworkMgr.Instance.SetServerTimeOffsetAt(SocketInfo.Login, span);
		}
		// Replies to every heartbeat, even one with no payload. pingCount 1, 2, 3 send nothing; at
		// 4 a ping goes out and the count resets.
		SendProtocol(new HeartbeatReqs());
		pingCount++;
		if (pingCount > 3)
		{
			pingCount = 0;
			SendProtocol(new PingReqs());
		}
	}

	private void OnErrorResHandler(object e)
	{
		if (e is ByteBuffer)
		{
			ByteBuffer buffer = e as ByteBuffer;
			ErrorRes msg = Serializer.Deserialize<ErrorRes>(new MemoryStream(buffer.ReadProtobufBytes()));
			// Error codes not listed here are ignored.
			switch (msg.Err)
			{ 
				case Error.SERVER_INTERNAL:
					NetworkMgr.Instance.CloseSockectAt(SocketInfo.Login);
					ConnectErrorTip();
					SendMessage(GameEvent.ON_MAIN_SOCKET_ERROR, Code.SERVER_INTERNAL_ANOMALIES);
					break;
				case Error.REPETITION_LOGGING:
					if (LocalDataMgr.isOnlineMode > 0)
					{
						// Closes the socket whose id is the isOnlineMode value before telling the
						// player about the duplicate login.
						NetworkMgr.Instance.CloseSockectAt(LocalDataMgr.isOnlineMode);
					}
					DialogViewData d = new DialogViewData();
					d.onDialogClick = OnLoginClick;
					d.title = "登陆异常";
					d.text = "你的帐号在别处登陆！";
					d.yesLabel = "我知道了";
					d.flags = DialogViewData.YES;
					Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MiniDialogPopPanel, d);
					break;
				case Error.GROUPROOM_FULL:
					Singleton<PopMessageItemMgr>.Instance.ShowMsg("团战队伍满员",PopType.Common);
					Singleton<TeamModeDataMgr>.Instance.ClearAndCLoseInviteUI();
					break;
				case Error.GROUPROOM_NO_ENTRANCE:
					Singleton<PopMessageItemMgr>.Instance.ShowMsg("房间不存在",PopType.Common);
					Singleton<TeamModeDataMgr>.Instance.ClearAndCLoseInviteUI();
					break;
				case Error.GROUPROOM_NO_PLAYER:
					Singleton<PopMessageItemMgr>.Instance.ShowMsg("沒有玩家",PopType.Common);
					Singleton<TeamModeDataMgr>.Instance.ClearAndCLoseInviteUI();
					break;
				case Error.GROUPROOM_NO_GROUP:
					Singleton<PopMessageItemMgr>.Instance.ShowMsg("沒有团队",PopType.Common);
					Singleton<TeamModeDataMgr>.Instance.ClearAndCLoseInviteUI();
					break;
				case Error.GROUPROOM_NO_HOUSEHOLDER:
					Singleton<PopMessageItemMgr>.Instance.ShowMsg("不是队长",PopType.Common);
					Singleton<TeamModeDataMgr>.Instance.ClearAndCLoseInviteUI();
					break;
			}
		}
	}

	private void OnLoginClick(int flag)
	{
		Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);
	}

	private void OnPingResHandler(object e)
	{
		if (e is ByteBuffer)
		{
			SendMessage(GameEvent.UPDATE_MAIN_PING, NetworkMgr.Instance.GetPintAt(SocketInfo.Login));
		}
	}

	private void OnExitTeam(object e)
	{
		// Clears the team room id, token and player list.
		Singleton<TeamModeDataMgr>.Instance.GroupRoomId = 0;
		Singleton<TeamModeDataMgr>.Instance.GroupRoomToken = null;
		Singleton<TeamModeDataMgr>.Instance.RoomPlayerList = null;
	}

	/// <summary>
	/// The local player becomes the only member and householder. In single team mode the invite
	/// panel is skipped and the game request goes straight out; the server's reply is handled by
	/// OnTeamServerInfoBack.
	/// </summary>
	private void OnCreatTeamRoom(object e)
	{
		if (e is ByteBuffer)
		{
			ByteBuffer buffer = e as ByteBuffer;
			CreationGroupRoomRes msg = Serializer.Deserialize<CreationGroupRoomRes>(new MemoryStream(buffer.ReadProtobufBytes()));
			Singleton<TeamModeDataMgr>.Instance.GroupRoomId = msg.GroupRoomId;
			Singleton<TeamModeDataMgr>.Instance.GroupRoomToken = msg.Token;
			List<GroupPlayerInfo> groupPlayerInfoList = new List<GroupPlayerInfo>();
			GroupPlayerInfo groupPlayerInfo = new GroupPlayerInfo();
			groupPlayerInfo.PlayerId = LocalDataMgr.PlayerId;
			groupPlayerInfo.Name = LocalDataMgr.PlayerName;
			groupPlayerInfo.IsHouseholder = true;
			groupPlayerInfoList.Add(groupPlayerInfo);
			Singleton<TeamModeDataMgr>.Instance.RoomPlayerList = groupPlayerInfoList;
			if (!Singleton<TeamModeDataMgr>.Instance.SingleTeamMode)
			{
				Singleton<UIManager>.Instance.ShowUI(GamePanelResName.TeamInvitePanel);
			}
			else
			{
				SendProtocol(new GroupRoomGoGameReqs());
			}
		}
	}

	/// <summary>
	/// Enters the team match like CheckAndEnterRoom, but without setting the ConnectGame status.
	/// </summary>
	private void OnTeamServerInfoBack(object e)
	{
		if (e is ByteBuffer)
		{
			ByteBuffer buffer = e as ByteBuffer;
			GroupRoomGoGameReqs msg = Serializer.Deserialize<GroupRoomGoGameReqs>(new MemoryStream(buffer.ReadProtobufBytes()));
			//这里加载链接
			roomType = LocalRoomType.TEAM;
			roomInfo = msg.Server;
			StartSubLogic(roomType);
			subSocketCtrl.ConnectToServer(roomInfo);
		}
	}

	private void OnEnterTeam(object e)
	{
		if (e is ByteBuffer)
		{
			ByteBuffer buffer = e as ByteBuffer;
			GoGroupRoomRes msg = Serializer.Deserialize<GoGroupRoomRes>(new MemoryStream(buffer.ReadProtobufBytes()));
			Singleton<TeamModeDataMgr>.Instance.RoomPlayerList = msg.Player;
			// The player list is always replaced; the invite panel opens only outside the game
			// stage.
			bool result = Singleton<GameStageMachine>.Instance.IsInGameStage();//result如果是真就在游戏里
			if (result == false)
			{
				Singleton<UIManager>.Instance.ShowUI(GamePanelResName.TeamInvitePanel);
			}

		}
	}

	/// <summary>
	/// The room id, token and inviter are always stored. The accept panel opens only when the login
	/// panel exists and is active. Otherwise isAcceptPanelShow is set, except when the login panel
	/// is not in UIDict, which leaves the flag unchanged.
	/// </summary>
	private void OnTeamInvite(object e)
	{
		if (e is ByteBuffer)
		{
			ByteBuffer buffer = e as ByteBuffer;
			InvitationGroupRoomRes msg = Serializer.Deserialize<InvitationGroupRoomRes>(new MemoryStream(buffer.ReadProtobufBytes()));
			Singleton<TeamModeDataMgr>.Instance.GroupRoomId = msg.GroupRoomId;
			Singleton<TeamModeDataMgr>.Instance.GroupRoomToken = msg.Token;
			UIBase UI = null;
			Singleton<UIManager>.Instance.UIDict.TryGetValue(GamePanelResName.LoginPanel, out UI);
			Singleton<TeamModeDataMgr>.Instance.invitePlayerId = msg.PlayerId;
			if (UI != null)
			{
				if (UI.m_gameobj.activeSelf)//登录界面才弹出
				{
					Singleton<UIManager>.Instance.ShowUI(GamePanelResName.TeamInviteAcceptPanel, msg.PlayerId);
				}
				else
				{
					Singleton<TeamModeDataMgr>.Instance.isAcceptPanelShow = true;
				}
			}
		}
	}
}
