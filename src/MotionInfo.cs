/*
 * Tracks a straight-line move using galrera.TimerItem's totalTime and passedTime. MoveLine starts
 * a leg and derives its duration from speed. GetPosByTime interpolates either along the exact
 * fromPos-to-toPos line or along the visual line from startPosf, which can be the previous leg's
 * shown position so that legs blend. Other properties floor these positions into grid cells. When
 * IsDebug is set, positions are logged to a StringBuilder that GetLogText reads.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class MotionInfo : galrera.TimerItem
{
    private StringBuilder posLog = new StringBuilder();
    protected Vector3 startPosf;
    public Vector3 fromPos;
    public Vector3 toPos;
    /// <summary>
    /// 场景方向
    /// </summary>
    public float angle;
    /// <summary>
    /// Debug游戏位置信息
    /// </summary>
    public bool IsDebug;
    /// <summary>
    /// 动画是否正在播放 
    /// 用于战争迷雾的“由远到近精简接近”或“原地出现”
    /// 当动画播放完毕后应置为false，此时战争迷雾才按实际情况进行更新
    /// </summary>
    public bool IsMarkMoving;
    public int Frame;
    public int LastGridId;
    /// <summary>
    /// Squared-distance threshold used in MoveLine. The default of 2 means a gap over about 1.41
    /// units snaps instead of blending.
    /// </summary>
    private float mMagnitudeFlag = 2f;
    private GridPosVo mGridPos;
    public string playerName;

    public MotionInfo()
    {
        mGridPos = new GridPosVo();
        useRealTime = false;
    }

    /// <summary>
    /// 移动速度，在实际的数值上再除10
    /// 没有移动时为0
    /// </summary>
    public float speed { get; set; }
    public bool isMoving
    {
        get
        {
            // MoveLine sets totalTime to 0 for a leg shorter than 0.05 units, so such a leg
            // reports not moving.
            if (totalTime <= 0)
            {
                return false;
            }
            return !isComplete;
        }
    }
    public bool IsVirtualMoving()
    {
        return IsMarkMoving || isMoving;
    }
    /// <summary>
    /// 是否已经走了一小段路，至少要走一个格子
    /// </summary>
    public bool HasMovedStep()
    {
        // Measured on the visual path from startPosf, so after a snap the distance counts from the
        // new start.
        var curPos = currentPosf - startPosf;
        return Mathf.Abs(curPos.x) >= 1 || Mathf.Abs(curPos.z) >= 1;
    }
    /// <summary>
    ///  获取当前的格子信息
    /// </summary>
    public GridPosVo GridPos
    {
        get
        {
            Vector3 curPos = currLogicPos;
            // mGridPos is shared, so each call to GridPos or GetNextGridPos overwrites the object
            // returned by the previous call.
            mGridPos.GridX = Mathf.FloorToInt(curPos.x);
            mGridPos.GridZ = Mathf.FloorToInt(curPos.z);
            return mGridPos;
        }
    }
    public float MagnitudeFlag
    {
        get { return mMagnitudeFlag; }
        set
        {
            // Values of zero or below are ignored, and the last positive threshold is kept.
            if (value > 0)
            {
                mMagnitudeFlag = value;
            }
        }
    }
    public Vector3 currLogicPos
    {
        get
        {
            Vector3 t = GetPosByTime(0, true);
            // Flooring turns (2.7, 0, -0.3) into (2, 0, -1).
            t.x = Mathf.Floor(t.x);
            t.y = Mathf.Floor(t.y);
            t.z = Mathf.Floor(t.z);
            return t;
        }
    }
    public Vector3 currentPos
    {
        get
        {
            Vector3 t = GetPosByTime(0, false);
            t.x = Mathf.Floor(t.x);
            t.y = Mathf.Floor(t.y);
            t.z = Mathf.Floor(t.z);
            return t;
        }
    }
    public Vector3 currentPosf
    {
        get { return GetPosByTime(0, false); }
    }
    public GridPosVo GetNextGridPos(int index = 1)
    {
        var cp = currentPosf;
        var dir = toPos - fromPos;
        int x = Mathf.FloorToInt(dir.x);
        int z = Mathf.FloorToInt(dir.z);
        if (x < 0)
        {
            x = -x;
        }
        if (z < 0)
        {
            z = -z;
        }
        // Scales the leg so its larger axis is one cell long. A leg from (0,0,0) to (3,0,1) gives
        // a step of (1,0,0.33), so from a current position of (1.5,0,0.2) an index of 1 yields
        // cell (2,0). A leg under one unit on both axes leaves dir unscaled.
        int maxCellLen = x > z ? x : z;
        if (maxCellLen > 0)
        {
            dir.x = dir.x / maxCellLen;
            dir.z = dir.z / maxCellLen;
        }
        mGridPos.GridX = Mathf.FloorToInt(cp.x + dir.x * index);
        mGridPos.GridZ = Mathf.FloorToInt(cp.z + dir.z * index);
        return mGridPos;
    }
    /// <summary>
    /// 根据当前时间的偏移量来获取位置
    /// </summary>
    /// <param name="offsetTime"></param>
    /// <returns></returns>
    public Vector3 GetPosByTime(float offsetTime, bool isExact = true)
    {
        var pos = toPos;
        if (totalTime > 0.0f)
        {
            float value = (passedTime + offsetTime) / totalTime;
            // Only the top is clamped: a passedTime of 3 against a totalTime of 2 gives 1, so the
            // position stays at toPos.
            if (value >= 1)
            {
                value = 1;
            }
            if (isExact)
            {
                pos = Vector3.Lerp(fromPos, toPos, value);
            }
            else
            {
				pos = Vector3.Lerp(startPosf, toPos, value);
            }
        }
        if (IsDebug)
        {
            posLog.AppendLine(pos.ToString());
        }
        AppendLog("pos = " + pos);
        return pos;
    }
    /// <summary>
    /// 直线移动开始
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    public Vector3 MoveLine(Vector3 from, Vector3 to)
    {
        from.y = 0;
        to.y = 0;
        // Read before Reset() and before fromPos and toPos change, so it is where the previous leg
        // currently shows.
        var curPos = currentPosf;
        Vector3 dir = from - curPos;
        if (dir.sqrMagnitude > MagnitudeFlag && IsDebug)
        {
            // 从前一个目标点到新目标点出现的跳变
            Debug.LogFormat("[{0}]: {1}>>{2}>>{3}|{4}-------->{5}>>{6}", playerName, MagnitudeFlag, fromPos, from, curPos, dir, to);
        }
        // 如果不是同方向的过渡差值，做强制同步
        if (dir.sqrMagnitude > MagnitudeFlag)
        {
            // A gap larger than MagnitudeFlag restarts the visual path at from. A smaller gap
            // keeps the current position, so motion blends into the new leg.
            curPos = from;
        }
        curPos.y = 0;

        Reset();
        dir = to - from;
        // 如果移动距离太短，不做移动（目前允许最短移动距离是0.05格）
        if (dir.sqrMagnitude < 0.0025f)
        {
            totalTime = 0;
        }
        else
        {
            float distance = Vector3.Distance(from, to);
            //根据速度计算时间
            totalTime = distance / speed;
        }
        fromPos = from;
        toPos = to;
        startPosf = curPos;

        AppendLog("MoveLine()>>", "from=" + from, "to=" + to, "time=" + totalTime);
        return curPos;
    }
    protected void AppendLog(params string[] args)
    {
        if (IsDebug)
        {
            posLog.Append("[" + Time.realtimeSinceStartup + "]");
            for (int i = 0; i < args.Length; i++)
            {
                posLog.Append(args[i]);
            }
            posLog.AppendLine(string.Empty);
        }
    }
    public string GetLogText(bool clear = true)
    {
        var ret = posLog.ToString(0, posLog.Length);
        if (clear)
        {
            posLog.Remove(0, posLog.Length);
        }
        return ret;
    }
}
