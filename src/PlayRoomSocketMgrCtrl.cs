/*
 * Manages the play-room socket. Init and Stop attach and detach the BattleRoomMsgCtrl singleton's
 * listeners, and on connect a PlayRoomLoginReq is sent. The PlayRoomLoginRes handler branches on
 * Code. On success it either sends EnterPlayRoomReq on a first login or announces a reconnect,
 * then starts heartbeats and stores the room id in RoomModeData. Each handled failure code clears
 * isMaster and closes the loading and operating panels. Disconnects and exceptions both end with
 * RoomModeData.SetGuajiSuccTemp, whatever the status.
 */
using UnityEngine;
using System.IO;
using LitJson;
using System;
using ProtoBuf;
using galrera.mvc;
using playroom;

public class PlayRoomSocketMgrCtrl : SocketBaseCtrl
{
    public PlayRoomSocketMgrCtrl()
    {
        socketId = SocketInfo.PlayRoom;
    }

    /// <summary>
    /// BattleRoomMsgCtrl is attached in Init rather than in AddListeners, so its handlers live from
    /// Init until Stop; the two calls must stay paired.
    /// </summary>
    public override void Init(Action callStop)
    {
        Debug.Log("PlayRoomSocketMgrCtrl.Init()");
        base.Init(callStop);

        BattleRoomMsgCtrl battleMsgCtrl = GetSingleton<BattleRoomMsgCtrl>();
        battleMsgCtrl.AddListeners();
        battleMsgCtrl.AddMsgListeners();
    }

    public override void Stop()
    {
        Debug.Log("PlayRoomSocketMgrCtrl.Stop()");
        base.Stop();

        BattleRoomMsgCtrl battleMsgCtrl = GetSingleton<BattleRoomMsgCtrl>();
        battleMsgCtrl.RemoveListeners();
        battleMsgCtrl.RemoveMsgListeners();
    }
    protected override void OnHeartBeatTimer()
    {
        base.OnHeartBeatTimer();

        // No heartbeat goes out while the app lacks focus; the send time uses
        // Time.realtimeSinceStartup.
        if (isAppFocus)
        {
            sendHeartBeatTime = Time.realtimeSinceStartup;
            SendProtocol<PlayRoomHeartbeatReqs>(new PlayRoomHeartbeatReqs());
        }
    }

    public override void AddMsgListeners()
    {
        Debug.Log("PlayRoomSocketMgrCtrl.AddMsgListeners()");
        base.AddMsgListeners();
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(playroom.PlayRoomLoginRes)), OnRoomLoginResEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(playroom.PlayRoomRoundEndRes)), OnGameEndResEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(playroom.PlayRoomHeartbeatReqs)), OnHeartBeatTimerHandler);
    }

    public override void RemoveMsgListeners()
    {
        Debug.Log("PlayRoomSocketMgrCtrl.RemoveMsgListeners()");
        base.RemoveMsgListeners();
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(playroom.PlayRoomLoginRes)), OnRoomLoginResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(playroom.PlayRoomRoundEndRes)), OnGameEndResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(playroom.PlayRoomHeartbeatReqs)), OnHeartBeatTimerHandler);
    }

    protected override void OnConnectEventHandler(object data)
    {
        Debug.Log("OnConnectEventHandler()成功");
        // Only a ByteBuffer payload triggers login. The request carries the local player id and
        // name plus serverInfo's Token and RoomId.
        if (data is ByteBuffer)
        {
            ByteBuffer buffer = (ByteBuffer)data;
            PlayRoomLoginReq roomLoginReq = new PlayRoomLoginReq();
            roomLoginReq.PlayerId = LocalDataMgr.PlayerId;
            roomLoginReq.Name = LocalDataMgr.PlayerName;
            roomLoginReq.Token = serverInfo.Token;
            roomLoginReq.RoomId = serverInfo.RoomId;
            
            SendProtocol<PlayRoomLoginReq>(roomLoginReq);
            
        }
    }

    protected override void OnDisconnectEventHandler(object e)
    {
        base.OnDisconnectEventHandler(e);
        // Base handling runs first. The dialog appears only in ConnectGame or InGame, but
        // SetGuajiSuccTemp runs for every status.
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

        RoomModeData.Instance.SetGuajiSuccTemp();
    }


    protected override void OnExceptionEventHandler(object e)
    {
        base.OnExceptionEventHandler(e);

        // An exception during play (InGame) reconnects, and one during ConnectGame shows the
        // dialog. In every case SetGuajiSuccTemp still runs afterwards.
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
            }); ;
        }

        RoomModeData.Instance.SetGuajiSuccTemp();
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
            PlayRoomLoginRes roomLoginRes = Serializer.Deserialize<PlayRoomLoginRes>(new MemoryStream(buffer.ReadProtobufBytes()));
            // needTipServerError gathers the failure branches so the shared cleanup below runs
            // once for any of them. SUCCEED and unmatched codes leave it false and skip the
            // cleanup.
            bool needTipServerError = false;
            if (roomLoginRes.Code == playroom.Code.SUCCEED)
            {
                // Already InGame means a reconnect, so only ON_GAME_SOCKET_CONNECTED is sent.
                // Otherwise InGame is set before EnterPlayRoomReq, so later logins take the
                // reconnect path.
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

                // The heartbeat and socketRoomId update happen only on SUCCEED; a reconnect writes
                // the same serverInfo.RoomId again.
                StartHeartBeatTimer();
                RoomModeData.Instance.socketRoomId = serverInfo.RoomId;
            }
            else if (roomLoginRes.Code == playroom.Code.FAILURE)
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("登录失败！", PopType.Warning);
                needTipServerError = true;
            }
            else if (roomLoginRes.Code == playroom.Code.BLOCKED)
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("帐号被封！", PopType.Warning);
                needTipServerError = true;
            }
            else if (roomLoginRes.Code == playroom.Code.TOKEN_UNUSUAL)
            {
                // TOKEN_UNUSUAL and SERVER_INTERNAL_ANOMALIES close the socket before calling
                // relogin or the error tip.
                CloseSocket();
                CallRelogin();
                needTipServerError = true;
            }
            else if (roomLoginRes.Code == playroom.Code.SERVER_INTERNAL_ANOMALIES)
            {
                CloseSocket();
                ConnectErrorTip();
                needTipServerError = true;
            }
            else if (roomLoginRes.Code == playroom.Code.FULL)
            {
                // FULL alone also shows LoginPanel and sends ON_END_GAME with the current
                // LocalDataMgr.isOnlineMode, after a Common-type popup.
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("房间人数已满！", PopType.Common);
                needTipServerError = true;
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoginPanel);
                SendMessage(GameEvent.ON_END_GAME, LocalDataMgr.isOnlineMode);
            }

            if (needTipServerError)
            {
                RoomModeData.Instance.isMaster = false;
                Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LoadingPanel);
                Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
            }
        }
    }


    //游戏结束请求返回 
    private void OnGameEndResEventHandler(object data)
    {
        NetworkMgr mgr = NetworkMgr.Instance;
    }

    /// <summary>
    /// Only sends EnterPlayRoomReq; a first login here changes no panel or stage.
    /// </summary>
    private void ShowBattleReadyPanel()
    {
        this.SendProtocol<playroom.EnterPlayRoomReq>(new playroom.EnterPlayRoomReq());
    }

    /// <summary>
    /// ConnectGame replaces RoomReadyPanel with LoginPanel, and InGame closes LoadingPanel and
    /// returns the stage to Login. Other statuses, Matching and Matched included, do nothing.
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
