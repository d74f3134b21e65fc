/*
 * Loads mail templates into a static table keyed by id, keeping title, sender and content as raw
 * attribute text.
 */
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// 邮件模版配置
/// </summary>
public class MailContentConfig
{
    public static readonly string urlKey = "MailContentConfig";

    public int id;          //id
    public string title;    //标题
    public string sender;   //发送者
    public string content;  //内容

    static Dictionary<int, MailContentConfig> Dictionary;

    public static void Parse(XmlNode node)
    {
        Dictionary = new Dictionary<int, MailContentConfig>();
        if (node != null)
        {
            XmlNodeList nodeList;
            nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
                foreach (XmlElement ele in nodeList)
                {
                    MailContentConfig vo = new MailContentConfig();
                    vo.id = int.Parse(ele.GetAttribute("id"));
                    vo.title = ele.GetAttribute("title");
                    vo.sender = ele.GetAttribute("sender");
                    vo.content = ele.GetAttribute("content");
                    // A repeated id makes Add throw ArgumentException, and a missing id attribute
                    // throws FormatException one step earlier.
                    Dictionary.Add(vo.id, vo);
                }
        }
    }

    public static Dictionary<int, MailContentConfig> Get()
    {
        return Dictionary;
    }

    /// <summary>
    /// Returns null both before Parse and for an unknown id.
    /// </summary>
    public static MailContentConfig Get(int id)
    {
        MailContentConfig config = null;
        if (Dictionary != null && Dictionary.ContainsKey(id))
        {
            config = Dictionary[id];
        }
        return config;
    }
}
