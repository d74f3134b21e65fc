/*
 * Loads name entries into a static table keyed by the Type attribute, each entry holding two name
 * keys.
 */
using System;
using System.Collections.Generic;
using System.Xml;


public class NameConfig
{
    public static readonly string urlKey = "NameConfig";

    public string Type;
    public string NameKey1;
    public string NameKey2;
   
    static Dictionary<string, NameConfig> Dictionary;

    public static void Parse(XmlNode node)
    {
        Dictionary = new Dictionary<string, NameConfig>();
        if (node != null)
        {
            XmlNodeList nodeList;
            nodeList = node.ChildNodes;
            if (nodeList != null  && nodeList.Count >0)
            foreach (XmlElement ele in nodeList)
            {
              
                NameConfig vo = new NameConfig();
                vo.Type = ele.GetAttribute("Type");
                vo.NameKey1 = ele.GetAttribute("NameKey1");
                vo.NameKey2 = ele.GetAttribute("NameKey2");
              
                // A repeated Type throws ArgumentException, and a row without a Type attribute is
                // stored under the empty string.
                Dictionary.Add(vo.Type, vo);
            }


        }
    }
    /// <summary>
    /// Returns null before Parse or for an unknown Type.
    /// </summary>
    public static NameConfig Get(string id)
    {
        if (Dictionary != null && Dictionary.ContainsKey(id))
        {
            return Dictionary[id];
        }
        return null;
    }
    
    public static Dictionary<string, NameConfig> Get()
    {
        return Dictionary;
    }

  
}
