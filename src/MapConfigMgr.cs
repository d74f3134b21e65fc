/*
 * Loads map definitions from four XML configs and serves them by id. Init must run before any
 * lookup: the first file fills the local table, the other three fill the online table, and the
 * first id met in each file becomes that file's default. GetMap falls back to a default for
 * unknown ids, and GetRandomMapId picks from the local table only.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

//地图配置
public class MapConfigMgr : Singleton<MapConfigMgr>
{   
    private Dictionary<uint, MapConfig> dictMapCfg;
    private Dictionary<uint, MapConfig> onlineMapCfg;
    /// <summary>
    /// Holds the first map id of each file, in the order of the cfgs array; 0 means none has been
    /// read yet.
    /// </summary>
    uint[] defaultId = new uint[4];
    public void Init()
    {
        dictMapCfg = new Dictionary<uint, MapConfig>();
        onlineMapCfg = new Dictionary<uint, MapConfig>();

        string[] cfgs = { "MapConfig", "online_config/OnlineMapConfig", "room_config/RoomMapConfig", "team_config/RoomMapConfig" };
        for (int j = 0; j < cfgs.Length; j++)
        {
            var doc = GameResMgr.Instance.GetXmlByName(cfgs[j]);
            if (doc == null)
            {
                // A missing file stops loading at once, and later files stay unread.
                return;
            }
            var dictMap = j < 1 ? dictMapCfg : onlineMapCfg;
            XmlNode root = doc.SelectSingleNode("map");
            XmlNodeList itemNodes = root.ChildNodes;
            foreach (XmlNode itemNode in itemNodes)
            {
                if (itemNode is XmlComment)
                    continue;
                MapConfig data = new MapConfig();
                data.ParseXml(itemNode as XmlElement);
                // Dictionary.Add throws on a repeated id, including the same id appearing in two
                // of the online files.
                dictMap.Add(data.m_mapID, data);
                if (defaultId[j] == 0)
                    defaultId[j] = data.m_mapID;
            }
        }
    }
    public MapConfig GetMap(uint mapID)
    {
        if(dictMapCfg.ContainsKey(mapID))
        {
            return dictMapCfg[mapID];
        }
        if (onlineMapCfg.ContainsKey(mapID))
        {
            return onlineMapCfg[mapID];
        }
        // Unknown ids below 10000 fall back to the first local map, and other ids to the first map
        // of the online config file.
        if(mapID < 10000)
            return dictMapCfg[defaultId[0]];
        return onlineMapCfg[defaultId[1]];
    }
    uint[] mapKeys;
    
	public uint GetRandomMapId()
	{
        // Keys are copied once and then reused. Random.Range with int bounds excludes the upper
        // bound, so every index from 0 to Length-1 can be picked.
        if (mapKeys == null)
        {
            var len = dictMapCfg.Keys.Count;
            mapKeys = new uint[len];
            dictMapCfg.Keys.CopyTo(mapKeys, 0);
        }
        var idx = UnityEngine.Random.Range(0, mapKeys.Length);
        return mapKeys[idx];
	}
	
}
