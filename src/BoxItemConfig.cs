/*
 * Parses box items from XML and supports picking one id at random weighted by each rate. Parse
 * gives every entry an index equal to the sum of the rates before it and stores the grand total in
 * TotalRate. GetRandomId draws below TotalRate and returns the entry whose range holds the draw.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoxItemConfig
{
    public static readonly string urlKey = "BoxItemConfig";

    public int id;
    public int rate;
    public string desc;
    
    /// <summary>
    /// Start of this entry's range, which covers index up to but not including index + rate.
    /// </summary>
    public int index { get;private set; }

    public static int TotalRate { get; private set; }

    static Dictionary<int, BoxItemConfig> Dictionary = null;

    static public void Parse(System.Xml.XmlNode node)
    {
        Dictionary = new Dictionary<int, BoxItemConfig>();
        if (node != null)
        {
            System.Xml.XmlNodeList nodeList = node.ChildNodes;
            if (nodeList != null && nodeList.Count > 0)
            {
                int tempIndex = 0;
                foreach (System.Xml.XmlElement xe2 in nodeList)
                {
                    BoxItemConfig temp = new BoxItemConfig();
                    temp.id = int.Parse(xe2.GetAttribute("ID"));
                    temp.rate = int.Parse(xe2.GetAttribute("rate"));
                    temp.desc = xe2.GetAttribute("Des");
                    temp.index = tempIndex;
                    // Example: rates 10 then 30 give indexes 0 and 10 and a TotalRate of 40.
                    tempIndex += temp.rate;
                    Dictionary.Add(temp.id, temp);
                }
                // Only set when there are child elements; otherwise TotalRate keeps its earlier
                // value.
                TotalRate = tempIndex;
            }
        }
    }

    static public BoxItemConfig Get(int id)
    {
        if (Dictionary != null && Dictionary.ContainsKey(id))
        {
            return Dictionary[id];
        }
        return null;
    }

    static public int GetRandomId()
    {
        // The draw runs from 0 to TotalRate-1; with the example, a draw of 25 selects the second
        // entry.
        int value = UnityEngine.Random.Range(0,TotalRate);
        // The ranges are disjoint, so Dictionary's enumeration order doesn't affect the result.
        foreach (BoxItemConfig vo in Dictionary.Values)
        { 
            if(value >= vo.index && value < vo.index + vo.rate){
                return vo.id;
            }
        }
        // Returned when no range covers the draw.
        return 0;
    }
}
