/*
 * Loads blocked words from XML into a static list that CheckTextSafe scans for any occurrence in a
 * text.
 */
using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 敏感词表：名字、签名等用户输入里不能出现的词
/// </summary>
public class UnsafeConfig
{
    public static readonly string urlKey = "UnsafeConfig";

    public string Word;

    static List<string> words;

    public static void Parse(XmlNode node)
    {
        words = new List<string>();
        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement item in nodeList)
                {
                    string word = item.GetAttribute("Word");
                    // Empty or missing Word attributes are skipped, since an empty word would be
                    // found in every text.
                    if (!string.IsNullOrEmpty(word))
                    {
                        words.Add(word);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 文本不含任何敏感词(不分大小写)时返回 true；词表未加载或文本为空也算安全
    /// </summary>
    public static bool CheckTextSafe(string text)
    {
        if (words == null || string.IsNullOrEmpty(text))
            return true;
        for (int i = 0; i < words.Count; i++)
        {
            // This is a plain substring match with ordinal case folding: the word "abc" makes
            // "xABCy" unsafe, and the first hit ends the scan.
            if (text.IndexOf(words[i], StringComparison.OrdinalIgnoreCase) >= 0)
                return false;
        }
        return true;
    }
}
