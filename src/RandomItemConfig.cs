/*
 * Picks a random item id weighted by each item's rate. Parse lays the entries end to end on a
 * number line: each entry's index is the sum of the rates before it, and the grand total is stored
 * in TotalRate. GetRandomId draws a number in [0, TotalRate) and returns the entry whose span
 * contains it.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class RandomItemConfig
{
    public static readonly string urlKey = "ItemConfig";

    /// <summary>
    /// 序列Id
    /// </summary>
    public int index { get; private set; }
    public int id;
    public int rate;
    public string desc;

    static List<RandomItemConfig> mList;

    public static int TotalRate { get; private set; }
    public static void Parse(XmlNode node)
    {
        mList = new List<RandomItemConfig>();
        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;

            if (nodeList != null && nodeList.Count > 0)
            {
                int index = 0;
                foreach (XmlElement item in nodeList)
                {
                    RandomItemConfig config = new RandomItemConfig();

                    config.id = int.Parse(item.GetAttribute("ID"));
                    // A rate of 0 gives the item an empty span, so it can only be picked by the
                    // uniform fallback.
                    config.rate = int.Parse(item.GetAttribute("rate"));
                    config.desc = item.GetAttribute("Des");
                    config.index = index;

                    // For rates 10, 30 and 60 the indexes are 0, 10 and 40 and TotalRate is 100.
                    index += config.rate;

                    mList.Add(config);
                }

                // TotalRate is set only when the node has children.
                TotalRate = index;
            }
        }
    }

    /// <summary>
    /// 随机一个物品Id
    /// </summary>
    /// <returns></returns>
    public static int GetRandomId()
    {
        // The int overload of Random.Range excludes its maximum. With the rates above, a draw of
        // 25 falls in [10, 40) and returns the second id; with a TotalRate of 0 the draw is 0 and
        // no span matches.
        int randRate = UnityEngine.Random.Range(0, TotalRate);
        foreach(RandomItemConfig item in mList)
        {
            if(randRate >= item.index && randRate < (item.index + item.rate))
            {
                return item.id;
            }
        }

        // If no span matched, for example when all rates are 0, an entry is chosen uniformly; an
        // empty list makes this index throw.
        randRate = UnityEngine.Random.Range(0, mList.Count);
        return mList[randRate].id;
    }
}
