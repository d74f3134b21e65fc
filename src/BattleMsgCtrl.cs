/*
 * Drives the client side of an online battle: it turns local game events into server requests and
 * applies server battle messages to the scene, player, bomb, NPC and buff managers. Each server
 * message arrives as a ByteBuffer, is deserialized from protobuf into a room type, and is handed
 * to the matching handler. IsPlaying is set when the server confirms a room with a positive map id
 * and cleared at game end, and it gates rejoining after a socket reconnect and timer resync on
 * focus. Bomb bursts start a local chain scan whose results wait in delayList until a polling
 * timer reports them back to the server.
 */
using UnityEngine;
using galrera.mvc;

using System.IO;
using System.Collections.Generic;
using room;
using LocalMsg;
using PlayerInfo = LocalMsg.PlayerInfo;
using AccountsInfo = room.AccountsInfo;
using BombInfo = room.BombInfo;
using PlayerDelRes = room.PlayerDelRes;
using ProtoBuf;



public class BattleMsgCtrl : GameCtrlBase
{
    private SingleUpdateCS heartTimer;

    /// <summary>
    /// Runs OnBombTimer. It is non-null only while the timer is running, and StartBombTimer relies
    /// on that to avoid starting a second timer.
    /// </summary>
    private SingleUpdateCS bombTimer;

    /// <summary>
    /// Set only when the room-entry reply carries MapId &gt; 0 and cleared in
    /// OnGameEndResEventHandler. It decides whether a reconnect sends a rejoin request and whether
    /// regaining focus asks for the timer.
    /// </summary>
    private bool IsPlaying = false;
    /// <summary>
    /// Set when a rejoin request goes out after a reconnect, and cleared when the full player list
    /// arrives or the game ends.
    /// </summary>
    private bool isReconnect = false;
    /// <summary>
    /// Last focus value received from ON_APPLICATION_FOCUS. It starts true, so the client counts as
    /// focused until told otherwise.
    /// </summary>
    private bool isAppFocus = true;
    /// <summary>
    /// Chain-burst groups waiting to be reported. Each entry holds the grid ids found by
    /// ExcuteEventBurst and its own delay, and it is removed once sent.
    /// </summary>
    private List<DelayBombVo> delayList = new List<DelayBombVo>();

   
    #region override methods

    /// <summary>
    /// Polls every 0.04 seconds. If a timer is already running, nothing happens, and newly queued
    /// entries are picked up by the running timer.
    /// </summary>
    void StartBombTimer()
    {
        if (bombTimer == null)
        {
            this.bombTimer = SingleUpdateCS.GetInstance();
            bombTimer.StartTimer(OnBombTimer, 0.04f);
        }
    }

    /// <summary>
    /// Sends at most one completed entry per tick. The break straight after Remove is required,
    /// because continuing a foreach over a List after removing from it throws on the next step. If
    /// three entries complete together, they go out on three ticks about 0.04 seconds apart.
    /// </summary>
    void OnBombTimer()
    {
        foreach(var v in delayList)
        {
            if(v.isComplete)
            {
                NetworkMgr.Instance.SendPlayerBombBurstReq(v.list);
                this.delayList.Remove(v);
                break;
            }
        }

        // Stops polling when nothing is pending. The next burst that queues an entry restarts the
        // timer through StartBombTimer.
        if(this.delayList.Count <= 0)
        {
            StopBombTimer();
        }
    }

    void StopBombTimer()
    {
        if (this.bombTimer != null)
        {
            bombTimer.StopTimer(true);
            // Clearing the field lets a later StartBombTimer fetch and start a timer again.
            bombTimer = null;
        }
    }

    /// <summary>
    /// Registers local event handlers. RemoveListeners must unregister the same three handlers, or
    /// events keep reaching this controller after teardown.
    /// </summary>
    public override void AddListeners()
    {
        base.AddListeners();
        AddListener(GameEvent.ON_GAME_SOCKET_CONNECTED, OnReConnetedHandler);
        AddListener(GameEvent.ON_APPLICATION_FOCUS, OnAppFocusHandler);
        AddListener(GameEvent.ON_PLACE_BOMB, OnPlaceBombHandler);
    }

    public override void RemoveListeners()
    {
        base.RemoveListeners();
        RemoveListener(GameEvent.ON_GAME_SOCKET_CONNECTED, OnReConnetedHandler);
        RemoveListener(GameEvent.ON_APPLICATION_FOCUS, OnAppFocusHandler);
        RemoveListener(GameEvent.ON_PLACE_BOMB, OnPlaceBombHandler);
    }

    /// <summary>
    /// A socket reconnect during a match asks to re-enter the room. The reply comes back as
    /// GoGameRoomReqs and is handled by OnGoGameRoomReqsEventHandler, which keeps or rebuilds the
    /// scene. Outside a match, reconnects are ignored here.
    /// </summary>
    private void OnReConnetedHandler(object e)
    {
        if(IsPlaying)
        {
            isReconnect = true;
            GoGameRoomReqs req = new GoGameRoomReqs();
            SendProtocol<GoGameRoomReqs>(req);
        }
    }

    /// <summary>
    /// Payloads that are not bool are ignored. Regaining focus mid-match requests the timer, whose
    /// reply is applied in OnUpdateTimerReqsEventHandler, so the countdown catches up after the app
    /// was in the background.
    /// </summary>
    private void OnAppFocusHandler(object e)
    {
        if (e is bool)
        {
            isAppFocus = (bool)e;
            if(IsPlaying && isAppFocus)
            {
                NetworkMgr.Instance.SendUpdateTimerReqs();
            }
        }
    }

