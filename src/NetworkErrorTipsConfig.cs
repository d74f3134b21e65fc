/*
 * Downloads a table of network error tips as XML over HTTP and keeps each entry's description in a
 * static dictionary keyed by its numeric Code. LoadXml runs the callback at once if an earlier
 * load succeeded. Otherwise it stores the callback and requests the file. OnXMLLoaded skips the
 * first character of the response, parses the Config element through Parse, sets the loaded flag
 * and then runs the stored callback. Both Get overloads return null until Parse has run.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class NetworkErrorTipsConfig
{
    public int Id;
    public string Des;

    private static Dictionary<int, NetworkErrorTipsConfig> Dictionary;
    private static bool isLoaded = false;
    /// <summary>
    /// Only one callback is kept, so a second LoadXml made before the first response arrives
    /// replaces the first caller's callback.
    /// </summary>
    private static Action onLoaded;
    public static readonly string urlKey = "online_config/NetworkErrorTipsConfig";
    public static void Parse(XmlNode node)
    {
        // Each Parse replaces the whole table instead of merging into it.
        Dictionary = new Dictionary<int, NetworkErrorTipsConfig>();
        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;

            if (nodeList != null && nodeList.Count > 0)
            {
                // The foreach casts every child to XmlElement, so every child of Config must be an
                // element.
                foreach (XmlElement item in nodeList)
                {
                    NetworkErrorTipsConfig config = new NetworkErrorTipsConfig();    
                    // GetAttribute returns an empty string for a missing attribute, so a missing
                    // or non-numeric Code makes int.Parse throw.
                    config.Id = int.Parse(item.GetAttribute("Code"));                  
                    config.Des = item.GetAttribute("Des");
                 
                    // A repeated Code makes Add throw, leaving the table holding only the entries
                    // read before it.
                    Dictionary.Add(config.Id, config);;
                }
            }
        }
    }

    public static void LoadXml(Action callBack = null)
    {
        if(isLoaded)
        {
            if(callBack != null)
            {
                callBack();
            }
        }
        else
        {
            onLoaded = callBack;
            // The timestamp query makes every request URL distinct.
            HttpLoader loader = HttpLoader.GetInstance("config/" + urlKey + ".xml?t=" + MathUtil.GetTimestamp(), true);
            loader.Request(OnXMLLoaded, VersionConfig.GetVersion("NetworkErrorTipsConfig"));
        }
    }

    static void OnXMLLoaded(WWW www)
    {
        if (www != null)
        {
            StringReader sreader = new StringReader(www.text);
            XmlDocument xmldoc = new XmlDocument();
            // This read consumes the first character of the response, so LoadXml only sees the
            // text after it.
            sreader.Read();
            try
            {
                xmldoc.LoadXml(sreader.ReadToEnd());
                XmlNode node = xmldoc.SelectSingleNode("Config");
                if (node != null)
                {
                    Parse(node);
                }
                // Marked loaded only once parsed, so a failed download or a bad response is asked
                // for again by the next LoadXml.
                isLoaded = true;
            }
            catch(Exception e)
            {
                Debug.LogWarning(e);
            }
        }

        // This runs even when www is null or parsing threw, so the callback must not assume that
        // Get will find data; onLoaded is also not cleared afterwards.
        if(onLoaded != null)
        {
            onLoaded();
        }
    }

    public static NetworkErrorTipsConfig Get(int id)
    {
        if (Dictionary != null && Dictionary.ContainsKey(id))
        {
            return Dictionary[id];
        }

        return null;
    }

    public static Dictionary<int, NetworkErrorTipsConfig> Get()
    {
        return Dictionary;
    }
}
