/*
 * Reads a weighted item table from text of the form id:weight,id:weight and gives each entry a
 * cumulative range. An entry covers values from randomFlag up to, but not including, total, so a
 * roll between 0 and the last entry's total falls into exactly one entry.
 */
using galrera;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 机器人的物品概率
/// </summary>
public class AIItemPercVo {
    /// <summary>
    /// 奖励的物品ID
    /// </summary>
    public int itemId;

    /// <summary>
    /// 区域的机率，本区域所占的相对百分比
    /// </summary>
    public int percent;

    /// <summary>
    /// 最小的随机值开始值，百分比可能为60+20+20=100，这里就为0，60，80。给概率生成一个获取位置的方法提供信息
    /// </summary>
    public int randomFlag;

    /// <summary>
    /// Running sum of weights up to and including this entry. With "5:30,7:70" the first entry has
    /// total 30 and the second has total 100.
    /// </summary>
    internal int total = 0;

    public AIItemPercVo() {
    }

    /// <summary>
    /// 解析","分隔的物品和概率
    /// </summary>
    /// <returns>The text.</returns>
    /// <param name="text">Text.</param>
    internal static List<AIItemPercVo> ParseText(string text) {
        List<AIItemPercVo> list = new List<AIItemPercVo>();
        //格式  物品ID:百分比,物品ID:百分比
        string[] arr = text.Split(',');
        // This local holds the sum of the weights parsed so far. Each entry's randomFlag is taken
        // from it before its own weight is added.
        int total = 0;
        for (int i = 0; i < arr.Length; i++) {
            AIItemPercVo vo = new AIItemPercVo();
            // The entry is added before its text is parsed. A part without ':' throws
            // ArgumentOutOfRangeException at list2[1], after an empty entry is already in the
            // list.
            list.Add(vo);
            List<int> list2 = StrUtil.ParseTextToList<int>(arr[i], ':');
            vo.randomFlag = total;
            vo.itemId = list2[0];
            vo.percent = list2[1];
            //刷新本区域的总计值，右边为本点的百分比概率权重
            total += list2[1];
            vo.total = total;
        }
        return list;
    }
}
