/*
 * Loads per-level win and loss rank and star values from an XML file fetched over HTTP and keeps
 * them in a static dictionary keyed by level Id. LoadXml starts a request only while the loaded
 * flag is false. OnXMLLoaded hands the Config element to Parse and sets the flag. GetDataByStar
 * turns a star count into a level through LevelConfig and then looks up the entry with that
 * level's Id here, so both tables must use the same Id values.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class OnlineLevelConfig
{
    public static readonly string urlKey = "online_config/OnlineLevelConfig";

    public int Id;
    public string Name;
    public int WinRank;
    public int WinStar;

    public int LostRank;
    public int LostStar;

    static Dictionary<int, OnlineLevelConfig> Dictionary;

    public static int version = 0;
    private static bool isLoaded = false;

    public static void Parse(XmlNode node)
    {
        // The new dictionary is assigned before it is filled, so a repeated Id or an unparsable
        // number stops the loop partway and leaves the table holding only the earlier entries.
        Dictionary = new Dictionary<int, OnlineLevelConfig>();
        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;

            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement item in nodeList)
                {
                    OnlineLevelConfig config = new OnlineLevelConfig();
                    config.Id = int.Parse(item.GetAttribute("Id"));
                    config.Name = item.GetAttribute("Name");

                    config.WinRank = int.Parse(item.GetAttribute("WinRank"));
                    config.WinStar = int.Parse(item.GetAttribute("WinStar"));
                    config.LostRank = int.Parse(item.GetAttribute("LostRank"));
                    config.LostStar = int.Parse(item.GetAttribute("LostStar"));

                    Dictionary.Add(config.Id, config);
                }
            }
        }
    }

    public static OnlineLevelConfig Get(int id)
    {
        if (Dictionary != null && Dictionary.ContainsKey(id))
        {
            return Dictionary[id];
        }

        return null;
    }

    public static Dictionary<int, OnlineLevelConfig> Get()
    {
        return Dictionary;
    }

    /// <summary>
    /// Returns null when this table has not been parsed, when LevelConfig has no level for the star
    /// count, or when no entry here has that level's Id.
    /// </summary>
    public static OnlineLevelConfig GetDataByStar(int star)
    {
        if(Dictionary == null)
        {
            return null;
        }

        LevelConfig config = LevelConfig.GetDataByStar(star);
        if(config == null)
        {
            return null;
        }

        return Get(config.Id);
    }

    /// <summary>
    /// There is no callback and no timestamp on the URL; because isLoaded is set only in the
    /// handler, two calls made before a response arrives send two requests.
    /// </summary>
    public static void LoadXml()
    {
        if (!isLoaded)
        {
            HttpLoader loader = HttpLoader.GetInstance("config/" + urlKey + ".xml", true);
            loader.Request(OnXMLLoaded, VersionConfig.GetVersion("OnlineLevelConfig"));
        }
    }

    static void OnXMLLoaded(WWW www)
    {
        if (www != null)
        {
            // The whole response is passed to LoadXml; no leading character is skipped here.
            StringReader sreader = new StringReader(www.text);
            XmlDocument xmldoc = new XmlDocument();

            try
            {
                xmldoc.LoadXml(sreader.ReadToEnd());
                XmlNode node = xmldoc.SelectSingleNode("Config");
                if (node != null)
                {
                    Parse(node);
                }
                // Marked loaded only once parsed, so a failed download or malformed XML is asked
                // for again by the next LoadXml.
                isLoaded = true;
            }
            catch(Exception e)
            {
                // The error is only logged, and no caller is notified that loading failed.
                Debug.Log(e);
            }
        }
    }
}
