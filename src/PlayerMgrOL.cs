/*
 * Keeps the online battle's player units by id, including the local hero, and builds score and
 * team rankings from them. It also tracks team membership, AI assignment and last-known scores
 * across unit recreation. OtherPlayers is the master store. PlayerList is a cached view of its
 * non-removed units, rebuilt lazily whenever creation, team changes or removal set mIsChanged.
 * CreateHero and CreatePlayer build units through the unit factory, register them and add them to
 * teamMap. CreatePlayer also reapplies scores from mScoreMap, which BattlePointChange events feed,
 * and AI configs from aiMap. Init subscribes to events; Clear unsubscribes and empties all state,
 * while Reset only disposes units.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class PlayerMgrOL : Singleton<PlayerMgrOL> {
    private GameCtrlBase mvc;
    /// <summary>
    /// Dirty flag: when true, the next PlayerList read rebuilds mPlayerList from OtherPlayers and
    /// clears the flag.
    /// </summary>
    private bool mIsChanged = false;
    /// <summary>
    /// Top-ranked player from the last ToRankList call; null when that ranking was empty or after
    /// Clear.
    /// </summary>
    private PlayerOL mTheTop;
    private List<PlayerOL> mPlayerList;
    /// <summary>
    /// Reused across ToRankList calls; entries are overwritten in place, so new objects are
    /// allocated only when the player count grows.
    /// </summary>
    private List<GameRankVo> mRankList;
    private List<GameRankVo> teamRankVoList;
    /// <summary>
    /// One shared parser turns a grid id into GridX/GridZ for OnBombBurst; its gridId is
    /// overwritten on each call.
    /// </summary>
    private GridPosVo posParser = new GridPosVo();
    /// <summary>
    /// Progress counter for CreateStep; CreateHero resets it to 0.
    /// </summary>
    protected int createIndex = 0;
    /// <summary>
    /// Player id to AI config id; entries survive unit recreation so CreatePlayer can reattach AI,
    /// and leave only through RemoveAI or Clear.
    /// </summary>
    protected Dictionary<long, int> aiMap;

    public PlayerMgrOL() {
        this.OtherPlayers = new Dictionary<long, PlayerOL>();
        this.PlayerModelMats = new Dictionary<GameObject, List<Material>>();
        this.mPlayerList = new List<PlayerOL>();
        this.mScoreMap = new Dictionary<long, int>();
        this.aiMap = new Dictionary<long, int>();
        this.teamMap = new Dictionary<int, List<long>>();
    }

    public HeroOL CurHero { get; private set; }
    public Dictionary<long, PlayerOL> OtherPlayers { get; private set; }
    public Dictionary<GameObject, List<Material>> PlayerModelMats { get; private set; }

    /// <summary>
    /// Units marked removed stay in OtherPlayers but are excluded here; callers get the same cached
    /// list instance, which is refilled on the next rebuild.
    /// </summary>
    public List<PlayerOL> PlayerList {
        get {
            if (this.mIsChanged) {
                this.mIsChanged = false;
                this.mPlayerList.Clear();
                foreach (var player in OtherPlayers.Values) {
                    if (player.IsRemoved() == false) {
                        this.mPlayerList.Add(player);
                    }
                }
            }

            return mPlayerList;
        }
    }

    /// <summary>
    /// Trims mRankList to the current player count, overwrites or appends one entry per player,
    /// sorts it, then numbers ranks from 1 and records the top player. Example: 5 cached entries
    /// and 3 players gives RemoveRange(3, 2) and then overwrites entries 0–2.
    /// </summary>
    public List<GameRankVo> ToRankList() {
        if (this.mRankList == null) {
            this.mRankList = new List<GameRankVo>();
        }
        else if (mRankList.Count > this.PlayerList.Count ) {
            mRankList.RemoveRange(this.PlayerList.Count, this.mRankList.Count - this.PlayerList.Count);
        }

        for (int i = 0; i < this.PlayerList.Count; i++) {
            PlayerOL player = this.PlayerList[i];
            GameRankVo vo = null;
            if (i < mRankList.Count) {
                vo = mRankList[i];
            }
            else {
                vo = new GameRankVo();
                this.mRankList.Add(vo);
            }
            vo.playerId = player.DataModel.PlayerID;
            vo.name = player.DataModel.PlayerName;
            // The hero's ping comes from the network manager; every other player reports its own
            // Ping.
            vo.ping = player.Type == UnitType.Hero? NetworkMgr.Instance.Ping : player.Ping;
            vo.score = player.DataModel.BattlePoint;
            vo.isHero = player.Type == UnitType.Hero;
        }

        // Ranks are assigned after sorting, so rank 1 is the first entry in SortByScore order.
        mRankList.Sort(GameRankVo.SortByScore);
        for (int i = 0; i < mRankList.Count; i++) {
            GameRankVo vo = mRankList[i];
            vo.rank = i + 1;
        }

        if (mRankList.Count > 0) {
            this.mTheTop = this.GetPlayer(mRankList[0].playerId);
        }
        else {
            this.mTheTop = null;
        }

        return this.mRankList;
    }

    /// <summary>
    /// Rebuilt from scratch on every call: one new entry per teamMap key, scored as the sum of its
    /// members' battle points, then sorted and ranked from 1.
    /// </summary>
    public List<GameRankVo> ToTeamRankList() {
        if (this.teamRankVoList == null) {
            this.teamRankVoList = new List<GameRankVo>();
        }
        teamRankVoList.Clear();
        foreach (var item in teamMap) {
            var vo = new GameRankVo();
            vo.teamId = item.Key;
            vo.score = CalculateTeamTotalPoint(item.Key);
            teamRankVoList.Add(vo);
        }
        teamRankVoList.Sort(GameRankVo.SortByScore);
        for (int i = 0; i < teamRankVoList.Count; i++) {
            var vo = teamRankVoList[i];
            vo.rank = i + 1;
        }
        return this.teamRankVoList;
    }

    private int CalculateTeamTotalPoint(int teamId) {
        int rnt = 0;
        // The indexer throws for an unknown team; the only caller here passes keys taken from
        // teamMap.
        var list = teamMap[teamId];
        foreach (var pid in list) {
            var player = GetPlayer(pid);
            // Member ids with no unit in OtherPlayers add nothing. Example: members scoring 10 and
            // 5 plus one missing id give 15.
            if (player == null) {
                continue;
            }
            rnt += player.DataModel.BattlePoint;
        }
        return rnt;
    }

    public bool IsTeammate(long otherUid) {
        // The local player is never counted as its own teammate.
        if (otherUid == LocalDataMgr.PlayerId) {
            return false;
        }
        // Both the local id and otherUid must resolve to units, because GetPlayer's results are
        // dereferenced without a null check.
        PlayerOL self = GetPlayer(LocalDataMgr.PlayerId);
        PlayerOL other = GetPlayer(otherUid);
        if (self.DataModel.TeamId == other.DataModel.TeamId) {
            return true;
        }
        return false;
    }

    public PlayerOL GetTheTop() {
        // Only ToRankList refreshes this value.
        return this.mTheTop;
    }

    #region score
    /// <summary>
    /// Last known battle point per player id, written by OnScoreChangedHandler; CreatePlayer
    /// reapplies it so a recreated unit keeps its score.
    /// </summary>
    protected Dictionary<long, int> mScoreMap { get; set; }
    #endregion
    /// <summary>
    /// Team id to member player ids; AddToTeam fills it, TeamRemovePlayer prunes it, and Clear
    /// empties it.
    /// </summary>
    protected Dictionary<int, List<long>> teamMap { get; set; }
    // 初始化
    public void Init() {
        // The controller is created only once, but the listeners are added on every call.
        // BattlePointChange is subscribed only here, so scores are not tracked before Init.
        if (this.mvc == null) {
            this.mvc = new GameCtrlBase();
        }
        this.AddEvent();
        this.AddNetworkEvent();
    }

    private void AddEvent() {
        Singleton<EventManager>.Instance.AddEventListener("BattlePointChange", OnScoreChangedHandler);
    }

    private void RemoveEvent() {
        Singleton<EventManager>.Instance.RemoveEventListener("BattlePointChange", OnScoreChangedHandler);
    }


    public void OnBombBurst(long playerId, long killerId, int GridId) {
        // Unknown ids are ignored. Otherwise the killer is recorded, GridId is decoded into grid
        // x/z to snap the player there, and dying starts with GameConfig.DyingTime.
        if (this.OtherPlayers.ContainsKey(playerId)) {
            PlayerOL player = this.OtherPlayers[playerId];
            player.DataModel.KillerID = killerId;
            posParser.gridId = GridId;
            player.SetServerPos(posParser.GridX, posParser.GridZ);
            player.OnDying(GameConfig.DyingTime);
        }
    }

    private void OnScoreChangedHandler(object target, EventArgs e) {
        // Only senders that are PlayerDataModelOL are recorded; the score is inserted or
        // overwritten under the sender's PlayerID.
        if (target is PlayerDataModelOL) {
            PlayerDataModelOL data = (PlayerDataModelOL)target;
            if (mScoreMap.ContainsKey(data.PlayerID)) {
                mScoreMap[data.PlayerID] = data.BattlePoint;
            }
            else {
                mScoreMap.Add(data.PlayerID, data.BattlePoint);
            }
        }
    }

    private void AddNetworkEvent() {
    }

    private void RemoveNetworkEvent() {
    }

    //忽略主角碰撞
    private void IgnoreCollision(PlayerOL player) {
        // Disables collision between the new unit's controller and each unit already registered.
        // Callers run this before adding the new unit to OtherPlayers.
        foreach (PlayerOL element in OtherPlayers.Values) {
            Physics.IgnoreCollision(player.characterCtrl, element.characterCtrl);
        }
    }
    // 进度
    public float CreateStep() {
        int total = 6;// fixed value
        float rnt = this.createIndex / (float)total;
        createIndex++;
        // The sixth call returns 1 instead of 5/6. The sequence after a reset is 0, 1/6, 2/6, 3/6,
        // 4/6, 1, and 1 for every later call.
        if (createIndex >= total) {
            rnt = 1f;
        }
        return rnt;
    }

    public void ResetPos() {
        // Only height changes: y is set to CommonValue.PlayerOffset and x/z are kept.
        for (int i = 0; i < this.PlayerList.Count; i++) {
            PlayerOL player = this.PlayerList[i];
            Vector3 pos = player.position;
            pos.y = CommonValue.PlayerOffset;
            player.position = pos;
        }
    }

    public void AddToTeam(int teamId, long playerId) {
        // Marks the player list for rebuild. The team list is created on its first member, a
        // duplicate id is not added twice, and the player is not removed from any other team.
        this.mIsChanged = true;
        List<long> list;
        if (teamMap.ContainsKey(teamId)) {
            list = teamMap[teamId];
        } else {
            list = new List<long>();
            teamMap.Add(teamId, list);
        }
        if (list.IndexOf(playerId) < 0) {
            list.Add(playerId);
        }
    }

    public HeroOL CreateHero(long id, string playerName, int configID, int effectID, int x, int z,  int bombNum, int power, float speed, int shoeNum, int needle, int teamid = -1) {
        this.createIndex = 0;
        this.mIsChanged = true;
        // Removing the entry under id first keeps the later OtherPlayers.Add from throwing on a
        // duplicate key for that id.
        if (this.CurHero != null) {
            this.OtherPlayers.Remove(id);
            this.CurHero.Dispose();
            this.CurHero = null;
        }
        this.mPlayerList.Clear();
        PlayerDataModelOL data = new PlayerDataModelOL(UnitType.Hero, id, playerName, x, z, configID, Time.realtimeSinceStartup, bombNum, power, speed, shoeNum, needle);
        // The hero is driven locally: it is neither moved by the server nor flagged as a client.
        data.MoveBySever = false;
        data.IsClient = false;
        data.effectId = effectID;
        this.CurHero = Singleton<UnitFactoryOL>.Instance.CreateUnit<HeroOL, PlayerDataModelOL>(UnitType.Hero, data);
         IgnoreCollision(CurHero);
        this.OtherPlayers.Add(id, this.CurHero);
        // If the battle panel does not exist yet, the hero is parked in BattleStage.initCurHero;
        // otherwise it is handed to the panel directly.
        if (BattlePanel.Instance == null) {
            BattleStage.initCurHero = CurHero;
        }
        else {
            BattlePanel.Instance.SetHeroOL(this.CurHero);
        }

        Singleton<FxManagerOL>.Instance.Add(Singleton<PlayerMgrOL>.Instance.CurHero.position, "fx_fuhuo", FxType.UnitPos, 1f);

        var info = UserInfoVo.GetData(id.ToString());
        // The profile is loaded only when the cached UserInfoVo is not yet valid.
        if (info.IsValid() == false) {
            info.LoadData(null);
        }
        data.TeamId = teamid;
        // A negative team id means no team, so only ids 0 and up are registered in teamMap.
        if (data.TeamId >= 0) {
            AddToTeam(data.TeamId, data.PlayerID);
        }
        return this.CurHero;
    }

    public PlayerOL CreatePlayer(long id, string playerName, int configID, int effectID, int x, int z, int bombNum, int power, float speed, int shoeNum, int needle, int teamId = -1) {
        // A unit already registered under this id is disposed and replaced.
        if (this.OtherPlayers.ContainsKey(id)) {
            PlayerOL oldPlayer = OtherPlayers[id];
            OtherPlayers.Remove(id);
            oldPlayer.Dispose();
            oldPlayer = null;
        }

        this.mIsChanged = true;
        PlayerDataModelOL dataModel = new PlayerDataModelOL(UnitType.Player, id, playerName, x, z, configID, Time.realtimeSinceStartup, bombNum, power, speed, shoeNum, needle);
        // Other players' positions come from the server.
        dataModel.MoveBySever = true;
        dataModel.effectId = effectID;
        PlayerOL player = Singleton<UnitFactoryOL>.Instance.CreateUnit<PlayerOL, PlayerDataModelOL>(UnitType.Player, dataModel);
        IgnoreCollision(player);
        this.OtherPlayers.Add(id, player);
        // 玩法积分
        if (mScoreMap.ContainsKey(id)) {
            // A score recorded before the unit was recreated is reapplied.
            player.DataModel.SetBattlePoint(mScoreMap[id]);
        }
        var info = UserInfoVo.GetData(id.ToString());
        if (info.IsValid() == false) {
            info.LoadData(null);
        }
        // AI数据
        if (aiMap.ContainsKey(id)) {
            player.AIData = new AIActionData(aiMap[id]);
            dataModel.IsClient = false;
        }
        else {
            player.AIData = null;
            dataModel.IsClient = true;
        }
        dataModel.TeamId = teamId;
        if (dataModel.TeamId >= 0) {
            AddToTeam(dataModel.TeamId, dataModel.PlayerID);
        }
        return player;
    }
    /// <summary>
    /// 服务器下发的数据中，可能会存在数据不全或不合理，容错处理
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public PlayerOL GetPlayer(long id) {

        if (this.OtherPlayers.ContainsKey(id)) {
            return this.OtherPlayers[id];
        }
        else {
            return null;
        }
    }

    public void RemovePlayerById(long PlayerId) {
        // Removal is a mark, not a delete: the unit stays reachable through GetPlayer but drops
        // out of PlayerList at the next rebuild, and its id leaves its team list. Disposal happens
        // in Reset or Clear, or when CreatePlayer replaces the same id.
        if (this.OtherPlayers.ContainsKey(PlayerId)) {
            PlayerOL player = OtherPlayers[PlayerId];
            player.MarkRemoved();
            player.motionInfo.IsDebug = true;
            this.mIsChanged = true;
            TeamRemovePlayer(PlayerId, player.DataModel.TeamId);
        }
    }

    // AI的相关操作
    private int lookIndex = 0;
    public void AddAI(long playerId) {
        // An AI config is chosen at random once per id and kept on repeat calls. An existing unit
        // gets it now; otherwise CreatePlayer attaches it later.
        if (aiMap.ContainsKey(playerId) == false) {
            AIConfig vo = AIConfig.GetRandom();
            aiMap.Add(playerId, vo.id);
        }
        if (this.OtherPlayers.ContainsKey(playerId)) {
            PlayerOL player = this.OtherPlayers[playerId];
            player.AIData = new AIActionData(aiMap[playerId]);
            player.DataModel.IsClient = false;
        }
    }
    public void RemoveAI(long playerId) {
        // Reverses AddAI: drops the stored config and, if the unit exists, clears its AI and flags
        // it as a client.
        if (aiMap.ContainsKey(playerId)) {
            aiMap.Remove(playerId);
        }
        if (this.OtherPlayers.ContainsKey(playerId)) {
            PlayerOL player = this.OtherPlayers[playerId];
            player.AIData = null;
            player.DataModel.IsClient = true;
        }
    }

    public int GetTeammateCount(int teamId) {
        // The indexer throws KeyNotFoundException for a team that never had a member added.
        return teamMap[teamId].Count;
    }

    private void TeamRemovePlayer(long PlayerId, int teamId) {
        // Reached with TeamId -1 or a team that was never registered, which only logs an error.
        if (teamMap.ContainsKey(teamId)) {
            teamMap[teamId].Remove(PlayerId);
        }
        else {
            UnityEngine.Debug.LogError("team id error");
        }
    }

    public void MarkPlaceBomb(int gridId, BombOL bomb = null) {
        // Every listed player standing on gridId records it as LastBombGridId. When the bomb has a
        // collider, collision between that collider and those players is disabled.
        for (int i = 0; i < this.PlayerList.Count; i++) {
            PlayerOL player = this.PlayerList[i];
            if (player.DataModel.GridId == gridId) {
                player.LastBombGridId = gridId;
                if (bomb != null && bomb.boxCollider != null) {
                    Physics.IgnoreCollision(bomb.boxCollider, player.characterCtrl, true);
                }
            }
        }
    }

    public void Update() {
        // Only non-removed players are ticked, then the camera.
        for (int i = 0; i < this.PlayerList.Count; i++) {
            PlayerOL player = this.PlayerList[i];
            player.Update();
        }
        Singleton<CameraMgr>.Instance.Update();
    }

    public void Reset() {
        // Disposes every unit and drops the hero but keeps aiMap, teamMap, mScoreMap and the event
        // subscription, unlike Clear.
        Singleton<CameraMgr>.Instance.Clear();
        foreach (PlayerOL element in this.OtherPlayers.Values) {
            element.Dispose();
        }
        this.OtherPlayers.Clear();
        this.PlayerList.Clear();

        if (this.CurHero != null) {
            this.CurHero.Dispose();
            this.CurHero = null;
        }
    }

    public void Clear() {
        // Full teardown, including unsubscribing, so Init must run again before the next battle.
        this.aiMap.Clear();
        this.teamMap.Clear();
        Singleton<CameraMgr>.Instance.Clear();
        foreach (PlayerOL element in this.OtherPlayers.Values) {
            element.Dispose();
        }
        this.OtherPlayers.Clear();
        this.PlayerList.Clear();
        this.mScoreMap.Clear();
        this.mTheTop = null;
        if (this.CurHero != null) {
            this.CurHero.Dispose();
            this.CurHero = null;
        }
        this.RemoveEvent();
        this.RemoveNetworkEvent();
    }

    public void LookNextPlayer(bool isFirst=false) {
        if (isFirst) {
            this.lookIndex = 0;
        }

        PlayerOL target = null;
        int count = this.PlayerList.Count;
        int allCount = count;
        if (lookIndex >= count) {
            lookIndex = 0;
        }
        // Scans at most count entries from lookIndex, wrapping around, and stops at the first
        // living player; the cursor then sits past it. Example: 4 players, lookIndex 2, player 2
        // dead and player 3 alive gives target 3 and lookIndex 0. With nobody alive, or an empty
        // list, the camera is left unchanged.
        while (target == null && allCount-- > 0) {
            PlayerOL player = this.PlayerList[lookIndex];
            if (player.IsAlive()) {
                target = player;
            }
            lookIndex++;
            if (lookIndex >= count) {
                lookIndex = 0;
            }
        }
        if (target != null) {
            Singleton<CameraMgr>.Instance.SetFollower(target.modelContainerTF);
        }
    }
}
