using LocalMsg;
using msg;
using playroom;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using grouproom;


public class BattleTeamMsgCtrl : GameCtrlBase
{
    private SingleUpdateCS bombTimer;
    private bool IsPlaying = false;
    private List<DelayBombVo> delayList = new List<DelayBombVo>();
    private bool isReconnect = false;
    private bool isAppFocus = true;
    private uint updateTimeId;
    private playroom.PlayRoomRoundEndRes cacheEnd;

    public static BattleTeamMsgCtrl Instance;
    public BattleTeamMsgCtrl()
    {
        Instance = this;
	}
    
    public void CheckAndJoinRoom()
    {
    }
    void StartBombTimer()
    {
        if (bombTimer == null)
        {
            bombTimer = SingleUpdateCS.GetInstance();
            bombTimer.StartTimer(OnBombTimer,0.04f);
        }
    }
    void OnBombTimer()
    {
        foreach (DelayBombVo item in delayList)
        {
            if (item.isComplete)
            {
                NetworkMgr.Instance.SendPlayerBombBurstReq(item.list);
                delayList.Remove(item);
                break;
            }
        }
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
    public override void AddListeners()
    {
        base.AddListeners();

        AddListener(GameEvent.ON_GAME_SOCKET_CONNECTED, OnReConnetedHandler, 0);
        AddListener(GameEvent.ON_APPLICATION_FOCUS, OnAppFocusHandler, 0);
        AddListener(GameEvent.ON_PLACE_BOMB, OnPlaceBombHandler, 0);
    }

    public override void RemoveListeners()
    {
        base.RemoveListeners();
        RemoveListener(GameEvent.ON_GAME_SOCKET_CONNECTED, OnReConnetedHandler);
        RemoveListener(GameEvent.ON_APPLICATION_FOCUS, OnAppFocusHandler);
        RemoveListener(GameEvent.ON_PLACE_BOMB, OnPlaceBombHandler);
    }

    void OnReConnetedHandler(object e)
    {
        if (IsPlaying)
        {
            isReconnect = true;
        }
    }

    void OnAppFocusHandler(object e)
    {
        if (e is bool)
        {
            isAppFocus = (bool)e;
            if (IsPlaying && isAppFocus)
            {
                int endTime = AgainGameMgr.Instance.GetLocalEndTime(LocalRoomType.TEAM);
                if (endTime == 0)
                {
                    SendMessage(GameEvent.ON_END_GAME, LocalDataMgr.isOnlineMode);
                    Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);
                    return;
                }
                int time = endTime - MathUtil.GetServerTimestamp();
                if (time <= 0)
                {
                    SendMessage(GameEvent.ON_END_GAME, LocalDataMgr.isOnlineMode);
                    Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Login);
                }
                else
                {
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
    }

    private void UpdateTime()
    {
        if (updateTimeId != 0)
        {
            TimerHeap.DelTimer(updateTimeId);
            updateTimeId = 0;
        }
        NetworkMgr.Instance.SendUpdateTimerReqs();
    }

    void OnPlaceBombHandler(object e)
    {
        HeroOL h = Singleton<PlayerMgrOL>.Instance.CurHero;
        int gridId = h.GetPosGridId();
        if (Singleton<BombMgrOL>.Instance.HasALiveBomb(gridId)) return;
        Dictionary<int, PropOL> scenePropDic = Singleton<SceneMgrOL>.Instance.Props;
        if (scenePropDic.ContainsKey(gridId)) return;
        if (Singleton<NpcMgrOL>.Instance.IsObstacle(gridId)) return;
        NetworkMgr.Instance.SendPlayerPlaceBombReq(h, false);
    }

    public override void AddMsgListeners()
    {
        base.AddMsgListeners();
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.GoGameRoomReqs)), OnGoRoomAndEnterMap, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.GameMapInfoRes)), OnInitMapInfo, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.GamePlayerInfoRes)), OnInitPlayerInfoInScene, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.AddGamePlayerInfoRes)), OnAddGamePlayerInfo, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.RemovePlayerFromMapRes)), OnRemovePlayer, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.PlayerMoveReqs)), OnPlayerMove, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.GameEndRes)), OnGameEnd, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.BombBursRes)), OnBombExplode, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.PlayerDelRes)), OnPlayerDead, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.RemovePlayerHelpRes)), OnRemovePlayerHelp, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.PlayerAddBuffRes)), OnAddBuff, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.ContinuousKillRes)), OnContinuousKill, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.FirstKillRes)), OnFirstKill, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.FinalityRes)), OnFinality, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.ChatLockReqs)), OnChatLock, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.UpDatePlayerBaseInfoRes)), OnUpdatePlayerInfo, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.UpdatePlayerRemainderBombNumRes)), OnUpdatePlayerRemainBombNum, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.UpDatePlaceInfoRes)), OnUpdatePlaceInfo, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.UpdateTimerReqs)), OnUpdateTimer, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.UpdatePlayerScoreRes)), OnUpdatePlayerScore, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.UpdatePlayerRes)), OnUpdatePlayerGrid, 0);

        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.GetRoomPlayerInfoRes)), OnMatchingDataBack, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.UpdateKillPropRes)), OnUpdateKillProp, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.GameErrorRes)), OnGameError, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.UpdateUnknownRes)), OnUpdateUnknownResEventHandler, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.VoteRobotRes)), OnVoteRobotHandler, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.SelectRobotRes)), OnSelectRobotResHandler, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.LiberateRobotRes)), OnLiberateRobotHandler, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.RemoveRobotRes)), OnRemoveRobotResHandler, 0);
        AddMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.RobotMoveReqs)), OnRobotMove, 0);
    }

    public override void RemoveMsgListeners()
    {
        base.RemoveMsgListeners();
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.GoGameRoomReqs)), OnGoRoomAndEnterMap);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.GameMapInfoRes)), OnInitMapInfo);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.GamePlayerInfoRes)), OnInitPlayerInfoInScene);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.AddGamePlayerInfoRes)), OnAddGamePlayerInfo);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.RemovePlayerFromMapRes)), OnRemovePlayer);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.PlayerMoveReqs)), OnPlayerMove);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.GameEndRes)), OnGameEnd);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.BombBursRes)), OnBombExplode);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.PlayerDelRes)), OnPlayerDead);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.RemovePlayerHelpRes)), OnRemovePlayerHelp);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.PlayerAddBuffRes)), OnAddBuff);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.ContinuousKillRes)), OnContinuousKill);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.FirstKillRes)), OnFirstKill);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.FinalityRes)), OnFinality);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.ChatLockReqs)), OnChatLock);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.UpDatePlayerBaseInfoRes)), OnUpdatePlayerInfo);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.UpdatePlayerRemainderBombNumRes)), OnUpdatePlayerRemainBombNum);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.UpDatePlaceInfoRes)), OnUpdatePlaceInfo);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.UpdateTimerReqs)), OnUpdateTimer);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.UpdatePlayerScoreRes)), OnUpdatePlayerScore);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.UpdatePlayerRes)), OnUpdatePlayerGrid);

        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.GetRoomPlayerInfoRes)), OnMatchingDataBack);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.UpdateKillPropRes)), OnUpdateKillProp);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.GameErrorRes)), OnGameError);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.UpdateUnknownRes)), OnUpdateUnknownResEventHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.VoteRobotRes)), OnVoteRobotHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.SelectRobotRes)), OnSelectRobotResHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.LiberateRobotRes)), OnLiberateRobotHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.RemoveRobotRes)), OnRemoveRobotResHandler);
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(grouproom.RobotMoveReqs)), OnRobotMove);
    }

    public void OnFocusCheckRoom()
    {
        int endTime = AgainGameMgr.Instance.GetLocalEndTime(LocalRoomType.TEAM);
        int time = endTime - MathUtil.GetServerTimestamp();
        if (time > 1)
        {
            Singleton<TeamModeDataMgr>.Instance.IsLinkEnterGame = false;
            Singleton<TeamModeDataMgr>.Instance.GroupRoomId = 0;
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("正在比赛，无法加入其他房间", PopType.Common);
            return;
        }
        if (Singleton<GameStageMachine>.Instance.IsInGameStage())
        {

            Singleton<PopMessageItemMgr>.Instance.ShowMsg("正在比赛，无法加入其他房间", PopType.Common);
            return;
        }
        if (LocalDataMgr.isOnlineMode == (int)OnlineMode.Normal || LocalDataMgr.isOnlineMode == (int)OnlineMode.Team)//快速匹配或分组
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("正在比赛，无法加入其他房间", PopType.Common);
            return;

        }
        msg.GoGroupRoomReq roomReq = new msg.GoGroupRoomReq();
        roomReq.GroupRoomId = Singleton<TeamModeDataMgr>.Instance.GroupRoomId;
        roomReq.Token = Singleton<TeamModeDataMgr>.Instance.GroupRoomToken;
        SendProtocol(roomReq);
        //重置
        Singleton<TeamModeDataMgr>.Instance.IsLinkEnterGame = false;
    }

    void OnFindPlayRoomResult(object e)
    {
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(global::msg.FindPlayRoomRes)), OnFindPlayRoomResult);
        if (e is ByteBuffer)
        {
            ByteBuffer buf = (ByteBuffer)e;
            global::msg.FindPlayRoomRes msg = Serializer.Deserialize<global::msg.FindPlayRoomRes>(new MemoryStream(buf.ReadProtobufBytes()));
            Debug.Log("BattleRoomMsgCtrl.OnFindPlayRoomResult:" + msg.Code);
            if (msg.Code == global::msg.GoPlayRoomCode.YES_ENTRANCE)
            {
                Singleton<UIManager>.Instance.CloseAllUI();
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoadingPanel);
            }
            else
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("房间不存在!",PopType.Common);
                Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
                Singleton<EventManager>.Instance.FireEvent("JoinRoomFailMessage", this, null);
            }
        }
    }

    void OnGoRoomInfoResResult(object e)
    {
        Debug.Log("roomNumInput.OnGoRoomInfoResResult()");
        RemoveMsgListener(ProtocolConfig.GetMsgId(typeof(global::msg.GoRoomInfoRes)), OnGoRoomInfoResResult);
        if (e is ByteBuffer)
        {
            ByteBuffer buf = (ByteBuffer)e;
            global::msg.GoRoomInfoRes msg = Serializer.Deserialize<global::msg.GoRoomInfoRes>(new MemoryStream(buf.ReadProtobufBytes()));
            RoomModeData.Instance.isMaster = false;
            SendMessage(GameEvent.ENTER_ROOM, LocalRoomType.PLAYROOM);
        }
    }

    void OnUpdatePlayerGrid(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.UpdatePlayerRes msg = Serializer.Deserialize<grouproom.UpdatePlayerRes>(new MemoryStream(buf.ReadProtobufBytes()));
            GridPosVo gridPosVo = GridPosVo.ParseGridId(msg.GridId);
            HeroOL hero = Singleton<PlayerMgrOL>.Instance.CurHero;
            hero.SetServerPos(gridPosVo.GridX, gridPosVo.GridZ);

            if (hero.IsAlive())
            {
                Singleton<CameraMgr>.Instance.SetFollower(hero.modelContainerTF);
            }
        }
    }

    void BackToMatch()
    {
    }

    void OnInitMapInfo(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.GameMapInfoRes msg = Serializer.Deserialize<grouproom.GameMapInfoRes>(new MemoryStream(buf.ReadProtobufBytes()));
            /// 地图初始状态
            OnPlaceInfoChange(msg.Place, 0);
        }
    }

    void OnGoRoomAndEnterMap(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.GoGameRoomReqs msg = Serializer.Deserialize<grouproom.GoGameRoomReqs>(new MemoryStream(buf.ReadProtobufBytes()));
            Singleton<TeamModeDataMgr>.Instance.TeamNameId = msg.GroupNameId;
            if (msg.MapId > 0)
            {
                Debug.Log(msg.MapId + " mapID>>>>>>>>>>>>>>>>>>>>>>>>>> time = " + msg.Timer);
                IsPlaying = true;
                uint mapId = (uint)msg.MapId;
                BattleDataModelOL model = Singleton<BattleDataModelOL>.Instance;
                
                if (mapId == BattleDataModel.currentMapId)
                {
                    Singleton<BombMgrOL>.Instance.Clear();
                    Singleton<BombMgrOL>.Instance.Init();
                    Singleton<PlayerMgrOL>.Instance.Reset();
                    
                }
                else
                {
                    BattleDataModel.currentMapId = mapId;
                    model.MapConfig = Singleton<MapConfigMgr>.Instance.GetMap(mapId);
                    model.MiniMap = Singleton<GameResMgr>.Instance.GetTextureByName(model.MapConfig.MiniMap, "MiniMap");
                    Singleton<SceneMgrOL>.Instance.InitScene((uint)msg.MapId);
                    
                    SendMessage(GameEvent.ON_MAP_CHANGED, mapId);
                }
                
                model.SetTime(msg.Timer);

                Umeng.GA.StartLevel("battle_" + Singleton<BattleDataModelOL>.Instance.MapConfig.m_mapID);
            }
        }
    }

    uint delayEnterScoreId;
    void ShowEnterScore()
    {
        TimerHeap.DelTimer(delayEnterScoreId);
        delayEnterScoreId = 0;
        Singleton<PopMessageItemMgr>.Instance.ShowMsg(string.Format("游戏开始，已经带入{0}积分", RoomModeData.Instance.oneEnterScore), PopType.Common);
    }

    void OnInitPlayerInfoInScene(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.GamePlayerInfoRes msg = Serializer.Deserialize<grouproom.GamePlayerInfoRes>(new MemoryStream(buf.ReadProtobufBytes()));
            for (int i = 0; i < msg.Player.Count; i++)
            {
                LocalMsg.PlayerInfo playerInfo = LocalMsg.PlayerInfo.Change(msg.Player[i]);
                GridPosVo gridPos = GridPosVo.ParseGridId(playerInfo.GridId);
                Singleton<BombMgrOL>.Instance.SetPlayerEffect(playerInfo.PlayerId, playerInfo.BombSkin, playerInfo.BombEffect);
                if (!string.IsNullOrEmpty(playerInfo.PlayerName))
                {
                    UserInfoVo model = UserInfoVo.GetData(playerInfo.PlayerId.ToString());
                    model.nickName = playerInfo.PlayerName;
                }
                if (LocalDataMgr.IsHero(playerInfo.PlayerId))
                {
                    HeroOL hero = Singleton<PlayerMgrOL>.Instance.CreateHero(playerInfo.PlayerId, playerInfo.PlayerName, playerInfo.Image, playerInfo.PlayerEffect, gridPos.GridX, gridPos.GridZ, playerInfo.BombNum, playerInfo.Power, playerInfo.Speed / 100.0f, playerInfo.Shoes, playerInfo.Needle, playerInfo.GroupId);
                    hero.SkillProp = playerInfo.SkillProp;
                    hero.DataModel.Shield = playerInfo.Shield;
                    hero.DataModel.Violent = playerInfo.Violent;
                    Singleton<EventManager>.Instance.FireEvent("PlayerBaseInfoChange", playerInfo, null);

                    if (gridPos.GridX >= 0)
                    {
                        Singleton<CameraMgr>.Instance.SetFollower(Singleton<PlayerMgrOL>.Instance.CurHero.modelContainerTF);
                    }
                    else
                    {
                        Singleton<CameraMgr>.Instance.SetFollower(null);
                    }
                    hero.SetDelTime(playerInfo.DelTimer, gridPos);
                }
                else
                {
                    PlayerOL other = Singleton<PlayerMgrOL>.Instance.CreatePlayer(playerInfo.PlayerId, playerInfo.PlayerName, playerInfo.Image, playerInfo.PlayerEffect, gridPos.GridX, gridPos.GridZ, playerInfo.BombNum, playerInfo.Power, playerInfo.Speed / 100.0f, playerInfo.Shoes, playerInfo.Needle, playerInfo.GroupId);
                    other.SkillProp = playerInfo.SkillProp;
                    other.SetDelTime(playerInfo.DelTimer, gridPos);
                }
            }
            SendProtocol(new grouproom.GetUpdatePlayerScoreReq());
            if (isReconnect)
            {
                isReconnect = false;
            }
        }
    }

    void OnAddGamePlayerInfo(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.AddGamePlayerInfoRes msg = Serializer.Deserialize<grouproom.AddGamePlayerInfoRes>(new MemoryStream(buf.ReadProtobufBytes()));
            if (msg == null || msg.Player == null)
            {
                Debug.Log("+++ OnAddGamePlayerInfoResEventHandler AddGamePlayerInfoRes == null");
                return;
            }

            LocalMsg.PlayerInfo playerInfo = LocalMsg.PlayerInfo.Change(msg.Player);
            Singleton<BombMgrOL>.Instance.SetPlayerEffect(playerInfo.PlayerId, playerInfo.BombSkin, playerInfo.BombEffect);
            if (!string.IsNullOrEmpty(msg.Player.PlayerName))
            {
                UserInfoVo model = UserInfoVo.GetData(msg.Player.PlayerId.ToString());
                model.nickName = msg.Player.PlayerName;
            }
            GridPosVo pos = GridPosVo.ParseGridId(msg.Player.GridId);
            PlayerOL target = Singleton<PlayerMgrOL>.Instance.GetPlayer(msg.Player.PlayerId);
            if (target == null)
            {
                if (LocalDataMgr.IsHero(msg.Player.PlayerId))
                {
                    target = Singleton<PlayerMgrOL>.Instance.CreateHero(msg.Player.PlayerId, msg.Player.PlayerName, msg.Player.Image, playerInfo.PlayerEffect, pos.GridX, pos.GridZ, msg.Player.BombNum, msg.Player.Power, msg.Player.Speed / 100.0f, msg.Player.Shoes, msg.Player.Needle, msg.Player.GroupId);
                }
                else
                {
                    target = Singleton<PlayerMgrOL>.Instance.CreatePlayer(msg.Player.PlayerId, msg.Player.PlayerName, msg.Player.Image, playerInfo.PlayerEffect, pos.GridX, pos.GridZ, msg.Player.BombNum, msg.Player.Power, msg.Player.Speed / 100.0f, msg.Player.Shoes, msg.Player.Needle, msg.Player.GroupId);
                }
            }
            else
            {
                target.OnRelife(msg.Player.Image, playerInfo.PlayerEffect, pos.GridX, pos.GridZ, msg.Player.BombNum, msg.Player.Power, msg.Player.Speed / 100.0f, msg.Player.Shoes, msg.Player.Needle, msg.Player.GroupId);
                if (target.DataModel.TeamId >= 0)
                {
                    Singleton<PlayerMgrOL>.Instance.AddToTeam(target.DataModel.TeamId, target.DataModel.PlayerID);
                }
            }
            target.SkillProp = playerInfo.SkillProp;
            target.DataModel.Shield = playerInfo.Shield;
            target.DataModel.Violent = playerInfo.Violent;
            if (LocalDataMgr.IsHero(msg.Player.PlayerId))
            {
                if (pos.GridX >= 0)
                {
                    Singleton<CameraMgr>.Instance.SetFollower(Singleton<PlayerMgrOL>.Instance.CurHero.modelContainerTF);
                }
                Singleton<EventManager>.Instance.FireEvent("PlayerBaseInfoChange", playerInfo, null);
            }

            target.SetDelTime(playerInfo.DelTimer, pos);
        }
    }

    void OnRemovePlayer(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.RemovePlayerFromMapRes msg = Serializer.Deserialize<grouproom.RemovePlayerFromMapRes>(new MemoryStream(buf.ReadProtobufBytes()));
            Singleton<PlayerMgrOL>.Instance.RemovePlayerById(msg.PlayerId);
        }
    }

    void InitPlayerInfo(PlayerOL player, LocalMsg.PlayerInfo playerInfo, GridPosVo pos)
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

    void OnPlayerMove(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.PlayerMoveReqs msg = Serializer.Deserialize<grouproom.PlayerMoveReqs>(new MemoryStream(buf.ReadProtobufBytes()));
            PlayerOL target = Singleton<PlayerMgrOL>.Instance.GetPlayer(msg.PlayerId);
            if (target != null && target.Type != UnitType.Hero)
            {
                target.SetFaceDir(msg.Vector);
                if (target.IsMotionMode)
                {
                    target.SetMoveLine(msg.Point);
                }
                else
                {
                    GridPosVo gridPos = GridPosVo.ParseGridId(msg.Point);
                    MapGridData mapGridData = Singleton<SceneInterfaceOL>.Instance.GridData;
                    Vector3 pos = new Vector3(gridPos.GridX * 0.01f + mapGridData.m_startX + 5f, CommonValue.PlayerOffset, gridPos.GridZ * 0.01f - mapGridData.m_startZ - 5f);
                    target.AddServerPos(pos);
                }
            }
        }
    }

    void OnGameEnd(object e)
    {
        if (e is ByteBuffer)
        {
            Singleton<SceneMgrOL>.Instance.StopAI();
            IsPlaying = false;
            ByteBuffer buf = e as ByteBuffer;
            grouproom.GameEndRes msg = Serializer.Deserialize<grouproom.GameEndRes>(new MemoryStream(buf.ReadProtobufBytes()));

            List<TeamBattleReport> list = new List<TeamBattleReport>();
            for (int i = 0; i < msg.Player.Count; i++)
            {
                var item = msg.Player[i];
                TeamBattleReport battle = new TeamBattleReport(true);
                UserInfoVo userInfo = UserInfoVo.GetData(item.PlayerId.ToString());
                battle.PlayerId = item.PlayerId;
                battle.OldStar = userInfo.star;
                battle.NewStar = userInfo.star;
                battle.KillCount = item.Kill;
                battle.ContinuousKill = item.ContinuousKill;
                battle.DeadCount = item.Del;
                battle.Score = item.Score;
                battle.propNum = item.PropNum;
                battle.boxNum = item.BoxNum;
                battle.accountInfo = msg.Player[i];
                list.Add(battle);
            }
            Singleton<EventManager>.Instance.FireEvent("GameOver", this, null);
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.TeamEndPanel, list);
        }
    }

    void OnPlaceInfoChange(List<grouproom.PlaceInfo> placeList, long playerId, int score = 0)
    {
        for (int i = 0; i < placeList.Count; i++)
        {
            LocalMsg.PlaceInfo placeInfo = LocalMsg.PlaceInfo.Change(placeList[i]);
            long playId = playerId <= 0 ?placeInfo.PlayerId :playerId;
            Singleton<SceneInterfaceOL>.Instance.SetGridData(placeInfo.GridId, placeInfo.Good);
            bool isUpdateSceneProp = true;
            if (placeInfo.Good == LocalMsg.GridGood.GRID_GOOD_BOX)
            {
                isUpdateSceneProp = false;
                Singleton<NpcMgrOL>.Instance.AddNpc(placeInfo.GridId, true);
            }
            else if (placeInfo.Good == LocalMsg.GridGood.GRID_PROP_STONE)
            {
                isUpdateSceneProp = false;
                Singleton<NpcMgrOL>.Instance.AddNpc(placeInfo.GridId, false);
            }
            else
            {
                Singleton<NpcMgrOL>.Instance.RemoveNpc(placeInfo.GridId);
            }
            if (placeInfo.Good == LocalMsg.GridGood.GRID_GOOD_BOMB)
            {
                isUpdateSceneProp = false;
                BombOL bombInfo = Singleton<BombMgrOL>.Instance.UpdatePlaceInfo(placeInfo);
                Singleton<PlayerMgrOL>.Instance.MarkPlaceBomb(placeInfo.GridId, bombInfo);
            }
            else if (placeInfo.Good == LocalMsg.GridGood.None && Singleton<BombMgrOL>.Instance.Bombs.ContainsKey(placeInfo.GridId))
            {
                Singleton<BombMgrOL>.Instance.RemoveBomb(placeInfo.GridId);
            }
            if (isUpdateSceneProp)
            {
                Singleton<SceneMgrOL>.Instance.UpdatePlaceInfo(placeInfo, playId, score <= 0 ? placeInfo.Score : score);
            }
        }
    }

    void OnBombExplode(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.BombBursRes msg = Serializer.Deserialize<grouproom.BombBursRes>(new MemoryStream(buf.ReadProtobufBytes()));

            List<int> gridIds = new List<int>();
            Dictionary<int, BombOL> bombMap = Singleton<BombMgrOL>.Instance.Bombs;
            for (int i = 0; i < msg.Bomb.Count; i++)
            {
                grouproom.BombInfo item = msg.Bomb[i];
                gridIds.Add(item.GridId);
                PlayerOL owner = Singleton<PlayerMgrOL>.Instance.GetPlayer(item.PlayerId);
                if (owner != null)
                {
                    owner.DataModel.AddBattlePoint(item.Score, owner.position, true);
                }
                if (bombMap.ContainsKey(item.GridId))
                {
                    bombMap[item.GridId].DelayExplode(i * 0.05f);
                }
            }
            List<int> nextList = ExcuteEventBurst(gridIds);
            float delay = GameClientConfig.Get<float>("EventBurstTime");
            if (nextList.Count > 0)
            {
                DelayBombVo vo = new DelayBombVo();
                vo.list = nextList;
                vo.totalTime = delay;
                vo.Reset();
                delayList.Add(vo);
                StartBombTimer();
            }
            for (int i = 0; i < msg.Bomb.Count; i++)
            {
                grouproom.BombInfo item = msg.Bomb[i];
                GridPosVo pos = GridPosVo.ParseGridId(item.GridId);
                OnPlaceInfoChange(item.Place, 0);
                for (int j = 0; j < item.Player.Count; j++)
                {
                    Singleton<PlayerMgrOL>.Instance.OnBombBurst(item.Player[j].PlayerId, item.PlayerId, item.Player[j].GridId);
                }
            }
        }
    }

    void OnPlayerDead(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.PlayerDelRes msg = Serializer.Deserialize<grouproom.PlayerDelRes>(new MemoryStream(buf.ReadProtobufBytes()));
            GridPosVo pos = new GridPosVo();
            PlayerOL target = Singleton<PlayerMgrOL>.Instance.GetPlayer(msg.PlayerId);
            if (target != null)
            {
                target.DataModel.KillerID = msg.SPlayerId <= 0 ? msg.PlayerId : msg.SPlayerId;
                target.SetDead();
#if UNITY_EDITOR
                UnityEngine.Debug.Log("target.SetDead()" + target.DataModel.PlayerID + ", target.DataModel.KillerID=" + target.DataModel.KillerID);
#endif
                pos.GridX = target.DataModel.CellX;
                pos.GridZ = target.DataModel.CellZ;
            }
            for (int i = 0; i < msg.Place.Count; i++)
            {
                Singleton<NpcMgrOL>.Instance.RemoveNpc(msg.Place[i].GridId);
                Singleton<SceneMgrOL>.Instance.BurstOutPlaceInfo(LocalMsg.PlaceInfo.Change(msg.Place[i]), pos);
            }
            PlayerOL owner = Singleton<PlayerMgrOL>.Instance.GetPlayer(msg.SPlayerId);
            if (owner != null && msg.Score > 0)
            {
                owner.DataModel.AddBattlePoint(msg.Score, owner.position, true);
            }
        }
    }

    void OnRemovePlayerHelp(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.RemovePlayerHelpRes msg = Serializer.Deserialize<grouproom.RemovePlayerHelpRes>(new MemoryStream(buf.ReadProtobufBytes()));
            PlayerOL target = Singleton<PlayerMgrOL>.Instance.GetPlayer(msg.PlayerId);
            if (target != null)
            {
                target.UsedNeedle();
            }
        }
    }

    void OnAddBuff(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.PlayerAddBuffRes msg = Serializer.Deserialize<grouproom.PlayerAddBuffRes>(new MemoryStream(buf.ReadProtobufBytes()));
            PlayerOL target = Singleton<PlayerMgrOL>.Instance.GetPlayer(msg.PlayerId);

            if (msg.BuffId == 2006)
            {
                Singleton<BuffMgrOL>.Instance.AddBuff(msg.PlayerId, 2006, (int)GameConfig.PlayerTopBallNum, (int)GameConfig.PlayerTopBallPower, GameConfig.PlayerTopSpeed, 7);
            }
            else if (msg.BuffId == 2005)
            {
                if (target != null)
                    Singleton<BuffMgrOL>.Instance.AddBuff(msg.PlayerId, 2005, 0, 0, 1 - target.DataModel.TotalSpeed, 1 - target.DataModel.TotalShoeNum);
            }
            else
            {
                Singleton<BuffMgrOL>.Instance.AddBuff(msg.PlayerId, msg.BuffId, 0, 0, 0, 0);
            }
        }
    }

    public void ShowRoomEnd(object sender, EventArgs e)
    {
        Debug.Log("ShowRoomEnd()");
        ShowGameEnd(cacheEnd);
    }

    void ShowGameEnd(playroom.PlayRoomRoundEndRes msg)
    {
        Debug.Log("ShowGameEnd()");
        if (msg == null) return;
        Singleton<BattleDataModelOL>.Instance.IsOver = true;
        foreach (var item in Singleton<PlayerMgrOL>.Instance.OtherPlayers.Values)
        {
            item.DataModel.IsInvincible = true;
        }
        Singleton<EventManager>.Instance.FireEvent("GameOver", this, null);
        CameraMgr.main.enabled = false;

        List<BattleReport> list = GetReportList(msg);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.EndPanelOLRoom, list);
    }

    List<BattleReport> GetReportList(playroom.PlayRoomRoundEndRes msg)
    {
        List<LocalMsg.AccountsInfo> temp = new List<LocalMsg.AccountsInfo>();
        for (int i = 0; i < msg.Player.Count; i++)
        {
            temp.Add(LocalMsg.AccountsInfo.Change(msg.Player[i]));
        }
        List<BattleReport> list = new List<BattleReport>();
        for (int i = 0; i < temp.Count; i++)
        {
            BattleReport battle = new BattleReport(true);
            var item = temp[i];
            UserInfoVo userInfo = UserInfoVo.GetData(item.PlayerId.ToString());
            battle.PlayerId = item.PlayerId;
            battle.OldStar = userInfo.star;
            battle.NewStar = userInfo.star;
            battle.KillCount = item.Kill;
            battle.ContinuousKill = item.ContinuousKill;
            battle.DeadCount = item.Del;
            battle.Score = item.Score;
            battle.enterScore = item.Anew;
            battle.Rank = i + 1;
            list.Add(battle);
            if (LocalDataMgr.IsHero(item.PlayerId))
            {
                if (LocalDataMgr.Star != battle.NewStar)
                {
                    LocalDataMgr.Star = battle.NewStar;
                    Umeng.GA.SetUserLevel(battle.NewStar);
                }
                if (LocalDataMgr.HistoryMaxKill < item.Kill)
                {
                    LocalDataMgr.HistoryMaxKill = item.Kill;
                }
                if (LocalDataMgr.HistoryContinuousKill < item.ContinuousKill)
                {
                    LocalDataMgr.HistoryContinuousKill = item.ContinuousKill;
                }
                if (LocalDataMgr.HistoryMaxPoint < item.Score)
                {
                    LocalDataMgr.HistoryMaxPoint = item.Score;
                }
            }
        }
        return list;
    }

    void OnContinuousKill(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.ContinuousKillRes msg = Serializer.Deserialize<grouproom.ContinuousKillRes>(new MemoryStream(buf.ReadProtobufBytes()));
            PlayerOL target = Singleton<PlayerMgrOL>.Instance.GetPlayer(msg.Players.PlayerId);
            PlayerOL target2 = Singleton<PlayerMgrOL>.Instance.GetPlayer(msg.Players.KillPlayerId);
            KillTipsConfigOL killConfig = KillTipsConfigOL.Get(msg.Num);
            if (killConfig != null && target != null && target2 != null)
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg(target.DataModel.PlayerName + msg.Num, target.DataModel.PlayerName, target2.DataModel.PlayerName, killConfig.Res, killConfig.Sound);
            }
        }
    }

    void OnFirstKill(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.FirstKillRes msg = Serializer.Deserialize<grouproom.FirstKillRes>(new MemoryStream(buf.ReadProtobufBytes()));
            PlayerOL target = Singleton<PlayerMgrOL>.Instance.GetPlayer(msg.Players.PlayerId);
            PlayerOL target2 = Singleton<PlayerMgrOL>.Instance.GetPlayer(msg.Players.KillPlayerId);
            if (target != null && target2 != null)
                Singleton<PopMessageItemMgr>.Instance.ShowMsg(target.DataModel.PlayerName + 1 + "FB", target.DataModel.PlayerName, target2.DataModel.PlayerName, "z-diyidixue", "FB");
        }
    }

    public List<int> ExcuteEventBurst(List<int> posList)
    {
        NpcMgrOL npcs = Singleton<NpcMgrOL>.Instance;
        BombMgrOL bombs = Singleton<BombMgrOL>.Instance;
        Dictionary<int, int> radiusMap = Singleton<BombMgrOL>.Instance.RadiusMap;
        List<int> newList = new List<int>();
        GridPosVo voNode = new GridPosVo();
        for (int i = 0; i < posList.Count; i++)
        {
            voNode.gridId = posList[i];
            if (radiusMap.ContainsKey(voNode.gridId))
            {
                int radius = radiusMap[voNode.gridId];
                for (int j = 1; j <= radius; j++)
                {
                    int newGridId = GridPosVo.MergeGridId(voNode.GridX + j, voNode.GridZ);
                    if (bombs.HasALiveBomb(newGridId) && !newList.Contains(newGridId))
                    {
                        newList.Add(newGridId);
                    }
                    if (npcs.IsObstacle(newGridId)) break;
                }
                for (int j = 1; j <= radius; j++)
                {
                    int newGridId = GridPosVo.MergeGridId(voNode.GridX - j, voNode.GridZ);
                    if (bombs.HasALiveBomb(newGridId) && !newList.Contains(newGridId))
                    {
                        newList.Add(newGridId);
                    }
                    if (npcs.IsObstacle(newGridId)) break;
                }
                for (int j = 1; j <= radius; j++)
                {
                    int newGridId = GridPosVo.MergeGridId(voNode.GridX, voNode.GridZ + j);
                    if (bombs.HasALiveBomb(newGridId) && !newList.Contains(newGridId))
                    {
                        newList.Add(newGridId);
                    }
                    if (npcs.IsObstacle(newGridId)) break;
                }
                for (int j = 1; j <= radius; j++)
                {
                    int newGridId = GridPosVo.MergeGridId(voNode.GridX, voNode.GridZ - j);
                    if (bombs.HasALiveBomb(newGridId) && !newList.Contains(newGridId))
                    {
                        newList.Add(newGridId);
                    }
                    if (npcs.IsObstacle(newGridId)) break;
                }
            }
        }
        return newList;
    }

    void OnFinality(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.FinalityRes msg = Serializer.Deserialize<grouproom.FinalityRes>(new MemoryStream(buf.ReadProtobufBytes()));
            PlayerOL target = Singleton<PlayerMgrOL>.Instance.GetPlayer(msg.Players.PlayerId);
            PlayerOL target2 = Singleton<PlayerMgrOL>.Instance.GetPlayer(msg.Players.KillPlayerId);
            if (target != null && target2 != null)
                Singleton<PopMessageItemMgr>.Instance.ShowMsg(target.DataModel.PlayerName + msg.Num + "ShutDown", target.DataModel.PlayerName, target2.DataModel.PlayerName, "z-zhongjie", "ShutDown");
        }
    }

    void OnChatLock(object e)
    {
    }

    void OnUpdatePlayerInfo(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.UpDatePlayerBaseInfoRes msg = Serializer.Deserialize<grouproom.UpDatePlayerBaseInfoRes>(new MemoryStream(buf.ReadProtobufBytes()));
            Dictionary<long, PlayerOL> otherPlayers = Singleton<PlayerMgrOL>.Instance.OtherPlayers;
            if (otherPlayers.ContainsKey(msg.Player.PlayerId))
            {
                PlayerOL other = otherPlayers[msg.Player.PlayerId];
                other.SetBombNum(msg.Player.BombNum);
                other.SetPowerNum(msg.Player.Power);
                other.SetShoeNum(msg.Player.Shoes);
                other.SetSpeed(msg.Player.Speed * 0.01f);
                other.SetNeedle(msg.Player.Needle);
                other.DataModel.Shield = msg.Player.Shield;
                other.DataModel.Violent = msg.Player.Violent;
                if (LocalDataMgr.IsHero(msg.Player.PlayerId))
                {
                    Singleton<EventManager>.Instance.FireEvent("PlayerBaseInfoChange", LocalMsg.PlayerBaseInfo.Change(msg.Player), null);
                }
            }
        }
    }

    void OnUpdatePlayerRemainBombNum(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.UpdatePlayerRemainderBombNumRes msg = Serializer.Deserialize<grouproom.UpdatePlayerRemainderBombNumRes>(new MemoryStream(buf.ReadProtobufBytes()));
            PlayerOL target = Singleton<PlayerMgrOL>.Instance.GetPlayer(msg.PlayerId);
            if (target != null)
            {
                target.SetBombNumLeft(msg.BombNum);
            }
        }
    }

    void OnUpdatePlaceInfo(object e)
    {
        if (BattleDataModel.currentMapId <= 0) return;
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.UpDatePlaceInfoRes msg = Serializer.Deserialize<grouproom.UpDatePlaceInfoRes>(new MemoryStream(buf.ReadProtobufBytes()));
            OnPlaceInfoChange(msg.Place, msg.PlayerId, msg.Score);
            PlayerOL owner = Singleton<PlayerMgrOL>.Instance.GetPlayer(msg.PlayerId);
            if (owner != null && msg.Score > 0)
            {
                owner.DataModel.AddBattlePoint(msg.Score, owner.position, true);
            }
        }
    }

    void OnUpdateTimer(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.UpdateTimerReqs msg = Serializer.Deserialize<grouproom.UpdateTimerReqs>(new MemoryStream(buf.ReadProtobufBytes()));
            Singleton<BattleDataModelOL>.Instance.SetTime(msg.Timer);
        }
    }

    void OnDayOptimumPlayerReqsEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
        }
    }

    void OnUpdatePlayerScore(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.UpdatePlayerScoreRes msg = Serializer.Deserialize<grouproom.UpdatePlayerScoreRes>(new MemoryStream(buf.ReadProtobufBytes()));
            for (int i = 0; i < msg.PlayerScore.Count; i++)
            {
                PlayerOL target = Singleton<PlayerMgrOL>.Instance.GetPlayer(msg.PlayerScore[i].PlayerId);
                if (target != null)
                {
                    target.DataModel.SetBattlePoint(msg.PlayerScore[i].Score);
                }
            }
        }
    }

    void OnUpdateKillProp(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.UpdateKillPropRes msg = Serializer.Deserialize<grouproom.UpdateKillPropRes>(new MemoryStream(buf.ReadProtobufBytes()));
            PlayerOL target = Singleton<PlayerMgrOL>.Instance.GetPlayer(msg.PlayerId);
            if (target != null)
            {
                target.SkillProp = LocalMsg.PropInfo.Change(msg.SkillProp);
            }
        }
    }

    void OnGameError(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.GameErrorRes msg = Serializer.Deserialize<grouproom.GameErrorRes>(new MemoryStream(buf.ReadProtobufBytes()));

        }
    }

    void OnUpdatePlayerPosEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            playroom.UpdatePlayerRes msg = Serializer.Deserialize<playroom.UpdatePlayerRes>(new MemoryStream(buf.ReadProtobufBytes()));
            GridPosVo gridPosVo = GridPosVo.ParseGridId(msg.GridId);
            PlayerOL target = Singleton<PlayerMgrOL>.Instance.GetPlayer(msg.PlayerId);
            if (target != null)
            {
                target.SetServerPos(gridPosVo.GridX, gridPosVo.GridZ);
            }
            if (msg.PlayerId == RoomModeData.Instance.selfId)
            {
                HeroOL hero = Singleton<PlayerMgrOL>.Instance.CurHero;
                if (hero.IsAlive())
                {
                    Singleton<CameraMgr>.Instance.SetFollower(hero.modelContainerTF);
                }
            }
        }
    }

    void OnPlayerAnewEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            playroom.PlayerAnewReqs msg = Serializer.Deserialize<playroom.PlayerAnewReqs>(new MemoryStream(buf.ReadProtobufBytes()));
        }
    }

    void OnVoteRobotHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.VoteRobotRes msg = Serializer.Deserialize<grouproom.VoteRobotRes>(new MemoryStream(buf.ReadProtobufBytes()));
            Singleton<SceneMgrOL>.Instance.StartAI(msg.Num, msg.PlayerId);
        }
    }

    void OnSelectRobotResHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.SelectRobotRes msg = Serializer.Deserialize<grouproom.SelectRobotRes>(new MemoryStream(buf.ReadProtobufBytes()));
            PlayerMgrOL pmOL = Singleton<PlayerMgrOL>.Instance;
            for (int i = 0; i < msg.Player.Count; i++)
            {
                LocalMsg.PlayerBaseInfo item = LocalMsg.PlayerBaseInfo.Change(msg.Player[i]);
                PlayerOL target = pmOL.GetPlayer(item.PlayerId);
                if (target == null)
                {
                    pmOL.AddAI(item.PlayerId);
                    continue;
                }
                target.SetBombNum(item.BombNum);
                target.SetPowerNum(item.Power);
                target.SetShoeNum(item.Shoes);
                target.SetSpeed(item.Speed * 0.01f);
                target.SetNeedle(item.Needle);
                target.DataModel.Shield = item.Shield;
                target.DataModel.Violent = item.Violent;
                pmOL.AddAI(item.PlayerId);
            }
            Singleton<SceneMgrOL>.Instance.UpdateAI();
        }
    }

    void OnLiberateRobotHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.LiberateRobotRes msg = Serializer.Deserialize<grouproom.LiberateRobotRes>(new MemoryStream(buf.ReadProtobufBytes()));

            PlayerMgrOL pmOL = Singleton<PlayerMgrOL>.Instance;
            pmOL.RemoveAI(msg.PlayerId);
            Singleton<SceneMgrOL>.Instance.UpdateAI();
        }
    }

    void OnRemoveRobotResHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.RemoveRobotRes msg = Serializer.Deserialize<grouproom.RemoveRobotRes>(new MemoryStream(buf.ReadProtobufBytes()));
            PlayerMgrOL pmOL = Singleton<PlayerMgrOL>.Instance;
            pmOL.RemoveAI(msg.PlayerId);
            pmOL.RemovePlayerById(msg.PlayerId);
            Singleton<SceneMgrOL>.Instance.UpdateAI();
        }
    }

    void OnRobotMove(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.RobotMoveReqs msg = Serializer.Deserialize<grouproom.RobotMoveReqs>(new MemoryStream(buf.ReadProtobufBytes()));
            PlayerOL target = Singleton<PlayerMgrOL>.Instance.GetPlayer(msg.PlayerId);
            if (target != null && target.Type != UnitType.Hero)
            {
                target.SetFaceDir(msg.Vector);
                if (msg.Lawful)
                {
                    if (target.IsMotionMode)
                    {
                        target.SetMoveLine(msg.Point);
                    }
                    else
                    {
                        GridPosVo movePos = GridPosVo.ParseGridId(msg.Point);
                        MapGridData mapGridData = Singleton<SceneInterfaceOL>.Instance.GridData;
                        Vector3 pos = new Vector3(movePos.GridX * 0.01f + mapGridData.m_startX + 5f, CommonValue.PlayerOffset, movePos.GridZ * 0.01f - mapGridData.m_startZ - 5f);
                        target.AddServerPos(pos);
                    }
                }
                else
                {
                    GridPosVo gridPos = GridPosVo.ParseGridId(msg.GridId);
                    if (target.AIData != null)
                        target.AIData.IsMoveError = true;
                    Singleton<SceneInterfaceOL>.Instance.SetGridData(target.motionInfo.LastGridId, LocalMsg.GridGood.GRID_GOOD_BOX);
                    target.SetServerPos(gridPos.GridX, gridPos.GridZ);
                }
            }
        }
    }

    void OnUpdateUnknownResEventHandler(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;
            grouproom.UpdateUnknownRes msg = Serializer.Deserialize<grouproom.UpdateUnknownRes>(new MemoryStream(buf.ReadProtobufBytes()));
            if (LocalDataMgr.IsHero(msg.PlayerId))
            {
                Singleton<SceneMgrOL>.Instance.OnUpdateUnknown(LocalMsg.EnumUtil.Change(msg.Good));
            }
        }
    }

    void OnMatchingDataBack(object e)
    {
        if (e is ByteBuffer)
        {
            ByteBuffer buf = e as ByteBuffer;

            grouproom.GetRoomPlayerInfoRes msg = Serializer.Deserialize<grouproom.GetRoomPlayerInfoRes>(new MemoryStream(buf.ReadProtobufBytes()));
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.TeamMatchPanel, msg.Player);
        }
    }
}
