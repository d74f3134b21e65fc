/*
 * Downloads activity opening settings once over HTTP and parses the Config root into a static
 * lookup keyed by type. Each entry holds a start and end time, a platform list and a list of
 * activity ids, both read from JSON arrays. LoadXml fires the request with one stored callback.
 * OnXMLLoaded parses the response, marks the data loaded and always invokes the callback, and
 * later LoadXml calls return through the callback at once.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using LitJson;

public class ActivityOpenConfig
{
    static Dictionary<int, ActivityOpenConfig> Dictionary = null;
    static bool isLoaded = false;
    static Action onLoaded;
    public int type;
    public int sign_type;
    public DateTime start_time;
    public DateTime end_time;
    public List<string> platfor_list = new List<string>();
    public List<int> activity_id_list = new List<int>();
    public static readonly string urlKey = "online_config/ActivityOpenConfig";

    public static void Parse(System.Xml.XmlNode node)
    {
        Dictionary = new Dictionary<int, ActivityOpenConfig>();
        if (node != null)
        {
            System.Xml.XmlNodeList nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (System.Xml.XmlElement xe2 in nodeList)
                {
                    ActivityOpenConfig temp = new ActivityOpenConfig();
                    temp.type = int.Parse(xe2.GetAttribute("type"));
                    temp.sign_type = int.Parse(xe2.GetAttribute("sign_type"));

                    string json_platform_list = xe2.GetAttribute("platform_list");
                    LitJson.JsonData itemData_platform_list = null;
                    // LitJson reads platform_list as a JSON array, and each element is stored as
                    // its string form.
                    itemData_platform_list = LitJson.JsonMapper.ToObject(xe2.GetAttribute("platform_list"));

                    for (int i = 0; i < itemData_platform_list.Count; i++)
                    {
                        temp.platfor_list.Add(itemData_platform_list[i].ToString());
                    }

                    json_platform_list = xe2.GetAttribute("start_time");
                    // DateTime.Parse uses the current culture, so the time text must match the
                    // device's date format.
                    temp.start_time = DateTime.Parse(json_platform_list);
                    json_platform_list = xe2.GetAttribute("end_time");
                    temp.end_time = DateTime.Parse(json_platform_list);

                    // Example: an activity_id_list of [3,7] yields the ints 3 and 7, each parsed
                    // from its string form.
                    itemData_platform_list = LitJson.JsonMapper.ToObject(xe2.GetAttribute("activity_id_list"));

                    for (int i = 0; i < itemData_platform_list.Count; i++)
                    {
                        temp.activity_id_list.Add(int.Parse(itemData_platform_list[i].ToString()));
                    }

                    // Keyed by type, so each type may appear only once, or Add throws.
                    Dictionary.Add(temp.type, temp);
                }
            }
        }
    }

    public static ActivityOpenConfig Get(int Key)
    {
        // Returns null if called before Parse has created the dictionary.
        if (Dictionary != null && Dictionary.ContainsKey(Key))
        {
            ActivityOpenConfig vo = Dictionary[Key];
            return vo;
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
            return;
        }

        // Only the latest callback is kept while a request is pending.
        onLoaded = callBack;
        HttpLoader loader1 = HttpLoader.GetInstance("config/" + urlKey + ".xml?t=" + MathUtil.GetTimestamp(), true);
        loader1.Request(OnXMLLoaded,VersionConfig.GetVersion("ActivityOpenConfig"));
    }

    private static void OnXMLLoaded(WWW www)
    {
        if (www != null)
        {
            System.IO.StringReader txt = new System.IO.StringReader(www.text);
            System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();
            // Skips the first character of the response before the remainder is parsed.
            txt.Read();
            try
            {
                xdoc.LoadXml(txt.ReadToEnd());
                System.Xml.XmlNode xn = xdoc.SelectSingleNode("Config");
                if (xn != null)
                {
                    // Without a Config root, Parse isn't called and the lookup keeps what it held.
                    Parse(xn);
                }
                // Marked loaded only once parsed, so a failed download or a bad response is asked
                // for again by the next LoadXml.
                isLoaded = true;
            }
            catch (Exception e)
            {
                // Failures are logged as warnings, and the callback below still runs.
                Debug.LogWarning(e);
            }
        }

        // Invoked on success and on failure alike, so callers must check Get for null.
        if (onLoaded != null)
        {
            onLoaded();
        }
    }
}
