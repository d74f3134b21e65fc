/*
 * Drives the client side of a multi-round play room match: it subscribes to game events and server
 * protobuf messages, decodes each ByteBuffer payload with protobuf-net and hands the result to the
 * scene, player, bomb, NPC and room-data managers. Joining a room runs as a chain of timer
 * callbacks and one-shot listeners: JoinRoom, then JoinRoom2, then the FindPlayRoomRes and
 * GoRoomInfoRes replies. On app focus changes, the code compares the locally saved match end time
 * with server time to choose between resyncing the clock and returning to the login stage.
 * IsPlaying is set when InitRoom starts a round and cleared by the final END_PHASE result, and it
 * gates the focus, quit and reconnect handlers. Chain explosions found by ExcuteEventBurst are
 * queued in delayList and drained by a 0.04 s update timer. cacheEnd and waitShowEnd let
 * ShowRoomEnd and the round-end message meet in either order.
 */
using UnityEngine;
using galrera.mvc;
using msg;
using playroom;
using ProtoBuf;
using System.IO;
using System;
using System.Net.Sockets;
using LocalMsg;
using PlayerInfo = LocalMsg.PlayerInfo;
using PlaceInfo = LocalMsg.PlaceInfo;
using PropInfo = LocalMsg.PropInfo;
using AccountsInfo = LocalMsg.AccountsInfo;
using BombInfo = LocalMsg.BombInfo;
using GridGood = LocalMsg.GridGood;
using PlayerDelRes = playroom.PlayerDelRes;
using Umeng;
using System.Collections.Generic;

public class BattleRoomMsgCtrl : GameCtrlBase
{

    /// <summary>
    /// Update timer that polls delayList; it is non-null only while chain-burst requests are
    /// pending, and StopBombTimer resets it to null so StartBombTimer can create it again.
    /// </summary>
    private SingleUpdateCS bombTimer;
    /// <summary>
    /// True from InitRoom until the END_PHASE round-end message, and false before the first round
    /// starts. Reconnect, quit and focus handling only act while it is set.
    /// </summary>
    private bool IsPlaying = false;
    /// <summary>
    /// Set when the socket reconnects during play; cleared once the player list is rebuilt or a
    /// round-end message arrives.
    /// </summary>
    private bool isReconnect = false;
    /// <summary>
    /// Last focus state received through ON_APPLICATION_FOCUS. It starts true, so the app counts as
    /// focused until a false value arrives.
    /// </summary>
    private bool isAppFocus=true;

    /// <summary>
    /// Pending chain-burst batches built in OnBombBursResEventHandler. Each batch waits until its
    /// isComplete flag turns true and is then sent to the server.
    /// </summary>
    List<DelayBombVo> delayList = new List<DelayBombVo>();

    /// <summary>
    /// Holds whichever instance was constructed last, because the constructor overwrites it each
    /// time.
    /// </summary>
    public static BattleRoomMsgCtrl Instance;

    public BattleRoomMsgCtrl()
    {
        Instance = this;
    }

    /// <summary>
    /// Creates the timer only when none is running, so repeated burst messages share one 0.04 s
    /// tick rather than stacking timers.
    /// </summary>
    void StartBombTimer()
    {
        if (bombTimer == null)
        {
            bombTimer = SingleUpdateCS.GetInstance();
            bombTimer.StartTimer(OnBombTimer, 0.04f);
        }
    }

    void OnBombTimer()
    {
        // At most one completed batch is sent per tick. The break after Remove is required because
        // changing the list would invalidate the foreach enumerator on the next MoveNext.
        foreach (DelayBombVo delayBomb in delayList)
        {
            if (delayBomb.isComplete)
            {
                NetworkMgr.Instance.SendPlayerBombBurstReq(delayBomb.list);
                delayList.Remove(delayBomb);
                break;
            }
        }
        // Once the last batch has gone, the timer stops. The next burst that queues work starts a
        // fresh one through StartBombTimer.
        if (delayList.Count <= 0)
        {
            StopBombTimer();
        }
    }

    void StopBombTimer()
    {
        if (bombTimer != null)
        {
            bombTimer.StopTimer(true);
            bombTimer = null;
        }
    }

    /// <summary>
    /// Client-side events only; server protocol listeners are registered separately in
    /// AddMsgListeners. RemoveListeners must remove the same four handlers.
    /// </summary>
    public override void AddListeners()
    {
        base.AddListeners();
        AddListener(GameEvent.ON_GAME_SOCKET_CONNECTED, OnReConnetedHandler);
        AddListener(GameEvent.ON_APPLICATION_FOCUS, OnAppFocusHandler);
        AddListener(GameEvent.ON_PLACE_BOMB, OnPlaceBombHandler);
        AddListener(GameEvent.ON_QUIT_GAME, OnQuitGameHandler);
    }

    public override void RemoveListeners()
    {
        base.RemoveListeners();
        RemoveListener(GameEvent.ON_GAME_SOCKET_CONNECTED, OnReConnetedHandler);
        RemoveListener(GameEvent.ON_APPLICATION_FOCUS, OnAppFocusHandler);
        RemoveListener(GameEvent.ON_PLACE_BOMB, OnPlaceBombHandler);
        RemoveListener(GameEvent.ON_QUIT_GAME, OnQuitGameHandler);
    }

    /// <summary>
    /// Only marks the reconnect while a round is in progress. A reconnect in the lobby or ready
    /// room leaves isReconnect false.
    /// </summary>
    private void OnReConnetedHandler(object e)
    {
        if (IsPlaying)
        {
            isReconnect = true;
        }
    }

    /// <summary>
    /// Quitting while a round is running records the hang-up state in RoomModeData, the same call
    /// used when the app loses focus.
    /// </summary>
    private void OnQuitGameHandler(object e)
    {
        if (IsPlaying)
        {
            RoomModeData.Instance.SetGuajiSuccTemp();
        }
    }

    private void OnAppFocusHandler(object e)
    {
        // Payloads that are not a bool are ignored entirely, so isAppFocus keeps its previous
        // value.
        if (e is bool)
        {
            isAppFocus = (bool)e;
            // On regaining focus mid-round, the saved end time decides the path. An end time of 0
            // means none was saved, and a time already reached both end the game and switch to the
            // Login stage.
            if (IsPlaying && isAppFocus)
            {
                int endTime = AgainGameMgr.Instance.GetLocalEndTime(LocalRoomType.PLAYROOM);
                if (endTime == 0)
                {
                    SendMessage(GameEvent.ON_END_GAME, LocalDataMgr.isOnlineMode);
                    Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);
                }
                else
                {
                    // Remaining seconds until the saved match end. For example, an end time of
                    // 1000 against a server timestamp of 940 gives 60, which takes the resync
                    // branch.
                    int betWeenValue = endTime - MathUtil.GetServerTimestamp();
                    if (betWeenValue <= 0)
                    {
                        SendMessage(GameEvent.ON_END_GAME, LocalDataMgr.isOnlineMode);
                        Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);
                    }
                    else
                    {
                        // The clock is resynced immediately and again after 5000. Any earlier
                        // update timer is deleted first, so only one stays registered under
                        // updateTimeId.
                        NetworkMgr.Instance.SendUpdateTimerReqs();
                        if (updateTimeId != 0)
                        {
                            TimerHeap.DelTimer(updateTimeId);
                            updateTimeId = 0;
                        }
                        updateTimeId = TimerHeap.AddTimer(5000, 5000, UpdateTime);
                    }
                }
            }

