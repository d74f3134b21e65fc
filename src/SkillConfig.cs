/*
 * Loads the skill table into SkillConfig entries keyed by Id. Each row's Effects text is split
 * into EffectConfig name and parameter pairs. Get returns null for an unknown id or before
 * loading.
 */
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 角色技能配置
/// </summary>
public class SkillConfig
{
    public static readonly string urlKey = "SkillConfig";

    public int Id;

    /// <summary>
    /// 技能动作时间(秒)，AI 放技能后等这么久再做别的
    /// </summary>
    public float SkillActTime;

    /// <summary>
    /// 冷却时间(秒)
    /// </summary>
    public float SkillCDTime;

    /// <summary>
    /// 技能包含的效果，配置写法 "效果名:参数;效果名:参数"
    /// </summary>
    public List<EffectConfig> EffectConfigs;

    static Dictionary<int, SkillConfig> Dictionary;

    public static void Parse(XmlNode node)
    {
        Dictionary = new Dictionary<int, SkillConfig>();
        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement item in nodeList)
                {
                    SkillConfig config = new SkillConfig();
                    config.Id = int.Parse(item.GetAttribute("Id"));
                    // Read with the invariant culture, so a dot is always the decimal separator.
                    // SkillCDTime below uses the current culture.
                    config.SkillActTime = float.Parse(item.GetAttribute("SkillActTime"), System.Globalization.CultureInfo.InvariantCulture);
                    config.SkillCDTime = float.Parse(item.GetAttribute("SkillCDTime"));
                    config.EffectConfigs = new List<EffectConfig>();
                    // Empty pieces are skipped, so "" gives no effects and a trailing ';' is
                    // harmless.
                    string[] effects = item.GetAttribute("Effects").Split(';');
                    for (int i = 0; i < effects.Length; i++)
                    {
                        if (string.IsNullOrEmpty(effects[i]))
                            continue;
                        // Split at the first ':' only, so the parameters may hold more colons:
                        // "A:1:2" gives name "A" and params "1:2".
                        string[] pair = effects[i].Split(new char[] { ':' }, 2);
                        EffectConfig effect = new EffectConfig();
                        effect.EffectName = pair[0];
                        // An effect written without ':' gets empty parameters.
                        effect.EffectParams = pair.Length > 1 ? pair[1] : string.Empty;
                        config.EffectConfigs.Add(effect);
                    }
                    // A repeated Id makes Add throw and stops the load.
                    Dictionary.Add(config.Id, config);
                }
            }
        }
    }

    public static SkillConfig Get(int id)
    {
        if (Dictionary != null && Dictionary.ContainsKey(id))
        {
            return Dictionary[id];
        }
        return null;
    }
}
