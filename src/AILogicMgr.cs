/*
 * Runs the robot AI and scales how many robots this client drives according to frame rate. Start
 * seeds the samples and registers OnStep. Each OnStep runs an AILogicRoot for every id in
 * robotList, creating roots on demand, and once per fpsTimer cycle it shifts the five FPS samples.
 * After the warm-up, high FPS asks the server for more robots through CheckCarry, and three low
 * readings in a row release one robot through FreeCarray. UpdateData rebuilds robotList, and Stop
 * disposes everything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using galrera;

public class AILogicMgr : IDisposable
{
    protected SingleUpdateCS timer;
    /// <summary>
    /// One AILogicRoot per robot PlayerID; the root is disposed when UpdateData, FreeCarray or Stop
    /// drops that player.
    /// </summary>
    private Dictionary<long, AILogicRoot> logicMap;
    /// <summary>
    /// Candidate PlayerIDs that CheckCarry may request as robots; ids are not removed from it when
    /// they are requested.
    /// </summary>
    private List<long> remainList;
    private List<FpsData> fpsList;
    private TimerItem fpsTimer;
    private readonly float minFps = 30;
    private readonly float maxFps = 35;
    private readonly int fpsSample = 5;
    private List<long> robotList = new List<long>();
    private PlayerMgrOL playerMgr;
    private int total;
    protected AIProtoCtrl mvc;
    private TimerItem startTimer;
    /// <summary>
    /// Counts consecutive below-minFps checks; any other outcome resets it.
    /// </summary>
    private int freeCount;
    private grouproom.SelectRobotReq robotReq;

    public AILogicMgr()
    {

    }

    public void UpdateData()
    {
        // Reads playerMgr and logicMap, so Start must have run first.
        robotList.Clear();
        for (int i = 0; i < playerMgr.PlayerList.Count; i++)
        {
            PlayerOL tempPlayer = playerMgr.PlayerList[i];
            long id = tempPlayer.DataModel.PlayerID;
            if (tempPlayer.AIData == null)
            {
                if (logicMap.ContainsKey(id))
                {
                    AILogicRoot temp = logicMap[id];
                    logicMap.Remove(id);
                    temp.Dispose();
                }
            }
            else
            {
                robotList.Add(id);
            }
        }
    }

    private void InitData()
    {
        if (logicMap == null)
            logicMap = new Dictionary<long, AILogicRoot>();
        if (fpsTimer == null)
        {
            fpsTimer = new TimerItem();
            fpsTimer.useRealTime = true;
            fpsTimer.totalTime = 1;
        }
        if (startTimer == null)
        {
            startTimer = new TimerItem();
            // A totalTime of zero marks the warm-up as not started; Stop sets it back to zero.
            startTimer.totalTime = 0;
        }
        if (fpsList == null)
        {
            fpsList = new List<FpsData>();
            for (int i = 0; i < fpsSample; i++)
            {
                fpsList.Add(new FpsData());
            }
        }
    }

    public void Start(int total, List<long> list)
    {
        this.total = total;
        remainList = list;

        if (logicMap == null)
            InitData();
        //重新初始化计时器
        fpsTimer.Reset();

        // Only the first Start after construction or after Stop restarts the warm-up timer.
        if (startTimer.totalTime <= 0)
        {
            startTimer.totalTime = fpsSample;
            startTimer.Reset();
        }

        // Every slot starts at the current frame and time, so no sample reaches back before Start.
        for (int i = 0; i < fpsList.Count; i++)
        {
            fpsList[i].frameCount = Time.frameCount;
            fpsList[i].startTime = Time.realtimeSinceStartup;
        }


        if (playerMgr == null)
            playerMgr = PlayerMgrOL.Instance;

        CheckCarry();

        // OnStep is registered only once; later Start calls reuse the existing timer.
        if (timer == null)
        {
            timer = SingleUpdateCS.GetInstance();
            timer.StartTimer(OnStep, 0.05f);
        }
    }

    private void CheckCarry(int more = 0)
    {
        if(remainList.Count <= 0)
            return;
        
        //属于人类玩家的数量
        int humanCount = playerMgr.OtherPlayers.Count - total;
        if (humanCount <= 0)
            return;

        //按照全部配置
        int rate = Mathf.RoundToInt((float)total / (float)humanCount);
        int limit = 8;
        if(rate > limit)
            rate = limit;

        // This return also applies when more is positive, so extra robots driven by FPS stop once
        // robotList is larger than rate.
        if(robotList.Count > rate)
            return;
        
        if (humanCount > 0)
        {
            if (robotList.Count <= rate || more > 0)
            {
                if(mvc == null)
                    mvc = new AIProtoCtrl();
                if(robotReq == null)
                    robotReq = new grouproom.SelectRobotReq();
                else
                    robotReq.PlayerId.Clear();
                if (more > 0)
                {
                    remainList = MathUtil.GetRandomList(remainList, 0);
                    int count = more;
                    if(more > remainList.Count)
                        count = remainList.Count;
                    for (int i = 0; i < count; i++)
                    {
                        robotReq.PlayerId.Add(remainList[i]);
                    }
                }
                else
                {
                    // For example, rate 2 with no robots yet requests two ids, but never more than
                    // remainList holds.
                    int count = rate - robotList.Count;
                    if(count > remainList.Count)
                        count = remainList.Count;
                    for (int i = 0; i < count; i++)
                    {
                        robotReq.PlayerId.Add(remainList[i]);
                    }
                }

                if(robotReq.PlayerId.Count > 0)
                    mvc.SendProtocol(robotReq);
            }
        }
    }

    private void FreeCarray()
    {
        // Never releases the last remaining robot. It frees the last id in robotList, clears its
        // AIData, disposes its root and sends FreeRobotReq.
        if (robotList.Count > 1)
        {
            long id = robotList[robotList.Count - 1];
            var player = playerMgr.GetPlayer(id);
            robotList.Remove(id);
            if(player != null)
                player.AIData = null;
            if (logicMap.ContainsKey(id))
            {
                AILogicRoot temp = logicMap[id];
                logicMap.Remove(id);
                temp.Dispose();
            }
            grouproom.FreeRobotReq req = new grouproom.FreeRobotReq();
            req.PlayerIds.Add(id);
            mvc.SendProtocol(req);
        }
    }

    public float GetFps()
    {
        if (fpsList == null)
            return 0;
        // Index 0 holds the oldest sample once OnStep has shifted the list.
        return fpsList[0].FPS;
    }

    private void OnStep()
    {
        for (int i = 0; i < robotList.Count; i++)
        {
            PlayerOL player = playerMgr.GetPlayer(robotList[i]);
            long id = player.DataModel.PlayerID;
            AILogicRoot root;
            if (logicMap.ContainsKey(id))
            {
                root = logicMap[id];
                // SetPlayer rebinds the trees if the PlayerOL instance for this id has changed.
                root.SetPlayer(player);
            }
            else
            {
                root = new AILogicRoot(player);
                logicMap.Add(id, root);
            }
            root.OnStep();
        }

        if (fpsTimer.isComplete)
        {
            fpsTimer.Reset();
            // Slots move one place toward index 0, and the newest reading goes into the last slot.
            int last = fpsList.Count - 1;
            for (int i = 0; i < last; i++)
            {
                fpsList[i].frameCount = fpsList[i + 1].frameCount;
                fpsList[i].startTime = fpsList[i + 1].startTime;
            }
            fpsList[last].frameCount = Time.frameCount;
            fpsList[last].startTime = Time.realtimeSinceStartup;

            if (startTimer.isComplete)
            {
                float fps = fpsList[0].FPS;
                if (remainList.Count > 0 && fps >= maxFps)
                {
                    freeCount = 0;
                    // For example, 50 FPS asks for RoundToInt(15 * 0.2) = 3 more robots. 36 FPS
                    // rounds to 0, which falls back to filling up to rate.
                    CheckCarry(Mathf.RoundToInt((fps - maxFps) * 0.2f));
                }
                else if (robotList.Count > 0 && fps < minFps)
                {
                    freeCount++;
                    // Checks run once per fpsTimer cycle, so three consecutive low checks are
                    // needed before one robot is freed.
                    if (freeCount >= 3)
                    {
                        freeCount = 0;
                        FreeCarray();
                    }
                }
                else
                {
                    freeCount = 0;
                }
            }
        }
    }

    public void Stop()
    {
        robotList.Clear();
        startTimer.totalTime = 0;
        if (timer != null)
        {
            timer.StopTimer(true);
            timer = null;
        }
        if (logicMap != null)
        {
            foreach (var logic in logicMap.Values)
            {
                logic.Dispose();
            }
            logicMap.Clear();
        }
    }

    public void Dispose()
    {
        Stop();
    }
}
