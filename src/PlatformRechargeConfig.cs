/*
 * Maps platform names to lists of pay ids read from an XML file whose entries carry a JSON array
 * in their pay_id_list attribute. LoadXml runs the callback at once after a successful load.
 * Otherwise it stores the callback and requests a URL made distinct by a timestamp. OnXMLLoaded
 * drops the first character of the response, passes Config to Parse and marks the table loaded. It
 * then invokes the stored callback even if the download or parsing failed. Get returns null for an
 * unknown platform or before any load.
 */
using System;
using System.IO;
using LitJson;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class PlatformRechargeConfig
{
    public static readonly string urlKey = "online_config/PlatformRechargeConfig";

    public string platform;
    public string des;
    /// <summary>
    /// Each instance gets its own list, so Parse can append ids to it directly.
    /// </summary>
    public List<int> pay_id_list = new List<int>();
    static Dictionary<string, PlatformRechargeConfig> Dictionary;

    private static bool isLoaded = false;
    private static Action onLoaded;
    public static void Parse(XmlNode node)
    {
        // Each Parse replaces the table; a platform name that appears twice makes Add throw
        // partway through.
        Dictionary = new Dictionary<string, PlatformRechargeConfig>();
        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;

            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement item in nodeList)
                {
                    PlatformRechargeConfig config = new PlatformRechargeConfig();

                    config.platform = item.GetAttribute("platform");
                    // The description is read from the attribute named desc, not des.
                    config.des = item.GetAttribute("desc");

                    JsonData jdata = null;
                    // For an attribute of "[3,7,12]" the JSON array has Count 3, and each element
                    // is turned to text and parsed, giving pay_id_list [3, 7, 12].
                    jdata = JsonMapper.ToObject(item.GetAttribute("pay_id_list"));
                    for (int i = 0; i < jdata.Count; i++)
                    {
                        config.pay_id_list.Add(int.Parse(jdata[i].ToString()));
                    }

     

                    Dictionary.Add(config.platform, config);
                    
                }
            }
        }
    }


    /// <summary>
    /// 获得数据
    /// </summary>
    /// <param name="Key"></param>
    /// <returns></returns>
    public static PlatformRechargeConfig Get(string Key)
    {
        // A null Key makes ContainsKey throw ArgumentNullException once the dictionary exists.
        if (Dictionary != null && Dictionary.ContainsKey(Key))
        {
            PlatformRechargeConfig config = Dictionary[Key];
            return config;
        }
        return null;
    }

    public static void LoadXml(Action callBack = null)
    {
        if (isLoaded)
        {
            if (callBack != null)
            {
                callBack();
            }
        }
        else
        {
            // A later LoadXml made before the response arrives overwrites this callback, so only
            // the last caller is notified.
            onLoaded = callBack;
            HttpLoader loader = HttpLoader.GetInstance("config/" + urlKey + ".xml?t=" + MathUtil.GetTimestamp(), true);
            loader.Request(OnXMLLoaded, VersionConfig.GetVersion("PlatformRechargeConfig"));
        }
    }

    static void OnXMLLoaded(WWW www)
    {
        if (www != null)
        {
            StringReader sreader = new StringReader(www.text);
            XmlDocument xmldoc = new XmlDocument();
            // This read consumes the first character, so LoadXml parses only the remaining text.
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
            catch (Exception e)
            {
                Debug.LogWarning(e);
            }
        }

        // This runs whether or not parsing succeeded, and onLoaded is not cleared, so callers must
        // check Get for null.
        if (onLoaded != null)
        {
            onLoaded();
        }
    }

}
