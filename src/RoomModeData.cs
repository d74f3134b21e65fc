/*
 * Holds one process-wide record of the current play room: its settings, players, per-player kill,
 * death and entry-score tallies, and award counters, plus client-side tracking of whether the
 * local player has been idle too long. Init fills the room from a server response and, during the
 * game phase, restores idle state from PlayerPrefs and AgainGameMgr and queries the server. Player
 * input is expected to call SetMoveTime, which re-arms a single timer through StartTimer. When
 * that timer fires, or when GameOver or SetMoveTime finds the idle span long enough, GuajiSucc
 * persists the realHang flag and reports hang-up to the server. Server callbacks then update
 * LocalGuaji and fire "HangUpMessage".
 */
using System.Collections.Generic;
using UnityEngine;
using playroom;
using LitJson;

public class RoomModeData
{
    public const int MaxSweet = 10;
    public const int MaxMasterSweet = 6;

    /// <summary>
    /// Idle threshold in milliseconds: every comparison multiplies a difference of second
    /// timestamps by 1000 before testing against it, so 180 seconds without movement counts as
    /// idle.
    /// </summary>
    private const int guajiTime = 180000;

    private static RoomModeData _instance;
    /// <summary>
    /// Created lazily on first access with no locking, so it assumes single-threaded use.
    /// </summary>
    public static RoomModeData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new RoomModeData();
            }
            return _instance;
        }
    }

    public int MapId;
    public int TimeId;
    /// <summary>
    /// 局数，1-3-5
    /// </summary>
    public int roundCount;
    /// <summary>
    /// 局数选项，1-3
    /// </summary>
    public int _roundId;
    public int RoundId
    {
        get { return _roundId; }
        // Maps the option to a round count: 1 gives 1, 2 gives 3, 3 gives 5; any other value
        // stores the id but leaves roundCount unchanged.
        set
        {
            _roundId = value;
            switch (_roundId)
            {
                case 1:
                    roundCount = 1;
                    break;
                case 2:
                    roundCount = 3;
                    break;
                case 3:
                    roundCount = 5;
                    break;
            }
        }
    }
    /// <summary>
    /// 房间id
    /// </summary>
    private int _roomId;
    public int PlayRoomId
    {
        get { return _roomId; }
        set
        {
            _roomId = value;

            // Every assignment also persists the id per user, which GetRecentRoom reads back.
            PlayerPrefs.SetInt("RecentRoomNum" + LocalDataMgr.UID, _roomId);
            PlayerPrefs.Save();
        }
    }

    public int socketRoomId;
    /// <summary>
    /// 房间阶段
    /// </summary>
    public LocalMsg.PlayRoomPhase Phase;
    /// <summary>
    /// 当前局数
    /// </summary>
    public int RoundNum;
    public int Timer;
    /// <summary>
    /// 创建者
    /// </summary>
    public bool isMaster;
    /// <summary>
    /// 房主id
    /// </summary>
    public long masterId;
    /// <summary>
    /// 我的ID
    /// </summary>
    public long selfId;

    /// <summary>
    /// 从战队界面带过来的roomid，如果有的话，可以直接带入房间
    /// </summary>
    public int waitRoomId;

    public bool isCreate;
    public bool isReConnect;

    /// <summary>
    /// UpdatePlayerList replaces this with the caller's list instance, reordered so the householder
    /// is first.
    /// </summary>
    public List<BPlayerInfo> playerList = new List<BPlayerInfo>();
    /// <summary>
    /// The tallies are keyed by player id; getters return 0 for unknown ids, and setters add
    /// missing keys instead of throwing.
    /// </summary>
    private Dictionary<long, int> totalKill = new Dictionary<long, int>();
    private Dictionary<long, int> totalDead = new Dictionary<long, int>();
    private Dictionary<long, int> enterScore = new Dictionary<long, int>();
    private Dictionary<long, int> totalEnterScore = new Dictionary<long, int>();

    private Dictionary<long, string> playerName = new Dictionary<long, string>();

    public int oneEnterScore;

    private List<int> playRoundCount = new List<int>();

    /// <summary>
    /// 是否已经进入准备界面
    /// </summary>
    private bool isInRoomReadyUI;

    /// <summary>
    /// 领取的限定甜心个数
    /// </summary>
    public int time_sweet_num;
    /// <summary>
    /// 以房主的身份，领取的甜心个数
    /// </summary>
    public int homeowner_sweet_num;
    /// <summary>
    /// 完成任务，领取的金豆数
    /// </summary>
    public int beanAwardCount;

    /// <summary>
    /// 本局获得甜心数
    /// </summary>
    public int getAwardSweetCount;

    /// <summary>
    /// 真挂机标志
    /// </summary>
    public bool realHang;

    /// <summary>
    /// 挂机标志是否已发送
    /// </summary>
    private bool localGuaji;
    public bool LocalGuaji
    {
        get { return localGuaji; }
        set { localGuaji = value; }
    }

    /// <summary>
    /// guajiTimerId is 0 when no idle timer is armed; lastMoveTime and gameEndTime are server
    /// timestamps in seconds, and 0 means unknown.
    /// </summary>
    private uint guajiTimerId;
    private int lastMoveTime;
    private int gameEndTime;

    private uint cancelTimerId;

    /// <summary>
    /// Only the prepare phase clears kill and death tallies, so they survive across rounds. The
    /// game-phase queries use socketRoomId as it stands, because Init does not set it.
    /// </summary>
    public void Init(PlayRoomInfoRes r)
    {
        MapId = r.MapId;
        TimeId = r.TimeId;
        RoundId = r.RoundId;
        PlayRoomId = r.PlayRoomId;
        Phase = LocalMsg.EnumUtil.Change(r.Phase);
        RoundNum = r.RoundNum;
        Timer = r.Timer;

        // long.Parse throws if UID is not numeric.
        selfId = long.Parse(LocalDataMgr.UID);

        if (Phase == LocalMsg.PlayRoomPhase.PREPARE_PHASE)
        {
            totalKill.Clear();
            totalDead.Clear();
        }
        else if (Phase == LocalMsg.PlayRoomPhase.GAME_PHASE)
        {
            // realHang is restored before the hang-up query returns, so OnGetHangUpResult can skip
            // the move-time logic for a player already recorded as hung up.
            GetRealHang();
            FetchLastMoveTime();
            NetworkUpdater.Instance.HttpGetRoomAwardStatus(OnGetRoomAwardResult);
            NetworkUpdater.Instance.HttpGetHangUpStatus(OnGetHangUpResult, socketRoomId);
        }
    }

    /// <summary>
    /// Fields are overwritten only when result is 1; otherwise the previous award counts stay.
    /// </summary>
    void OnGetRoomAwardResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            this.time_sweet_num = int.Parse(json["time_sweet_num"].ToString());
            this.homeowner_sweet_num = int.Parse(json["homeowner_sweet_num"].ToString());
            this.beanAwardCount = int.Parse(json["bean"].ToString());
        }
    }

    void OnGetHangUpResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            int status = int.Parse(json["status"].ToString());
            // The server status is taken first; the checks below may then correct it from local
            // move time.
            LocalGuaji = (status == 1);

            if (!realHang)
            {
                int now = MathUtil.GetServerTimestamp();
                // With no recorded move, the flag is cleared directly without a server call and
                // the clock is restarted through SetMoveTime.
                if (lastMoveTime == 0)
                {
                    localGuaji = false;
                    SetMoveTime();
                }
                else
                {
                    // Example: lastMoveTime 1000 and now 1100 give 100000 ms, below 180000, so a
                    // server-side hang-up flag is cancelled; at now 1200 (200000 ms) the timer is
                    // armed if the server shows no hang-up.
                    if ((now - lastMoveTime) * 1000 < guajiTime)
                    {
                        if (LocalGuaji)
                        {
                            CancelGuaji();
                        }
                    }
                    else
                    {
                        if (!LocalGuaji)
                        {
                            StartTimer();
                        }
                    }
                }
            }
        }
    }

    public void SetIsMaster()
    {
        isMaster = true;
        gameEndTime = AgainGameMgr.Instance.GetLocalEndTime(LocalRoomType.PLAYROOM);
        // The key joins UID, room id and end time, so the mark applies only to this room's current
        // game end time and a new end time starts unmarked.
        PlayerPrefs.SetInt(LocalDataMgr.UID + PlayRoomId.ToString() + gameEndTime.ToString(), 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A true isMaster is kept; otherwise it is reread from the key that SetIsMaster writes.
    /// </summary>
    public void GetIsMaster()
    {
        if (isMaster)
            return;

        gameEndTime = AgainGameMgr.Instance.GetLocalEndTime(LocalRoomType.PLAYROOM);
        int result = PlayerPrefs.GetInt(LocalDataMgr.UID + PlayRoomId.ToString() + gameEndTime.ToString(), 0);
        isMaster = result == 1;
    }

    public void SetRealHang()
    {
        realHang = true;
        gameEndTime = AgainGameMgr.Instance.GetLocalEndTime(LocalRoomType.PLAYROOM);
        // Same key as SetIsMaster plus "Hang", so realHang persists across restarts for this game.
        PlayerPrefs.SetInt(LocalDataMgr.UID + PlayRoomId.ToString() + gameEndTime.ToString() + "Hang", 1);
        PlayerPrefs.Save();

        // Reports hang-up with no callback, so LocalGuaji is not touched here; GuajiSucc sets it
        // through SendGuaji.
        NetworkUpdater.Instance.HttpSetHangUpStatus(null, socketRoomId, true);
    }

    /// <summary>
    /// Once true, realHang is only cleared by Clear, not by this reload.
    /// </summary>
    public void GetRealHang()
    {
        if (realHang)
            return;

        gameEndTime = AgainGameMgr.Instance.GetLocalEndTime(LocalRoomType.PLAYROOM);
        int result = PlayerPrefs.GetInt(LocalDataMgr.UID + PlayRoomId.ToString() + gameEndTime.ToString() + "Hang", 0);
        realHang = (result == 1);
    }

	/// <summary>
	/// 更新房间信息以及准备状态
	/// </summary>
	public void UpdatePlayerList(List<BPlayerInfo> list)
    {
        // Names are recorded for every player before reordering, so GetPlayerName also works for
        // players who later leave the list.
        for (int i = 0; i < list.Count; i++)
        {
            SetPlayerName(list[i].PlayerId, list[i].PlayerName);
        }

        BPlayerInfo masterInfo = null;

        // Only the first householder found is moved; if none is marked, order and isMaster stay
        // unchanged.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].IsHouseholder)
            {
                masterInfo = list[i];
                masterId = masterInfo.PlayerId;

                isMaster = (list[i].PlayerId == selfId);

                // Removing and reinserting at index 0 changes the caller's list in place.
                list.RemoveAt(i);
                break;
            }
        }

        if (masterInfo != null)
        {
            list.Insert(0, masterInfo);
        }

        playerList = list;

        // Listeners are notified after playerList is replaced, so they see the reordered list.
        Singleton<EventManager>.Instance.FireEvent("RoomModePlayerListUpdateMessage", null, null);
    }

    /// <summary>
    /// 通过ID，取得玩家的索引
    /// </summary>
    public int GetPlayerIndex(long id)
    {
        // Returns the position in the householder-first order, or -1 when the id is absent.
        for (int i = 0; i < playerList.Count; i++)
        {
            if (playerList[i].PlayerId == id)
                return i;
        }
        return -1;
    }
    /// <summary>
    /// 增加击杀数
    /// </summary>
    public void AddTotalKill(long id, int count = 1)
    {
        if (totalKill.ContainsKey(id))
        {
            totalKill[id] += count;
        }
        else
        {
            totalKill.Add(id, count);
        }
    }
    /// <summary>
    /// 直接设置击杀数
    /// </summary>
    public void SetTotalKill(long id, int count)
    {
        if (totalKill.ContainsKey(id))
        {
            totalKill[id] = count;
        }
        else
        {
            totalKill.Add(id, count);
        }
    }
    /// <summary>
    /// 增加死亡数
    /// </summary>
    public void AddTotalDeath(long id, int count = 1)
    {
        if (totalDead.ContainsKey(id))
        {
            totalDead[id] += count;
        }
        else
        {
            totalDead.Add(id, count);
        }
    }
    /// <summary>
    /// 直接设置死亡数
    /// </summary>
    public void SetTotalDeath(long id, int count)
    {
        if (totalDead.ContainsKey(id))
        {
            totalDead[id] = count;
        }
        else
        {
            totalDead.Add(id, count);
        }
    }

    public int GetTotalKill(long id)
    {
        if (totalKill.ContainsKey(id))
        {
            return totalKill[id];
        }
        return 0;
    }

    public int GetTotalDeath(long id)
    {
        if (totalDead.ContainsKey(id))
        {
            return totalDead[id];
        }
        return 0;
    }

    /// <summary>
    /// 记录每个房间入场价格
    /// </summary>
    public void SetAnew(long id, int count)
    {
        // Overwrites rather than accumulates, unlike AddTotalKill.
        if (enterScore.ContainsKey(id))
        {
            enterScore[id] = count;
        }
        else
        {
            enterScore.Add(id, count);
        }
    }

    public int GetEnterScore(long id)
    {
        if (enterScore.ContainsKey(id))
        {
            return enterScore[id];
        }
        return 0;
    }

    /// <summary>
    /// 记录总入场
    /// </summary>
    public void SetTotalEnterScore(long id, int count)
    {
        if (totalEnterScore.ContainsKey(id))
        {
            totalEnterScore[id] = count;
        }
        else
        {
            totalEnterScore.Add(id, count);
        }
    }

    public int GetTotalEnterScore(long id)
    {
        if (totalEnterScore.ContainsKey(id))
        {
            return totalEnterScore[id];
        }
        return 0;
    }

    public void SetPlayerName(long id, string name)
    {
        if (playerName.ContainsKey(id))
        {
            playerName[id] = name;
        }
        else
        {
            playerName.Add(id, name);
        }
    }

    public string GetPlayerName(long id)
    {
        if (playerName.ContainsKey(id))
        {
            return playerName[id];
        }
        // Unknown ids yield an empty string rather than null.
        return string.Empty;
    }
    /// <summary>
    /// 设置房间准备界面的状态
    /// </summary>
    public void SetInRoomReady(bool inRoom)
    {
        isInRoomReadyUI = inRoom;
    }

    public bool GetInRoomReady()
    {
        return isInRoomReadyUI;
    }

    public int GetRecentRoom()
    {
        // Returns 0 when no room has been stored for this user.
        int result = PlayerPrefs.GetInt("RecentRoomNum" + LocalDataMgr.UID, 0);
        return result;
    }

    //=========挂机相关======================//
    public void SetEndTime(int time)
    {
        gameEndTime = time;
    }

    private void FetchEndTime()
    {
        gameEndTime = AgainGameMgr.Instance.GetLocalEndTime(LocalRoomType.PLAYROOM);
    }

    /// <summary>
    /// Loads the saved move time; when no end time is available at all, the stored move time is
    /// also reset to 0, so later checks treat the player as never having moved.
    /// </summary>
    private void FetchLastMoveTime()
    {
        lastMoveTime = AgainGameMgr.Instance.GetLocalMoveTime(LocalRoomType.PLAYROOM);

        if (gameEndTime == 0)
        {
            FetchEndTime();
        }

        if (gameEndTime == 0)
        {
            ResetMoveTime();
        }
    }

    public void ResetMoveTime()
    {
        lastMoveTime = 0;
        AgainGameMgr.Instance.SaveLocalMoveTime(LocalRoomType.PLAYROOM, 0);
    }

    /// <summary>
    /// Resets both stored and in-memory idle state so the next game starts unmarked and with no
    /// move time.
    /// </summary>
    public void Clear()
    {
        AgainGameMgr.Instance.SaveLocalEndTime(LocalRoomType.PLAYROOM, 0);
        ResetMoveTime();

        SetEndTime(0);
        realHang = false;
        LocalGuaji = false;
    }

    /// <summary>
    /// Records player movement and re-arms the idle timer. It does nothing once realHang is set, or
    /// when no game end time can be found.
    /// </summary>
    public void SetMoveTime()
    {
        if (realHang)
        {
            return;
        }

        if (gameEndTime == 0)
        {
            FetchEndTime();
            if (gameEndTime == 0)
                return;
        }

        int now = MathUtil.GetServerTimestamp();

        // The in-memory value may be 0 after a restart, so the saved value is tried before
        // deciding.
        if (lastMoveTime == 0)
        {
            FetchLastMoveTime();
        }

        if (lastMoveTime != 0)
        {
            // If the gap since the last recorded move already reaches the threshold, the player is
            // marked idle instead of the move being counted.
            if ((now - lastMoveTime) * 1000 >= guajiTime)
            {
                GuajiSucc();
                return;
            }
            else
            {
                // A recent move clears a server-side hang-up; CancelGuaji sends only when
                // LocalGuaji is true.
                CancelGuaji();
            }
        }

        // The new move time is kept in memory only; it is saved by SetGuajiSuccTemp.
        lastMoveTime = now;

        // No timer is armed in the final stretch. Example: end 10000, now 9900 gives 9900000 >
        // 9820000, so it returns.
        if (now * 1000L > gameEndTime * 1000L - guajiTime)
        {
            return;
        }

        StartTimer();
    }

    /// <summary>
    /// Any previous timer is deleted first, so at most one idle timer exists.
    /// </summary>
    private void StartTimer()
    {
        if (guajiTimerId != 0)
        {
            TimerHeap.DelTimer(guajiTimerId);
            guajiTimerId = 0;
        }

        // realHang is checked after deletion, so a hung-up player is left with no timer.
        if (realHang) { return; }

        guajiTimerId = TimerHeap.AddTimer(guajiTime, guajiTime, SetGuaji);
    }

    /// <summary>
    /// The timer is removed on entry, so each StartTimer leads to at most one idle check.
    /// </summary>
    private void SetGuaji()
    {
        if (guajiTimerId != 0)
        {
            TimerHeap.DelTimer(guajiTimerId);
            guajiTimerId = 0;
        }

        if (gameEndTime == 0)
        {
            FetchEndTime();
            if (gameEndTime == 0)
                return;
        }

        int now = MathUtil.GetServerTimestamp();
        // Enough time has passed since the last move, so the player is marked idle.
        if (lastMoveTime != 0 && (now - lastMoveTime) * 1000 >= guajiTime)
        {
            GuajiSucc();
            return;
        }

        // The same final-stretch cutoff as SetMoveTime; inside it, nothing is sent.
        if (1000L * now > gameEndTime * 1000L - guajiTime)
        {
            return;
        }

        // Outside the final stretch a fired timer marks the player idle even without a recorded
        // move.
        GuajiSucc();
    }

    /// <summary>
    /// Persists realHang locally and on the server before the confirmed hang-up request, so later
    /// moves cannot cancel it.
    /// </summary>
    private void GuajiSucc()
    {
        SetRealHang();
        SendGuaji();
    }

    /// <summary>
    /// Sends hang-up without setting realHang, so a later move can still cancel it, and saves
    /// lastMoveTime so it is found after a restart. This is skipped when the last move falls inside
    /// the final stretch.
    /// </summary>
    public void SetGuajiSuccTemp()
    {
        if (lastMoveTime * 1000L <= gameEndTime * 1000L - guajiTime)
        {
            AgainGameMgr.Instance.SaveLocalMoveTime(LocalRoomType.PLAYROOM, lastMoveTime);
            SendGuaji();
        }
    }

    /// <summary>
    /// Both branches apply the same test, so a cancel is scheduled whenever LocalGuaji is set
    /// without realHang, whether or not a move time was found.
    /// </summary>
    public void ComeBackDetect()
    {
        bool needCancelGuaji = false;

        if (lastMoveTime == 0)
        {
            FetchLastMoveTime();
        }

        if (lastMoveTime == 0)
        {
            if (!realHang && LocalGuaji)
            {
                needCancelGuaji = true;
            }
        }
        else
        {
            if (!realHang && LocalGuaji)
            {
                needCancelGuaji = true;
            }
        }

        if (needCancelGuaji)
        {
            // CancelGuajiBefor deletes this timer on entry, so the cancel runs once.
            cancelTimerId = TimerHeap.AddTimer(500, 50000, CancelGuajiBefor);
        }
    }

    private void CancelGuajiBefor()
    {
        if (cancelTimerId != 0)
        {
            TimerHeap.DelTimer(cancelTimerId);
            cancelTimerId = 0;
        }

        CancelGuaji();
    }

    /// <summary>
    /// LocalGuaji is set before the server replies, so CancelGuaji can act before the confirmation
    /// arrives.
    /// </summary>
    private void SendGuaji()
    {
        LocalGuaji = true;
        NetworkUpdater.Instance.HttpSetHangUpStatus(OnSetHangUpResult, socketRoomId, true);
    }

    /// <summary>
    /// Writes the field directly without any server call or event.
    /// </summary>
    public void SetHandUp(bool gua)
    {
        localGuaji = gua;
    }

    /// <summary>
    /// Only a result of 1 notifies listeners; other results leave the optimistic flag from
    /// SendGuaji in place.
    /// </summary>
    void OnSetHangUpResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            LocalGuaji = true;

            Singleton<EventManager>.Instance.FireEvent("HangUpMessage", this, new BoolResultEventArgs() { Result = true });
        }
    }

    /// <summary>
    /// realHang blocks cancelling, so a persisted hang-up is never undone here.
    /// </summary>
    void CancelGuaji()
    {
        if (realHang)
            return;

        // LocalGuaji stays true until OnCancelHangUpResult confirms with result 1.
        if (LocalGuaji)
        {
            NetworkUpdater.Instance.HttpSetHangUpStatus(OnCancelHangUpResult, socketRoomId, false);
        }
    }

    void OnCancelHangUpResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            LocalGuaji = false;

            Singleton<EventManager>.Instance.FireEvent("HangUpMessage", this, new BoolResultEventArgs() { Result = false });
        }
    }

    /// <summary>
    /// RoundId 1 is always last; 2 and 3 compare RoundNum with 3 and 5; any other id reports false.
    /// </summary>
    public bool IsLastRound()
    {
        if (RoundId == 1)
        {
            return true;
        }
        else if (RoundId == 2)
        {
            return RoundNum == 3;
        }
        else if (RoundId == 3)
        {
            return RoundNum == 5;
        }

        return false;
    }

    /// <summary>
    /// Final idle check when the game ends: a player idle for at least the threshold is marked hung
    /// up even without a timer.
    /// </summary>
    public void GameOver()
    {
        int now = MathUtil.GetServerTimestamp();
        Debug.Log("GameOver() now:" + now + ",lastMoveTime:" + lastMoveTime);
        if (lastMoveTime != 0 && 1000 * (now - lastMoveTime) >= guajiTime)
        {
            GuajiSucc();
            return;
        }
    }
}
