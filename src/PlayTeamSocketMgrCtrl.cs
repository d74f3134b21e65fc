/*
 * Manages the team socket for group rooms. Init and Stop attach and detach the BattleTeamMsgCtrl
 * singleton, and on connect a grouproom.RoomLoginReq is sent. A YES login sets InGame and prepares
 * the battle, or announces a reconnect if already InGame, then starts heartbeats. Failure codes
 * clear RoomModeData.isMaster. On first login TeamModeDataMgr.IsAgainGame picks the path: a replay
 * goes straight to the Battle stage, otherwise room player info is requested. The flag is reset
 * either way. GameEndRes closes the socket and resets status to None.
 */
using UnityEngine;
using System.IO;
using LitJson;
using System;
using ProtoBuf;
using galrera.mvc;
using grouproom;

public class PlayTeamSocketMgrCtrl : SocketBaseCtrl
{
    public PlayTeamSocketMgrCtrl()
    {
        socketId = SocketInfo.Team;
    }

    public override void Init(Action callStop)
    {
        Debug.Log("PlayRoomSocketMgrCtrl.Init()");
        base.Init(callStop);

        // BattleTeamMsgCtrl's handlers live from Init until Stop, so these two calls must stay
        // paired.
        BattleTeamMsgCtrl battleMsgCtrl = GetSingleton<BattleTeamMsgCtrl>();
        battleMsgCtrl.AddListeners();
        battleMsgCtrl.AddMsgListeners();
    }

    public override void Stop()
    {
        Debug.Log("PlayRoomSocketMgrCtrl.Stop()");
        base.Stop();

        BattleTeamMsgCtrl battleMsgCtrl = GetSingleton<BattleTeamMsgCtrl>();
        battleMsgCtrl.RemoveListeners();
        battleMsgCtrl.RemoveMsgListeners();
    }
    protected override void OnHeartBeatTimer()
    {
        base.OnHeartBeatTimer();

        // Heartbeats are skipped while the app lacks focus.
        if (isAppFocus)
        {
            sendHeartBeatTime = Time.realtimeSinceStartup;
            SendProtocol<grouproom.RoomHeartbeatReqs>(new grouproom.RoomHeartbeatReqs());
        }
    }

