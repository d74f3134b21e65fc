/*
 * Loads the role effect table into RoleFxConfig entries keyed by Id, read back through Get. Each
 * Parse call replaces the whole table, and Get returns null for an unknown id or before loading.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 角色特效(坐骑光环等)配置
/// </summary>
public class RoleFxConfig
{
    public static readonly string urlKey = "RoleFxConfig";

    public int Id;
    /// <summary>
    /// 特效资源(fx/下的预设)
    /// </summary>
    public string Res;
    /// <summary>
    /// 在展示界面里的位置偏移，写法 "x,y,z"
    /// </summary>
    public Vector3 UIOffset = Vector3.zero;

    static Dictionary<int, RoleFxConfig> Dictionary;

    public static void Parse(XmlNode node)
    {
        Dictionary = new Dictionary<int, RoleFxConfig>();
        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement item in nodeList)
                {
                    RoleFxConfig config = new RoleFxConfig();
                    config.Id = int.Parse(item.GetAttribute("Id"));
                    config.Res = item.GetAttribute("Res");
                    // The Vector3.zero initialiser is overwritten by whatever MathUtil.PaseVector3
                    // returns for the attribute text.
                    config.UIOffset = MathUtil.PaseVector3(item.GetAttribute("UIOffset"));
                    // A repeated Id makes Add throw and stops the load.
                    Dictionary.Add(config.Id, config);
                }
            }
        }
    }

    public static RoleFxConfig Get(int id)
    {
        if (Dictionary != null && Dictionary.ContainsKey(id))
        {
            return Dictionary[id];
        }
        return null;
    }
}
