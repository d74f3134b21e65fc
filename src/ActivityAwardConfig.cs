/*
 * Downloads activity award settings once over HTTP, parses the Config root into a static lookup
 * keyed by activity_id, and answers Get from that lookup. LoadXml starts the request and stores
 * one callback. OnXMLLoaded parses the response, sets isLoaded and then runs the callback. Once
 * loaded, later LoadXml calls run their callback at once without a request.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class ActivityAwardConfig
{
    static Dictionary<int, ActivityAwardConfig> Dictionary = null;
    static bool isLoaded = false;
    static Action onLoaded;
    public int activity_id;
    public int type;
    public int unique_type;
    public int need_days;
    List<ActivityAwardVO> awardVOList = new List<ActivityAwardVO>();

    public static readonly string urlKey = "online_config/ActivityAwardConfig";

    public static void Parse(System.Xml.XmlNode node)
    {
        Dictionary = new Dictionary<int, ActivityAwardConfig>();
        if (node != null)
        {
            System.Xml.XmlNodeList nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (System.Xml.XmlElement xe2 in nodeList)
                {
                    ActivityAwardConfig temp = new ActivityAwardConfig();
                    temp.activity_id = int.Parse(xe2.GetAttribute("activity_id"));
                    temp.type = int.Parse(xe2.GetAttribute("type"));
                    temp.unique_type = int.Parse(xe2.GetAttribute("unique_type"));
                    temp.need_days = int.Parse(xe2.GetAttribute("need_days"));
                    // Keyed by activity_id, so each activity id may appear only once, or Add
                    // throws.
                    Dictionary.Add(temp.activity_id, temp);
                }
            }
        }
    }

    public static ActivityAwardConfig Get(int Key)
    {
        // Returns null if called before Parse has created the dictionary.
        if (Dictionary != null && Dictionary.ContainsKey(Key))
        {
            ActivityAwardConfig vo = Dictionary[Key];
            return vo;
        }
        return null;
    }

    public static void LoadXml(Action callBack = null)
    {
        // After one successful load, the callback runs synchronously and nothing is fetched again.
        if (isLoaded)
        {
            if (callBack != null)
            {
                callBack();
            }
            return;
        }

        // Only one pending callback is kept; a second LoadXml before the response arrives replaces
        // the first.
        onLoaded = callBack;
        // The timestamp query makes each request URL distinct.
        HttpLoader loader1 = HttpLoader.GetInstance("config/" + urlKey + ".xml?t=" + MathUtil.GetTimestamp(), true);
        loader1.Request(OnXMLLoaded,VersionConfig.GetVersion("ActivityAwardConfig"));
    }

    private static void OnXMLLoaded(WWW www)
    {
        if (www != null)
        {
            System.IO.StringReader txt = new System.IO.StringReader(www.text);
            System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();
            // Drops the first character of the response text before the rest is given to the XML
            // parser.
            txt.Read();
            try
            {
                xdoc.LoadXml(txt.ReadToEnd());
                System.Xml.XmlNode xn = xdoc.SelectSingleNode("Config");
                if (xn != null)
                {
                    // A response without a Config root still reaches the isLoaded line without
                    // calling Parse, so the lookup keeps its previous contents.
                    Parse(xn);
                }
                // Marked loaded only once parsed, so a failed download or a bad response is asked
                // for again by the next LoadXml.
                isLoaded = true;
            }
            catch (Exception e)
            {
                // Parse errors are only logged; control still falls through to the callback.
                Debug.Log(e);
            }
        }

        // The callback runs whether or not loading succeeded, and even when www is null.
        if (onLoaded != null)
        {
            onLoaded();
        }
    }
}
