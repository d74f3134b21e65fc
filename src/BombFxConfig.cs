/*
 * Parses bomb effect settings from XML into a static lookup keyed by Id. Each entry stores a show
 * string, nine resource strings, a name and an instruction, taken verbatim from attributes. Get
 * returns null both for unknown ids and before Parse has run, and Get() exposes the whole lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class BombFxConfig  
{
    public static readonly string urlKey = "BombFxConfig";

    public int Id;
    public string Show;
    public string ResC;
    public string ResD;
    public string ResL;
    public string ResR;
    public string ResU;
    public string ResOD;
    public string ResOL;
    public string ResOR;
    public string ResOU;
    public string Name;
    public string Instruction;

    static Dictionary<int, BombFxConfig> Dictionary = null;  

    static public void Parse(System.Xml.XmlNode node)  
    {  
        // Each Parse replaces the whole lookup, so entries from an earlier call are dropped.
        Dictionary = new Dictionary<int, BombFxConfig>();  
        if (node != null)
        {
            System.Xml.XmlNodeList nodeList = node.ChildNodes;  
            if (nodeList != null && nodeList.Count > 0)
            {
                // Every child is cast to XmlElement, so the node should contain elements only.
                foreach (System.Xml.XmlElement xe2 in nodeList)
                {
                    BombFxConfig temp = new BombFxConfig();                  
                    // Only Id is converted; a missing or non-numeric Id makes int.Parse throw.
                    temp.Id = int.Parse(xe2.GetAttribute("Id"));
                    temp.Show = xe2.GetAttribute("Show");
                    // The resource attributes are copied as plain strings, with no parsing or
                    // checking.
                    temp.ResC = xe2.GetAttribute("ResC");
                    temp.ResD = xe2.GetAttribute("ResD");
                    temp.ResL = xe2.GetAttribute("ResL");
                    temp.ResR = xe2.GetAttribute("ResR");
                    temp.ResU = xe2.GetAttribute("ResU");
                    temp.ResOD = xe2.GetAttribute("ResOD");
                    temp.ResOL = xe2.GetAttribute("ResOL");
                    temp.ResOR = xe2.GetAttribute("ResOR");
                    temp.ResOU = xe2.GetAttribute("ResOU");
                    temp.Name = xe2.GetAttribute("Name");
                    temp.Instruction = xe2.GetAttribute("Instruction");
                    // Ids must be unique, or Add throws and later children are not read.
                    Dictionary.Add(temp.Id, temp);   
                }
            }
        }
    }  

    /// <summary>
    /// Unlike BombConfig.Get, there is no default entry, so an unknown id yields null.
    /// </summary>
    static public BombFxConfig Get(int id)  
    {
        if (Dictionary != null 
            && Dictionary.ContainsKey(id))
        {
            return Dictionary[id];
        }
        return null;
    }  

    static public Dictionary<int, BombFxConfig> Get() 
    {
        // Returns the live dictionary object, or null before Parse.
        return Dictionary;
    }
}