            // Runs on every focus change during play, after the end-time check. Losing focus
            // records the hang-up state, and regaining it asks RoomModeData to detect the return.
            if (IsPlaying)
            {
                if (!isAppFocus)
                {
                    RoomModeData.Instance.SetGuajiSuccTemp();
                }
                else
                {
                    RoomModeData.Instance.ComeBackDetect();
                }
                
            }
        }
    }
    /// <summary>
    /// Id of the pending timer that triggers UpdateTime; 0 means none is registered.
    /// </summary>
    uint updateTimeId = 0;
    /// <summary>
    /// Deletes its own timer and clears the id before sending, so each registration produces a
    /// single UpdateTimerReqs resend.
    /// </summary>
    private void UpdateTime()
    {
        if (updateTimeId != 0)
        {
            TimerHeap.DelTimer(updateTimeId);
            updateTimeId = 0;
        }
        NetworkMgr.Instance.SendUpdateTimerReqs();
    }

    /// <summary>
    /// Checks the hero's current grid locally before asking the server. The request is skipped when
    /// the cell already holds a live bomb, a scene prop or an obstacle, so only free cells are
    /// sent.
    /// </summary>
    private void OnPlaceBombHandler(object e)
    {
        HeroOL hero = PlayerMgrOL.Instance.CurHero;
        int gridId = hero.GetPosGridId();
        if (BombMgrOL.Instance.HasALiveBomb(gridId))
        {
            return;
        }
        if (SceneMgrOL.Instance.Props.ContainsKey(gridId))
        {
            return;
        }
        if (NpcMgrOL.Instance.IsObstacle(gridId))
        {
            return;
        }
        NetworkMgr.Instance.SendPlayerPlaceBombReq(hero, false);
    }

    #region 游戏协议监听

    /// <summary>
    /// 添加游戏消息监听
    /// </summary>
    public override void AddMsgListeners()
    {
        // Each server message type is mapped to its handler by the id ProtocolConfig derives from
        // the protobuf class. RemoveMsgListeners must list the same pairs, and the SelfMoveMessage
        // event listener is paired the same way.
        base.AddMsgListeners();

        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(PlayRoomInfoRes)), OnPlayRoomInfoResEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(UpdatePreparePlayerListRes)), OnUpdatePreparePlayerListResEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(PlayRoomGameMapInfoRes)), OnGameMapInfoResEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(PlayRoomGamePlayerInfoRes)), OnGamePlayerInfoResEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(AddGamePlayerInfoRes)), OnAddGamePlayerInfoResEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(PlayerMoveReqs)), OnPlayerMoveReqsEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(UpDatePlaceInfoRes)), OnUpDatePlaceInfoResEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(EarlyPlaceInfoRes)), OnEarlyPlaceInfoResEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(UpdateKillPropRes)), OnUpdateKillPropResEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(PlayRoomRoundEndRes)), OnGameEndResEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(UpdateTimerReqs)), OnUpdateTimerReqsEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(BombBursRes)), OnBombBursResEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(PlayerDelRes)), OnPlayerDelResEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(RemovePlayerHelpRes)), OnRemovePlayerHelpResEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(FirstKillRes)), OnFirstKillResEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(ContinuousKillRes)), OnContinuousKillResEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(FinalityRes)), OnFinalityResEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(UpdatePlayerScoreRes)), OnUpdatePlayerScoreResEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(RemovePlayerFromMapRes)), OnRemovePlayerReqsEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(GameErrorRes)), OnGameErrorResEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(UpDatePlayerBaseInfoRes)), OnUpDatePlayerBaseInfoResEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(UpdatePlayerRemainderBombNumRes)), OnUpdatePlayerRemainderBombNumResEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(PlayerAddBuffRes)), OnPlayerAddBuffResEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(UpdatePlayerRes)), OnUpdatePlayerPosEventHandler);
        //监听
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(PlayerAnewReqs)), OnPlayerAnewEventHandler);

        AddMsgListener(ProtocolConfig.GetMsgId(typeof(UpdateUnknownRes)), OnUpdateUnknownResEventHandler);

        Singleton<EventManager>.Instance.AddEventListener("SelfMoveMessage", OnSelfMove);
    }

    /// <summary>
    /// 移除游戏消息监听
    /// </summary>
    public override void RemoveMsgListeners()
    {
        // Also removes the FindPlayRoomRes and GoRoomInfoRes listeners that JoinRoom2 adds, so a
        // join still waiting for its replies does not keep callbacks after teardown.
        base.RemoveMsgListeners();
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(PlayRoomInfoRes)), OnPlayRoomInfoResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(UpdatePreparePlayerListRes)), OnUpdatePreparePlayerListResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(PlayRoomGameMapInfoRes)), OnGameMapInfoResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(PlayRoomGamePlayerInfoRes)), OnGamePlayerInfoResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(AddGamePlayerInfoRes)), OnAddGamePlayerInfoResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(PlayerMoveReqs)), OnPlayerMoveReqsEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(UpDatePlaceInfoRes)), OnUpDatePlaceInfoResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(EarlyPlaceInfoRes)), OnEarlyPlaceInfoResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(UpdateKillPropRes)), OnUpdateKillPropResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(PlayRoomRoundEndRes)), OnGameEndResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(UpdateTimerReqs)), OnUpdateTimerReqsEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(BombBursRes)), OnBombBursResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(PlayerDelRes)), OnPlayerDelResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(RemovePlayerHelpRes)), OnRemovePlayerHelpResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(FirstKillRes)), OnFirstKillResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(ContinuousKillRes)), OnContinuousKillResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(FinalityRes)), OnFinalityResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(UpdatePlayerScoreRes)), OnUpdatePlayerScoreResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(RemovePlayerFromMapRes)), OnRemovePlayerReqsEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(GameErrorRes)), OnGameErrorResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(UpDatePlayerBaseInfoRes)), OnUpDatePlayerBaseInfoResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(UpdatePlayerRemainderBombNumRes)), OnUpdatePlayerRemainderBombNumResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(PlayerAddBuffRes)), OnPlayerAddBuffResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(UpdatePlayerRes)), OnUpdatePlayerPosEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(PlayerAnewReqs)), OnPlayerAnewEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(FindPlayRoomRes)), OnFindPlayRoomResult);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(GoRoomInfoRes)), OnGoRoomInfoResResult);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(UpdateUnknownRes)), OnUpdateUnknownResEventHandler);

        Singleton<EventManager>.Instance.RemoveEventListener("SelfMoveMessage", OnSelfMove);
    }
    #endregion

    /// <summary>
    /// app回到前台时检测是否在房间
    /// </summary>
    public void OnFocusCheckRoom()
    {
        // Uses the same end-time test as JoinRoom. More than 1 second left means a play room match
        // is still running locally.
        int endTime = AgainGameMgr.Instance.GetLocalEndTime(LocalRoomType.PLAYROOM);
        int betWeenValue = endTime - MathUtil.GetServerTimestamp();
        Debug.Log("endTime:" + endTime + "," + MathUtil.GetServerTimestamp() + "," + betWeenValue);
        // The room number SaveEndTime stored for this player id, or 0 when none was saved.
        int roomId = PlayerPrefs.GetInt("PlayRoomRoomNum" + LocalDataMgr.PlayerId, 0);
        // While a match is still running, a different pending MainEntry.roomId is dropped and a
        // popup is shown. Otherwise the check continues after a delay.
        if (betWeenValue > 1 && roomId != MainEntry.roomId)
        {
            MainEntry.roomId = 0;
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("正在比赛，无法加入其他房间", PopType.Common);
        }
        else
        {
            //需要延迟检测
            delayCheckTimerId = TimerHeap.AddTimer(200u, 10000, DelayCheckRoom);
        }
    }
    private uint delayCheckTimerId = 0;
    /// <summary>
    /// Each delayed callback deletes its own timer id first, so the TimerHeap entry fires only
    /// once. The socket connect is requested after the ON_SOCKET_CONNECTED listener is added, so
    /// the connected event cannot be missed.
    /// </summary>
    private void DelayCheckRoom()
    {
        TimerHeap.DelTimer(delayCheckTimerId);
        delayCheckTimerId = 0;

        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);
        AddListener(GameEvent.ON_SOCKET_CONNECTED, onConnectedHandler);
        SendMessage(GameEvent.CONNECT_SOCKET);
    }

    /// <summary>
    /// One-shot: removes itself at once, so later connections do not restart the room check, then
    /// schedules CheckRoomId after another short delay.
    /// </summary>
    private void onConnectedHandler(object data)
    {
        Debug.Log("RoomNumInputPanel.onConnectedHandler 成功");

        RemoveListener(GameEvent.ON_SOCKET_CONNECTED, onConnectedHandler);
        delayCheckTimerId2 = TimerHeap.AddTimer(200u, 10000, CheckRoomId);
    }

    private uint delayCheckTimerId2 = 0;
    
    /// <summary>
    /// After reconnecting, a still-pending MainEntry.roomId is cleared, and any waiting room id is
    /// joined.
    /// </summary>
    private void CheckRoomId()
    {
        TimerHeap.DelTimer(delayCheckTimerId2);
        delayCheckTimerId2 = 0;

        if (MainEntry.roomId != 0)
        {
            ClearRoomId();
        }
    }
    
    private void ClearRoomId()
    {
        MainEntry.roomId = 0;
        // Only waitRoomId values of at least 100000 are joined; smaller values, including 0, are
        // discarded. waitRoomId is reset in both cases, so a waiting room is tried only once.
        if (RoomModeData.Instance.waitRoomId >= 100000)
        {
            JoinRoom(RoomModeData.Instance.waitRoomId);
        }
        RoomModeData.Instance.waitRoomId = 0;
    }

    /// <summary>
    /// Room id carried from JoinRoom to JoinRoom2 across the optional delay.
    /// </summary>
    private int joinRoomId;
    /// <summary>
    /// 加入指定房间ID的房间
    /// </summary>
    /// <param name="roomId"></param>
    public void JoinRoom(int roomId)
    {
        // More than 1 second of saved match time left blocks joining another room. Rejoining the
        // saved room is allowed unless the player is already in the play room game stage, in which
        // case nothing happens.
        Debug.Log("JoinRoom():" + roomId);
        int endTime = AgainGameMgr.Instance.GetLocalEndTime(LocalRoomType.PLAYROOM);
        int betWeenValue = endTime - MathUtil.GetServerTimestamp();
        Debug.Log("endTime:"+endTime+","+ MathUtil.GetServerTimestamp() + "," + betWeenValue);
        int savedRoomId = PlayerPrefs.GetInt("PlayRoomRoomNum" + LocalDataMgr.PlayerId, 0);
        if (betWeenValue > 1)
        {
            MainEntry.roomId = 0;
            if (savedRoomId == roomId)
            {
                // Same room but not in the game stage, for example back in the lobby: control
                // falls through and the join proceeds normally.
                if(LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom&&Singleton<GameStageMachine>.Instance.IsInGameStage())
                {
                    //同一个房间的情况下
                    Debug.Log("正在房间游戏中，不处理");
                    return;
                }
            }
            else {
                //不同的房间
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("正在比赛，无法加入其他房间", PopType.Common);
                Singleton<EventManager>.Instance.FireEvent("JoinRoomFailMessage", this, null);
                return;
            }
        }

        // From the room-ready state the current room is left first (panels swapped and ON_END_GAME
        // sent), and JoinRoom2 runs after a 200 delay. Otherwise the request is sent at once.
        this.joinRoomId = roomId;
        if (RoomModeData.Instance.GetInRoomReady())
        {
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.RoomReadyPanel);
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoginPanel);
            SendMessage(GameEvent.ON_END_GAME, LocalDataMgr.isOnlineMode);
            delayJoinRoomTimerId = TimerHeap.AddTimer(200, 10000, JoinRoom2);
        }
        else
        {
            JoinRoom2();
        }
    }

    private uint delayJoinRoomTimerId = 0;
    /// <summary>
    /// The timer id is non-zero only when called from the delay path, so a direct call skips the
    /// delete.
    /// </summary>
    private void JoinRoom2()
    {
        if (delayJoinRoomTimerId != 0)
        {
            TimerHeap.DelTimer(delayJoinRoomTimerId);
            delayJoinRoomTimerId = 0;
        }

        // Both reply listeners are one-shot, since each handler removes itself. The
        // FindPlayRoomRes listener is registered before the request is sent, so the reply cannot
        // arrive unheard.
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(FindPlayRoomRes)), OnFindPlayRoomResult);
        FindPlayRoomReq msg = new FindPlayRoomReq();
        msg.PlayRoomId = joinRoomId;
        SendProtocol(msg);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(GoRoomInfoRes)), OnGoRoomInfoResResult);
    }

    /// <summary>
    /// A YES_ENTRANCE code clears all UI and shows loading, with room data then expected through
    /// GoRoomInfoRes. Any other code shows a popup, closes the operating panel and fires
    /// JoinRoomFailMessage.
    /// </summary>
    private void OnFindPlayRoomResult(object e)
    {
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(FindPlayRoomRes)), OnFindPlayRoomResult);
        if (e is ByteBuffer)
        {
            ByteBuffer buff = (ByteBuffer)e;
            FindPlayRoomRes msg = Serializer.Deserialize<FindPlayRoomRes>(new MemoryStream(buff.ReadProtobufBytes()));

            Debug.Log("BattleRoomMsgCtrl.OnFindPlayRoomResult:" + msg.Code);
            if (msg.Code == GoPlayRoomCode.YES_ENTRANCE)
            {
                Singleton<UIManager>.Instance.CloseAllUI();
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoadingPanel);
            }
            else
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("房间不存在!", PopType.Common);
                Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
                Singleton<EventManager>.Instance.FireEvent("JoinRoomFailMessage", this, null);
            }
        }
    }

    /// <summary>
    /// The message body is not read. Its arrival alone marks the player as a non-master and enters
    /// the play room.
    /// </summary>
    private void OnGoRoomInfoResResult(object e)
    {
        Debug.Log("roomNumInput.OnGoRoomInfoResResult()");
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(GoRoomInfoRes)), OnGoRoomInfoResResult);
        if (e is ByteBuffer)
        {
            ByteBuffer buff = (ByteBuffer)e;

            RoomModeData.Instance.isMaster = false;
            SendMessage(GameEvent.ENTER_ROOM, LocalRoomType.PLAYROOM);
        }
    }

    #region 消息处理
    // GameErrorRes = 2;   <value>解析出错 </value>
    private void OnGameErrorResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            GameErrorRes res = Serializer.Deserialize<GameErrorRes>(new MemoryStream(buf.ReadProtobufBytes()));
        }
    }

    private void BackToMatch()
    {
    }


    //PlayRoomInfoRes = 205;   <value>房间游戏玩家等待房间信息 </value>
    private void OnPlayRoomInfoResEventHandler(object e)
    {
        // Every room info message first refreshes the saved end time and RoomModeData, then
        // chooses UI and stage by phase. A MapId of 0 or less in the clearing or game phase leaves
        // the current scene unchanged.
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            PlayRoomInfoRes msg = Serializer.Deserialize<PlayRoomInfoRes>(new MemoryStream(buf.ReadProtobufBytes()));
            LocalMsg.PlayRoomPhase phase = EnumUtil.Change(msg.Phase);
            SaveEndTime(msg);
            RoomModeData.Instance.Init(msg);
            Debug.Log("room phase:" + phase + "," + msg.MapId + "," + msg.RoundNum);
            switch (phase)
            {
                case LocalMsg.PlayRoomPhase.END_PHASE:
                    Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LoginPanel);
                    Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
                    Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RoomReadyPanel);
                    Singleton<PopMessageItemMgr>.Instance.ShowMsg("游戏已结束!");
                    break;
                case LocalMsg.PlayRoomPhase.GAME_CLEARING_PHASE:
                    // During clearing, a round that is not the last reloads the map and shows the
                    // waiting panel with the server countdown. On the last round nothing is opened
                    // here.
                    if (msg.MapId > 0)
                    {
                        if (!RoomModeData.Instance.IsLastRound())
                        {
                            InitRoom(msg);

                            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.WaitingPlayRoomPanel, msg.Timer);
                            SendProtocol(new GetUpdatePlayerScoreReq());
                        }
                        
                    }
                    break;
                case LocalMsg.PlayRoomPhase.GAME_PHASE:
                    if (msg.MapId > 0)
                    {
                        InitRoom(msg);
                    }
                    break;
                case LocalMsg.PlayRoomPhase.PREPARE_PHASE:
                    Singleton<UIManager>.Instance.CloseAllUI();
                    Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RoomReadyPanel);
                    NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.InGame_Room);
                    break;
                case LocalMsg.PlayRoomPhase.None:
                    Debug.LogError("不存在PlayRoomPhase枚举None,org:" + msg.Phase);
                    break;
            }
        }
    }

    /// <summary>
    /// Computes the seconds until the whole match ends. It starts from the current phase timer,
    /// adds 10 for each gap between rounds still ahead, then adds one full game length for each
    /// round after the current one. RoundId 2 means 3 rounds, RoundId 3 means 5, and anything else
    /// means 1.
    /// </summary>
    private void SaveEndTime(PlayRoomInfoRes msg)
    {
        int addTime = msg.Timer;
        int roundCount = 1;
        // The clearing phase adds 10 less than the playing phase for the same RoundNum. For
        // example, round 1 of 3 adds 20 while playing but 10 while clearing.
        if (msg.RoundId == 2)
        {
            roundCount = 3;
            if (msg.Phase == playroom.PlayRoomPhase.GAME_CLEARING_PHASE)
            {
                int roundNum = msg.RoundNum;
                if (roundNum == 1)
                {
                    addTime += 10;
                }
            }
            else
            {
                switch (msg.RoundNum)
                {
                    case 1:
                        addTime += 20;
                        break;
                    case 2:
                        addTime += 10;
                        break;
                    case 3:
                        break;
                }
            }
        }
        else if (msg.RoundId == 3)
        {
            roundCount = 5;
            if (msg.Phase == playroom.PlayRoomPhase.GAME_CLEARING_PHASE)
            {
                switch (msg.RoundNum)
                {
                    case 1:
                        addTime += 30;
                        break;
                    case 2:
                        addTime += 20;
                        break;
                    case 3:
                        addTime += 10;
                        break;
                }
            }
            else
            {
                switch (msg.RoundNum)
                {
                    case 1:
                        addTime += 40;
                        break;
                    case 2:
                        addTime += 30;
                        break;
                    case 3:
                        addTime += 20;
                        break;
                    case 4:
                        addTime += 10;
                        break;
                }
            }

        }



        // Each later round adds 300 for TimeId 1 and 600 for TimeId 2, the same lengths InitRoom
        // uses for oneGameTime. Example: Timer 250, RoundId 2, GAME_PHASE, RoundNum 1, TimeId 1
        // gives 250 + 20 + 600 = 870.
        if (msg.TimeId == 1)
        {
            if (roundCount == 1)
            {
            }
            else if(roundCount == 3)
            {
                switch (msg.RoundNum)
                {
                    case 1:
                        addTime += 600;
                        break;
                    case 2:
                        addTime += 300;
                        break;
                }
            }
            else if (roundCount == 5)
            {
                switch (msg.RoundNum)
                {
                    case 1:
                        addTime += 1200;
                        break;
                    case 2:
                        addTime += 900;
                        break;
                    case 3:
                        addTime += 600;
                        break;
                    case 4:
                        addTime += 300;
                        break;
                }
            }
        }
        else if(msg.TimeId == 2)
        {
            if (roundCount == 1)
            {
                
            }
            else if (roundCount == 3)
            {
                switch (msg.RoundNum)
                {
                    case 1:
                        addTime += 1200;
                        break;
                    case 2:
                        addTime += 600;
                        break;
                }
            }
            else if (roundCount == 5)
            {
                switch (msg.RoundNum)
                {
                    case 1:
                        addTime += 2400;
                        break;
                    case 2:
                        addTime += 1800;
                        break;
                    case 3:
                        addTime += 1200;
                        break;
                    case 4:
                        addTime += 600;
                        break;
                }
            }
        }
        Debug.Log("addTime:" + addTime);
        // The same absolute end time goes to AgainGameMgr, which is read back by the focus and
        // join checks, and to RoomModeData. Room number, round count and TimeId × 5 (5 or 10) are
        // stored per player id.
        AgainGameMgr.Instance.SaveLocalEndTime(LocalRoomType.PLAYROOM, MathUtil.GetServerTimestamp() + addTime);
        RoomModeData.Instance.SetEndTime(MathUtil.GetServerTimestamp() + addTime);
        PlayerPrefs.SetInt("PlayRoomRoomNum" + LocalDataMgr.PlayerId, msg.PlayRoomId);
        PlayerPrefs.SetInt("PlayRoomRoundCount" + LocalDataMgr.PlayerId, roundCount);
        PlayerPrefs.SetInt("PlayRoomTimeCount" + LocalDataMgr.PlayerId, msg.TimeId * 5);
    }

    /// <summary>
    /// Switches to the Battle stage. When the map id is unchanged, bombs and players are reset and
    /// the scene is kept; otherwise the map config, minimap and scene are reloaded and
    /// ON_MAP_CHANGED is sent.
    /// </summary>
    private void InitRoom(PlayRoomInfoRes msg)
    {
        Singleton<UIManager>.Instance.CloseAllUI();
        Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Battle);
        Debug.Log(msg.MapId + " mapID>>>>>>>>>>>>>>>>>>>>>>>>>> time = " + msg.Timer);
        IsPlaying = true;
        uint mapId = (uint)(msg.MapId);
        BattleDataModelOL dataModel = Singleton<BattleDataModelOL>.Instance;
        if (mapId == BattleDataModel.currentMapId)
        {
            //mapId相同
            BombMgrOL.Instance.Clear();
            BombMgrOL.Instance.Init();
            PlayerMgrOL.Instance.Reset();
        }
        else
        {
            //不同的地图需要切换地图
            BattleDataModel.currentMapId = mapId;
            dataModel.MapConfig = MapConfigMgr.Instance.GetMap(mapId);
            dataModel.MiniMap = GameResMgr.Instance.GetTextureByName(dataModel.MapConfig.MiniMap, "MiniMap");
            SceneMgrOL.Instance.InitScene((uint)msg.MapId);
            SendMessage(GameEvent.ON_MAP_CHANGED, mapId);
        }
        dataModel.SetTime(msg.Timer);

        // PlayerPrefs.Save writes the round number and the values SaveEndTime set, so they survive
        // the app being killed.
        AgainGameMgr.Instance.SaveLocalPlayRound(msg.RoundNum);
        PlayerPrefs.Save();

        GA.StartLevel("battle_" + Singleton<BattleDataModelOL>.Instance.MapConfig.m_mapID);
        NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.InGame_Room);
        SendProtocol(new GetUpdatePlayerScoreReq());

        // The per-round entry score depends only on TimeId: 4000 for 2 and 2000 otherwise.
        int enterScore = 2000;
        if (msg.TimeId == 2)
        {
            enterScore = 4000;
        }
        RoomModeData.Instance.oneEnterScore = enterScore;

        int oneGameTime = 300;
        if (msg.TimeId == 2)
        {
            oneGameTime = 600;
        }

        // The entry-score popup only appears when at least oneGameTime - 8 seconds remain, for
        // example 292 of 300, meaning the round has just begun. Reconnects consume the flag
        // instead, and round 1 never shows it.
        if (msg.Timer >= oneGameTime - 8)
        {
            if (RoomModeData.Instance.isReConnect)
            {
                RoomModeData.Instance.isReConnect = false;
            }
            else
            {
                if(msg.RoundNum!=1)
                    delayEnterScoreId = TimerHeap.AddTimer(200u, 100000, ShowEnterScore);
            }
        }
    }
    uint delayEnterScoreId = 0;
    /// <summary>
    /// Deletes its own timer so the popup shows once, then reports the entry score stored by
    /// InitRoom.
    /// </summary>
    private void ShowEnterScore()
    {
        TimerHeap.DelTimer(delayEnterScoreId);
        delayEnterScoreId = 0;
        Singleton<PopMessageItemMgr>.Instance.ShowMsg(string.Format("游戏开始，已经带入{0}积分", RoomModeData.Instance.oneEnterScore));
    }

    //UpdatePreparePlayerListRes = 206;   <value>房间玩家昵称等信息缓存 </value>
    private void OnUpdatePreparePlayerListResEventHandler(object e)
    {
        // Caches the waiting-room player list in RoomModeData; no scene objects are created here.
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            UpdatePreparePlayerListRes msg = Serializer.Deserialize<UpdatePreparePlayerListRes>(new MemoryStream(buf.ReadProtobufBytes()));
            RoomModeData.Instance.UpdatePlayerList(msg.PlayerInfo);
        }
    }

    //PlayRoomGameMapInfoRes = 208;   <value>游戏开始地图信息 </value>
    private void OnGameMapInfoResEventHandler(object e)
    {
        // The full map layout is applied through the shared OnPlaceInfoChange path. A player id of
        // 0 makes each cell use its own PlayerId.
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            PlayRoomGameMapInfoRes msg = Serializer.Deserialize<PlayRoomGameMapInfoRes>(new MemoryStream(buf.ReadProtobufBytes()));
            List<PlaceInfo> list = new List<PlaceInfo>();
            for (int i = 0; i < msg.Place.Count; i++)
            {
                list.Add(PlaceInfo.Change(msg.Place[i]));
            }
            OnPlaceInfoChange(list, 0);
        }
    }

    //PlayRoomGamePlayerInfoRes = 209;   <value>本局游戏玩家信息 </value>
    private void OnGamePlayerInfoResEventHandler(object e)
    {
        // Rebuilds every player of the round. The local hero is created through CreateHero and
        // everyone else through CreatePlayer, with the server speed divided by 100 (150 becomes
        // 1.5).
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            PlayRoomGamePlayerInfoRes msg = Serializer.Deserialize<PlayRoomGamePlayerInfoRes>(new MemoryStream(buf.ReadProtobufBytes()));
            for (int i = 0; i < msg.Player.Count; i++)
            {
                PlayerInfo player = PlayerInfo.Change(msg.Player[i]);
                GridPosVo vo = GridPosVo.ParseGridId(player.GridId);
                BombMgrOL.Instance.SetPlayerEffect(player.PlayerId, player.BombSkin, player.BombEffect);
                //设置userinfo
                if (!string.IsNullOrEmpty(player.PlayerName))
                {
                    UserInfoVo userInfo = UserInfoVo.GetData(player.PlayerId.ToString());
                    userInfo.nickName = player.PlayerName;
                }

                if (LocalDataMgr.IsHero(player.PlayerId))
                {
                    HeroOL heroOl = PlayerMgrOL.Instance.CreateHero(player.PlayerId, player.PlayerName, player.Image, player.PlayerEffect, vo.GridX, vo.GridZ, player.BombNum, player.Power, player.Speed / 100f, player.Shoes, player.Needle);
                    InitPlayerInfo(heroOl, player, vo);
                    Singleton<EventManager>.Instance.FireEvent("PlayerBaseInfoChange", player, null);
                    // A negative GridX detaches the camera instead of following the hero.
                    if (vo.GridX >= 0)
                    {
                        CameraMgr.Instance.SetFollower(PlayerMgrOL.Instance.CurHero.modelContainerTF);
                    }
                    else
                    {
                        CameraMgr.Instance.SetFollower(null);
                    }
                }
                else
                {
                    PlayerOL playerOL = PlayerMgrOL.Instance.CreatePlayer(player.PlayerId, player.PlayerName, player.Image, player.PlayerEffect, vo.GridX, vo.GridZ, player.BombNum, player.Power, player.Speed / 100f, player.Shoes, player.Needle);
                    InitPlayerInfo(playerOL, player, vo);
                }
            }
            SendProtocol(new GetUpdatePlayerScoreReq());
            // The reconnect flag is cleared once the player list has been rebuilt.
            if (isReconnect)
            {
                isReconnect = false;
            }
        }
    }

    /// <summary>
    /// Copies the combat state that creation does not take (shield, violent, death timer, kill and
    /// death counts, points) and the room-level totals kept per player id in RoomModeData.
    /// </summary>
    private void InitPlayerInfo(PlayerOL player,PlayerInfo playerInfo,GridPosVo pos)
    {
        player.SkillProp = playerInfo.SkillProp;
        player.DataModel.Shield = playerInfo.Shield;
        player.DataModel.Violent = playerInfo.Violent;
        player.SetDelTime(playerInfo.DelTimer, pos);
        player.DataModel.KillCount = playerInfo.Kill;
        player.DataModel.BeKillCount = playerInfo.Del;
        player.DataModel.SetBattlePoint(playerInfo.Integral);
        RoomModeData.Instance.SetAnew(playerInfo.PlayerId, playerInfo.Anew);
        RoomModeData.Instance.SetTotalEnterScore(playerInfo.PlayerId, playerInfo.AllAnew);
        RoomModeData.Instance.SetTotalKill(playerInfo.PlayerId, playerInfo.AllKill);
        RoomModeData.Instance.SetTotalDeath(playerInfo.PlayerId, playerInfo.AllDel);
    }

    //AddGamePlayerInfoRes = 210;   <value>游戏过程中加入游戏玩家信息 </value>
    private void OnAddGamePlayerInfoResEventHandler(object e)
    {
        // Handles a player joining or coming back mid-round. A known player id is revived in place
        // with OnRelife, so no duplicate object is created; an unknown one is created as hero or
        // player.
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            AddGamePlayerInfoRes msg = Serializer.Deserialize<AddGamePlayerInfoRes>(new MemoryStream(buf.ReadProtobufBytes()));
            if (msg == null || msg.Player == null)
            {
                Debug.Log("+++ OnAddGamePlayerInfoResEventHandler AddGamePlayerInfoRes == null");
                return;
            }
            PlayerInfo player = PlayerInfo.Change(msg.Player);
            BombMgrOL.Instance.SetPlayerEffect(player.PlayerId, player.BombSkin, player.BombEffect);
            //设置userinfo
            if (!string.IsNullOrEmpty(msg.Player.PlayerName))
            {
                UserInfoVo userInfo = UserInfoVo.GetData(msg.Player.PlayerId.ToString());
                userInfo.nickName = msg.Player.PlayerName;
            }

            GridPosVo vo = GridPosVo.ParseGridId(msg.Player.GridId);
            PlayerOL playerOL = PlayerMgrOL.Instance.GetPlayer(msg.Player.PlayerId);

            if (playerOL == null)
            {
                if (LocalDataMgr.IsHero(msg.Player.PlayerId))
                {
                    playerOL = PlayerMgrOL.Instance.CreateHero(msg.Player.PlayerId, msg.Player.PlayerName, msg.Player.Image, player.PlayerEffect, vo.GridX, vo.GridZ, msg.Player.BombNum, msg.Player.Power, msg.Player.Speed / 100f, msg.Player.Shoes, msg.Player.Needle);
                }
                else
                {
                    playerOL = PlayerMgrOL.Instance.CreatePlayer(msg.Player.PlayerId, msg.Player.PlayerName, msg.Player.Image, player.PlayerEffect, vo.GridX, vo.GridZ, msg.Player.BombNum, msg.Player.Power, msg.Player.Speed / 100f, msg.Player.Shoes, msg.Player.Needle);
                }
            }
            else
            {
                playerOL.OnRelife(msg.Player.Image, player.PlayerEffect, vo.GridX, vo.GridZ, msg.Player.BombNum, msg.Player.Power, msg.Player.Speed / 100f, msg.Player.Shoes, msg.Player.Needle);
            }
            InitPlayerInfo(playerOL, player, vo);

            // Only the local hero moves the camera and fires PlayerBaseInfoChange. A negative
            // GridX leaves the camera follower unchanged here.
            if (LocalDataMgr.IsHero(msg.Player.PlayerId))
            {
                if (vo.GridX >= 0)
                {
                    CameraMgr.Instance.SetFollower(PlayerMgrOL.Instance.CurHero.modelContainerTF);
                }
                Singleton<EventManager>.Instance.FireEvent("PlayerBaseInfoChange", player, null);

            }
        }
    }

    //PlayerMoveReqs = 211;  <value>玩家移动</value>
    private void OnPlayerMoveReqsEventHandler(object e)
    {
        // The hero's own echoed moves are ignored. Other players either follow a move line or get
        // a world position queued from the grid point.
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            PlayerMoveReqs msg = Serializer.Deserialize<PlayerMoveReqs>(new MemoryStream(buf.ReadProtobufBytes()));
            PlayerOL playerOL = PlayerMgrOL.Instance.GetPlayer(msg.PlayerId);
            if (playerOL != null&&playerOL.Type!=UnitType.Hero)
            {
                playerOL.SetFaceDir(msg.Vector);
                if (playerOL.IsMotionMode)
                {
                    playerOL.SetMoveLine(msg.Point);
                }
                else
                {
                    GridPosVo gridPos = GridPosVo.ParseGridId(msg.Point);
                    MapGridData grid = Singleton<SceneInterfaceOL>.Instance.GridData;
                    // Converts the grid point to world space. For example, GridX 1250 with
                    // m_startX 0 gives x = 12.5 + 0 + 5 = 17.5, while z subtracts m_startZ and 5.
                    Vector3 pos = new Vector3(gridPos.GridX * 0.01f + grid.m_startX + 5, CommonValue.PlayerOffset, gridPos.GridZ * 0.01f - grid.m_startZ - 5);

                    playerOL.AddServerPos(pos);
                }

            }
        }
    }

    /// <summary>
    /// Applies cell updates from map, burst and place messages. playerId ≤ 0 falls back to each
    /// cell's PlayerId, and score ≤ 0 falls back to each cell's Score. Boxes, stones and bombs are
    /// handled by the NPC and bomb managers; other goods reach SceneMgrOL.UpdatePlaceInfo.
    /// </summary>
    private void OnPlaceInfoChange(List<PlaceInfo> placeList,long playerId,int score=0)
    {
        for (int i = 0; i < placeList.Count; i++)
        {
            PlaceInfo placeInfo = placeList[i];
            long pId = playerId <= 0?placeInfo.PlayerId:playerId;
            GridPosVo pos = GridPosVo.ParseGridId(placeInfo.GridId);
            Debug.LogWarning(string.Format("[{0}]OnPlaceInfoChange():gridId={1}, X={2}, Y={3}, Goods={4}",
                System.DateTime.Now.ToLongTimeString(),
                placeInfo.GridId, pos.GridX, pos.GridZ, placeInfo.Good));
            SceneInterfaceOL sceneInf = SceneInterfaceOL.Instance;
            // The grid data is written first, so later obstacle and bomb checks for this cell see
            // the new good.
            sceneInf.SetGridData(placeInfo.GridId, placeInfo.Good);

            bool isNeedUpdateScene = true;
            if (placeInfo.Good == GridGood.GRID_GOOD_BOX)
            {
                isNeedUpdateScene = false;//宝箱不需要变更场景
                NpcMgrOL.Instance.AddNpc(placeInfo.GridId, true);
            }
            else if (placeInfo.Good == GridGood.GRID_PROP_STONE)
            {
                isNeedUpdateScene = false;
                //障碍物堆叠顺序 banner>树>石头
                if (NpcMgrOL.Instance.FixedNpcs.ContainsKey(placeInfo.GridId))
                {
                    FixedNpcOL puton = NpcMgrOL.Instance.FixedNpcs[placeInfo.GridId];
                    if (puton.DataModel.m_CellType != MapCellData.MapCellType.Building
                     && puton.DataModel.m_CellType != MapCellData.MapCellType.Water)
                    {
                        NpcMgrOL.Instance.RemoveNpc(placeInfo.GridId);
                    }
                }

                NpcMgrOL.Instance.RemoveWarning(placeInfo.GridId);
                NpcMgrOL.Instance.AddNpc(placeInfo.GridId, false);
                SceneMgrOL.Instance.RemoveProp(placeInfo.GridId);
            }
            else
            {
                NpcMgrOL.Instance.RemoveNpc(placeInfo.GridId);
            }
            // Evaluated separately from the branch above. A bomb cell updates the bomb manager and
            // marks the placing player, while an empty or stone cell removes any bomb left on it.
            if (placeInfo.Good == GridGood.GRID_GOOD_BOMB)
            {
                isNeedUpdateScene = false;
                BombOL bomb = BombMgrOL.Instance.UpdatePlaceInfo(placeInfo);
                PlayerMgrOL.Instance.MarkPlaceBomb(placeInfo.GridId, bomb);
            }
            else if (placeInfo.Good == GridGood.None || placeInfo.Good == GridGood.GRID_PROP_STONE)

            {
                if (BombMgrOL.Instance.Bombs.ContainsKey(placeInfo.GridId))
                {
                    BombMgrOL.Instance.RemoveBomb(placeInfo.GridId);
                }
            }

            if (isNeedUpdateScene)
            {
                SceneMgrOL.Instance.UpdatePlaceInfo(placeInfo, pId, score<=0?placeInfo.Score:score);
            }
        }
    }

    //UpDatePlaceInfoRes = 212;   <value>更新地图块信息 </value>
    private void OnUpDatePlaceInfoResEventHandler(object e)
    {
        // Ignored until a map has been loaded, since currentMapId stays 0 or less before InitRoom.
        if (BattleDataModel.currentMapId <= 0) return;
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            UpDatePlaceInfoRes msg = Serializer.Deserialize<UpDatePlaceInfoRes>(new MemoryStream(buf.ReadProtobufBytes()));
            List<PlaceInfo> list = new List<PlaceInfo>();
            for (int i = 0; i < msg.Place.Count; i++)
            {
                list.Add(PlaceInfo.Change(msg.Place[i]));
            }
            OnPlaceInfoChange(list, msg.PlayerId);
            PlayerOL playerOL = PlayerMgrOL.Instance.GetPlayer(msg.PlayerId);
        }
    }

    private void OnEarlyPlaceInfoResEventHandler(object e)
    {
        // Adds a warning marker on each listed cell, then fires ShowRoomWarningMessage. The
        // markers are removed when the stone arrives through OnPlaceInfoChange.
        if (BattleDataModel.currentMapId <= 0) return;
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            EarlyPlaceInfoRes msg = Serializer.Deserialize<EarlyPlaceInfoRes>(new MemoryStream(buf.ReadProtobufBytes()));
            for (int i = 0; i < msg.PlaceId.Count; i++)
            {
                NpcMgrOL.Instance.AddWarning(msg.PlaceId[i]);
            }
            Singleton<EventManager>.Instance.FireEvent("ShowRoomWarningMessage", this, null);
        }
    }

    //UpdateKillPropRes = 213;   <value>自身道具改变信息 </value>
    private void OnUpdateKillPropResEventHandler(object e)
    {
        // Only the local hero's skill prop is updated by this message.
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            UpdateKillPropRes msg = Serializer.Deserialize<UpdateKillPropRes>(new MemoryStream(buf.ReadProtobufBytes()));
            PlayerMgrOL.Instance.CurHero.SkillProp = PropInfo.Change(msg.SkillProp);
        }
    }

    /// <summary>
    /// Last clearing-phase round result. It is kept until ShowGameEnd consumes it.
    /// </summary>
    private PlayRoomRoundEndRes cacheEnd;
    /// <summary>
    /// Set when ShowRoomEnd ran before any result arrived, so the next clearing-phase message is
    /// shown immediately.
    /// </summary>
    private bool waitShowEnd = false;

    //PlayRoomRoundEndRes = 214;   <value>一轮游戏结束结算 </value>
    private void OnGameEndResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            isReconnect = false;
            ByteBuffer buf = e as ByteBuffer;
            PlayRoomRoundEndRes msg = Serializer.Deserialize<PlayRoomRoundEndRes>(new MemoryStream(buf.ReadProtobufBytes()));
            // A clearing-phase result is cached and shown only if the UI already asked for it. The
            // final END_PHASE result stops play and publishes the report list through
            // EndPanelOLRoom.reportListS.
            if (msg.Phase == playroom.PlayRoomPhase.GAME_CLEARING_PHASE)
            {
                cacheEnd = msg;
                if (waitShowEnd)
                {
                    ShowGameEnd(msg);
                }
            }
            else if(msg.Phase == playroom.PlayRoomPhase.END_PHASE)
            {
                IsPlaying = false;
                EndPanelOLRoom.reportListS = GetReportList(msg);
                SendMessage(GameEvent.ON_END_GAME, LocalDataMgr.isOnlineMode);
            }


        }
    }

    /// <summary>
    /// Event-handler entry point for showing the cached result. With nothing cached, ShowGameEnd
    /// sets waitShowEnd and the result is shown on arrival.
    /// </summary>
    public void ShowRoomEnd(object sender, System.EventArgs e)
    {
        Debug.Log("ShowRoomEnd()");
        ShowGameEnd(cacheEnd);
    }

    /// <summary>
    /// Records the time of the local player's own move in RoomModeData.
    /// </summary>
    private void OnSelfMove(object sender, System.EventArgs e)
    {
        Debug.Log("OnSelfMove()");
        RoomModeData.Instance.SetMoveTime();
    }

    private void ShowGameEnd(PlayRoomRoundEndRes msg)
    {
        Debug.Log("ShowGameEnd()");
        if (msg == null)
        {
            waitShowEnd = true;
            return;
        }
        // The result is used once, so the next round cannot show this one.
        cacheEnd = null;
        waitShowEnd = false;
        // Ends the round on screen: the battle is marked over, other players become invincible,
        // GameOver is fired and main camera control is disabled before the end panel opens.
        Singleton<BattleDataModelOL>.Instance.IsOver = true;
        foreach (var item in PlayerMgrOL.Instance.OtherPlayers.Values)
        {
            item.DataModel.IsInvincible = true;
        }
        Singleton<EventManager>.Instance.FireEvent("GameOver", this, null);
        CameraMgr.main.enabled = false;

        List<BattleReport> list = GetReportList(msg);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.EndPanelOLRoom, list);

    }

    /// <summary>
    /// Builds one report per result entry. Rank follows the server's order (index 0 is rank 1), and
    /// both star fields take the cached UserInfoVo star.
    /// </summary>
    private List<BattleReport> GetReportList(PlayRoomRoundEndRes msg)
    {
        List<AccountsInfo> list = new List<AccountsInfo>();
        for (int i = 0; i < msg.Player.Count; i++)
        {
            list.Add(AccountsInfo.Change(msg.Player[i]));
        }

        List<BattleReport> battleReport = new List<BattleReport>();
        for (int i = 0; i < list.Count; i++)
        {
            BattleReport report = new BattleReport(true);
            AccountsInfo info = list[i];
            UserInfoVo userInfo = UserInfoVo.GetData(info.PlayerId.ToString());

            report.PlayerId = info.PlayerId;
            report.OldStar = userInfo.star;
            report.NewStar = userInfo.star;
            report.KillCount = info.Kill;
            report.ContinuousKill = info.ContinuousKill;
            report.DeadCount = info.Del;
            report.Score = info.Score;
            report.enterScore = info.Anew;
            report.Rank = i + 1;
            battleReport.Add(report);

            // For the local hero only, the cached star and the history maxima for kills, streak
            // and points are raised when this round beats them. Umeng is told the new level only
            // when the star changed.
            if (LocalDataMgr.IsHero(info.PlayerId))
            {
                if (LocalDataMgr.Star != report.NewStar)
                {
                    LocalDataMgr.Star = report.NewStar;
                    Umeng.GA.SetUserLevel(report.NewStar);
                }
                if (LocalDataMgr.HistoryMaxKill < info.Kill)
                {
                    LocalDataMgr.HistoryMaxKill = info.Kill;
                }
                if (LocalDataMgr.HistoryContinuousKill < info.ContinuousKill)
                {
                    LocalDataMgr.HistoryContinuousKill = info.ContinuousKill;
                }
                if (LocalDataMgr.HistoryMaxPoint < info.Score)
                {
                    LocalDataMgr.HistoryMaxPoint = info.Score;
                }
            }
        }
        return battleReport;
    }

    //UpdateTimerReqs = 215;   <value>定时更新时间 </value>
    private void OnUpdateTimerReqsEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            UpdateTimerReqs msg = Serializer.Deserialize<UpdateTimerReqs>(new MemoryStream(buf.ReadProtobufBytes()));
            Singleton<BattleDataModelOL>.Instance.SetTime(msg.Timer);
        }
    }

    //BombBursRes = 219;   <value>连环爆炸</value>
    private void OnBombBursResEventHandler(object e)
    {
        // Applies a chain explosion. Listed bombs explode 0.05 s apart in list order (the third at
        // 0.1 s), each bomb's score goes to its owner, and further bombs reached by the blasts are
        // queued for a burst request.
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            BombBursRes msg = Serializer.Deserialize<BombBursRes>(new MemoryStream(buf.ReadProtobufBytes()));
            List<int> needCheckList = new List<int>();
            Dictionary<int, BombOL> bombs = BombMgrOL.Instance.Bombs;
            List<BombInfo> bombList = new List<BombInfo>();
            for (int i = 0; i < msg.Bomb.Count; i++)
            {
                bombList.Add(BombInfo.Change(msg.Bomb[i]));
            }

            for (int j = 0; j < bombList.Count; j++)
            {
                BombInfo bomb = bombList[j];
                needCheckList.Add(bomb.GridId);

                //爆一个加分//
                PlayerOL player = PlayerMgrOL.Instance.GetPlayer(bomb.PlayerId);
                if (player != null)
                {
                    player.DataModel.AddBattlePoint(bomb.Score, player.position, true);
                }
                if (bombs.ContainsKey(bomb.GridId))
                {
                    bombs[bomb.GridId].DelayExplode(j * 0.05f);
                }
            }

            // Chain targets are computed before the cell updates below, which may remove bombs
            // from BombMgrOL, so live bombs in range are still found.
            List<int> list = ExcuteEventBurst(needCheckList);
            float time = GameClientConfig.Get<float>("EventBurstTime");
            
            if (list.Count > 0)
            {
                // The batch waits EventBurstTime from the client config before OnBombTimer sends
                // it.
                DelayBombVo delayBomb = new DelayBombVo();
                delayBomb.list = list;
                delayBomb.totalTime = time;
                delayBomb.Reset();
                delayList.Add(delayBomb);
                StartBombTimer();
            }
            
            for (int i = 0; i < bombList.Count; i++)
            {
                BombInfo bomb = bombList[i];
                GridPosVo gridVo = GridPosVo.ParseGridId(bomb.GridId);
                // Each bomb's affected cells go through the shared place update, and each listed
                // player hit is passed to PlayerMgrOL with the bomb owner as the source.
                OnPlaceInfoChange(bomb.Place, 0);
                for (int j = 0; j < bomb.Player.Count; j++)
                {
                    PlayerMgrOL.Instance.OnBombBurst(bomb.Player[j].PlayerId, bomb.PlayerId,bomb.Player[j].GridId);
                }
            }
        }

    }
    
    /// <summary>
    /// For each exploded cell that has a radius in RadiusMap, walks up to r cells east, west, north
    /// and south and collects live bombs without duplicates. Cells with no radius are skipped, and
    /// found bombs are not scanned again in this call.
    /// </summary>
    public List<int> ExcuteEventBurst(List<int> posList)
    {
        NpcMgrOL npcMgr = NpcMgrOL.Instance;
        BombMgrOL bombMgr = BombMgrOL.Instance;
        Dictionary<int, int> RadiusMap = BombMgrOL.Instance.RadiusMap;
        List<int> fireGridIds = new List<int>();
        GridPosVo pos = new GridPosVo();
        for (int i = 0; i < posList.Count; i++)
        {
            pos.gridId = posList[i];
            if (RadiusMap.ContainsKey(pos.gridId))
            {
                int r = RadiusMap[pos.gridId];

                //东面
                for (int x = 1; x <= r; x++)
                {
                    int gridId = GridPosVo.MergeGridId(pos.GridX + x, pos.GridZ);
                    // The cell is checked for a bomb before the obstacle test, so an obstacle
                    // cell's bomb is still collected, and the walk stops there. With r = 2 from
                    // (5,5) and an obstacle at (6,5), only (6,5) is checked eastward.
                    if (bombMgr.HasALiveBomb(gridId) && !fireGridIds.Contains(gridId))
                        fireGridIds.Add(gridId);
                    if (npcMgr.IsObstacle(gridId))
                        break;
                }
                //西面
                for (int x = 1; x <= r; x++)
                {
                    int gridId = GridPosVo.MergeGridId(pos.GridX - x, pos.GridZ);
                    if (bombMgr.HasALiveBomb(gridId) && !fireGridIds.Contains(gridId))
                        fireGridIds.Add(gridId);
                    if (npcMgr.IsObstacle(gridId))
                        break;
                }
                //北面
                for (int z = 1; z <= r; z++)
                {
                    int gridId = GridPosVo.MergeGridId(pos.GridX, pos.GridZ + z);
                    if (bombMgr.HasALiveBomb(gridId) && !fireGridIds.Contains(gridId))
                        fireGridIds.Add(gridId);
                    if (npcMgr.IsObstacle(gridId))
                        break;
                }
                //南面
                for (int z = 1; z <= r; z++)
                {
                    int gridId = GridPosVo.MergeGridId(pos.GridX, pos.GridZ - z);
                    if (bombMgr.HasALiveBomb(gridId) && !fireGridIds.Contains(gridId))
                        fireGridIds.Add(gridId);
                    if (npcMgr.IsObstacle(gridId))
                        break;
                }
            }
        }
        return fireGridIds;
    }

    //PlayerDelRes = 220;   <value>玩家被杀死 </value>
    private void OnPlayerDelResEventHandler(object e)
    {
        // Marks the victim dead, crediting itself when SPlayerId ≤ 0. Its cell becomes the origin
        // for scattering the listed places; if the victim is unknown, the origin stays at a
        // default GridPosVo.
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            PlayerDelRes msg = Serializer.Deserialize<PlayerDelRes>(new MemoryStream(buf.ReadProtobufBytes()));
            GridPosVo pos = new GridPosVo();
            PlayerOL player = PlayerMgrOL.Instance.GetPlayer(msg.PlayerId);
            if (player != null)
            {
                player.DataModel.KillerID = msg.SPlayerId <= 0 ? msg.PlayerId : msg.SPlayerId;
                player.SetDead();
                pos.GridX = player.DataModel.CellX;
                pos.GridZ = player.DataModel.CellZ;
            }
            List<PlaceInfo> list = new List<PlaceInfo>();
            for (int i = 0; i < msg.Place.Count; i++)
            {
                list.Add(PlaceInfo.Change(msg.Place[i]));
            }
            for (int i = 0; i < list.Count; i++)
            {
                NpcMgrOL.Instance.RemoveNpc(list[i].GridId);
                SceneMgrOL.Instance.BurstOutPlaceInfo(list[i], pos);
            }
            PlayerOL killer = PlayerMgrOL.Instance.GetPlayer(msg.SPlayerId);
            // Kill points are only added when the killer is known and the score is positive.
            if (killer != null && msg.Score > 0)
            {
                killer.DataModel.AddBattlePoint(msg.Score, killer.position, true);
            }
        }
    }

    //RemovePlayerHelpRes = 221;   <value>扎针 </value>
    private void OnRemovePlayerHelpResEventHandler(object e)
    {
        // Consumes one needle on the named player, if that player exists locally.
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            RemovePlayerHelpRes msg = Serializer.Deserialize<RemovePlayerHelpRes>(new MemoryStream(buf.ReadProtobufBytes()));
            PlayerOL player = PlayerMgrOL.Instance.GetPlayer(msg.PlayerId);
            if (player != null)
            {
                player.UsedNeedle();
            }
        }
    }

    //FirstKillRes = 222;   <value>第一滴血 </value>
    private void OnFirstKillResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            FirstKillRes msg = Serializer.Deserialize<FirstKillRes>(new MemoryStream(buf.ReadProtobufBytes()));
            // The popup key is the killer's name followed by 1FB. It appears only when both killer
            // and victim exist locally.
            PlayerOL killer = PlayerMgrOL.Instance.GetPlayer(msg.Players.PlayerId);
            PlayerOL loser = PlayerMgrOL.Instance.GetPlayer(msg.Players.KillPlayerId);
            if (killer != null && loser != null)
                Singleton<PopMessageItemMgr>.Instance.ShowMsg(killer.DataModel.PlayerName + 1.ToString() + "FB", killer.DataModel.PlayerName, loser.DataModel.PlayerName, "z-diyidixue", "FB");
        }
    }

    //ContinuousKillRes = 223;   <value>连续杀 </value>
    private void OnContinuousKillResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            ContinuousKillRes msg = Serializer.Deserialize<ContinuousKillRes>(new MemoryStream(buf.ReadProtobufBytes()));
            PlayerOL killer = PlayerMgrOL.Instance.GetPlayer(msg.Players.PlayerId);
            PlayerOL loser = PlayerMgrOL.Instance.GetPlayer(msg.Players.KillPlayerId);
            // Only streak counts that have a KillTipsConfigOL entry show a popup, using that
            // entry's resource and sound.
            KillTipsConfigOL killTips = KillTipsConfigOL.Get(msg.Num);
            if (killTips!=null && killer != null && loser != null)
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg(killer.DataModel.PlayerName + msg.Num.ToString(), killer.DataModel.PlayerName, loser.DataModel.PlayerName, killTips.Res, killTips.Sound);
            }
        }
    }

    //FinalityRes = 224;   <value>终结者</value>
    private void OnFinalityResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            FinalityRes msg = Serializer.Deserialize<FinalityRes>(new MemoryStream(buf.ReadProtobufBytes()));
            // The popup key combines the killer's name, the streak number and ShutDown, and needs
            // both players present locally.
            PlayerOL killer = PlayerMgrOL.Instance.GetPlayer(msg.Players.PlayerId);
            PlayerOL loser = PlayerMgrOL.Instance.GetPlayer(msg.Players.KillPlayerId);
            if (killer != null && loser != null)
                Singleton<PopMessageItemMgr>.Instance.ShowMsg(killer.DataModel.PlayerName + msg.Num.ToString() + "ShutDown", killer.DataModel.PlayerName, loser.DataModel.PlayerName, "z-zhongjie", "ShutDown");
        }
    }

    //UpdatePlayerScoreRes = 225;   <value>更新玩家积分 </value>
    private void OnUpdatePlayerScoreResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            UpdatePlayerScoreRes msg = Serializer.Deserialize<UpdatePlayerScoreRes>(new MemoryStream(buf.ReadProtobufBytes()));
            // Overwrites points and entry-score totals per listed player; ids without a local
            // player object are skipped.
            for (int i = 0; i < msg.PlayerScore.Count; i++)
            {
                PlayerOL player = PlayerMgrOL.Instance.GetPlayer(msg.PlayerScore[i].PlayerId);
                if (player != null)
                {
                    player.DataModel.SetBattlePoint(msg.PlayerScore[i].Score);
                    RoomModeData.Instance.SetAnew(msg.PlayerScore[i].PlayerId, msg.PlayerScore[i].Anew);
                    RoomModeData.Instance.SetTotalEnterScore(msg.PlayerScore[i].PlayerId, msg.PlayerScore[i].AllAnew);
                }
            }
        }
    }

    //GetDayOptimumPlayerReqs = 226;   <value>请求排名玩家 </value>
    private void OnDayOptimumPlayerReqsEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
        }
    }

    //RemovePlayerFromMapRes = 229;   <value>移除场景里面的角色 </value>
    private void OnRemovePlayerReqsEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
        }
    }

    //UpDatePlayerBaseInfoRes = 230;   <value>更新游戏中玩家属性 </value>
    private void OnUpDatePlayerBaseInfoResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            UpDatePlayerBaseInfoRes msg = Serializer.Deserialize<UpDatePlayerBaseInfoRes>(new MemoryStream(buf.ReadProtobufBytes()));
            // Looks up the player in OtherPlayers, so ids not in that dictionary are skipped.
            // Speed uses the same ×0.01 scale as player creation, and only the hero fires
            // PlayerBaseInfoChange for the UI.
            Dictionary<long, PlayerOL> players = PlayerMgrOL.Instance.OtherPlayers;
            if (players.ContainsKey(msg.Player.PlayerId))
            {
                PlayerOL playerOL = players[msg.Player.PlayerId];

                playerOL.SetBombNum(msg.Player.BombNum);
                playerOL.SetPowerNum(msg.Player.Power);
                playerOL.SetShoeNum(msg.Player.Shoes);
                playerOL.SetSpeed(msg.Player.Speed * 0.01f);
                playerOL.SetNeedle(msg.Player.Needle);
                playerOL.DataModel.Shield = msg.Player.Shield;
                playerOL.DataModel.Violent = msg.Player.Violent;
                //只有hero才会激发UI变动
                if (LocalDataMgr.IsHero(msg.Player.PlayerId))
                {
                    Singleton<EventManager>.Instance.FireEvent("PlayerBaseInfoChange", LocalMsg.PlayerBaseInfo.Change(msg.Player), null);
                }
            }
        }
    }

    //UpdatePlayerRemainderBombNumRes = 242;   <value>更新玩家已有炸弹数量信息 </value>
    private void OnUpdatePlayerRemainderBombNumResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            UpdatePlayerRemainderBombNumRes msg = Serializer.Deserialize<UpdatePlayerRemainderBombNumRes>(new MemoryStream(buf.ReadProtobufBytes()));
            PlayerMgrOL.Instance.CurHero.SetBombNumLeft(msg.BombNum);
        }
    }

    //PlayerAddBuffRes = 243;   <value>Buff增加信息 </value>
    private void OnPlayerAddBuffResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            PlayerAddBuffRes msg = Serializer.Deserialize<PlayerAddBuffRes>(new MemoryStream(buf.ReadProtobufBytes()));
            PlayerOL player = PlayerMgrOL.Instance.GetPlayer(msg.PlayerId);
            // Buff 2006 uses the GameConfig top values and 7 as arguments. Buff 2005 needs a known
            // player and passes one minus its current totals, so a TotalSpeed of 1.4 gives -0.4.
            // Every other buff id passes zeros.
            if (msg.BuffId == 2006)
            {
                BuffMgrOL.Instance.AddBuff(msg.PlayerId, 2006, (int)GameConfig.PlayerTopBallNum, (int)GameConfig.PlayerTopBallPower, GameConfig.PlayerTopSpeed, 7);
            }
            else if (msg.BuffId == 2005)
            {
                if (player != null)
                    BuffMgrOL.Instance.AddBuff(msg.PlayerId, 2005, 0, 0, 1 - player.DataModel.TotalSpeed, 1 - player.DataModel.TotalShoeNum);
            }
            else
            {
                BuffMgrOL.Instance.AddBuff(msg.PlayerId, msg.BuffId, 0, 0, 0, 0);
            }
        }
    }

    //UpdatePlayerRes = 244;   <value>更新玩家位置 </value>
    private void OnUpdatePlayerPosEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            UpdatePlayerRes msg = Serializer.Deserialize<UpdatePlayerRes>(new MemoryStream(buf.ReadProtobufBytes()));
            // Snaps the player to the server grid cell. When the id is the local selfId and the
            // hero is alive, the camera is attached to the hero again.
            GridPosVo grid = GridPosVo.ParseGridId(msg.GridId);
            PlayerOL player = PlayerMgrOL.Instance.GetPlayer(msg.PlayerId);
            if (player != null)
            {
                
                player.SetServerPos(grid.GridX, grid.GridZ);
            }
            if (msg.PlayerId == RoomModeData.Instance.selfId)
            {
                HeroOL hero = PlayerMgrOL.Instance.CurHero;
                if (hero.IsAlive())
                {
                    CameraMgr.Instance.SetFollower(hero.modelContainerTF);
                }
            }
        }
    }

    private void OnPlayerAnewEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            PlayerAnewReqs msg = Serializer.Deserialize<PlayerAnewReqs>(new MemoryStream(buf.ReadProtobufBytes()));

        }
    }


    //UpdateUnknownRes = 296;   <value>更新未知情报 </value>
    private void OnUpdateUnknownResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            // The good is converted to the local enum before the scene manager applies it.
            ByteBuffer buf = e as ByteBuffer;
            UpdateUnknownRes msg = Serializer.Deserialize<UpdateUnknownRes>(new MemoryStream(buf.ReadProtobufBytes()));
            SceneMgrOL.Instance.OnUpdateUnknown(EnumUtil.Change(msg.Good));
        }
    }
    #endregion
}