    /// <summary>
    /// Runs client-side checks on the hero's current cell before asking the server for a bomb. No
    /// request is sent if that cell already has a live bomb, holds a prop, or is an obstacle.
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

    /// <summary>
    /// Handlers are keyed by the message id that ProtocolConfig maps from each protobuf type.
    /// GoGameRoomReqs is both sent (see OnReConnetedHandler) and listened for here.
    /// RemovePlayerFromMapRes is routed to OnRemovePlayerReqsEventHandler.
    /// </summary>
    public override void AddMsgListeners()
    {
        base.AddMsgListeners();

        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.GoGameRoomReqs)), OnGoGameRoomReqsEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.GameMapInfoRes)), OnGameMapInfoResEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.GamePlayerInfoRes)), OnGamePlayerInfoResEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.AddGamePlayerInfoRes)), OnAddGamePlayerInfoResEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.PlayerMoveReqs)), OnPlayerMoveReqsEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.UpDatePlaceInfoRes)), OnUpDatePlaceInfoResEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.UpdateKillPropRes)), OnUpdateKillPropResEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.GameEndRes)), OnGameEndResEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.UpdateTimerReqs)), OnUpdateTimerReqsEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.BombBursRes)), OnBombBursResEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.PlayerDelRes)), OnPlayerDelResEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.RemovePlayerHelpRes)), OnRemovePlayerHelpResEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.FirstKillRes)), OnFirstKillResEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.ContinuousKillRes)), OnContinuousKillResEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.FinalityRes)), OnFinalityResEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.UpdatePlayerScoreRes)), OnUpdatePlayerScoreResEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.RemovePlayerFromMapRes)), OnRemovePlayerReqsEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.GameErrorRes)), OnGameErrorResEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.UpDatePlayerBaseInfoRes)), OnUpDatePlayerBaseInfoResEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.UpdatePlayerRemainderBombNumRes)), OnUpdatePlayerRemainderBombNumResEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.PlayerAddBuffRes)), OnPlayerAddBuffResEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.UpdatePlayerRes)), OnUpdatePlayerPosEventHandler);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(room.UpdateUnknownRes)), OnUpdateUnknownResEventHandler);
    }
    /// <summary>
    /// This list must mirror AddMsgListeners entry for entry with the same handler references, or a
    /// handler stays registered after teardown.
    /// </summary>
    public override void RemoveMsgListeners()
    {
        base.RemoveMsgListeners();
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.GoGameRoomReqs)), OnGoGameRoomReqsEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.GameMapInfoRes)), OnGameMapInfoResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.GamePlayerInfoRes)), OnGamePlayerInfoResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.AddGamePlayerInfoRes)), OnAddGamePlayerInfoResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.PlayerMoveReqs)), OnPlayerMoveReqsEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.UpDatePlaceInfoRes)), OnUpDatePlaceInfoResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.UpdateKillPropRes)), OnUpdateKillPropResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.GameEndRes)), OnGameEndResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.UpdateTimerReqs)), OnUpdateTimerReqsEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.BombBursRes)), OnBombBursResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.PlayerDelRes)), OnPlayerDelResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.RemovePlayerHelpRes)), OnRemovePlayerHelpResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.FirstKillRes)), OnFirstKillResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.ContinuousKillRes)), OnContinuousKillResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.FinalityRes)), OnFinalityResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.UpdatePlayerScoreRes)), OnUpdatePlayerScoreResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.RemovePlayerFromMapRes)), OnRemovePlayerReqsEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.GameErrorRes)), OnGameErrorResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.UpDatePlayerBaseInfoRes)), OnUpDatePlayerBaseInfoResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.UpdatePlayerRemainderBombNumRes)), OnUpdatePlayerRemainderBombNumResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.PlayerAddBuffRes)), OnPlayerAddBuffResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.UpdatePlayerRes)), OnUpdatePlayerPosEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(room.UpdateUnknownRes)), OnUpdateUnknownResEventHandler);
    }

    /// <summary>
    /// Every message handler below uses the same guard: only a ByteBuffer payload is processed, its
    /// protobuf body is read with ReadProtobufBytes, and protobuf-net deserializes it into the room
    /// type.
    /// </summary>
    private void OnGameErrorResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buff = e as ByteBuffer;

            MemoryStream stream = new MemoryStream(buff.ReadProtobufBytes());
            GameErrorRes result = Serializer.Deserialize<GameErrorRes>(stream);
        }
    }

    /// <summary>
    /// 该断线重连了
    /// </summary>
    void BackToMatch()
    {
        SendMessage(GameEvent.BACK_TO_MATCH);
    }

    /// <summary>
    /// Handles room entry. A reply with MapId &lt;= 0 is ignored entirely, and IsPlaying stays as
    /// it was. If the id matches the loaded map, only bombs and players are reset and the scene is
    /// kept; otherwise config, minimap and scene are rebuilt. Both paths then set the clock and
    /// start the analytics level.
    /// </summary>
    void OnGoGameRoomReqsEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buff = e as ByteBuffer;

            MemoryStream stream = new MemoryStream(buff.ReadProtobufBytes());
            GoGameRoomReqs result = Serializer.Deserialize<GoGameRoomReqs>(stream);
            if(result.MapId > 0)
            {
                Debug.Log(result.MapId + " mapID>>>>>>>>>>>>>>>>>>>>>>>>>> time = " + result.Timer);
                this.IsPlaying = true;
                uint mapId = (uint)result.MapId;
                
                BattleDataModelOL model = BattleDataModelOL.Instance;
                // BattleDataModel.currentMapId is also read by OnUpDatePlaceInfoResEventHandler,
                // which drops cell updates while it is <= 0. For example, rejoining map 3 while
                // map 3 is loaded takes this branch.
                if (mapId == BattleDataModel.currentMapId)
                {
                    BombMgrOL.Instance.Clear();
                    BombMgrOL.Instance.Init();
                    PlayerMgrOL.Instance.Reset();
                }
                else
                {
					// The id is stored first, and MapConfig must be loaded before MiniMap because
					// the texture name comes from MapConfig.MiniMap.
					BattleDataModel.currentMapId = mapId;

                    model.MapConfig = MapConfigMgr.Instance.GetMap(mapId);
                    model.MiniMap = GameResMgr.Instance.GetTextureByName(model.MapConfig.MiniMap, "MiniMap");

                    SceneMgrOL.Instance.InitScene((uint)result.MapId);
                    SendMessage(GameEvent.ON_MAP_CHANGED, mapId);
                }

                model.SetTime(result.Timer);
                // Reports the level to the Umeng analytics service under a name built from the map
                // id, for example "battle_3".
                Umeng.GA.StartLevel("battle_" + BattleDataModelOL.Instance.MapConfig.m_mapID);
            }
        }
    }

    /// <summary>
    /// Applies a full map snapshot. Passing playerId 0 and the default score makes
    /// OnPlaceInfoChange use each cell's own owner and score.
    /// </summary>
    void OnGameMapInfoResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buff = e as ByteBuffer;

            MemoryStream stream = new MemoryStream(buff.ReadProtobufBytes());
            GameMapInfoRes result = Serializer.Deserialize<GameMapInfoRes>(stream);
            OnPlaceInfoChange(result.Place, 0);
        }
    }

    /// <summary>
    /// Builds every player from the full list. Each entry is converted to LocalMsg.PlayerInfo, its
    /// bomb look and cached nickname are set, and then it becomes the hero or another player. Empty
    /// names leave the cached nickname untouched. Server speed is divided by 100, so 150 becomes
    /// 1.5.
    /// </summary>
    void OnGamePlayerInfoResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buff = e as ByteBuffer;
            MemoryStream stream = new MemoryStream(buff.ReadProtobufBytes());
            GamePlayerInfoRes result = Serializer.Deserialize<GamePlayerInfoRes>(stream);
            for (int i = 0; i < result.Player.Count; i++)
            {
                PlayerInfo player = PlayerInfo.Change(result.Player[i]);
                GridPosVo vo = GridPosVo.ParseGridId(player.GridId);
                
                BombMgrOL.Instance.SetPlayerEffect(player.PlayerId, player.BombSkin, player.BombEffect);

                if(!string.IsNullOrEmpty(player.PlayerName))
                {
                    UserInfoVo uvo = UserInfoVo.GetData(player.PlayerId.ToString());
                    uvo.nickName = player.PlayerName;
                }

                if (LocalDataMgr.IsHero(player.PlayerId))
                {
                    HeroOL hero = PlayerMgrOL.Instance.CreateHero(player.PlayerId, player.PlayerName, player.Image, player.PlayerEffect, vo.GridX, vo.GridZ,
                        player.BombNum, player.Power, player.Speed / 100f, player.Shoes, player.Needle);
					hero.SkillProp = player.SkillProp;
                    hero.DataModel.Shield = player.Shield;
                    hero.DataModel.Violent = player.Violent;
                    EventManager.Instance.FireEvent("PlayerBaseInfoChange", player);
                    // The camera follows the hero only when its cell X is non-negative. A negative
                    // X clears the follower, so the camera stops tracking.
                    if (vo.GridX >= 0)
                    {
                        CameraMgr.Instance.SetFollower(PlayerMgrOL.Instance.CurHero.modelContainerTF);
                    }
                    else
                    {
                        CameraMgr.Instance.SetFollower(null);
                    }

                    hero.SetDelTime(player.DelTimer, vo);
                }
                else
                {
                    PlayerOL p = PlayerMgrOL.Instance.CreatePlayer(player.PlayerId, player.PlayerName, player.Image, player.PlayerEffect, vo.GridX, vo.GridZ,
                        player.BombNum, player.Power, player.Speed / 100f, player.Shoes, player.Needle);
					p.SkillProp = player.SkillProp;

                    p.SetDelTime(player.DelTimer, vo);
                }
            }

            // Scores are requested only after all players exist, because
            // OnUpdatePlayerScoreResEventHandler skips ids it cannot find.
            GetUpdatePlayerScoreReq req = new GetUpdatePlayerScoreReq();
            this.SendProtocol<GetUpdatePlayerScoreReq>(req);

            if (isReconnect)
            {
                isReconnect = false;
            }
        }
    }

    /// <summary>
    /// Handles one player joining or coming back. A null message or player is logged and dropped. A
    /// known id is revived in place through OnRelife; an unknown id is created as the hero or as
    /// another player. Unlike the full list, a negative X here leaves the camera follower
    /// unchanged.
    /// </summary>
    void OnAddGamePlayerInfoResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buff = e as ByteBuffer;
            MemoryStream stream = new MemoryStream(buff.ReadProtobufBytes());
            AddGamePlayerInfoRes result = Serializer.Deserialize<AddGamePlayerInfoRes>(stream);
            if(result == null || result.Player == null)
            {
                Debug.Log("+++ OnAddGamePlayerInfoResEventHandler AddGamePlayerInfoRes == null");
                return;
            }
            PlayerInfo player = PlayerInfo.Change(result.Player);
            BombMgrOL.Instance.SetPlayerEffect(player.PlayerId, player.BombSkin, player.BombEffect);
            if (!string.IsNullOrEmpty(result.Player.PlayerName))
            {
                UserInfoVo vo = UserInfoVo.GetData(result.Player.PlayerId.ToString());
                vo.nickName = result.Player.PlayerName;
            }

            GridPosVo vo2 = GridPosVo.ParseGridId(result.Player.GridId);

            PlayerOL p = PlayerMgrOL.Instance.GetPlayer(result.Player.PlayerId);
            if (p == null)
            {
                if (LocalDataMgr.IsHero(result.Player.PlayerId))
                {    
                        p = PlayerMgrOL.Instance.CreateHero(result.Player.PlayerId, result.Player.PlayerName, result.Player.Image, player.PlayerEffect, vo2.GridX, vo2.GridZ,
                        result.Player.BombNum, result.Player.Power, result.Player.Speed / 100f, result.Player.Shoes, result.Player.Needle);
                }
                else
                {
                        p = PlayerMgrOL.Instance.CreatePlayer(result.Player.PlayerId, result.Player.PlayerName, result.Player.Image, player.PlayerEffect, vo2.GridX, vo2.GridZ,
                        result.Player.BombNum, result.Player.Power, result.Player.Speed / 100f, result.Player.Shoes, result.Player.Needle);
                }
            }
            else
            {
                p.OnRelife(result.Player.Image, player.PlayerEffect, vo2.GridX, vo2.GridZ, result.Player.BombNum,
                    result.Player.Power, result.Player.Speed / 100f, result.Player.Shoes, result.Player.Needle);
            }

			// SkillProp, Shield and Violent are applied after both the create and the relife
			// paths, so the two paths end with the same state.
			p.SkillProp = player.SkillProp;
            p.DataModel.Shield = player.Shield;
            p.DataModel.Violent = player.Violent;
            if (LocalDataMgr.IsHero(result.Player.PlayerId))
            {
                if (vo2.GridX >= 0)
                {
                    CameraMgr.Instance.SetFollower(PlayerMgrOL.Instance.CurHero.modelContainerTF);
                }
                EventManager.Instance.FireEvent("PlayerBaseInfoChange", player);
            }

            p.SetDelTime(player.DelTimer, vo2);
        }
    }

    /// <summary>
    /// Applies movement for other players only. Moves for the local hero are ignored here. In
    /// motion mode the raw point goes to SetMoveLine; otherwise it is turned into a world position
    /// and queued as a server position.
    /// </summary>
    void OnPlayerMoveReqsEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buff = e as ByteBuffer;
            MemoryStream stream = new MemoryStream(buff.ReadProtobufBytes());
            PlayerMoveReqs result = Serializer.Deserialize<PlayerMoveReqs>(stream);
            PlayerOL p = PlayerMgrOL.Instance.GetPlayer(result.PlayerId);
            if (p != null && p.Type != UnitType.Hero)
            {
                p.SetFaceDir(result.Vector);
                if(p.IsMotionMode)
                {
                    p.SetMoveLine(result.Point);
                }
                else
                {
                    GridPosVo vo = GridPosVo.ParseGridId(result.Point);
                    MapGridData mg = SceneInterfaceOL.Instance.GridData;
                    // x = GridX * 0.01 + m_startX + 5 and z = GridZ * 0.01 - m_startZ - 5. For
                    // example, GridX 300 with m_startX -10 gives x = 3 - 10 + 5 = -2. The y value
                    // is the fixed CommonValue.PlayerOffset.
                    Vector3 sPos = new Vector3(vo.GridX * 0.01f + mg.m_startX + 5f, CommonValue.PlayerOffset, vo.GridZ * 0.01f - mg.m_startZ - 5f);
                    p.AddServerPos(sPos);
                }
            }
        }
    }

    /// <summary>
    /// Applies a batch of cell changes. Every cell's grid data is written first. Boxes and stones
    /// become NPCs, and any other good removes the NPC in that cell. Bombs go to the bomb manager
    /// and are marked on the player manager, and a None cell removes its bomb. Only cells that are
    /// not box, stone or bomb reach SceneMgrOL.
    /// </summary>
    void OnPlaceInfoChange(List<room.PlaceInfo> placeList, long playerId, int score = 0)
    {
        for (int i = 0; i < placeList.Count; i++)
        {
            LocalMsg.PlaceInfo placeInfo = LocalMsg.PlaceInfo.Change(placeList[i]);
            // A playerId <= 0 means "use each cell's own owner". For example, a call with 0 on a
            // cell owned by 42 gives pId 42, while a call with 17 gives 17 for every cell.
            long pId = playerId<= 0 ? placeInfo.PlayerId: playerId;

            SceneInterfaceOL.Instance.SetGridData(placeInfo.GridId, placeInfo.Good);

            bool isUpdateScenne = true;

            if (placeInfo.Good == LocalMsg.GridGood.GRID_GOOD_BOX)
            {
                isUpdateScenne = false;
                NpcMgrOL.Instance.AddNpc(placeInfo.GridId, true);
            }
            else if (placeInfo.Good == LocalMsg.GridGood.GRID_PROP_STONE)
            {
                isUpdateScenne = false;
                NpcMgrOL.Instance.AddNpc(placeInfo.GridId, false);
            }
            else
            {
                // Because this runs for every good other than box or stone, a cell that turns
                // empty or into a prop loses any NPC that was in it.
                NpcMgrOL.Instance.RemoveNpc(placeInfo.GridId);
            }

           

            if (placeInfo.Good == LocalMsg.GridGood.GRID_GOOD_BOMB)
            {
                isUpdateScenne = false;

                BombOL bomb = BombMgrOL.Instance.UpdatePlaceInfo(placeInfo);

                PlayerMgrOL.Instance.MarkPlaceBomb(placeInfo.GridId, bomb);
            }
            else if(placeInfo.Good == LocalMsg.GridGood.None)
            {
                BombMgrOL.Instance.RemoveBomb(placeInfo.GridId);
            }

            if (isUpdateScenne)
            {
                // The same rule applies to score: a positive call score overrides each cell's
                // score. For example, a score of 15 replaces a cell score of 5, while 0 keeps the
                // cell's 5.
                SceneMgrOL.Instance.UpdatePlaceInfo(placeInfo, pId, score <= 0 ? (int)placeInfo.Score : score);
            }
        }
    }

    /// <summary>
    /// Cell updates that arrive before any map is loaded are dropped, because the grid they target
    /// does not exist yet.
    /// </summary>
    void OnUpDatePlaceInfoResEventHandler(object e)
    {
        if (BattleDataModel.currentMapId <= 0)
        {
            return;
        }

        if (e is ByteBuffer)
        {
            ByteBuffer buff = e as ByteBuffer;
            MemoryStream stream = new MemoryStream(buff.ReadProtobufBytes());
            UpDatePlaceInfoRes result = Serializer.Deserialize<UpDatePlaceInfoRes>(stream);
            OnPlaceInfoChange(result.Place, result.PlayerId, result.Score);

            PlayerOL p = PlayerMgrOL.Instance.GetPlayer(result.PlayerId);
            // Points are added only for a known player and a positive score. The cells have
            // already been applied either way.
            if(p != null && result.Score > 0)
            {
                p.DataModel.AddBattlePoint(result.Score, p.position, true);
            }
        }
    }

    /// <summary>
    /// Updates the skill prop of the current hero only. The message carries no player id.
    /// </summary>
    void OnUpdateKillPropResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buff = e as ByteBuffer;
            MemoryStream stream = new MemoryStream(buff.ReadProtobufBytes());
            UpdateKillPropRes result = Serializer.Deserialize<UpdateKillPropRes>(stream);
            PlayerMgrOL.Instance.CurHero.SkillProp = LocalMsg.PropInfo.Change(result.SkillProp);
        }
    }

    /// <summary>
    /// Sorts by descending score. For a = 10 and b = 30 it returns 20, which puts b first.
    /// </summary>
    int SortByScore(AccountsInfo a, AccountsInfo b)
    {
        return b.Score - a.Score;
    }

    /// <summary>
    /// Ends the match. It clears the playing and reconnect flags, marks the model over, makes other
    /// players invincible, fires GameOver and disables the main camera component. It then ranks
    /// players by score, builds one BattleReport each, updates the hero's local records, and opens
    /// the end panel with the reports.
    /// </summary>
    void OnGameEndResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            this.IsPlaying = false;
            this.isReconnect = false;

            ByteBuffer buff = e as ByteBuffer;
            MemoryStream stream = new MemoryStream(buff.ReadProtobufBytes());
            GameEndRes result = Serializer.Deserialize<GameEndRes>(stream);

            BattleDataModelOL.Instance.IsOver = true;

            //先把所有人都设成无敌，避免还会死
            foreach (var v in PlayerMgrOL.Instance.OtherPlayers.Values)
            {
                v.DataModel.IsInvincible = true;
            }

            EventManager.Instance.FireEvent("GameOver", this);
            CameraMgr.main.enabled = false;

            // Sorting must happen before the loop, because Rank is the position in the sorted
            // list. The highest score gets rank 1.
            result.Player.Sort(SortByScore);
            List<BattleReport> reportList = new List<BattleReport>();
            for (int i = 0; i < result.Player.Count; i++)
            {
                AccountsInfo info = result.Player[i];
                BattleReport report = new BattleReport(true);
                UserInfoVo uInfo = UserInfoVo.GetData(info.PlayerId.ToString());
                report.PlayerId = info.PlayerId;
                // OldStar and NewStar both start at the cached star, so any change in NewStar or
                // IsUpgrade comes from UpdateStar below.
                report.OldStar = uInfo.star;
                report.NewStar = uInfo.star;
                report.KillCount = info.Kill;
                report.ContinuousKill = info.ContinuousKill;
                report.DeadCount = info.Del;
                report.Score = info.Score;
                report.Rank = i + 1;

                report.UpdateStar();

                reportList.Add(report);

                // Only the hero's row touches local records. Each history value is only raised,
                // never lowered. For example, a stored best of 5 kills stays 5 after a 3-kill
                // match.
                if (LocalDataMgr.IsHero(info.PlayerId))
                {
                    LocalDataMgr.IsUpgrade = report.IsUpgrade;
                    // The analytics user level is reported only when the star actually changed.
                    if(LocalDataMgr.Star != report.NewStar)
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
            UIManager.Instance.ShowUI(GamePanelResName.EndPanelOL, reportList);
        }
    }

    /// <summary>
    /// Replaces the battle clock with the server value. Used after entry, and after focus returns
    /// through OnAppFocusHandler.
    /// </summary>
    void OnUpdateTimerReqsEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buff = e as ByteBuffer;
            MemoryStream stream = new MemoryStream(buff.ReadProtobufBytes());
            UpdateTimerReqs result = Serializer.Deserialize<UpdateTimerReqs>(stream);
            BattleDataModelOL.Instance.SetTime(result.Timer);
        }
    }

    /// <summary>
    /// Processes a burst in two passes. The first pass collects grid ids, credits owners with
    /// points, and staggers known bombs. A chain scan then finds live bombs in the blast lines and
    /// queues them. The second pass applies each bomb's cell changes and the hits on players.
    /// </summary>
    void OnBombBursResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buff = e as ByteBuffer;
            MemoryStream stream = new MemoryStream(buff.ReadProtobufBytes());
            BombBursRes result = Serializer.Deserialize<BombBursRes>(stream);

            //这里就先不用add关联炸弹队列
            List<int> allPosList = new List<int>();
            Dictionary<int, BombOL> bombDit = BombMgrOL.Instance.Bombs;
            for (int i = 0; i < result.Bomb.Count; i++)
            {
                BombInfo bombInfo = result.Bomb[i];
                allPosList.Add(bombInfo.GridId);

                PlayerOL p = PlayerMgrOL.Instance.GetPlayer(bombInfo.PlayerId);
                if (p != null)
                {
                    p.DataModel.AddBattlePoint(bombInfo.Score, p.position, true);
                }

                if (bombDit.ContainsKey(bombInfo.GridId))
                {
                    // Stagger by position in the message: the bomb at index 2 explodes after 0.1
                    // seconds. Grid ids not held by BombMgrOL are skipped.
                    bombDit[bombInfo.GridId].DelayExplode(i * 0.05f);
                }
            }

            // The scan runs before the second pass applies this message's cells. It therefore sees
            // radius and bomb state as they were before these cells change.
            List<int> downList = ExcuteEventBurst(allPosList);
            float timer = GameClientConfig.Get<float>("EventBurstTime");
            // Bombs found by the scan are not exploded here. They wait EventBurstTime (from client
            // config) in delayList, and OnBombTimer then sends them to the server in a burst
            // request.
            if (downList.Count > 0)
            {
                DelayBombVo vo = new DelayBombVo();
                vo.list = downList;
                vo.totalTime = timer;
                vo.Reset();
                delayList.Add(vo);
                StartBombTimer();
            }

            for (int i = 0; i < result.Bomb.Count; i++)
            {
                BombInfo bombInfo = result.Bomb[i];
                GridPosVo vo = GridPosVo.ParseGridId(bombInfo.GridId);

                // A playerId of 0 keeps each cell's own owner, as with the map snapshot.
                OnPlaceInfoChange(bombInfo.Place, 0);

                for (int j = 0; j < bombInfo.Player.Count; j++)
                {
                    // Each hit player is reported with the victim's id, the bomb owner's id and
                    // the victim's grid id.
                    PlayerMgrOL.Instance.OnBombBurst(bombInfo.Player[j].PlayerId, bombInfo.PlayerId, bombInfo.Player[j].GridId);
                }
            }
        }
    }

    /// <summary>
    /// For each burst cell with a radius entry, walks up to radius cells in +X, -X, +Z and -Z,
    /// collecting cells with a live bomb once each. Cells without an entry add nothing. For
    /// example, a burst at (5,5) with radius 2, a bomb at (6,5) and an obstacle at (4,5) gives
    /// [(6,5)]. +X checks (6,5) then (7,5); -X checks (4,5) and stops.
    /// </summary>
    public List<int> ExcuteEventBurst(List<int> posList)
    {
        NpcMgrOL npcMgr = NpcMgrOL.Instance;
        BombMgrOL bMgr = BombMgrOL.Instance;
        Dictionary<int, int> radiusMap = BombMgrOL.Instance.RadiusMap;
        List<int> downList = new List<int>();
        GridPosVo tempVo = new GridPosVo();
        for (int i = 0; i < posList.Count; i++)
        {
            tempVo.gridId = posList[i];
            if (radiusMap.ContainsKey(tempVo.gridId))
            {
                int radius = radiusMap[tempVo.gridId];
                for (int j = 1; j <= radius; j++)
                {
                    int gridId = GridPosVo.MergeGridId(tempVo.GridX + j, tempVo.GridZ);
                    if (bMgr.HasALiveBomb(gridId))
                    {
                        if (!downList.Contains(gridId))
                            downList.Add(gridId);
                    }
                    // Within each direction, the bomb check comes before the obstacle check. An
                    // obstacle cell that also holds a live bomb is therefore still collected
                    // before the walk stops.
                    if (npcMgr.IsObstacle(gridId))
                    {
                        break;
                    }
                }

                for (int j = 1; j <= radius; j++)
                {
                    int gridId = GridPosVo.MergeGridId(tempVo.GridX - j, tempVo.GridZ);
                    if (bMgr.HasALiveBomb(gridId))
                    {
                        if (!downList.Contains(gridId))
                            downList.Add(gridId);
                    }
                    if (npcMgr.IsObstacle(gridId))
                    {
                        break;
                    }
                }

                for (int j = 1; j <= radius; j++)
                {
                    int gridId = GridPosVo.MergeGridId(tempVo.GridX, tempVo.GridZ + j);
                    if (bMgr.HasALiveBomb(gridId))
                    {
                        if (!downList.Contains(gridId))
                            downList.Add(gridId);
                    }
                    if (npcMgr.IsObstacle(gridId))
                    {
                        break;
                    }
                }

                for (int j = 1; j <= radius; j++)
                {
                    int gridId = GridPosVo.MergeGridId(tempVo.GridX, tempVo.GridZ - j);
                    if (bMgr.HasALiveBomb(gridId))
                    {
                        if (!downList.Contains(gridId))
                            downList.Add(gridId);
                    }
                    if (npcMgr.IsObstacle(gridId))
                    {
                        break;
                    }
                }
            }
        }
        return downList;
    }

    /// <summary>
    /// Handles a death. The killer is SPlayerId when it is positive, otherwise the dead player. For
    /// example, SPlayerId 0 with PlayerId 7 records killer 7. Dropped items burst out from the dead
    /// player's cell, and then the killer gets points if known and the score is positive.
    /// </summary>
    void OnPlayerDelResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buff = e as ByteBuffer;
            MemoryStream stream = new MemoryStream(buff.ReadProtobufBytes());
            PlayerDelRes result = Serializer.Deserialize<PlayerDelRes>(stream);

            // If the dead player is unknown, vo keeps its default-constructed coordinates, and
            // items burst from there.
            GridPosVo vo = new GridPosVo();
            PlayerOL p = PlayerMgrOL.Instance.GetPlayer(result.PlayerId);
            if (p != null)
            {
                p.DataModel.KillerID = result.SPlayerId <= 0 ? result.PlayerId : result.SPlayerId;
                p.SetDead();
                vo.GridX = p.DataModel.CellX;
                vo.GridZ = p.DataModel.CellZ;
            }

            for (int i = 0; i < result.Place.Count; i++)
            {
                // The NPC is removed before the item burst, so the cell no longer counts as an
                // obstacle when the item appears.
                NpcMgrOL.Instance.RemoveNpc(result.Place[i].GridId);
                SceneMgrOL.Instance.BurstOutPlaceInfo(LocalMsg.PlaceInfo.Change(result.Place[i]), vo);
            }

            PlayerOL sp = PlayerMgrOL.Instance.GetPlayer(result.SPlayerId);
            if(sp != null && result.Score > 0)
            {
                sp.DataModel.AddBattlePoint(result.Score, sp.position, true);
            }
        }
    }

    /// <summary>
    /// Marks the needle as used for a known player. Unknown ids are ignored.
    /// </summary>
    void OnRemovePlayerHelpResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buff = e as ByteBuffer;
            MemoryStream stream = new MemoryStream(buff.ReadProtobufBytes());
            RemovePlayerHelpRes result = Serializer.Deserialize<RemovePlayerHelpRes>(stream);
            PlayerOL p = PlayerMgrOL.Instance.GetPlayer(result.PlayerId);
            if(p != null)
            {
                p.UsedNeedle();
            }
        }
    }

    /// <summary>
    /// Shows the first-kill popup only when both ids are known. PlayerName + 1 is string
    /// concatenation, so a player named X gives the key "X1FB".
    /// </summary>
    void OnFirstKillResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buff = e as ByteBuffer;
            MemoryStream stream = new MemoryStream(buff.ReadProtobufBytes());
            FirstKillRes result = Serializer.Deserialize<FirstKillRes>(stream);
            PlayerOL p1 = PlayerMgrOL.Instance.GetPlayer(result.Players.PlayerId);
            PlayerOL p2 = PlayerMgrOL.Instance.GetPlayer(result.Players.KillPlayerId);
            if (p1 != null && p2 != null)
                PopMessageItemMgr.Instance.ShowMsg(p1.DataModel.PlayerName + 1 + "FB", p1.DataModel.PlayerName, p2.DataModel.PlayerName, "z-diyidixue", "FB");
        }
    }

    /// <summary>
    /// The streak popup needs both players and a KillTipsConfigOL entry for Num. Counts without
    /// config show nothing. The key is the name followed by Num, and the art and sound come from
    /// the config.
    /// </summary>
    void OnContinuousKillResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buff = e as ByteBuffer;
            MemoryStream stream = new MemoryStream(buff.ReadProtobufBytes());
            ContinuousKillRes result = Serializer.Deserialize<ContinuousKillRes>(stream);

            PlayerOL p1 = PlayerMgrOL.Instance.GetPlayer(result.Players.PlayerId);
            PlayerOL p2 = PlayerMgrOL.Instance.GetPlayer(result.Players.KillPlayerId);

            KillTipsConfigOL info = KillTipsConfigOL.Get(result.Num);
            if (info != null && p1 != null && p2 != null)
            {
                PopMessageItemMgr.Instance.ShowMsg(p1.DataModel.PlayerName +result.Num, p1.DataModel.PlayerName, p2.DataModel.PlayerName, info.Res, info.Sound);
            }
        }
    }

    /// <summary>
    /// The shutdown popup key is name + Num + "ShutDown", for example "X3ShutDown", with fixed art
    /// and sound.
    /// </summary>
    void OnFinalityResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buff = e as ByteBuffer;
            MemoryStream stream = new MemoryStream(buff.ReadProtobufBytes());
            FinalityRes result = Serializer.Deserialize<FinalityRes>(stream);

            PlayerOL p1 = PlayerMgrOL.Instance.GetPlayer(result.Players.PlayerId);
            PlayerOL p2 = PlayerMgrOL.Instance.GetPlayer(result.Players.KillPlayerId);
            if (p1 != null && p2 != null)
                PopMessageItemMgr.Instance.ShowMsg(p1.DataModel.PlayerName + result.Num + "ShutDown", p1.DataModel.PlayerName, p2.DataModel.PlayerName, "z-zhongjie", "ShutDown");
        }
    }

    /// <summary>
    /// Sets absolute scores, unlike the AddBattlePoint calls elsewhere, which add increments. Ids
    /// that are not known yet are skipped.
    /// </summary>
    void OnUpdatePlayerScoreResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buff = e as ByteBuffer;
            MemoryStream stream = new MemoryStream(buff.ReadProtobufBytes());
            UpdatePlayerScoreRes result = Serializer.Deserialize<UpdatePlayerScoreRes>(stream);

            for(int i = 0; i < result.PlayerScore.Count;i++)
            {
                PlayerOL p1 = PlayerMgrOL.Instance.GetPlayer(result.PlayerScore[i].PlayerId);
                
                if(p1 != null)
                {
                    p1.DataModel.SetBattlePoint(result.PlayerScore[i].Score);
                }
            }
        }
    }

    void OnRemovePlayerReqsEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buff = e as ByteBuffer;
        }
    }

    /// <summary>
    /// Looks the player up only in OtherPlayers, and ids not found there are ignored. Speed * 0.01
    /// matches the divide-by-100 used elsewhere. PlayerBaseInfoChange fires only when the updated
    /// id is the hero's.
    /// </summary>
    void OnUpDatePlayerBaseInfoResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buff = e as ByteBuffer;
            MemoryStream stream = new MemoryStream(buff.ReadProtobufBytes());
            UpDatePlayerBaseInfoRes result = Serializer.Deserialize<UpDatePlayerBaseInfoRes>(stream);

            Dictionary<long, PlayerOL> playerDit = PlayerMgrOL.Instance.OtherPlayers;
            Debug.Log(playerDit + "+++++++++++++++++++++++ OnUpDatePlayerBaseInfoResEventHandler>> Player:" + result.Player);
            if (playerDit.ContainsKey(result.Player.PlayerId))
            {
                PlayerOL p = playerDit[result.Player.PlayerId];
                p.SetBombNum(result.Player.BombNum);
                p.SetPowerNum(result.Player.Power);
                p.SetShoeNum(result.Player.Shoes);
                p.SetSpeed(result.Player.Speed * 0.01f);
                p.SetNeedle(result.Player.Needle);
                p.DataModel.Shield = result.Player.Shield;
                p.DataModel.Violent = result.Player.Violent;
                if (LocalDataMgr.IsHero(result.Player.PlayerId))
                {
                    EventManager.Instance.FireEvent("PlayerBaseInfoChange", LocalMsg.PlayerBaseInfo.Change(result.Player));
                }
            }
        }
    }

    /// <summary>
    /// Sets the remaining bomb count of the current hero. The message names no player.
    /// </summary>
    void OnUpdatePlayerRemainderBombNumResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buff = e as ByteBuffer;
            MemoryStream stream = new MemoryStream(buff.ReadProtobufBytes());
            UpdatePlayerRemainderBombNumRes result = Serializer.Deserialize<UpdatePlayerRemainderBombNumRes>(stream);

            PlayerMgrOL.Instance.CurHero.SetBombNumLeft(result.BombNum);
        }
    }

    /// <summary>
    /// Buff ids 2006 and 2005 get extra arguments. 2006 takes its three values and 7 from
    /// GameConfig and the literal, and it is added even if the player is unknown. 2005 needs a
    /// known player and passes 1 - TotalSpeed and 1 - TotalShoeNum; for example, TotalSpeed 1.5
    /// gives -0.5. Every other id gets zeros.
    /// </summary>
    void OnPlayerAddBuffResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buff = e as ByteBuffer;
            MemoryStream stream = new MemoryStream(buff.ReadProtobufBytes());
            PlayerAddBuffRes result = Serializer.Deserialize<PlayerAddBuffRes>(stream);
            PlayerOL p = PlayerMgrOL.Instance.GetPlayer(result.PlayerId);
            
            if(result.BuffId == 2006)
            {
                BuffMgrOL.Instance.AddBuff(result.PlayerId, 2006, (int)GameConfig.PlayerTopBallNum, (int)GameConfig.PlayerTopBallPower, GameConfig.PlayerTopSpeed, 7);
            }
            else if(result.BuffId == 2005)
            {
                if (p != null)
                    BuffMgrOL.Instance.AddBuff(result.PlayerId, 2005, 0, 0, 1 - p.DataModel.TotalSpeed, 1 - p.DataModel.TotalShoeNum);
            }
            else
            {
                BuffMgrOL.Instance.AddBuff(result.PlayerId, result.BuffId, 0, 0, 0f, 0);
            }
            
        }
    }

    /// <summary>
    /// Applies the server-corrected position of the local hero. The camera is re-attached only
    /// while the hero is alive.
    /// </summary>
    void OnUpdatePlayerPosEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buff = e as ByteBuffer;
            MemoryStream stream = new MemoryStream(buff.ReadProtobufBytes());
            UpdatePlayerRes result = Serializer.Deserialize<UpdatePlayerRes>(stream);
            GridPosVo vo = GridPosVo.ParseGridId(result.GridId);
            HeroOL hero = PlayerMgrOL.Instance.CurHero;
            hero.SetServerPos(vo.GridX, vo.GridZ);
            if(hero.IsAlive())
            {
                CameraMgr.Instance.SetFollower(hero.modelContainerTF);
            }
        }
    }

    void OnUpdateUnknownResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buff = e as ByteBuffer;
            MemoryStream stream = new MemoryStream(buff.ReadProtobufBytes());
            UpdateUnknownRes result = Serializer.Deserialize<UpdateUnknownRes>(stream);
            // Converts the protocol enum to its local form before handing it to the scene manager.
            SceneMgrOL.Instance.OnUpdateUnknown(LocalMsg.EnumUtil.Change(result.Good));
        }
    }

    #endregion override methods
}
