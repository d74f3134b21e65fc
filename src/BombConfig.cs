/*
 * Parses bomb display settings from XML into a static lookup keyed by Id, with names, a resource
 * string, scales and UI angle and offset vectors. Get(id) falls back to the first stored Id for
 * unknown keys and returns null only before Parse. Get() hands out the lookup itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class BombConfig
{
    public static readonly string urlKey = "BombConfig";

    public int Id;
    public string Res;
    public string Name;
    public string Instruction;
    public float Scale;
    public float UIScale;
    public Vector3 UIAngle = Vector3.zero;
    public Vector3 UIOffset = Vector3.zero;

    static Dictionary<int, BombConfig> Dictionary = null;
    /// <summary>
    /// Set by the first parsed entry with a nonzero Id and kept across later calls to Parse.
    /// </summary>
    static int defaultId = 0;

    static public void Parse(System.Xml.XmlNode node)  
    {  
        Dictionary = new Dictionary<int, BombConfig>();
        if (node != null)
        {
            System.Xml.XmlNodeList nodeList = node.ChildNodes;  
            if (nodeList != null && nodeList.Count > 0)
            {
                foreach (System.Xml.XmlElement xe2 in nodeList)
                {
                    BombConfig temp = new BombConfig();
                    temp.Id = int.Parse(xe2.GetAttribute("Id"));
                    temp.Res = xe2.GetAttribute("Res");
                    temp.Name = xe2.GetAttribute("Name");
                    temp.Instruction = xe2.GetAttribute("Instruction");
                    // float.Parse follows the current culture, so decimal separators must match
                    // it.
                    temp.Scale = float.Parse(xe2.GetAttribute("Scale"));
                    temp.UIScale = float.Parse(xe2.GetAttribute("UIScale"));
                    // MathUtil.PaseVector3 turns the attribute text into a Vector3.
                    temp.UIAngle = MathUtil.PaseVector3(xe2.GetAttribute("UIAngle"));
                    temp.UIOffset = MathUtil.PaseVector3(xe2.GetAttribute("UIOffset"));
                    // Ids must be unique, or Add throws and the entries read so far remain.
                    Dictionary.Add(temp.Id, temp);   
                    if (defaultId == 0)
                    {
                        defaultId = temp.Id;
                    }
                }  
            }  
        }
    }

    static public BombConfig Get(int id)
    {
        if (Dictionary != null)
        {
            if (Dictionary.ContainsKey(id))
            {
                return Dictionary[id];
            }
            else
            {
                // Unknown ids resolve to the default bomb rather than null.
                return Dictionary[defaultId];
            }
        }
        return null;
    }

    static public Dictionary<int, BombConfig> Get() 
    {
        // Returns the stored dictionary object itself, so changes made by callers affect every
        // later Get.
        return Dictionary;
    }
}
