/*
 * Manages the room socket for online battles. On connect it sends a RoomLoginReq, and the
 * RoomLoginRes handler branches on the result code: a first success enters battle, and a success
 * while already InGame only announces a reconnect. Heartbeats start only after a successful login
 * and go out only while isAppFocus holds. BattleMsgCtrl's listeners are added and removed together
 * with this controller's own. SocketInfo.status decides how disconnects, exceptions and
 * error-dialog clicks are handled.
 */
using UnityEngine;
using System.IO;
using LitJson;
using System;
using ProtoBuf;
using galrera.mvc;
using room;

public class AdvanceSocketMgrCtrl : SocketBaseCtrl
{
    public AdvanceSocketMgrCtrl()
    {
        socketId = SocketInfo.Room;
    }

    public override void Init( Action callStop)
    {
        base.Init( callStop);
    }

    //监听派发来的游戏事件
    public override void AddListeners()
    {
        base.AddListeners();
        AddListener(GameEvent.BACK_TO_MATCH , DoReMatchHandler);
        // BattleMsgCtrl's game and message listeners are added here and removed in
        // RemoveListeners; keep the two paired or battle handlers outlive this controller's
        // listeners.
        BattleMsgCtrl battleMsgCtrl = GetSingleton<BattleMsgCtrl>();
        battleMsgCtrl.AddListeners();
        battleMsgCtrl.AddMsgListeners();
    }
    public override void RemoveListeners()
    {
        base.RemoveListeners();
        RemoveListener(GameEvent.BACK_TO_MATCH, DoReMatchHandler);
        BattleMsgCtrl battleMsgCtrl = GetSingleton<BattleMsgCtrl>();
        battleMsgCtrl.RemoveListeners();
        battleMsgCtrl.RemoveMsgListeners();
    }

