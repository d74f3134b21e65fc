/*
 * Fetches the item description XML over HTTP and keeps it as a static table keyed by ID. LoadXml
 * calls back at once when the data is already loaded; otherwise it stores the callback and starts
 * a request. OnXMLLoaded parses the reply through Parse and then runs the stored callback. Get
 * returns null until a reply has been parsed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class ItemDesConfig
{
    public static readonly string urlKey = "online_config/ItemDesConfig";

    public int id;
    public string name;         //名字
    public string spriteName;   //icon
    public string des;          //描述

    static Dictionary<int, ItemDesConfig> Dictionary;

    static bool isLoaded = false;   //xml是否已加载了
    static Action onLoaded;


    public static void Parse(XmlNode node)
    {
        Dictionary = new Dictionary<int, ItemDesConfig>();
        if (node != null)
        {
            XmlNodeList nodeList;
            nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
                foreach (XmlElement ele in nodeList)
                {
                    ItemDesConfig vo = new ItemDesConfig();
                    vo.id = int.Parse(ele.GetAttribute("ID"));
                    vo.name = ele.GetAttribute("name");
                    vo.spriteName = ele.GetAttribute("spriteName");
                    vo.des = ele.GetAttribute("Des");
                    Dictionary.Add(vo.id, vo);
                }
        }
    }

    public static Dictionary<int, ItemDesConfig> Get()
    {
        return Dictionary;
    }

    public static void LoadXml(Action callBack = null)
    {
        if (isLoaded)
        {
            if (callBack != null)
                callBack();
            return;
        }
        // A second LoadXml made before the first reply arrives replaces the stored callback and
        // calls HttpLoader again.
        onLoaded = callBack;
        // The current timestamp is appended as the t query value, so each request URL differs.
        HttpLoader wwwLoader = HttpLoader.GetInstance("config/" + urlKey + ".xml?t=" + MathUtil.GetTimestamp(), true);
        wwwLoader.Request(OnXMLLoaded, VersionConfig.GetVersion("ItemDesConfig"));
    }

    private static void OnXMLLoaded(WWW www)
    {
        if (www != null)
        {
            StringReader xmlReader = new StringReader(www.text);
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the document are not
            // fetched.
            xmldoc.XmlResolver = null;
            // Consumes the first character, so LoadXml sees the text from its second character on.
            xmlReader.Read();
            try
            {
                xmldoc.LoadXml(xmlReader.ReadToEnd());
                // A reply without a Config root skips Parse but still sets isLoaded, leaving the
                // table as it was.
                XmlNode node = xmldoc.SelectSingleNode("Config");
                if (node != null)
                {
                    Parse(node);
                }
                // Marked loaded only once parsed, so a failed download or a bad response is asked
                // for again by the next LoadXml.
                isLoaded = true;
            }
            catch (Exception ex)
            {
                Debug.LogWarning(ex);
            }
        }
        // Runs even when www is null or parsing threw, so being called does not tell the callback
        // that loading succeeded. The stored callback is also not cleared afterwards.
        if (onLoaded != null)
            onLoaded();
    }
}
