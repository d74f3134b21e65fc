/*
 * Loads the daily sign-in rows into one list per month, sorted by day Id. Get returns a copy of a
 * month's list. The status fields are left for the sign-in screen to fill.
 */
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 每日签到：每月每天一行，Id 为当月第几天
/// </summary>
public class SignConfig : SinginAwardBaseVo
{
    public static readonly string urlKey = "SignConfig";

    /// <summary>
    /// 当前选中的日子(Id)
    /// </summary>
    public static int selectedId;

    public int month;
    public int Id;
    /// <summary>
    /// 补签花费的货币：2 泡泡糖，其它为金豆
    /// </summary>
    public int CostType;

    //状态，由签到界面按服务器数据设置
    public int status;          //0 未到 1 漏签 2 已签
    public bool isToday;
    /// <summary>
    /// Not read from the table. It keeps its value on the shared object until set again.
    /// </summary>
    public int needNum;         //补签需要的数量

    static Dictionary<int, List<SignConfig>> Dictionary;

    public bool IsSelected()
    {
        return Id == selectedId;
    }

    public static void Parse(XmlNode node)
    {
        Dictionary = new Dictionary<int, List<SignConfig>>();
        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement item in nodeList)
                {
                    SignConfig config = new SignConfig();
                    config.month = int.Parse(item.GetAttribute("month"));
                    config.Id = int.Parse(item.GetAttribute("Id"));
                    // Read as a plain number; the class comment says which value means which
                    // currency.
                    config.CostType = int.Parse(item.GetAttribute("CostType"));
                    config.awardList = SinginAwardVo.ParseList(item.GetAttribute("awards"));
                    if (!Dictionary.ContainsKey(config.month))
                    {
                        Dictionary.Add(config.month, new List<SignConfig>());
                    }
                    Dictionary[config.month].Add(config);
                }
            }
        }
        foreach (List<SignConfig> list in Dictionary.Values)
        {
            // Sorted after the whole load, so a month's days come out in Id order whatever the row
            // order.
            list.Sort((a, b) => a.Id - b.Id);
        }
    }

    /// <summary>
    /// 某月的签到日(按 Id 排好)，返回新列表；没有配置时为空列表
    /// </summary>
    public static List<SignConfig> Get(int month)
    {
        if (Dictionary != null && Dictionary.ContainsKey(month))
        {
            // A new list holding the same objects, so status, isToday and needNum set on them
            // carry over to later calls.
            return new List<SignConfig>(Dictionary[month]);
        }
        return new List<SignConfig>();
    }
}
