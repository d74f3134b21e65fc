/*
 * Loads localized text rows into a static table keyed by Key and serves lookups by that key. Parse
 * fills only Key and Chinese, so every other language property stays null here. When a key
 * repeats, the first row is kept.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class LanguageConfig
{
    public static readonly string urlKey = "LanguageConfig";

    public string Key { get; set; }
    public string Chinese { get; set; }
    public string TChinese { get; set; }
    public string English { get; set; }
    public string French { get; set; }
    public string German { get; set; }
    public string Japanese { get; set; }
    public string Korean { get; set; }
    public string Italian { get; set; }
    public string Russian { get; set; }
    public string Arabic { get; set; }
    public string Portuguese { get; set; }
    public string Thai { get; set; }
    public string Turkish { get; set; }
    public string Spanish { get; set; }
    public string Indonesian { get; set; }
    public string Vietnamese { get; set; }


    static Dictionary<string, LanguageConfig> Dictionary;

    public static void Parse(XmlNode node)
    {
        Dictionary = new Dictionary<string, LanguageConfig>();
        if (node != null)
        {
            XmlNodeList nodeList;
            nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
                foreach (XmlElement ele in nodeList)
                {
                    LanguageConfig vo = new LanguageConfig();
                    // A row missing its Key attribute is stored under the empty string.
                    vo.Key = ele.GetAttribute("Key");
                    vo.Chinese = ele.GetAttribute("Chinese");
                    // Later rows with an existing key are skipped without a message, and so their
                    // text is not checked either.
                    if (!Dictionary.ContainsKey(vo.Key))
                    {
                        Dictionary.Add(vo.Key, vo);
                        // The Chinese text of each kept row goes through
                        // UnsafeConfig.CheckTextSafe. A text that fails is still stored and is
                        // only logged as an error.
                        if (!UnsafeConfig.CheckTextSafe(vo.Chinese))
                        {
                            Debug.LogError("包含敏感词:" + vo.Chinese);
                        }
                    }
                }
        }
    }
    public static LanguageConfig Get(string id)
    {
        if (Dictionary != null && Dictionary.ContainsKey(id))
        {
            return Dictionary[id];
        }
        return null;
    }
    public static Dictionary<string, LanguageConfig> Get()
    {
        return Dictionary;
    }
}
