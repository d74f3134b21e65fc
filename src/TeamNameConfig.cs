/*
 * Loads team name groups from XML into a static dictionary keyed by Id, which GetTeamNameConfig
 * reads; before Parse runs, lookups return null.
 */
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 组队模式的队名组：服务器给出用哪一组(GroupNameId)，队伍id(从0起)为组内下标
/// </summary>
public class TeamNameConfig
{
    public static readonly string urlKey = "TeamNameConfig";

    public int Id;
    public List<string> teamNameList;

    static Dictionary<int, TeamNameConfig> Dictionary;

    public static void Parse(XmlNode node)
    {
        Dictionary = new Dictionary<int, TeamNameConfig>();
        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement item in nodeList)
                {
                    TeamNameConfig config = new TeamNameConfig();
                    config.Id = int.Parse(item.GetAttribute("Id"));
                    //写法 "红队|蓝队|绿队"
                    config.teamNameList = new List<string>(item.GetAttribute("names").Split('|'));
                    // A repeated Id makes Add throw, which ends Parse with the earlier groups
                    // kept.
                    Dictionary.Add(config.Id, config);
                }
            }
        }
    }

    public static TeamNameConfig GetTeamNameConfig(int id)
    {
        if (Dictionary != null && Dictionary.ContainsKey(id))
        {
            return Dictionary[id];
        }
        return null;
    }
}
