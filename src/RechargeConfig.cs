/*
 * Loads the recharge tiers from an XML file once and keeps them both by id and in file order.
 * LoadXml downloads on the first call; OnXMLLoaded parses the Config node through Parse and sets
 * isLoaded only when that succeeds, and the saved callback runs either way. Get and GetList read
 * the static tables; before any parse Get returns null and GetList the initial empty list.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 充值档位(从 CDN 下载)：id 即支付的 pay_id；哪些档位上架由 PlatformRechargeConfig 决定
/// </summary>
public class RechargeConfig
{
    public static readonly string urlKey = "online_config/RechargeConfig";

    public int id;
    public string title;
    public string des;
    /// <summary>
    /// 价格(元)，原样显示
    /// </summary>
    public string money;
    /// <summary>
    /// 得到的魔法石
    /// </summary>
    public int gold;
    public string sprite;
    /// <summary>
    /// 前 gift_sum 次购买额外赠送 gift_gold
    /// </summary>
    public int gift_sum;
    public int gift_gold;
    public bool is_hot;

    /// <summary>
    /// 已购买次数，由 pay/get_pay_sum_list 和支付成功更新
    /// </summary>
    public int buyCount;

    static Dictionary<int, RechargeConfig> Dictionary;
    static List<RechargeConfig> dataList = new List<RechargeConfig>();
    static bool isLoaded = false;
    /// <summary>
    /// One pending callback; a LoadXml made while a download is pending replaces it.
    /// </summary>
    static Action onLoaded;

    public static void Parse(XmlNode node)
    {
        // Both tables are replaced, not added to, so a parse leaves only the tiers in that node; a
        // null node leaves them empty.
        Dictionary = new Dictionary<int, RechargeConfig>();
        dataList = new List<RechargeConfig>();
        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement item in nodeList)
                {
                    RechargeConfig config = new RechargeConfig();
                    // GetAttribute gives an empty string for a missing attribute, so a missing
                    // numeric one makes int.Parse throw and the load counts as failed.
                    config.id = int.Parse(item.GetAttribute("id"));
                    config.title = item.GetAttribute("title");
                    config.des = item.GetAttribute("des");
                    config.money = item.GetAttribute("money");
                    config.gold = int.Parse(item.GetAttribute("gold"));
                    config.sprite = item.GetAttribute("sprite");
                    config.gift_sum = int.Parse(item.GetAttribute("gift_sum"));
                    config.gift_gold = int.Parse(item.GetAttribute("gift_gold"));
                    // Only the value 1 marks a tier as hot.
                    config.is_hot = int.Parse(item.GetAttribute("is_hot")) == 1;
                    // A repeated id makes Dictionary.Add throw, which OnXMLLoaded catches and
                    // logs, leaving isLoaded false and the tables holding the tiers parsed so far.
                    Dictionary.Add(config.id, config);
                    dataList.Add(config);
                }
            }
        }
    }

    public static RechargeConfig Get(int id)
    {
        if (Dictionary != null && Dictionary.ContainsKey(id))
        {
            return Dictionary[id];
        }
        return null;
    }

    /// <summary>
    /// 全部档位(表中顺序)；未加载时为空列表
    /// </summary>
    public static List<RechargeConfig> GetList()
    {
        return dataList;
    }

    /// <summary>
    /// 已加载过就直接回调；否则下载，成功才算加载过。无论成败都回调，失败时 Get 返回 null
    /// </summary>
    public static void LoadXml(Action callBack = null)
    {
        if (isLoaded)
        {
            if (callBack != null)
                callBack();
            return;
        }
        onLoaded = callBack;
        // The timestamp makes each request address differ; the version from VersionConfig is
        // passed to the loader.
        HttpLoader loader = HttpLoader.GetInstance("config/" + urlKey + ".xml?t=" + MathUtil.GetTimestamp(), true);
        loader.Request(OnXMLLoaded, VersionConfig.GetVersion("RechargeConfig"));
    }

    static void OnXMLLoaded(WWW www)
    {
        if (www != null && string.IsNullOrEmpty(www.error))
        {
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                //文件以 UTF-8 BOM 开头，去掉再解析
                xmldoc.LoadXml(www.text.TrimStart('\uFEFF'));
                Parse(xmldoc.SelectSingleNode("Config"));
                isLoaded = true;
            }
            catch (Exception e)
            {
                Debug.LogWarning(e);
            }
        }

        // The callback is taken and cleared before it runs, so a LoadXml called from inside it
        // stores its own callback instead of having it wiped.
        Action callBack = onLoaded;
        onLoaded = null;
        if (callBack != null)
            callBack();
    }
}
