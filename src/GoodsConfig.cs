/*
 * Loads shop goods from XML into a static table keyed by id and answers questions about one item:
 * its sale window, expiry, visibility and whether it is currently in use. Parse builds a
 * GoodsConfig from each child element, including its condition pairs and platform list. Get and
 * GetList then read that table, and GetList caches a list sorted by type and Sort. The status,
 * endTime and has fields hold per-player state that Reset clears, and endTime starts out as the
 * item's ActiveEndTime. The time checks compare configured start and end values directly with
 * MathUtil.GetServerTimestamp, so both must use the same unit.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;


public class GoodsConditionVo
{
    public static readonly int Star = 1;  //星星

    /// <summary>
    /// Both numbers come from one {a,b} match in the condition attribute: a goes to Key and b goes
    /// to Value.
    /// </summary>
    public int Key;
    public int Value;
}

public class GoodsConfig
{
    public static readonly string urlKey = "GoodsConfig";

    //物品
    public int Id;
    public string Name;
    public int type;            //类型
    public int value;
    public bool IsShow;         //是否显示在商店
    public string Icon;
    public int Sort;            //商店排序id

    public int ExpireTime;      //物品持续有效时间，单位分钟

    public int ActiveStartTime;     //活动时间
    public int ActiveEndTime;
    /// <summary>
    /// Filled by Parse from the platform_list attribute. It stays empty when the attribute is
    /// missing or holds only brackets.
    /// </summary>
    public List<string> platform_list = new List<string>();

    public int GetType;         //1兑换，2购买
    public int CostType;        //1元宝，2星，3红石
    public int CostNum;         //价格

    public string Desc;
    public List<GoodsConditionVo> conditionList;


    //状态
    public int status;          //状态 0：关闭 1：未获得 2：未过期 3：已过期
    public int endTime;         //到期时间
    public bool has;            //是否有

    public ActivityGoodsVO activityGoodsVO;//限时折扣的数据

    public void Reset()
    {
        // Clears only the per-player fields. endTime becomes 0, which hasOverdue treats as never
        // expiring, rather than going back to ActiveEndTime.
        status = 0;
        endTime = 0;
        has = false;
    }

    public static void Parse(XmlNode node)
    {
        // Replaces the table but keeps the list cached by GetList, so GetList goes on returning
        // the objects from the earlier parse.
        Dictionary = new Dictionary<int, GoodsConfig>();
        if (node != null)
        {
            //条件
            Regex regex = new Regex("{(\\d+),(\\d+)}", RegexOptions.IgnoreCase);

            XmlNodeList nodeList;
            nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
                foreach (XmlElement ele in nodeList)
                {
                    // Every numeric attribute goes through int.Parse. A missing one comes back
                    // from GetAttribute as an empty string, throws FormatException and stops the
                    // parse.
                    GoodsConfig vo = new GoodsConfig();

                    //物品
                    vo.Id = int.Parse(ele.GetAttribute("goods_id"));
                    vo.Name = ele.GetAttribute("name");
                    vo.type = int.Parse(ele.GetAttribute("type"));
                    vo.value = int.Parse(ele.GetAttribute("value"));
                    // Only the text 1 marks the item as shown; 0, 2 or any other number hides it.
                    vo.IsShow = int.Parse(ele.GetAttribute("is_show")) == 1;
                    vo.Icon = ele.GetAttribute("icon");
                    vo.Sort = int.Parse(ele.GetAttribute("sort"));

                    vo.ExpireTime = int.Parse(ele.GetAttribute("expire_time"));
                    vo.ActiveStartTime = int.Parse(ele.GetAttribute("start_time"));
                    vo.ActiveEndTime = int.Parse(ele.GetAttribute("end_time"));
                    vo.GetType = int.Parse(ele.GetAttribute("get_type"));
                    vo.CostType = int.Parse(ele.GetAttribute("cost_type"));
                    vo.CostNum = int.Parse(ele.GetAttribute("cost_num"));
                    vo.Desc = ele.GetAttribute("desc");
                    vo.endTime = vo.ActiveEndTime;
                    vo.conditionList = new List<GoodsConditionVo>();
                    string condition = ele.GetAttribute("condition");
                    // Each {digits,digits} group becomes one condition. For example "{1,30}{3,5}"
                    // gives Key 1 Value 30 and Key 3 Value 5, and text without such a group leaves
                    // the list empty.
                    if (regex.IsMatch(condition))
                    {
                        MatchCollection matcherCollection = regex.Matches(condition);
                        foreach (Match match in matcherCollection)
                        {
                            GoodsConditionVo gVo = new GoodsConditionVo();
                            gVo.Key = int.Parse(match.Groups[1].Value);
                            gVo.Value = int.Parse(match.Groups[2].Value);
                            vo.conditionList.Add(gVo);
                        }
                    }

                    vo.platform_list.Clear();
                    string platform = ele.GetAttribute("platform_list");
                    // Example: "[a, b]" loses its brackets and splits into "a" and " b". Pieces
                    // are not trimmed, and the empty pieces produced by "[]" or "a,,b" are
                    // dropped.
                    platform = platform.Trim().Replace("[", string.Empty);
                    platform = platform.Replace("]", string.Empty);
                    string[] plat_arr = platform.Split(',');
                    for (int i = 0; i < plat_arr.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(plat_arr[i]))
                        {
                            vo.platform_list.Add(plat_arr[i]);
                        }
                    }

                    // A repeated goods_id makes Add throw ArgumentException.
                    Dictionary.Add(vo.Id, vo);
                }
        }
    }


    //判断活动有效性
    public bool IsActived()
    {
        // The window is checked only when both ends are set; if either is 0 the item counts as
        // active. Both bounds are inclusive: with start 100 and end 200, now 200 is active and 201
        // is not.
        if (ActiveStartTime > 0 && ActiveEndTime > 0)
        {
            int now = MathUtil.GetServerTimestamp();
            if (now < ActiveStartTime || now > ActiveEndTime)
                return false;
        }
        return true;
    }

    //是否已经开始
    public bool hasOpen()
    {
        // A start of 0 means open from the beginning. Otherwise the item is open once now reaches
        // ActiveStartTime, and the end time is not consulted.
        if (ActiveStartTime == 0)
            return true;

        int now = MathUtil.GetServerTimestamp();
        if (now >= ActiveStartTime)
            return true;

        return false;
    }

    //判断物品过期
    public bool hasOverdue()
    {
        // An endTime of 0 never expires, whether it came from the config or from Reset. The item
        // counts as expired as soon as now equals endTime, whereas IsActived still treats now ==
        // ActiveEndTime as active.
        if (endTime == 0)
            return false;
        int now = MathUtil.GetServerTimestamp();
        Debug.Log("id:" + Id + "," + now + "," + endTime);
        if (now >= endTime)
            return true;
        return false;
    }

    //是否是活动物品
    public bool IsActivityGoods()
    {
        // Needs both ends nonzero, which is the same case in which IsActived actually checks the
        // window.
        if (ActiveStartTime != 0 && ActiveEndTime != 0)
            return true;
        return false;
    }

    /// <summary>
    /// The type parameter hides the field, so this.type is the item's own type and type is the one
    /// requested. filterType 1 shows only owned items, 0 also shows items that have activityGoodsVO
    /// set or an open sale window, and any other value shows nothing.
    /// </summary>
    public bool ShouldShow(int type, int filterType)
    {
        bool is_show = false;
        if (this.type == type && IsShow)
        {
            //显示拥有的，同时没有过期的
            if (filterType == 1)
            {
                if (has)
                    is_show = true;
            }
            //显示在售以及对应的活动物品
            else if (filterType == 0)
            {
                if (has)
                    is_show = true;
                else if (activityGoodsVO != null)
                    is_show = true;
                else if (IsActived())
                    is_show = true;
            }
        }
        return is_show;
    }

    public bool IsUsing()
    {
        // The role id is the default, so any type other than the three listed is compared with
        // LocalDataMgr.RoleID.
        int curId = LocalDataMgr.RoleID;
        if (type == (int)ProductType.ProductTypeCar)
            curId = LocalDataMgr.BombId;
        else if (type == (int)ProductType.ProductTypeRidEffect)
            curId = LocalDataMgr.RoleEffectId;
        else if (type == (int)ProductType.ProductTypeBombEffect)
            curId = LocalDataMgr.BombEffectId;

        return curId == Id;
    }


    static Dictionary<int, GoodsConfig> Dictionary;
    static List<GoodsConfig> dataList;

    public static GoodsConfig Get(int id)
    {
        if (Dictionary != null && Dictionary.ContainsKey(id))
        {
            return Dictionary[id];
        }
        return null;
    }

    /// <summary>
    /// Returns the live table, not a copy, and null before Parse.
    /// </summary>
    public static Dictionary<int, GoodsConfig> Get()
    {
        return Dictionary;
    }

    public static List<GoodsConfig> GetList()
    {
        // Built on the first call and reused after that. Throws NullReferenceException if Parse
        // has not run.
        if (dataList == null)
        {
            dataList = new List<GoodsConfig>();
            foreach (GoodsConfig vo in Dictionary.Values)
            {
                dataList.Add(vo);
            }
            dataList.Sort(Comparison);
        }
        return dataList;
    }

    /// <summary>
    /// Orders by type and then by Sort, both ascending. Items equal in both compare as 0, and
    /// List.Sort is not stable, so their relative order is not fixed.
    /// </summary>
    private static int Comparison(GoodsConfig a, GoodsConfig b)
    {
        if (a.type > b.type)
            return 1;
        else if (a.type < b.type)
            return -1;

        if (a.Sort > b.Sort)
            return 1;
        else if (a.Sort < b.Sort)
            return -1;
        return 0;
    }


}
