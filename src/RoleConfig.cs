/*
 * Loads each child element of the role table into a RoleConfig keyed by Id, and Get looks one up.
 * Parse builds a new dictionary on each call, so a second load replaces the first. Get returns
 * null for an unknown id or before Parse has run.
 */
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 角色配置：模型、技能和炸弹、速度的初始值与上限
/// </summary>
public class RoleConfig
{
    public static readonly string urlKey = "RoleConfig";

    public int Id;
    /// <summary>
    /// 技能id(SkillConfig)，0 表示没有技能
    /// </summary>
    public int Skill;
    /// <summary>
    /// 战斗中的模型(role/下的预设)
    /// </summary>
    public string Char;
    /// <summary>
    /// 大厅展示用的模型(role/下的预设)
    /// </summary>
    public string ShowChar;
    public int MaxBombNum;
    public int MaxBombRange;
    public int DefaultBombNum;
    public int DefaultBombRange;
    public float DefaultMoveSpeed;
    /// <summary>
    /// 模型缩放
    /// </summary>
    public float Scale;

    static Dictionary<int, RoleConfig> Dictionary;

    public static void Parse(XmlNode node)
    {
        // Created before the null checks, so a missing node still leaves an empty table.
        Dictionary = new Dictionary<int, RoleConfig>();
        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
            {
                // The foreach casts every child to XmlElement, so a comment or text node in the
                // table throws.
                foreach (XmlElement item in nodeList)
                {
                    RoleConfig config = new RoleConfig();
                    // GetAttribute gives "" for a missing attribute, and int.Parse throws on it.
                    config.Id = int.Parse(item.GetAttribute("Id"));
                    config.Skill = int.Parse(item.GetAttribute("Skill"));
                    config.Char = item.GetAttribute("Char");
                    config.ShowChar = item.GetAttribute("ShowChar");
                    config.MaxBombNum = int.Parse(item.GetAttribute("MaxBombNum"));
                    config.MaxBombRange = int.Parse(item.GetAttribute("MaxBombRange"));
                    config.DefaultBombNum = int.Parse(item.GetAttribute("DefaultBombNum"));
                    config.DefaultBombRange = int.Parse(item.GetAttribute("DefaultBombRange"));
                    // float.Parse here follows the current culture's decimal separator.
                    config.DefaultMoveSpeed = float.Parse(item.GetAttribute("DefaultMoveSpeed"));
                    config.Scale = float.Parse(item.GetAttribute("Scale"));
                    // Add throws on a repeated Id, which ends the load at that row.
                    Dictionary.Add(config.Id, config);
                }
            }
        }
    }

    public static RoleConfig Get(int id)
    {
        // The null check covers calls made before Parse.
        if (Dictionary != null && Dictionary.ContainsKey(id))
        {
            return Dictionary[id];
        }
        return null;
    }
}
