/*
 * Reads key/value settings from XML into a static string-keyed lookup and returns them converted
 * to the requested type. Parse must run before Get, which converts the stored text with
 * Convert.ChangeType.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class GameClientConfig
{
    static Dictionary<string, KeyValueVo> Dictionary = null;
    public static readonly string urlKey = "online_config/GameClientConfig";

    public static void Parse(System.Xml.XmlNode node)
    {
        Dictionary = new Dictionary<string, KeyValueVo>();
        if (node != null)
        {
            System.Xml.XmlNodeList nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (System.Xml.XmlElement xe2 in nodeList)
                {
                    KeyValueVo temp = new KeyValueVo();
                    temp.Key = xe2.GetAttribute("Key");
                    temp.Value=xe2.GetAttribute("Value");
                    
                    // Keys must be unique, since Add throws on a duplicate.
                    Dictionary.Add(temp.Key, temp);
                }
            }
        }
	}

    public static T Get<T>(string Key)
    {
        if (Dictionary.ContainsKey(Key))
        {
            KeyValueVo vo = Dictionary[Key];
            // Converts with the invariant culture, so a stored "1.5" read as float gives 1.5 on
            // every device. Text that can't convert makes ChangeType throw.
            return (T)Convert.ChangeType(vo.Value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }
        // A missing key yields the type's default, such as 0 or null.
        return default(T);
    }
	
}
