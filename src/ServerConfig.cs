/*
 * Keeps the game server table keyed by server Name. The table comes from two sources: Parse reads
 * the local XML defaults, and ParseJson swaps in the server-sent list. Get(name) finds one entry,
 * and Get() returns the live table.
 */
using System.Collections.Generic;
using System.Xml;
using LitJson;

/// <summary>
/// 游戏服(主 socket)列表，按服务器名字索引。
/// 本地表先提供默认列表，登录后 single/get_server_list 返回的 list 替换整张表：
/// list 的每一项 {"key","name","domain","port","protocol_url"}
/// </summary>
public class ServerConfig
{
    public static readonly string urlKey = "ServerConfig";

    public string Key;
    public string Name;
    public string Domain;
    public int Port;
    public string ProtocolUrl;

    static Dictionary<string, ServerConfig> Dictionary;

    public static void Parse(XmlNode node)
    {
        Dictionary = new Dictionary<string, ServerConfig>();
        if (node != null)
        {
            XmlNodeList nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (XmlElement item in nodeList)
                {
                    ServerConfig config = new ServerConfig();
                    config.Key = item.GetAttribute("Key");
                    config.Name = item.GetAttribute("Name");
                    config.Domain = item.GetAttribute("Domain");
                    config.Port = int.Parse(item.GetAttribute("Port"));
                    config.ProtocolUrl = item.GetAttribute("ProtocolUrl");
                    // Keyed by Name, not Key; a repeated Name makes Add throw here.
                    Dictionary.Add(config.Name, config);
                }
            }
        }
    }

    public static void ParseJson(JsonData list)
    {
        // Filled in a local dictionary and swapped in only at the end. A bad entry that throws
        // therefore leaves the previous table in place, and Get never sees a half-built one.
        Dictionary<string, ServerConfig> dict = new Dictionary<string, ServerConfig>();
        for (int i = 0; i < list.Count; i++)
        {
            JsonData item = list[i];
            ServerConfig config = new ServerConfig();
            config.Key = item["key"].ToString();
            config.Name = item["name"].ToString();
            config.Domain = item["domain"].ToString();
            // Parsed from the text form, so a port sent as 8080 or as "8080" gives the same value.
            config.Port = int.Parse(item["port"].ToString());
            // protocol_url may be missing; it then becomes an empty string.
            config.ProtocolUrl = item.Keys.Contains("protocol_url") ? item["protocol_url"].ToString() : string.Empty;
            // The indexer lets a later entry with the same name replace an earlier one, unlike
            // Parse.
            dict[config.Name] = config;
        }
        Dictionary = dict;
    }

    public static ServerConfig Get(string name)
    {
        // The name check matters because ContainsKey(null) throws ArgumentNullException.
        if (Dictionary != null && name != null && Dictionary.ContainsKey(name))
        {
            return Dictionary[name];
        }
        return null;
    }

    public static Dictionary<string, ServerConfig> Get()
    {
        return Dictionary;
    }
}
