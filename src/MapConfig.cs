/*
 * Holds one map's settings, read from a single XML element by ParseXml, which is the only method
 * that can set the properties.
 */
using UnityEngine;
using System.Xml;


public class MapConfig 
{
    public MapConfig() 
    {

    }

    public uint m_mapID { get; private set; }
    public uint mapType { get; private set; }
    public string Scene { get; private set; }
    public string SceneProps { get; private set; }
    public string MiniMap { get; private set; }

    public string CanDestroy { get; private set; }
    public string UnDestroy { get; private set; }

    public string Grass { get; private set; }
    public float Scale { get; private set; }

    public void ParseXml(XmlElement ele)
    {
        // A null element leaves every property at its default of 0 or null.
        if (ele == null)
            return;
        m_mapID = uint.Parse(ele.GetAttribute("mapid"));
        mapType = uint.Parse(ele.GetAttribute("type"));
        Scene = ele.GetAttribute("Scene");
        SceneProps = ele.GetAttribute("SceneProps");
        MiniMap = ele.GetAttribute("MiniMap");
        CanDestroy = ele.GetAttribute("CanDestroy");
        UnDestroy = ele.GetAttribute("UnDestroy");
        Grass = ele.GetAttribute("Grass");
        // float.Parse uses the current culture, unlike GameConfig.Get, so the decimal separator in
        // scale must match the machine's.
        Scale = float.Parse(ele.GetAttribute("scale"));
    }
}
