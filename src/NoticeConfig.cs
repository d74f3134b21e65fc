/*
 * Holds notice entries parsed from XML, each with a title, button label, url, onClick string, a
 * show flag, a size and offset, and a set of platform names. Parse rebuilds the static list from
 * the children of the given node in document order, and Get returns that list, which is null
 * before the first Parse. IsFilter tests whether a platform is listed in one entry's set.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class NoticeConfig
{
    public static readonly string urlKey = "NoticeConfig";

    /// <summary>
    /// 序列Id
    /// </summary>
    public int type;
    public string title;
    public string btnLabel;
    public bool isShow;
    public string url;
    public string onClick;
    public int width;
    public int height;
    public int offsetX;
    public int offsetY;

    public List<string> platformFilters;

    /// <summary>
    /// Despite its name this is a list: entries keep their XML order and repeated type values are
    /// all kept.
    /// </summary>
    static List<NoticeConfig> Dictionary;
    public static void Parse(XmlNode node)
    {
        Dictionary = new List<NoticeConfig>();
        if(node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;

            if(nodeList != null && nodeList.Count > 0)
            {
                foreach(XmlElement item in nodeList)
                {
                    NoticeConfig config = new NoticeConfig();
                    config.type = int.Parse(item.GetAttribute("type"));
                    config.title = item.GetAttribute("title");
                    config.btnLabel = item.GetAttribute("btnLabel");
                    config.url = item.GetAttribute("url");
                    config.onClick = item.GetAttribute("onClick");
                    // isShow is true only for the value 1; any other integer gives false, and a
                    // missing or non-numeric value throws.
                    config.isShow = int.Parse(item.GetAttribute("isShow")) == 1;
                    config.width = int.Parse(item.GetAttribute("width"));
                    config.height = int.Parse(item.GetAttribute("height"));
                    config.offsetX = int.Parse(item.GetAttribute("offsetX"));
                    config.offsetY = int.Parse(item.GetAttribute("offsetY"));
                    // platformFilter is comma-separated: "a,,b" yields ["a","b"] because empty
                    // pieces are skipped, a missing attribute leaves the list empty, and spaces
                    // are kept, so "a, b" stores " b".
                    string filter = item.GetAttribute("platformFilter");
                    config.platformFilters = new List<string>();
                    if(!string.IsNullOrEmpty(filter))
                    {
                        string[] split = filter.Split(',');
                        for(int i = 0; i < split.Length; i++)
                        {
                            if(!string.IsNullOrEmpty(split[i]))
                            {
                                config.platformFilters.Add(split[i]);
                            }
                        }
                    }


                    Dictionary.Add(config);
                }
            }
        }
    }

    /// <summary>
    /// 判断平台是否被筛选出来了
    /// </summary>
    /// <param name="platform"></param>
    /// <returns></returns>
    public bool IsFilter(string platform)
    {
        // IndexOf compares strings exactly and case-sensitively; an entry with an empty filter
        // list returns false for every platform.
        return platformFilters.IndexOf(platform) >= 0;
    }

    public static List<NoticeConfig> Get()
    {
        return Dictionary;
    }
}
