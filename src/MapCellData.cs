/*
 * Holds map cell records and parses a grid element from XML into an ordered list and a lookup
 * keyed by merged coordinates. ParseXml must run before IsGrass or IsCellType, which read only the
 * lookup. The list keeps cells in document order.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 格子数据
/// </summary>
public class MapCellData
{
	/// <summary>
	/// 服务器对战格子数据
	/// </summary>
    public int m_cellX;
    public int m_cellZ;
    public bool m_born;

    /// <summary>
    /// 编辑器地图格子数据
    /// </summary>
    public enum MapCellType
    {
        None = 0,               //无
        CanDestroy = 1,         //可摧毁格子
        UnDestroy = 2,          //不可摧毁格子
        Grass = 3,              //草地格子
        Building = 4,           //模型占格子
        Water = 5,              //水
        SAND2BOX = 6,           //沙地变箱子的警示格(联网)，地图文件不会给出
    }
    public MapCellType m_cellType;
    public int m_cellObj;//是否有装饰物
	public int m_cellIndex;//用于随机生成物体
    public int m_nFlow;	//仙魔大战 流场格子数据
    public Vector3 m_vec3FlowDir; //仙魔大战 流场方向
}

/// <summary>
/// 地图格子信息
/// </summary>
public class MapGridData
{
	public uint m_mapID;
    public int m_startX, m_startZ;
	public int m_cols,m_rows;
	public List<MapCellData> m_gridCellList;

	/// <summary>
	/// Keyed by GridPosVo.MergeGridId of a cell's x and z, so queries must merge coordinates the
	/// same way.
	/// </summary>
	private Dictionary<int,MapCellData>  gridMap;
	
	public MapGridData()
	{
		m_gridCellList = new List<MapCellData>();
		gridMap = new Dictionary<int,MapCellData>();
	}
    public void ParseXml(XmlElement element)
    {
        // The stored origin is shifted one step from the file value: startX "10" and startZ "4"
        // give m_startX 9 and m_startZ 5.
        m_startX = int.Parse(element.GetAttribute("startX"))-1;
        m_startZ = int.Parse(element.GetAttribute("startZ"))+1;
	
        m_cols = int.Parse(element.GetAttribute("cols"));
        m_rows = int.Parse(element.GetAttribute("rows"));
        XmlNodeList xmlNodeList = element.ChildNodes;
        foreach (XmlNode xn in xmlNodeList)
        {
            if (xn is XmlComment)
                continue;
            // Every child other than a comment must be an element; a text node would make xe null,
            // and the next attribute read would fail.
            XmlElement xe = xn as XmlElement;
            MapCellData cellModel = new MapCellData();
            cellModel.m_cellX = int.Parse(xe.GetAttribute("x"));
            cellModel.m_cellZ = int.Parse(xe.GetAttribute("z"));
            cellModel.m_cellType = CreateCellTypeByID(int.Parse(xe.GetAttribute("celltype")));
            cellModel.m_born = (int.Parse(xe.GetAttribute("born")) == 1);//是否可出生标识

            m_gridCellList.Add(cellModel);
            // Two cells with the same x and z make Dictionary.Add throw, leaving the list one
            // entry ahead of the map.
            gridMap.Add(GridPosVo.MergeGridId(cellModel.m_cellX, cellModel.m_cellZ), cellModel);
        }
    }

    private int SortCellIndex(MapCellData a, MapCellData b)
    {
        return a.m_cellIndex > b.m_cellIndex ? 1 : -1;
    }

    /// <summary>
    /// Maps file ids 0 to 5 onto the enum; any other id, 6 included, falls back to None, so
    /// SAND2BOX never comes from a file.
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


	public bool IsGrass(int x,int z)
	{
		return IsCellType(x,z,MapCellData.MapCellType.Grass);
	}

	public bool IsCellType(int x,int z,MapCellData.MapCellType cellType)
	{
		int posId = GridPosVo.MergeGridId(x,z);
		// Coordinates absent from the map yield false rather than throwing.
		return gridMap.ContainsKey(posId) && gridMap[posId].m_cellType == cellType;
	}
}
