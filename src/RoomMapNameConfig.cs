/*
 * Loads the selectable room maps into RoomMapNameConfig entries keyed by map Id. Get(id) returns
 * one entry, or null, and Get() returns the whole table. Each Parse call replaces the table.
 */
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 房间模式可选地图：Id 为地图id(room_config/RoomMapConfig 里的 mapid)，Name 为显示名，spName 为图标
/// </summary>
public class RoomMapNameConfig
{
    public static readonly string urlKey = "RoomMapNameConfig";

    public int Id;
    public string Name;
    public string spName;

    static Dictionary<int, RoomMapNameConfig> Dictionary;

    public static void Parse(XmlNode node)
    {
        Dictionary = new Dictionary<int, RoomMapNameConfig>();
        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement item in nodeList)
                {
                    RoomMapNameConfig config = new RoomMapNameConfig();
                    config.Id = int.Parse(item.GetAttribute("Id"));
                    config.Name = item.GetAttribute("Name");
                    config.spName = item.GetAttribute("spName");
                    // Add throws on a repeated Id.
                    Dictionary.Add(config.Id, config);
                }
            }
        }
    }

    public static RoomMapNameConfig Get(int id)
    {
        if (Dictionary != null && Dictionary.ContainsKey(id))
        {
            return Dictionary[id];
        }
        return null;
    }

    /// <summary>
    /// Returns the stored dictionary itself, not a copy, so a caller that changes it changes the
    /// table. Before Parse it returns null.
    /// </summary>
    public static Dictionary<int, RoomMapNameConfig> Get()
    {
        return Dictionary;
    }
}
