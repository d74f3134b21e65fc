/*
 * Loads the cumulative sign-in rewards into one list per month. Each list is sorted by Id after
 * the load, and Get hands out a copy of a month's list.
 */
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 累计签到奖励：每月几档，Id 从1开始连续编号(服务器按 Id 回复已领取的档)
/// </summary>
public class SignAccumulativeAwardCofing : SinginAwardBaseVo
{
    public static readonly string urlKey = "SignAccumulativeAwardCofing";

    public int month;
    public int Id;
    public string Name;
    /// <summary>
    /// 累计签到多少天可领
    /// </summary>
    public int SignDays;
    /// <summary>
    /// 可领取时是否显示光效
    /// </summary>
    public bool effectShow;

    /// <summary>
    /// Not read from the table. It stays 0 until other code sets it.
    /// </summary>
    public int status;          //0 不可领 1 可领 2 已领

    static Dictionary<int, List<SignAccumulativeAwardCofing>> Dictionary;

    public static void Parse(XmlNode node)
    {
        Dictionary = new Dictionary<int, List<SignAccumulativeAwardCofing>>();
        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement item in nodeList)
                {
                    SignAccumulativeAwardCofing config = new SignAccumulativeAwardCofing();
                    config.month = int.Parse(item.GetAttribute("month"));
                    config.Id = int.Parse(item.GetAttribute("Id"));
                    config.Name = item.GetAttribute("Name");
                    config.SignDays = int.Parse(item.GetAttribute("SignDays"));
                    // Only "1" gives true. Any other number gives false, and text that isn't a
                    // number throws.
                    config.effectShow = int.Parse(item.GetAttribute("effectShow")) == 1;
                    // The award text is parsed by SinginAwardVo.ParseList, for example "1:10,2:5".
                    config.awardList = SinginAwardVo.ParseList(item.GetAttribute("awards"));
                    if (!Dictionary.ContainsKey(config.month))
                    {
                        Dictionary.Add(config.month, new List<SignAccumulativeAwardCofing>());
                    }
                    Dictionary[config.month].Add(config);
                }
            }
        }
        // Sorted only after every row is read, so row order in the table doesn't matter.
        foreach (List<SignAccumulativeAwardCofing> list in Dictionary.Values)
        {
            list.Sort((a, b) => a.Id - b.Id);
        }
    }

    /// <summary>
    /// 某月的累计奖励(按 Id 排好)，返回新列表；没有配置时为空列表
    /// </summary>
    public static List<SignAccumulativeAwardCofing> Get(int month)
    {
        if (Dictionary != null && Dictionary.ContainsKey(month))
        {
            // The list is a copy, but its items are the stored objects, so a status set on them is
            // still there on the next Get.
            return new List<SignAccumulativeAwardCofing>(Dictionary[month]);
        }
        return new List<SignAccumulativeAwardCofing>();
    }
}