    /// <summary>
    /// Leaves the room: closes the socket, resets status to None, then swaps LoadingPanel for
    /// OnlineGamePanel. With status None, a later OnServerErrorClick takes neither branch.
    /// </summary>
    private void DoReMatchHandler(object e)
    {
        CloseSocket();
        SocketInfo.SetStatus(MatchStatus.None);

        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LoadingPanel);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OnlineGamePanel);
    }

    public override void AddMsgListeners()
    {
        base.AddMsgListeners();
        // Message ids are looked up by message type, so RemoveMsgListeners must name the same
        // types and handlers to undo each registration.
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(RoomLoginRes)) , OnRoomLoginResEventHandler);
        AddMsgListener( ProtocolConfig.GetMsgId(typeof(GameEndRes)) , OnGameEndResEventHandler);
        AddMsgListener( ProtocolConfig.GetMsgId(typeof(RoomHeartbeatReqs)), OnHeartBeatTimerHandler);
    }

    public override void RemoveMsgListeners()
    {
        base.RemoveMsgListeners();
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(RoomLoginRes)), OnRoomLoginResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(GameEndRes)), OnGameEndResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(RoomHeartbeatReqs)), OnHeartBeatTimerHandler);
    }

    protected override void OnHeartBeatTimer()
    {
        base.OnHeartBeatTimer();

        // No heartbeat goes out while the app lacks focus. The send moment is stamped with
        // Time.realtimeSinceStartup, which Time.timeScale does not affect.
        if (isAppFocus)
        {
            sendHeartBeatTime = Time.realtimeSinceStartup;
            SendProtocol<RoomHeartbeatReqs>(new RoomHeartbeatReqs());
        }
    }

    protected override void onLoginHandler(object data)
    {

    }

    protected void OnHeartBeatTimerHandler(object data)
    {
    }
    protected override void OnConnectEventHandler(object data)
    { 
        // Login is sent only for a ByteBuffer payload; with any other payload the socket stays
        // connected without logging in. The request joins the local player id and name with
        // serverInfo's Token and RoomId.
        if (data is ByteBuffer)
        {
            ByteBuffer buffer = (ByteBuffer)data;
            RoomLoginReq roomLoginReq = new RoomLoginReq();
            roomLoginReq.PlayerId = LocalDataMgr.PlayerId;
            roomLoginReq.Name = LocalDataMgr.PlayerName;
            roomLoginReq.Token = serverInfo.Token;
            roomLoginReq.RoomId = serverInfo.RoomId;

            SendProtocol<RoomLoginReq>(roomLoginReq);
            
        }
    }

    protected override void OnDisconnectEventHandler(object e)
    {
        // Only ConnectGame and InGame show the connection-error dialog; a disconnect in any other
        // status, such as None, passes silently.
        bool isInGame = SocketInfo.status == MatchStatus.ConnectGame ||
            SocketInfo.status == MatchStatus.InGame;
        if (isInGame)
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ConfirmPanel, new ConfirmMsg()
                {
                    text = "网络连接失败！",
                    ToDo = ConfirmToDo.ConnectError,
                });
        }
    }


    protected override void OnExceptionEventHandler(object e)
    {
        base.OnExceptionEventHandler(e);

        // After the base handling, an exception during play (InGame) reconnects through
        // ConnectToServer(true), and one while still connecting (ConnectGame) shows the error
        // dialog. Other statuses add nothing.
        if (SocketInfo.status == MatchStatus.InGame)
        {
            ConnectToServer(true);
        }
        else if (SocketInfo.status == MatchStatus.ConnectGame)
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ConfirmPanel, new ConfirmMsg()
            {
                text = "网络连接失败！",
                ToDo = ConfirmToDo.ConnectError,
            });
        }

    }

    //在线战斗登录返回
    private void OnRoomLoginResEventHandler(object data)
    {
        if (data is ByteBuffer)
        {
            ByteBuffer buffer = (ByteBuffer)data;
            RoomLoginRes roomLoginRes = Serializer.Deserialize<RoomLoginRes>(new MemoryStream(buffer.ReadProtobufBytes()));
            if (roomLoginRes.code == Code.YES)
            {
                
                // A success while already InGame is a reconnect: only ON_GAME_SOCKET_CONNECTED,
                // carrying socketId, is sent and battle setup is skipped. A first login sets
                // InGame before setup, so a later login takes the reconnect path.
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

                StartHeartBeatTimer();
            }
            else if (roomLoginRes.code == Code.NOT_EXIST)
            {
                // NOT_EXIST, NO and BLOCKED only show a warning, leaving the socket open with no
                // heartbeat. TOKEN_UNUSUAL and SERVER_INTERNAL_ANOMALIES close the socket first,
                // and any other code is ignored.
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("无角色！", PopType.Warning);
            }
            else if (roomLoginRes.code == Code.NO)
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("登录失败！", PopType.Warning);
            }
            else if (roomLoginRes.code == Code.BLOCKED)
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("帐号被封！", PopType.Warning);
            }
            else if (roomLoginRes.code == Code.TOKEN_UNUSUAL)
            {
                CloseSocket();
                CallRelogin();
            }
            else if (roomLoginRes.code == Code.SERVER_INTERNAL_ANOMALIES)
            {
                CloseSocket();
                ConnectErrorTip();
            }
        }
    }


    //游戏结束请求返回 
    private void OnGameEndResEventHandler(object data)
    {
                
        CloseSocket();
        
        //游戏结束，状态取消
        SocketInfo.SetStatus(MatchStatus.None);
        
    }



    /// <summary>
    /// Starts the battle: it stores the room socket id in LocalDataMgr.isOnlineMode, closes the
    /// lobby and login panels, shows LoadingPanel, switches the stage to Battle and then sends
    /// GoGameRoomReqs.
    /// </summary>
    private void ShowBattleReadyPanel()
    {
        LocalDataMgr.isOnlineMode = SocketInfo.Room;

        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OnlineGamePanel);
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LoginPanel);
        
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoadingPanel);

        Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Battle);
        GoGameRoomReqs goGameRoomReqs = new GoGameRoomReqs();
        SendProtocol<GoGameRoomReqs>(goGameRoomReqs);
            
    }

    /// <summary>
    /// Branches on SocketInfo.status. Matching, Matched and ConnectGame go from OnlineGamePanel
    /// back to LoginPanel, InGame closes LoadingPanel and returns the stage to Login, and any other
    /// status does nothing.
    /// </summary>
    protected override void OnServerErrorClick(int flag)
    {
        Debug.Log(SocketInfo.status.ToString());
        if (SocketInfo.status == MatchStatus.Matching ||
            SocketInfo.status == MatchStatus.Matched ||
            SocketInfo.status == MatchStatus.ConnectGame)
        {
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OnlineGamePanel);
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoginPanel);
        }
        else if(SocketInfo.status == MatchStatus.InGame)
        {
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LoadingPanel);
            Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);
        }
    }  
}
