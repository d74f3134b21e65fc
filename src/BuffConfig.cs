/*
 * Parses buff settings from XML into a static lookup keyed by Id, covering names, effect strings,
 * a duration and several integer codes. Get returns null for unknown ids and before Parse, and
 * Get() returns the lookup itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffConfig
{
    public static readonly string urlKey = "BuffConfig";

    public int Id;
    public string BuffName;
    public string BuffEffect;
    public string BuffEndEffect;
    /// <summary>
    /// A separate field from BuffEndEffect; XML attribute names are case-sensitive, so each is read
    /// from its own attribute.
    /// </summary>
    public string Buffendeffect;
    public int ClientStatus;
    public float BuffTime;
    public int BuffAction;
    public int BuffType;
    public int Good;

    static Dictionary<int, BuffConfig> Dictionary = null;  

    static public void Parse(System.Xml.XmlNode node)  
    {  
        // A new Parse discards all entries from the previous one.
        Dictionary = new Dictionary<int, BuffConfig>();  
        if (node != null)
        {
            System.Xml.XmlNodeList nodeList = node.ChildNodes;  
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (System.Xml.XmlElement xe2 in nodeList)
                {
                    BuffConfig temp = new BuffConfig();                  
                    temp.Id = int.Parse(xe2.GetAttribute("Id"));
                    temp.BuffName = xe2.GetAttribute("BuffName");
                    temp.BuffEffect = xe2.GetAttribute("BuffEffect");
                    temp.BuffEndEffect = xe2.GetAttribute("BuffEndEffect");
                    temp.Buffendeffect = xe2.GetAttribute("Buffendeffect");
                    temp.ClientStatus = int.Parse(xe2.GetAttribute("ClientStatus"));
                    // BuffTime is parsed with the current culture's number format.
                    temp.BuffTime = float.Parse(xe2.GetAttribute("BuffTime"));
                    temp.BuffAction = int.Parse(xe2.GetAttribute("BuffAction"));
                    temp.BuffType = int.Parse(xe2.GetAttribute("BuffType"));
                    // All integer attributes must be present and numeric, or int.Parse throws.
                    temp.Good = int.Parse(xe2.GetAttribute("Good"));
                    // Ids must be unique, or Add throws partway through the list.
                    Dictionary.Add(temp.Id, temp);   
                }
            }
        }
    }  

    static public BuffConfig Get(int id)  
    {
        if (Dictionary != null 
            && Dictionary.ContainsKey(id))
        {
            return Dictionary[id];
        }
        // There is no fallback entry, so callers must handle null.
        return null;
    }  

    static public Dictionary<int, BuffConfig> Get() 
    {
        // The same dictionary object the class uses, or null before Parse.
        return Dictionary;
    }
}
