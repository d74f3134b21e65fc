/*
 * Parses prop definitions from the child elements of a node into a static dictionary keyed by Id:
 * a name, an instruction text, an icon, model and pick-up resources, an alive time and an effect
 * with its type. Lookups go by Id, or return the whole table. Until Parse has run, both Get
 * overloads return null.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class PropConfig
{
    public static readonly string urlKey = "PropConfig";

    /// <summary>
    /// 序列Id
    /// </summary>
    public int Id;

    /// <summary>
    /// 名称
    /// </summary>
    public string Name;

    /// <summary>
    /// 说明文本
    /// </summary>
    public string Instruction;

    /// <summary>
    /// 图标
    /// </summary>
    public string Icon;

    /// <summary>
    /// 模型资源
    /// </summary>
    public string Res;

    /// <summary>
    /// 拾取模型资源
    /// </summary>
    public string PickUpRes;

    /// <summary>
    /// 存活时间
    /// </summary>
    public float AliveTime;

    public string Effect;
    public int EffectType;

    static Dictionary<int, PropConfig> Dictionary;
    public static void Parse(XmlNode node)
    {
        // Each Parse replaces the table; a repeated Id makes Add throw and leaves only the entries
        // read before it.
        Dictionary = new Dictionary<int, PropConfig>();
        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;

            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement item in nodeList)
                {
                    PropConfig config = new PropConfig();

                    config.Id = int.Parse(item.GetAttribute("Id"));
                    config.Name = item.GetAttribute("Name");
                    config.Instruction = item.GetAttribute("Instruction");
                    config.Icon = item.GetAttribute("Icon");
                    config.Res = item.GetAttribute("Res");
                    config.PickUpRes = item.GetAttribute("PickUpRes");
                    // float.Parse uses the current thread culture, so the decimal separator
                    // written in AliveTime has to match that culture.
                    config.AliveTime = float.Parse(item.GetAttribute("AliveTime"));
                    config.Effect = item.GetAttribute("Effect");
                    // Effect may be empty, but EffectType must always be an integer or the parse
                    // throws.
                    config.EffectType = int.Parse(item.GetAttribute("EffectType"));
                    Dictionary.Add(config.Id, config);
                }
            }
        }
    }

    /// <summary>
    /// Returns null both for an unknown id and before the table is parsed.
    /// </summary>
    public static PropConfig Get(int id)
    {
        if (Dictionary != null && Dictionary.ContainsKey(id))
        {
            return Dictionary[id];
        }

        return null;
    }

    public static Dictionary<int, PropConfig> Get()
    {
        return Dictionary;
    }
}
