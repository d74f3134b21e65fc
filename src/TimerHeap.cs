/*
 * Runs timed callbacks from a priority queue ordered by NextTick in milliseconds. Update moves
 * each due timer into dueList and dueIds and reschedules the repeating ones. It then calls each
 * callback whose id is still in dueIds. DelTimer clears an id from both the queue and dueIds, so a
 * callback can cancel a timer due later in the same round.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 全局定时器：AddTimer(首次延迟毫秒, 重复间隔毫秒(0为只执行一次), 回调)，返回非0的定时器id；
/// DelTimer 删除定时器（0 或已失效的id直接忽略）。由 MainEntry.Update 每帧调用 Update 驱动，
/// 时间取自 Time.realtimeSinceStartup。
/// 一次 Update 中每个定时器最多触发一次：落后的重复定时器在之后的帧里逐次补上；
/// 回调里新加的定时器最早在下一次 Update 触发；回调里删掉的、本轮还没执行的定时器不再触发。
/// </summary>
public static class TimerHeap
{
    static KeyedPriorityQueue<uint, AbsTimerData, ulong> queue = new KeyedPriorityQueue<uint, AbsTimerData, ulong>();
    static uint lastTimerId;

    //本轮 Update 到期、尚未执行的定时器
    static List<AbsTimerData> dueList = new List<AbsTimerData>();
    static HashSet<uint> dueIds = new HashSet<uint>();

    static ulong Now
    {
        get { return (ulong)(UnityEngine.Time.realtimeSinceStartup * 1000f); }
    }

    public static uint AddTimer(uint start, int interval, Action handler)
    {
        TimerData timer = new TimerData();
        timer.Action = handler;
        return AddTimer(start, interval, timer);
    }

    static uint AddTimer(uint start, int interval, AbsTimerData timer)
    {
        //id 不为0（调用方用0表示没有定时器），也不与还在用的id重复
        do
        {
            lastTimerId++;
        } while (lastTimerId == 0 || queue.Contains(lastTimerId) || dueIds.Contains(lastTimerId));

        timer.TimerID = lastTimerId;
        timer.Interval = interval;
        timer.NextTick = Now + start;
        queue.Enqueue(timer.TimerID, timer, timer.NextTick);
        return timer.TimerID;
    }

    public static void DelTimer(uint timerId)
    {
        queue.Remove(timerId);
        dueIds.Remove(timerId);
    }

    public static void Update()
    {
        ulong now = Now;
        // The loop stops at the first head not yet due, so it relies on Peek giving the smallest
        // NextTick.
        while (queue.Count > 0 && queue.Peek().NextTick <= now)
        {
            AbsTimerData timer = queue.Dequeue();
            dueList.Add(timer);
            dueIds.Add(timer.TimerID);
        }

        //重复的定时器先排好下一次，回调里 DelTimer 自己也能删掉
        for (int i = 0; i < dueList.Count; i++)
        {
            AbsTimerData timer = dueList[i];
            if (timer.Interval > 0)
            {
                // Adding to NextTick rather than to now keeps the timer behind after a long frame.
                // With interval 100, NextTick 1000 and now 1350, the next tick is 1100, so it is
                // due again on the next Update until it catches up.
                timer.NextTick += (ulong)timer.Interval;
                queue.Enqueue(timer.TimerID, timer, timer.NextTick);
            }
        }

        for (int i = 0; i < dueList.Count; i++)
        {
            AbsTimerData timer = dueList[i];
            if (!dueIds.Remove(timer.TimerID))
                continue;
            try
            {
                timer.DoAction();
            }
            catch (Exception e)
            {
                // A throwing callback is logged and the rest of the round still runs.
                UnityEngine.Debug.LogException(e);
            }
        }
        dueList.Clear();
        dueIds.Clear();
    }
}
