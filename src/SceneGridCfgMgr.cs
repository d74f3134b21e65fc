/*
 * Loads and caches per-map grid data and decoration data from XML named after the map id.
 * GetSceneGridDataByMapID returns cached grid data, or reads the map XML, caches the result and
 * then loads the decoration XML for the same map. Decoration data is therefore only available from
 * GetSceneGridDecorateDataByMapID once grid data for that map has been requested.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 地图格子配置管理器
/// </summary>
public class SceneGridCfgMgr : Singleton<SceneGridCfgMgr>
{
    Dictionary<uint, MapGridData> _gridDataDict = null;

    public SceneGridCfgMgr()
    {
    }

    /// <summary>
    /// 获取地图格子配置文件
    /// </summary>
    public MapGridData GetSceneGridDataByMapID(uint mapID)
    {
        // 如果_gridDataDict不存在则初始化
        if (_gridDataDict == null)
            _gridDataDict = new Dictionary<uint, MapGridData>();

        // 如果存在在缓存中拿取对应的地图格子配置文件
        if (_gridDataDict.ContainsKey(mapID) == true)
            return _gridDataDict[mapID];

        // 否则重新读取xml配置文件初始化地图格子配置文件
        MapGridData gridData = CreateMapGridData(mapID);
        // Null when the map XML is missing; nothing is cached in that case, so the next call tries
        // to load it again.
        return gridData;
    }

    /// <summary>
    /// 创建地图格子配置文件
    /// </summary>
    private MapGridData CreateMapGridData(uint mapID)
    {
        // 先读取根节点才能开始操作
        XmlDocument doc = Singleton<GameResMgr>.Instance.GetXmlByName("map/" + mapID);
        if (doc == null)
        {
            Debug.LogWarning("[SceneGridCfgMgr.CreateMapGridData() => 地图id：" + mapID + "xml配置找不到...]");
            return null;
        }

        XmlNode rootNode = doc.SelectSingleNode("terrain");

        MapGridData mapGridData = new MapGridData();
        mapGridData.m_mapID = mapID;
        mapGridData.ParseXml(rootNode as XmlElement);

        _gridDataDict.Add(mapID, mapGridData);

        // Runs only after the first successful grid load for this map, so it runs once per map id
        // and its Add never meets an existing key.
        LoadMapDecorateConfig(mapID);
        return mapGridData;
    }


    /// <summary>
    /// 加载地图装饰配置文件
    /// </summary>
    private void LoadMapDecorateConfig(uint mapID)
    {
        // 先读取根节点才能开始操作
        XmlDocument doc = Singleton<GameResMgr>.Instance.GetXmlByName("map/" + mapID + "res");
        if (doc == null)
        {
            Debug.LogWarning("[SceneGridCfgMgr.LoadMapDecorateConfig() => 地图id：" + mapID + "res.xml配置找不到...]");
            // A missing decoration XML is not retried, because the grid data is already cached and
            // this method is not reached again for this map.
            return;
        }

        XmlNode rootNode = doc.SelectSingleNode("terrain");

        MapGridDecorateData mapGridData = new MapGridDecorateData();
        mapGridData.m_mapID = mapID;
        mapGridData.ParseXml(rootNode as XmlElement);

        if (_gridDecorateDataDict == null)
        {
            _gridDecorateDataDict = new Dictionary<uint, MapGridDecorateData>();
        }

        _gridDecorateDataDict.Add(mapID, mapGridData);
    }
    /// <summary>
    /// Created on the first successful decoration load; until then lookups return null.
    /// </summary>
    Dictionary<uint, MapGridDecorateData> _gridDecorateDataDict = null;
    public MapGridDecorateData GetSceneGridDecorateDataByMapID(uint mapID)
    {
        // 如果_gridDecorateDataDict不存在则返回空
        if (_gridDecorateDataDict == null)
            return null;

        // 如果存在在缓存中拿取对应的地图装饰配置文件
        if (_gridDecorateDataDict.ContainsKey(mapID) == true)
            return _gridDecorateDataDict[mapID];
        return null;
    }
}
