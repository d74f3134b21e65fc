/*
 * Loads titled text blocks from XML into a static dictionary keyed by Key. Get returns an entry or
 * null, and GetText reduces that to its content or an empty string.
 */
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 弹窗等处用的成段文字，按 Key 取
/// </summary>
public class TextContentConfig
{
    public static readonly string urlKey = "TextContentConfig";

    public string Key;
    public string title;
    public string content;

    static Dictionary<string, TextContentConfig> Dictionary;

    public static void Parse(XmlNode node)
    {
        Dictionary = new Dictionary<string, TextContentConfig>();
        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement item in nodeList)
                {
                    TextContentConfig config = new TextContentConfig();
                    config.Key = item.GetAttribute("Key");
                    config.title = item.GetAttribute("title");
                    //表里的换行写作 \n
                    config.content = item.GetAttribute("content").Replace("\\n", "\n");
                    // A repeated Key makes Add throw, which ends Parse with the earlier entries
                    // kept.
                    Dictionary.Add(config.Key, config);
                }
            }
        }
    }

    public static TextContentConfig Get(string key)
    {
        // Before Parse runs the dictionary is null, so every key misses.
        if (Dictionary != null && Dictionary.ContainsKey(key))
        {
            return Dictionary[key];
        }
        return null;
    }

    /// <summary>
    /// 取正文；没有这个 Key 时返回空串
    /// </summary>
    public static string GetText(string key)
    {
        TextContentConfig config = Get(key);
        return config != null ? config.content : string.Empty;
    }
}
