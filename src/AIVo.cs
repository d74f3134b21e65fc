/*
 * Describes one scripted action: a priority, a value, a delay in seconds, an action type and an
 * optional area. CreateData reads all of these from one comma-separated line of integers.
 */
using galrera;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 活动机器人的单个动作
/// </summary>
public class AIVo {
    /// <summary>
    /// 优先级，未知
    /// </summary>
    public int priority;

    /// <summary>
    /// 具体地址了参数替代了，无意义
    /// </summary>
    public int value;

    /// <summary>
    /// 点击时间
    /// </summary>
    public float time;

    /// <summary>
    /// 动作类型，ai
    /// </summary>
    public AIActionType actionType;

    public int width;
    public int height;

    public AIVo() {
    }

    /// <summary>
    /// True when either dimension is positive. When CreateData receives fewer than five numbers,
    /// both stay 0 and this returns false.
    /// </summary>
    public bool HasArea() {
        return width > 0 || height > 0;
    }

    internal static AIVo CreateData(AIActionType actionType, string text) {
        AIVo vo = new AIVo();
        //priority,value,time(毫秒),width,height
        List<int> list = StrUtil.ParseTextToList<int>(text);
        int i = 0;
        vo.priority = list[i++];
        vo.value = list[i++];
        // The delay is given in milliseconds and stored in seconds, so "5,0,1500" gives time 1.5.
        vo.time = list[i++] * 0.001f;
        vo.actionType = actionType;
        if (list.Count >= 5) {
            vo.width = list[i++];
            vo.height = list[i++];
        }
        return vo;
    }
}
