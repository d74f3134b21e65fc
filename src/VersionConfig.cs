/*
 * Keeps the versions of online config tables in a static key-to-number map that GetVersion reads.
 * LoadXml asks for the XML, and OnXMLLoaded feeds it to Parse and sets isLoaded only once parsing
 * succeeds. The pending callback has one static slot, so a second LoadXml before the first answer
 * overwrites it and the first caller's callback is dropped.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 网上配置表的版本号(从 CDN 下载)。其它在线配置按这里的版本决定是否用本地缓存；
/// 表里没有的 Key 版本为 0。LoadXml 无论下载成败都会回调。
/// </summary>
public class VersionConfig
{
    public static readonly string urlKey = "online_config/VersionConfig";

    public string Key;
    public int Value;

    static Dictionary<string, int> Dictionary = new Dictionary<string, int>();
    static bool isLoaded = false;
    static Action onLoaded;

    public static void Parse(XmlNode node)
    {
        // Replaced rather than cleared: if int.Parse throws on a bad Value, the map left behind is
        // the new, partly filled one, not the previous one.
        Dictionary = new Dictionary<string, int>();
        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement item in nodeList)
                {
                    VersionConfig config = new VersionConfig();
                    config.Key = item.GetAttribute("Key");
                    config.Value = int.Parse(item.GetAttribute("Value"));
                    // Indexer assignment, so a repeated Key keeps its last Value instead of
                    // throwing.
                    Dictionary[config.Key] = config.Value;
                }
            }
        }
    }

    public static int GetVersion(string key)
    {
        int version;
        if (Dictionary.TryGetValue(key, out version))
        {
            return version;
        }
        return 0;
    }

    /// <summary>
    /// 已加载过就直接回调；否则下载(不用本地缓存)，成功才算加载过，失败下次再下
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
        HttpLoader loader = HttpLoader.GetInstance("config/" + urlKey + ".xml?t=" + MathUtil.GetTimestamp());
        loader.Request(OnXMLLoaded);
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

        // The slot is cleared before the call, so a callback that calls LoadXml again starts with
        // an empty slot.
        Action callBack = onLoaded;
        onLoaded = null;
        if (callBack != null)
            callBack();
    }
}
