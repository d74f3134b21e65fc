/*
 * Runs the team-matching screen with nine slots in three teams of three. ShowUI orders the player
 * list so the local player's team comes first, with the local player in slot 0. It shows slot 0 at
 * once and gives every other player a reveal tick: 1 for teammates, a random 1 to 59 for others. A
 * 100 ms timer drives OnTick, which updates the mm:ss label and lets CheckAndAddPlayer mark due
 * slots ready. Once all are ready, or at 7 seconds, a one-second countdown takes over; on its
 * third tick the panel closes and the battle stage starts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TeamMachingPanel : Mediator
{

    /// <summary>
    /// Reordered by InitTeamInfo; entry i is shown in playersItem[i], so entry 0 is the local
    /// player.
    /// </summary>
    List<grouproom.PlayerSmallInfo> teamPlayersInfo;
    /// <summary>
    /// Nine slots built by Init in team-major order, so slot index = team * 3 + player.
    /// </summary>
    List<TeamMachPlayerItem> playersItem = new List<TeamMachPlayerItem>();
    private grouproom.PlayerSmallInfo myInfo;
    public GameObject coundonwGo;
    UILabel timeLabel;
    public UILabel myTeamLabel;
    public UILabel allTeamLabel;
    uint tickTimerId;


    /// <summary>
    /// Milliseconds since ShowUI, advanced by 100 each tick.
    /// </summary>
    int totalPastTime = 0;

    uint  countDownTimerId;
    int countdonwTime = 0;



    int mRandomTime = 3;

    /// <summary>
    /// Entry i is the reveal tick of teamPlayersInfo[i + 1] in 100 ms units, so 1 means 100 ms and
    /// 59 means 5.9 s.
    /// </summary>
    List<int> playerTimerList = new List<int>();
    /// <summary>
    /// Starts at 1 because ShowUI makes the local player's slot ready before the timer runs; 9
    /// means every slot is ready.
    /// </summary>
    private int totalPlayerReadyCount = 1;
    private int myteamCount = 1;
    private int myTeamId;

    private GameCtrlBase voiceProto = new GameCtrlBase();


    public TeamMachingPanel()
    {

    }

   
    string format = "{0:D2}:{1:D2}";
      public override void ShowUI(string uiName, object arg = null)
    {
        // Other UI is closed first, and the counters reset to 1 here because slot 0 is counted
        // before any tick.
        Singleton<UIManager>.Instance.CloseAllUI();
        playerTimerList.Clear();
        base.ShowUI(uiName, arg);
        SetAllItemDefault();
        totalPlayerReadyCount = 1;
        myteamCount = 1;
        List<grouproom.PlayerSmallInfo> list = (List<grouproom.PlayerSmallInfo>)arg;
        
        InitTeamInfo(list);

        playersItem[0].SetData(teamPlayersInfo[0]);

        for (int i = 1; i < teamPlayersInfo.Count; i++)
        {
            // Teammates appear on the first tick; others appear at a random tick from 100 ms to
            // 5.9 s, because Random.Range with ints excludes 60.
            if (Singleton<TeamModeDataMgr>.Instance.IsTeamate(teamPlayersInfo[i].PlayerId))
            {
                playerTimerList.Add(1);
            }
            else
            {
                playerTimerList.Add(UnityEngine.Random.Range(1, 60));
            }
        }
           
        // Repeats every 100 ms; slots are revealed only when elapsed time equals their tick × 100
        // exactly, so this step must stay 100.
        tickTimerId = TimerHeap.AddTimer(100, 100, OnTick);
          
        
          UpdateTeamLabel();
    }

    void OnTick()
    {
        totalPastTime +=100;

        CheckAndAddPlayer(totalPastTime);

        // Example: totalPastTime 65300 gives 65 s, which the D2 format shows as 01:05.
        int time = totalPastTime / 1000;
        System.TimeSpan ts = new System.TimeSpan(0, 0, time);
        timeLabel.text = string.Format(format, ts.Minutes, ts.Seconds);
    }
    
   
    void CheckAndAddPlayer(int time)
    {
        int hasPlaySound = 0;
        for (int i = 0; i < playerTimerList.Count; i++)
        {
            // With a step of 100, tick × 100 is hit exactly once; players sharing a tick are
            // revealed on the same call.
            if (playerTimerList[i] * 100 == time)
            {
                playersItem[i + 1].SetData(teamPlayersInfo[i + 1]);
                hasPlaySound++;
                if (teamPlayersInfo[i + 1].GroupId == myTeamId)
                {
                    myteamCount++;
                }
                totalPlayerReadyCount++;
            }
        }

        // The two sounds play once per tick, however many slots opened.
        if(hasPlaySound >0)
        {
            SoundManager.instance.PlayEffectSound(SoundType.PreReday);
            SoundManager.instance.PlayEffectSound(SoundType.Ready);
        }
        // At 7 s every listed player's slot is set ready and the count pinned to 9, so the
        // countdown starts even if fewer than nine players were listed.
        if (time >= 7000)
        {
            for (int i = 0; i < teamPlayersInfo.Count; i++)
            {
                playersItem[i].SetData(teamPlayersInfo[i]);
            }
            totalPlayerReadyCount = 9;
        }

        // Deleting the tick timer makes this branch run once; without it, a new countdown timer
        // would be added on every later tick.
        if (totalPlayerReadyCount == 9)
        {
            TimerHeap.DelTimer(tickTimerId);
            countDownTimerId = TimerHeap.AddTimer(1000, 1000, OnCountdownEnd);
            coundonwGo.SetActive(true);
        }
        UpdateTeamLabel();
    }

    void UpdateTeamLabel()
    {
        myTeamLabel.text = "我的队伍(" + myteamCount + "/3)人";
        allTeamLabel.text = "已有(" + GetAllReadyTeamCount()  + "/3)个队伍准备就绪，请耐心等待！";
    }


    /// <summary>
    /// Counts teams whose three slots (i*3 to i*3+2) are all ready; e.g. slots 0–2 and 6–8 ready
    /// with 3–5 partly ready gives 2.
    /// </summary>
    int  GetAllReadyTeamCount()
    {
        int result = 0;
        for (int i = 0; i <3; i++)
        {
            int qCount = 0;
            for (int j = i*3; j < i*3 + 3;j++)
            {
                 
                if (playersItem[j].IsReady())
                {
                    qCount += 1;
                }
            }
            if (qCount == 3)
            {
                result += 1;
            }

        }
        return result;
    }

    //1倒计时 秒
    void OnCountdownEnd()
    {
        // Runs once a second; the third call plays the finish sound, closes this panel, enters the
        // battle stage, and sends the go-to-room request and an in-game status update.
        countdonwTime += 1;
        SoundManager.instance.PlayEffectSound(SoundType.CountDown);
        if (countdonwTime == 3)
        {
            SoundManager.instance.PlayEffectSound(SoundType.CountDownFinish);
            coundonwGo.SetActive(true);
            TimerHeap.DelTimer(countDownTimerId);
            Singleton<UIManager>.Instance.CloseUI(GamePanelResName.TeamMatchPanel);

            Singleton<GameStageMachine>.Instance.ChangeStage(GameStageMachine.StageType.Battle);
            voiceProto.SendProtocol(new grouproom.GoGameRoomReqs());
            NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.InGame_Group);

        }
    }
    
   
   /// <summary>
   /// 房间队伍
   /// </summary>
   /// <param name="smallInfo">Small info.</param>  
    void InitTeamInfo(List<grouproom.PlayerSmallInfo> smallInfo)
    {
        
        // Groups players by GroupId and records the local player's entry and team; the list must
        // contain the local player, or the lookup of myTeamId below can throw
        // KeyNotFoundException.
        Dictionary<int, List<grouproom.PlayerSmallInfo>> teamPlayerInfo = new Dictionary<int, List<grouproom.PlayerSmallInfo>>();
        foreach (grouproom.PlayerSmallInfo item in smallInfo)
        {
            if (item.PlayerId == LocalDataMgr.PlayerId)
            {
                myInfo = item;
                myTeamId = item.GroupId;
            }
            if (teamPlayerInfo.ContainsKey(item.GroupId))
            {
                teamPlayerInfo[item.GroupId].Add(item);
            }
            else
            {
                List<grouproom.PlayerSmallInfo> playersInfo = new List<grouproom.PlayerSmallInfo>();
                playersInfo.Add(item);
                teamPlayerInfo.Add(item.GroupId, playersInfo);
            }
        }

        List<grouproom.PlayerSmallInfo> tempPlayersInfo = new List<grouproom.PlayerSmallInfo>();

        SetMyPositionFirst(teamPlayerInfo[myTeamId]);
        tempPlayersInfo.AddRange(teamPlayerInfo[myTeamId]);

        // The other teams follow in dictionary enumeration order.
        foreach (KeyValuePair<int, List<grouproom.PlayerSmallInfo>> item in teamPlayerInfo)
        {
            if (item.Key == myTeamId)
            {
            }
            else
            {
                tempPlayersInfo.AddRange(item.Value);
            }
        }

        teamPlayersInfo = tempPlayersInfo;
    }

    void SetMyPositionFirst(List<grouproom.PlayerSmallInfo> myteamInfo)
    {
        // Remove then Insert moves the local entry found above to index 0 of its team list.
        myteamInfo.Remove(myInfo);
        myteamInfo.Insert(0, myInfo);
    }
    



    public override void Init()
    {
        base.Init();
        for (int i = 0; i < 3;i++ )
        {
            for (int j = 0; j < 3; j++)
            {
                // Child paths team0/player0 to team2/player2 give the team-major order that
                // GetAllReadyTeamCount indexes.
                TeamMachPlayerItem item = new TeamMachPlayerItem(GetChild("team"+i+"/player"+j));
                playersItem.Add(item);
            }
        }
        timeLabel = GetChild("time").GetComponent<UILabel>();
        myTeamLabel = GetChild("myteamCount").GetComponent<UILabel>();
        allTeamLabel = GetChild("teamCount").GetComponent<UILabel>();
        coundonwGo = GetChild("countDownBox");


    }

    void SetAllItemDefault()
    {
        foreach (TeamMachPlayerItem item in playersItem)
        {
            item.SetDefault();
        }
    }

    protected override void OnHide()
    {
        // Resets elapsed time, counters, timers and the countdown box so the next ShowUI starts
        // from 00:00; the slots themselves are reset by SetAllItemDefault in ShowUI.
        base.OnHide();

        timeLabel.text = "00:00";
        totalPastTime = 0;
        TimerHeap.DelTimer(countDownTimerId);
        TimerHeap.DelTimer(tickTimerId);
        totalPlayerReadyCount = 1;
        myteamCount = 1;
        coundonwGo.SetActive(false);
        countdonwTime = 0;
        playerTimerList.Clear();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        totalPastTime = 0;
        TimerHeap.DelTimer(countDownTimerId);
        TimerHeap.DelTimer(tickTimerId);
        totalPlayerReadyCount = 1;
        myteamCount = 1;
        coundonwGo.SetActive(false);
        countdonwTime = 0;
    }

    protected override void OnShow()
    {
        base.OnShow();
    }
}
