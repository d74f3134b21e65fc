/*
 * Loads kill tips into a static table keyed by Key and looks them up by that key.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class KillTipsConfig
{
    public static readonly string urlKey = "KillTipsConfig";

    public int Key;
    public int StartCount;
    public string Res;
    public string Sound;
    public int Point;

    static Dictionary<int, KillTipsConfig> Dictionary;

    public static void Parse(XmlNode node)
    {
        Dictionary = new Dictionary<int, KillTipsConfig>();
        if (node != null)
        {
            XmlNodeList nodeList;
            nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
                foreach (XmlElement ele in nodeList)
                {
                    KillTipsConfig vo = new KillTipsConfig();
                    vo.Key = int.Parse(ele.GetAttribute("Key"));
                    vo.StartCount = int.Parse(ele.GetAttribute("StartCount"));
                    vo.Res = ele.GetAttribute("Res");
                    vo.Sound = ele.GetAttribute("Sound");
                    vo.Point = int.Parse(ele.GetAttribute("Point"));
                    // Unlike KillTipsConfigOL, rows are keyed by Key rather than StartCount, so a
                    // repeated Key is what makes Add throw here.
                    Dictionary.Add(vo.Key, vo);
                }
        }
    }
    /// <summary>
    /// Exact match only, with no fallback to a highest entry: an unknown id returns null, and so
    /// does any id before Parse.
    /// </summary>
    public static KillTipsConfig Get(int id)
    {
        if (Dictionary != null && Dictionary.ContainsKey(id))
        {
            return Dictionary[id];
        }
        return null;
    }
    public static Dictionary<int, KillTipsConfig> Get()
    {
        return Dictionary;
    }
}
