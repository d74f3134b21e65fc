/*
 * Tracks the burst times registered for one cell and reports whether a moment falls between the
 * earliest and latest of them, widened by a margin. minTime and maxTime stay 0 while no time is
 * held, and CheckTime treats that as no warning.
 */
using UnityEngine;
using System.Collections.Generic;
public class WarningData
{
    private readonly float defaultOffset = 0.075f;//默认偏差时间
    public int gridId;
    private List<float> timeList = new List<float>();

    public int count {
        get { return timeList.Count; }
    }
    public float minTime { get; private set; }
    public float maxTime { get; private set; }

    public void Reset()
    {
        timeList.Clear();
        minTime = 0;
        maxTime = 0;
    }

    public bool CheckTime(float time, float offset = 0.1f)
    {
        offset += defaultOffset;
        // Times 10 and 12 with an offset of 0.1 give a window from 9.825 to 12.175.
        return minTime > 0 && (time >= minTime - offset) && (time <= maxTime + offset);
    }

    public void AddTime(float time)
    {
        if (time > 0) {
            timeList.Add(time);
            // A bound of 0 or less counts as unset, so the first time becomes both bounds.
            minTime = minTime <= 0 || minTime > time ? time : minTime;
            maxTime = maxTime <= 0 || maxTime < time ? time : maxTime;
        }
    }

    public void RemoveTime(float time)
    {
        if (time > 0) {
            // Removes one equal entry and rescans the rest. Removing the last entry sets both
            // bounds back to 0.
            if (timeList.Remove(time)) {
                minTime = 0;
                maxTime = 0;
                for (int i = 0; i < timeList.Count; i++) {
                    time = timeList[i];
                    minTime = minTime <= 0 || minTime > time ? time : minTime;
                    maxTime = maxTime <= 0 || maxTime < time ? time : maxTime;
                }
            }
        }
    }
}
