/*
 * Keeps the battle countdown and per-battle map state in one singleton. Init starts a countdown
 * long enough never to end, then initialises the player, bomb, NPC and scene managers. SetTime
 * replaces the countdown, and for room or team play it also stores an end timestamp.
 * SceneMgrOL.Update calls Update last in its pass. When the step timer completes, Update fires
 * "BattleTimeLeftChange" if the whole-second count has changed, and it latches IsOver once the
 * main timer completes. Clear reports the level finish, destroys scene objects and drops the map
 * state.
 */
using galrera;
using UnityEngine;

public class BattleDataModelOL : Singleton<BattleDataModelOL>
{
	public bool IsOver { get; set; }

	public Texture MiniMap { get; set; }
    public MapConfig MapConfig { get; set; }

	public TimerItem timer = new TimerItem();
	/// <summary>
	/// Update only acts when this timer completes, and then resets it, which limits how often the
	/// countdown is checked.
	/// </summary>
	private TimerItem stepTimer = new TimerItem();
	private int lastTimeCount = 0;
    private float lastBurstTime = 0;

    private GameObject scene;
    private GameObject sceneProps;

    private bool mIsMapInited = false;

	#region 初始化
	public void Init()
	{
		SetTime(int.MaxValue);
		AddNetworkEvent();
        Singleton<PlayerMgrOL>.Instance.Init();
        Singleton<BombMgrOL>.Instance.Init();
        Singleton<NpcMgrOL>.Instance.Init();
		Singleton<SceneMgrOL>.Instance.Init();
    }

    public void SetTime(int time)
	{
	    LocalDataMgr.LeftTime = time;

		timer.Reset();
		timer.totalTime = time;
        // The end time is saved only for countdowns of at most 3600. Init's int.MaxValue skips it,
        // while SetTime(180) in a room saves server now + 180.
        if (time <= 3600)
        {
            if (LocalDataMgr.isOnlineMode == SocketInfo.Room)
            {
                AgainGameMgr.Instance.SaveLocalEndTime(LocalRoomType.CHAOS, MathUtil.GetServerTimestamp() + time);
            }
            if (LocalDataMgr.isOnlineMode == SocketInfo.Team)
            {
                AgainGameMgr.Instance.SaveLocalEndTime(LocalRoomType.TEAM, MathUtil.GetServerTimestamp() + time);
            }
        }
	}
	#endregion

	public void Update()
	{
		if (stepTimer.isComplete)
		{
			stepTimer.Reset();
			// A complete timer counts 0 even when the float sum leaves a hair of leftTime (else 0 never fires).
			int timeCount = timer.isComplete ? 0 : Mathf.CeilToInt(timer.leftTime);
			// The event fires only on a change of the whole-second count and only before the
			// battle is over. For example, 12.4 left gives 13, and nothing fires again until the
			// count reaches 12.
			if (!IsOver && lastTimeCount != timeCount)
			{
				if (timeCount < 0)
				{
					timeCount = 0;
				}
				lastTimeCount = timeCount;
				LocalDataMgr.LeftTime = timeCount;
				Singleton<EventManager>.Instance.FireEvent("BattleTimeLeftChange", this, new IntResultEventArgs { Result = timeCount });
			}
			// This is set after the check, so the final 0 is still fired on the same step the
			// timer completes.
			IsOver = timer.isComplete;
		}
	}

	public void Clear()
	{
		IsOver = false;
        if (MapConfig != null)
        {
            // This reports the level finish before MapConfig is cleared, because its map id is
            // needed.
            Umeng.GA.FinishLevel("battle_" + MapConfig.m_mapID);
        }
		MiniMap = null;
        MapConfig = null;

        if (sceneProps != null)
        {
            GameObject.DestroyImmediate(sceneProps);
            sceneProps = null;
        }
        if (scene != null)
        {
            GameObject.DestroyImmediate(scene);
            scene = null;
        }

        RemoveNetworkEvent();
	}

	#region 事件相关
	private void AddNetworkEvent()
	{
	}

	private void RemoveNetworkEvent()
	{
        mIsMapInited = false;
	}
	#endregion
}
