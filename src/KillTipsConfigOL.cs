/*
 * Loads kill-streak tips into a table keyed by StartCount and returns the tip for a kill count. A
 * count above the highest configured StartCount falls back to that highest entry.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;


public class KillTipsConfigOL
{

    public static readonly string urlKey = "online_config/OnlineKillTipsConfig";

    public int Key;
    public int StartCount;
    public string Res;
    public string Sound;
    public int Point;

    static Dictionary<int, KillTipsConfigOL> Dictionary;

    /// <summary>
    /// Highest StartCount seen so far. Parse only ever raises it and never resets it, so it carries
    /// over between parses.
    /// </summary>
    static int max; //最大连杀


    public static void Parse(XmlNode node)
    {
        Dictionary = new Dictionary<int, KillTipsConfigOL>();
        if (node != null)
        {
            XmlNodeList nodeList;
            nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
                foreach (XmlElement ele in nodeList)
                {
                    KillTipsConfigOL vo = new KillTipsConfigOL();
                    vo.Key = int.Parse(ele.GetAttribute("Key"));
                    vo.StartCount = int.Parse(ele.GetAttribute("StartCount"));
                    vo.Res = ele.GetAttribute("Res");
                    vo.Sound = ele.GetAttribute("Sound");
                    vo.Point = int.Parse(ele.GetAttribute("Point"));
                    // Keyed by StartCount, not Key, so two rows with the same StartCount make Add
                    // throw.
                    Dictionary.Add(vo.StartCount, vo);

                    if (max < vo.StartCount)
                        max = vo.StartCount;
                }
        }
    }

    public static KillTipsConfigOL Get(int count)
    {
        if (Dictionary == null)
            return null;

        // Example with counts 2, 3 and 5: Get(3) gives the 3 entry, Get(4) gives null and Get(8)
        // gives the 5 entry. With no rows, max stays 0 and Get(1) throws KeyNotFoundException.
        if (Dictionary.ContainsKey(count))
        {
            return Dictionary[count];
        }
        else if (count > max)//超过最大值，执行最大值的音效
        {
            return Dictionary[max];
        }
        return null;
    }
}
