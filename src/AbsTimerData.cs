/*
 * Holds a timer's ID, interval and next tick, while each subclass supplies the callback delegate
 * and how DoAction invokes it.
 */
using System;

abstract internal class AbsTimerData
{
	uint timerID;
    public uint TimerID
    {
        get { return timerID; }
        set { timerID = value; }
    }

    int interval;

    /// <summary>
    /// TimerHeap  Interval
    /// </summary>
    public int Interval
    {
        get { return interval; }
        set { interval = value; }
    }

    ulong nextTick;

    public ulong NextTick
    {
        get { return nextTick; }
        set {nextTick = value;}
    }

    /// <summary>
    /// Each subclass keeps only a delegate that matches its own Action signature.
    /// </summary>
    public abstract Delegate Action
    {
        get;set;
    }

	/// <summary>
	/// 执行定时器方法
	/// </summary>
	public abstract void DoAction ();
}