    public override void AddMsgListeners()
    {
        Debug.Log("PlayTeamSocketMgrCtrl.AddMsgListeners()");
        base.AddMsgListeners();
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.RoomLoginRes)), OnRoomLoginResEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.GameEndRes)), OnGameEndResEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.RoomHeartbeatReqs)), OnHeartBeatTimerHandler);
    }

    public override void RemoveMsgListeners()
    {
        Debug.Log("PlayRoomSocketMgrCtrl.RemoveMsgListeners()");
        base.RemoveMsgListeners();
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.RoomLoginRes)), OnRoomLoginResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.GameEndRes)), OnGameEndResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.RoomHeartbeatReqs)), OnHeartBeatTimerHandler);
    }

    protected override void OnConnectEventHandler(object data)
    {
        // Only a ByteBuffer payload triggers login, using the local player identity and
        // serverInfo's Token and RoomId.
        if (data is ByteBuffer)
        {
            ByteBuffer buffer = (ByteBuffer)data;
            grouproom.RoomLoginReq roomLoginReq = new grouproom.RoomLoginReq();
            roomLoginReq.PlayerId = LocalDataMgr.PlayerId;
            roomLoginReq.Name = LocalDataMgr.PlayerName;
            roomLoginReq.Token = serverInfo.Token;
            roomLoginReq.RoomId = serverInfo.RoomId;

            SendProtocol<grouproom.RoomLoginReq>(roomLoginReq);

        }
    }

    protected override void OnDisconnectEventHandler(object e)
    {
        // Every disconnect, whatever the status, passes LocalRoomType.TEAM and 0 to
        // AgainGameMgr.SaveLocalEndTime before the status check. The dialog appears only for
        // ConnectGame or InGame.
        base.OnDisconnectEventHandler(e);
        AgainGameMgr.Instance.SaveLocalEndTime(LocalRoomType.TEAM, 0);
        bool isInGame = SocketInfo.status == MatchStatus.ConnectGame ||
            SocketInfo.status == MatchStatus.InGame;
        if (isInGame)
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ConfirmPanel, new ConfirmMsg()
            {
                text = "服务器断开连接！",
                ToDo = ConfirmToDo.ConnectError,
            });
        }
    }


    protected override void OnExceptionEventHandler(object e)
    {
        base.OnExceptionEventHandler(e);

        // InGame reconnects and ConnectGame shows the dialog. Unlike a disconnect, an exception
        // saves no end time.
        if (SocketInfo.status == MatchStatus.InGame)
        {
            ConnectToServer(true);
        }
        else if (SocketInfo.status == MatchStatus.ConnectGame)
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ConfirmPanel, new ConfirmMsg()
            {
                text = "服务器断开连接！",
                ToDo = ConfirmToDo.ConnectError,
            }); ;
        }

    }

    protected void OnHeartBeatTimerHandler(object data)
    {
    }
       
    //在线战斗登录返回
    private void OnRoomLoginResEventHandler(object data)
    {
        if (data is ByteBuffer)
        {
            ByteBuffer buffer = (ByteBuffer)data;
            grouproom.RoomLoginRes roomLoginRes = Serializer.Deserialize<grouproom.RoomLoginRes>(new MemoryStream(buffer.ReadProtobufBytes()));
            // Here the flag only drives clearing RoomModeData.isMaster; no panels are closed by
            // it.
            bool needTipServerError = false;
            if (roomLoginRes.code == grouproom.Code.YES)
            {
                // Already InGame means a reconnect, so only ON_GAME_SOCKET_CONNECTED is sent and
                // setup is not repeated.
                if (SocketInfo.status == MatchStatus.InGame)
                {
                    //发出重连成功通知
                    SendMessage(GameEvent.ON_GAME_SOCKET_CONNECTED, socketId);
                }
                else
                {
                    SocketInfo.SetStatus(MatchStatus.InGame);
                    ShowBattleReadyPanel();
                }

                // Heartbeats begin only on YES, for both first login and reconnect.
                StartHeartBeatTimer();
            }
            else if (roomLoginRes.code == grouproom.Code.NO)
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("登录失败！", PopType.Warning);
                needTipServerError = true;
            }
            else if (roomLoginRes.code == grouproom.Code.BLOCKED)
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("帐号被封！", PopType.Warning);
                needTipServerError = true;
            }
            else if (roomLoginRes.code == grouproom.Code.TOKEN_UNUSUAL)
            {
                // TOKEN_UNUSUAL and SERVER_INTERNAL_ANOMALIES close the socket before relogin or
                // the error tip.
                CloseSocket();
                CallRelogin();
                needTipServerError = true;
            }
            else if (roomLoginRes.code == grouproom.Code.SERVER_INTERNAL_ANOMALIES)
            {
                CloseSocket();
                ConnectErrorTip();
                needTipServerError = true;
            }
            else if (roomLoginRes.code == grouproom.Code.NOT_EXIST)
            {
                // NOT_EXIST alone also shows LoginPanel and sends ON_END_GAME with
                // LocalDataMgr.isOnlineMode, after a Common-type popup.
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("无角色！", PopType.Common);
                needTipServerError = true;
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoginPanel);
                SendMessage(GameEvent.ON_END_GAME, LocalDataMgr.isOnlineMode);
            }

            if (needTipServerError)
            {
                RoomModeData.Instance.isMaster = false;
            }

        }
    }


    //游戏结束请求返回 
    private void OnGameEndResEventHandler(object data)
    {
        NetworkMgr mgr = NetworkMgr.Instance;

        // Closes the team socket and resets status to None, so a later OnServerErrorClick takes
        // neither branch.
        CloseSocket();
        //游戏结束，状态取消
        SocketInfo.SetStatus(MatchStatus.None);
        
    }

    /// <summary>
    /// Closes the login and invite panels and passes 300 to BattleDataModelOL.SetTime before
    /// choosing a path.
    /// </summary>
    private void ShowBattleReadyPanel()
    {
       
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LoginPanel);
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.TeamInvitePanel);

        BattleDataModelOL battleDataModelOL = Singleton<BattleDataModelOL>.Instance;
        battleDataModelOL.SetTime(300);

        // A replay goes straight to the Battle stage, sends GoGameRoomReqs and reports
        // InGame_Group through HttpReqUpdatUserStatus. A fresh room only asks for player info with
        // GetRoomPlayerInfoReq.
        if (Singleton<TeamModeDataMgr>.Instance.IsAgainGame == true)
        {
            Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Battle);
            GoGameRoomReqs goGameRoomReqs = new GoGameRoomReqs();
            SendProtocol<GoGameRoomReqs>(goGameRoomReqs);

            NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.InGame_Group);
        }
        else
        {
            SendProtocol<GetRoomPlayerInfoReq>(new GetRoomPlayerInfoReq());
        }   
        
        // The flag is reset after either branch, so only the first login after it is set takes the
        // replay path.
        Singleton<TeamModeDataMgr>.Instance.IsAgainGame = false;
    }

    /// <summary>
    /// ConnectGame replaces RoomReadyPanel with LoginPanel, and InGame closes LoadingPanel and
    /// returns the stage to Login. Other statuses do nothing.
    /// </summary>
    protected override void OnServerErrorClick(int flag)
    {
        if (SocketInfo.status == MatchStatus.ConnectGame)
        {
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.RoomReadyPanel);
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoginPanel);
        }
        else if (SocketInfo.status == MatchStatus.InGame)
        {
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LoadingPanel);
            Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);
        }
    }
}
