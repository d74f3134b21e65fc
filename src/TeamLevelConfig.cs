/*
 * Loads star bands from XML into a static list that GetConfigByStarNum scans; before Parse has
 * run, every lookup returns null.
 */
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 组队模式按星数分档的升降星规则：星数在 [minStar, maxStar] 内的玩家，第一名加 winStar，第三名减 lostStar
/// </summary>
public class TeamLevelConfig
{
    public static readonly string urlKey = "TeamLevelConfig";

    public int minStar;
    public int maxStar;
    public int winStar;
    public int lostStar;

    static List<TeamLevelConfig> list;

    public static void Parse(XmlNode node)
    {
        // The list is replaced on each call, so a second Parse drops the old bands. A missing or
        // non-numeric attribute makes int.Parse throw, which keeps the rows read so far.
        list = new List<TeamLevelConfig>();
        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement item in nodeList)
                {
                    TeamLevelConfig config = new TeamLevelConfig();
                    config.minStar = int.Parse(item.GetAttribute("minStar"));
                    config.maxStar = int.Parse(item.GetAttribute("maxStar"));
                    config.winStar = int.Parse(item.GetAttribute("winStar"));
                    config.lostStar = int.Parse(item.GetAttribute("lostStar"));
                    list.Add(config);
                }
            }
        }
    }

    /// <summary>
    /// 星数所在的档；没有对应的档时返回 null
    /// </summary>
    public static TeamLevelConfig GetConfigByStarNum(int star)
    {
        if (list == null)
            return null;
        for (int i = 0; i < list.Count; i++)
        {
            // Both ends are inclusive and the first matching band in file order wins: with bands
            // 0-9 and 10-19, star 10 gets the second.
            if (star >= list[i].minStar && star <= list[i].maxStar)
                return list[i];
        }
        return null;
    }
}
