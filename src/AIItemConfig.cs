/*
 * Parses AI item sets from XML into a static lookup keyed by id, each holding two integer lists
 * and two integer values. Get returns an entry, falls back to the first stored id when the key is
 * absent, and returns null only before Parse has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIItemConfig
{
    public static readonly string urlKey = "AIItemConfig";

    public int id;

    public List<int> dunpai = new List<int>();
    public List<int> kuangbao = new List<int>();
    public int jiansu;
    public int fanxiang;

    static Dictionary<int, AIItemConfig> Dictionary = null;
    /// <summary>
    /// Set by the first parsed entry with a nonzero id and kept across later calls to Parse.
    /// </summary>
    static int defaultId = 0;

    static public void Parse(System.Xml.XmlNode node)
    {
        Dictionary = new Dictionary<int, AIItemConfig>();
        if (node != null)
        {
            System.Xml.XmlNodeList nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (System.Xml.XmlElement xe2 in nodeList)
                {
                    AIItemConfig temp = new AIItemConfig();
                    temp.id = int.Parse(xe2.GetAttribute("id"));
                    // StrUtil splits the attribute on commas into a list of ints.
                    temp.dunpai = StrUtil.ParseTextToList<int>(xe2.GetAttribute("dunpai"),',');
                    temp.kuangbao = StrUtil.ParseTextToList<int>(xe2.GetAttribute("kuangbao"),',');
                    temp.jiansu = int.Parse(xe2.GetAttribute("jiansu"));
                    temp.fanxiang = int.Parse(xe2.GetAttribute("fanxiang"));
                    // Ids must be unique, since Add throws on a duplicate key.
                    Dictionary.Add(temp.id,temp);
                    if(defaultId == 0){
                        defaultId = temp.id;
                    }
                }
            }
        }
    }

    static public AIItemConfig Get(int id){
        if(Dictionary != null){
            if(Dictionary.ContainsKey(id)){
                return Dictionary[id];
            }else{
                // An unknown id resolves to the default entry rather than null.
                return Dictionary[defaultId];
            }
        }
        return null;
    }
}
