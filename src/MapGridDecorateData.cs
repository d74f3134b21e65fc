/*
 * Parses a grid element of decoration cells from XML, keeping each cell in a list and in a lookup
 * keyed by merged x and z. The lookup serves GetResName, IsGrass and IsCellType, so ParseXml has
 * to be called first.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 格子数据
/// </summary>
public class MapCellDecorateData
{
    public int m_cellX;
    public int m_cellZ;

    public MapCellData.MapCellType m_cellType;
    public int m_cellObj;//是否有装饰物
    public string m_cellResName;//装饰物的资源名称;
	public int m_cellIndex;//用于随机生成物体
}

/// <summary>
/// 地图格子地物装饰资源配置
/// </summary>
public class MapGridDecorateData
{
    public uint m_mapID;
    public int m_startX, m_startZ;
    //竖为列，X坐标增加 横为行 Z坐标减少
    public int m_cols,m_rows;
    public List<MapCellDecorateData> m_gridCellList;

    private Dictionary<int, MapCellDecorateData> gridMap;
	
	public MapGridDecorateData()
	{
		m_gridCellList = new List<MapCellDecorateData>();
		gridMap = new Dictionary<int,MapCellDecorateData>();
	}

    public void ParseXml(XmlElement element)
    {
        // Origin shifted as in the ground grid: startX "3" becomes 2 and startZ "7" becomes 8.
        m_startX = int.Parse(element.GetAttribute("startX")) - 1;
        m_startZ = int.Parse(element.GetAttribute("startZ")) + 1;

        m_cols = int.Parse(element.GetAttribute("cols"));
        m_rows = int.Parse(element.GetAttribute("rows"));
        XmlNodeList xmlNodeList = element.ChildNodes;
        foreach (XmlNode xn in xmlNodeList)
        {
            if (xn is XmlComment)
                continue;
            // Children other than comments must be elements, or xe is null and the attribute reads
            // fail.
            XmlElement xe = xn as XmlElement;
            MapCellDecorateData cellModel = new MapCellDecorateData();
            cellModel.m_cellX = int.Parse(xe.GetAttribute("x"));
            cellModel.m_cellZ = int.Parse(xe.GetAttribute("z"));
            cellModel.m_cellType = CreateCellTypeByID(int.Parse(xe.GetAttribute("celltype")));
            // Only this reader takes the resource name; celltype goes through the same id table as
            // the ground grid.
            cellModel.m_cellResName = xe.GetAttribute("res");


            m_gridCellList.Add(cellModel);
            // A repeated x,z pair makes Dictionary.Add throw after the cell is already in the
            // list.
            gridMap.Add(GridPosVo.MergeGridId(cellModel.m_cellX, cellModel.m_cellZ), cellModel);
        }
    }

    /// <summary>
    /// Ids 0 to 5 map directly; anything else, including 6, becomes None.
    /// </summary>
    private MapCellData.MapCellType CreateCellTypeByID(int type)
    {
        if (type == 0)
        {
            return MapCellData.MapCellType.None;
        }

        if (type == 1)
        {
            return MapCellData.MapCellType.CanDestroy;
        }

        if (type == 2)
        {
            return MapCellData.MapCellType.UnDestroy;
        }
        if (type == 3)
        {
            return MapCellData.MapCellType.Grass;
        }
        if (type == 4)
        {
            return MapCellData.MapCellType.Building;
        }
        if (type == 5)
        {
            return MapCellData.MapCellType.Water;
        }
        return MapCellData.MapCellType.None;
    }

    /// <summary>
    /// Returns null when no cell was parsed at that position, so callers must check before loading
    /// a resource.
    /// </summary>
    public string GetResName(int x, int z)
    {
        int posId = GridPosVo.MergeGridId(x, z);
        if (gridMap.ContainsKey(posId))
        {
            return gridMap[posId].m_cellResName;
        }
        return null;
    }

	public bool IsGrass(int x,int z)
	{
		return IsCellType(x,z,MapCellData.MapCellType.Grass);
	}

	public bool IsCellType(int x,int z,MapCellData.MapCellType cellType)
	{
		int posId = GridPosVo.MergeGridId(x,z);
		// Unknown positions answer false.
		return gridMap.ContainsKey(posId) && gridMap[posId].m_cellType == cellType;
	}
}
