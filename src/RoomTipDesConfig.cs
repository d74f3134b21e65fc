/*
 * Groups the room tip rows by type, keeping table order within each type. Get returns the list for
 * a type, or an empty list.
 */
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 房间模式的提示文字，按类型分组：1 房间模式界面(随机取一条)，2 房间准备界面(逐条显示)
/// </summary>
public class RoomTipDesConfig
{
    public static readonly string urlKey = "RoomTipDesConfig";

    public int type;
    public string Des;

    static Dictionary<int, List<RoomTipDesConfig>> Dictionary;

    public static void Parse(XmlNode node)
    {
        Dictionary = new Dictionary<int, List<RoomTipDesConfig>>();
        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement item in nodeList)
                {
                    RoomTipDesConfig config = new RoomTipDesConfig();
                    config.type = int.Parse(item.GetAttribute("type"));
                    config.Des = item.GetAttribute("Des");
                    // The first row of a type creates its list, so types need not be contiguous in
                    // the table.
                    if (!Dictionary.ContainsKey(config.type))
                    {
                        Dictionary.Add(config.type, new List<RoomTipDesConfig>());
                    }
                    Dictionary[config.type].Add(config);
                }
            }
        }
    }

    /// <summary>
    /// 某类型的提示(表中顺序)；没有时为空列表
    /// </summary>
    public static List<RoomTipDesConfig> Get(int type)
    {
        // The list returned for a known type is the stored one, so a caller that changes it
        // changes the table.
        if (Dictionary != null && Dictionary.ContainsKey(type))
        {
            return Dictionary[type];
        }
        return new List<RoomTipDesConfig>();
    }
}
