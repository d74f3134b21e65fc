/*
 * Keeps the static objects that occupy map grid cells in an online match, keyed by grid id, and
 * answers whether a cell blocks movement or can be broken. CreateFixedNpc builds the first fixed
 * objects from map data and remembers that data for IsObstacle. AddNpc and RemoveNpc then add,
 * revive, replace or remove breakable and unbreakable boxes as the grid changes. Decorations and
 * per-cell warning markers live in their own dictionaries, with isWaringStone telling whether a
 * warning was added since the last decoration build or Clear. Clear destroys all of it.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcMgrOL : Singleton<NpcMgrOL>
{

    /// <summary>
    /// 固定的Npc，用网格ID表示，以网格ID为Key
    /// </summary>
    public Dictionary<int, FixedNpcOL> FixedNpcs { get; protected set; }

    /// <summary>
    /// Reused by IsObstacle to turn a grid id into coordinates.
    /// </summary>
    protected GridPosVo posVo { get; set; }

    /// <summary>
    /// Map data from the last CreateFixedNpc call. IsObstacle reads it whenever the queried cell is
    /// occupied.
    /// </summary>
    protected MapGridData mapData;

    protected List<FixedNpcOL> pool = new List<FixedNpcOL>();

    public bool ReLifeWorking { get; private set; }
    uint delayRemoveId = 0;

    public NpcMgrOL()
    {
        FixedNpcs = new Dictionary<int, FixedNpcOL>();
        posVo = new GridPosVo();
        decorateDic = new Dictionary<int, NpcDecorate>();
    }

    public Dictionary<int, NpcDecorate> decorateDic { get; protected set; }

    public void Init()
    {
        AddEvent();
    }
    private void AddEvent()
    {
    }
    private void RemoveEvent()
    {
    }

    //创建一批Npc，表示不可移动的固定的Npc
    public void CreateFixedNpc(MapGridData value)
    {
        mapData = value;
        int count = value.m_gridCellList.Count;
        for (int i = 0; i < count; ++i)
        {
            // The local mapData here is the cell, which shadows the field assigned above.
            MapCellData mapData = value.m_gridCellList[i];
            if (mapData.m_cellType != MapCellData.MapCellType.None && mapData.m_cellType != MapCellData.MapCellType.CanDestroy)
            {
                //不能移动的不可破坏的地形才生成到NPC类里
                int gridId = GridPosVo.MergeGridId(mapData.m_cellX, mapData.m_cellZ);
                FixedNpcDataModel dataModel = new FixedNpcDataModel();
                dataModel.InitData(mapData.m_cellType, mapData.m_cellX, mapData.m_cellZ);
                FixedNpcOL fixedNpc = Singleton<UnitFactoryOL>.Instance.CreateUnit<FixedNpcOL, FixedNpcDataModel>(UnitType.FixedNpc, dataModel);
                // Add throws if the grid id is already present, so calling this twice without
                // Clear fails on the first repeated cell.
                FixedNpcs.Add(gridId, fixedNpc);
            }
        }
    }

    public bool isWaringStone = false;
    public void CreateDecorate(MapGridDecorateData data)
    {
        // Null data returns before isWaringStone is reset.
        if (data == null) return;

        isWaringStone = false;
        int count = data.m_gridCellList.Count;
        for (int i = 0; i < count; ++i)
        {
            MapCellDecorateData mapdata = data.m_gridCellList[i];

            if (!string.IsNullOrEmpty(mapdata.m_cellResName) && mapdata.m_cellType != MapCellData.MapCellType.CanDestroy && mapdata.m_cellType != MapCellData.MapCellType.UnDestroy) //摆件不创建箱子和建筑
            {
                NpcDecorate fixedNpc = Singleton<UnitFactory>.Instance.CreateUnit<NpcDecorate, MapCellDecorateData>(UnitType.NpcDecorate, mapdata);
                int gridId = GridPosVo.MergeGridId(mapdata.m_cellX, mapdata.m_cellZ);
                // Add throws on a second decoration at the same grid id.
                decorateDic.Add(gridId, fixedNpc);
            }
        }
    }

    /// <summary>
    /// 表示网格上可破碎的npc，如岩石，木箱
    /// </summary>
    /// <param name="gridId"></param>
    public void AddNpc(int gridId, bool canDestroy = true)
    {
        bool isNeedCreate = true;
        // canDestroy picks the wanted cell type: true gives CanDestroy and false gives UnDestroy.
        MapCellData.MapCellType cellType = canDestroy ? MapCellData.MapCellType.CanDestroy : MapCellData.MapCellType.UnDestroy;

        // An occupied cell is handled in one of three ways. Building or Water stays and nothing is
        // made; the same type is revived in place; any other type is disposed and replaced.
        // Example: AddNpc(id) on a cell holding UnDestroy disposes it and creates a CanDestroy
        // object.
        if (FixedNpcs.ContainsKey(gridId))
        {
            FixedNpcOL npc = FixedNpcs[gridId];
            if (npc.DataModel.m_CellType == MapCellData.MapCellType.Building || npc.DataModel.m_CellType == MapCellData.MapCellType.Water)//建筑和水不能覆盖
            {
                isNeedCreate = false;
            }
            else if (npc.DataModel.m_CellType == cellType)
            {
                //无需移除直接对模型RELIFE就可以
                FixedNpcs[gridId].ReLife();
                isNeedCreate = false;
            }
            else
            {
                FixedNpcs[gridId].Dispose();
                FixedNpcs.Remove(gridId);
            }
        }
        if (isNeedCreate)
        {
            GridPosVo posVo = GridPosVo.ParseGridId(gridId);

            FixedNpcOL npc = null;
            
            bool hasNpcInCache = pool.Count > 0;

            FixedNpcDataModel dataModel = new FixedNpcDataModel();
            dataModel.InitData(cellType, posVo.GridX, posVo.GridZ);
            npc = Singleton<UnitFactoryOL>.Instance.CreateUnit<FixedNpcOL, FixedNpcDataModel>(UnitType.FixedNpc, dataModel);
            FixedNpcs.Add(gridId, npc);
        }
    }

    public void AddWarning(int gridId)
    {
        // Set even when no marker ends up being created.
        isWaringStone = true;
        if (FixedNpcs.ContainsKey(gridId))
        {
            FixedNpcOL npc = FixedNpcs[gridId];
            if (npc.DataModel.m_CellType == MapCellData.MapCellType.Building || npc.DataModel.m_CellType == MapCellData.MapCellType.Water)//建筑和水不能覆盖
            {
            }
            else 
            {
                // At most one marker exists per grid id, so repeated calls for the same cell are
                // ignored.
                if (!warningNpcs.ContainsKey(gridId))
                {
                    GridPosVo posVo = GridPosVo.ParseGridId(gridId);
                    NpcWarning npcWa = null;
                    NpcWaringOLDataModel dataModel = new NpcWaringOLDataModel();
                    dataModel.InitData(MapCellData.MapCellType.None, posVo.GridX, posVo.GridZ);
                    npcWa = Singleton<UnitFactoryOL>.Instance.CreateUnit<NpcWarning, NpcWaringOLDataModel>(UnitType.NpcWarning, dataModel);
                    warningNpcs.Add(gridId, npcWa);
                }

            }
        }
        else 
        {
            // Cells with no fixed object also get a marker.
            if (!warningNpcs.ContainsKey(gridId))
            {
                GridPosVo posVo = GridPosVo.ParseGridId(gridId);
                NpcWarning npcWa = null;
                NpcWaringOLDataModel dataModel = new NpcWaringOLDataModel();
                dataModel.InitData(MapCellData.MapCellType.None, posVo.GridX, posVo.GridZ);
                npcWa = Singleton<UnitFactoryOL>.Instance.CreateUnit<NpcWarning, NpcWaringOLDataModel>(UnitType.NpcWarning, dataModel);
                warningNpcs.Add(gridId, npcWa);
            }
        
        }
    }


    private Dictionary<int, NpcWarning> warningNpcs = new Dictionary<int, NpcWarning>();
    public void RemoveWarning(int gridId)
    {
        // Unknown grid ids are ignored.
        if (warningNpcs.ContainsKey(gridId))
        {
            warningNpcs[gridId].Dispose();
            warningNpcs.Remove(gridId);
        }
    }

    public void ClearWarnings()
    {
        foreach (var v in warningNpcs)
        {
            v.Value.Dispose();
        }

        warningNpcs.Clear();
    }

    private List<FixedNpcOL> delayDelList = new List<FixedNpcOL>();

    void OnTimer()
    {
        if (delayDelList.Count > 0)
        {
            float curTime = Time.realtimeSinceStartup;

            foreach (FixedNpcOL npc in delayDelList)
            {
                if (curTime >= npc.delayRemoveTime)
                {
                    delayDelList.Remove(npc);
                    RemoveNpc(GridPosVo.MergeGridId(npc.DataModel.CellX, npc.DataModel.CellZ));
                }
            }
        }
        else
        {
            // Once the delayed list is empty, the timer in delayRemoveId is deleted and the id
            // reset to 0.
            TimerHeap.DelTimer(delayRemoveId);
            delayRemoveId = 0;
        }
    }

    /// <summary>
    /// Create之后立即Remove
    /// </summary>
    /// <param name="gridId"></param>
    public void RemoveNpc(int gridId)
    {
        if (FixedNpcs.ContainsKey(gridId))
        {
            FixedNpcOL npc = FixedNpcs[gridId];
            // Only breakable cells are removed; Building, Water, UnDestroy and other types stay.
            // The entry leaves FixedNpcs before Dispose is called.
            if (npc.DataModel.m_CellType == MapCellData.MapCellType.CanDestroy)
            {
                FixedNpcs.Remove(gridId);
                npc.Dispose();
            }
        }
    }
    public void Clear()
    {
        delayDelList.Clear();
        // Pooled and registered objects are torn down with DestroyBox, while warnings and
        // decorations are disposed.
        for (int i = 0; i < pool.Count; i++)
        {
            FixedNpcOL fixednpc = pool[i];
            fixednpc.DestroyBox();
        }
        foreach (var v in FixedNpcs.Values)
        {
            v.DestroyBox();
        }
        FixedNpcs.Clear();
        pool.Clear();

        ReLifeWorking = false;

        RemoveEvent();
        ClearWarnings();

        foreach (var v in decorateDic)
        {
            v.Value.Dispose();
        }

        decorateDic.Clear();
        isWaringStone = false;
    }

    /// <summary>
    /// 指定位置是否有障碍物
    /// </summary>
    /// <param name="gridId"></param>
    /// <returns></returns>
    public bool IsObstacle(int gridId)
    {
        // An occupied cell blocks unless the map marks its position as grass, and empty cells
        // never block here. CreateFixedNpc must have stored mapData first.
        if (FixedNpcs.ContainsKey(gridId))
        {
            posVo.gridId = gridId;
            return !mapData.IsGrass(posVo.GridX, posVo.GridZ);
        }
        return false;
    }

    /// <summary>
    /// 指定位置是否可破坏
    /// </summary>
    /// <param name="gridId"></param>
    /// <returns></returns>
    public bool CanDestroy(int gridId)
    {
        // True only for cells holding a CanDestroy object; empty cells and other types give false.
        if (FixedNpcs.ContainsKey(gridId))
        {
            FixedNpcOL fixedNpc = FixedNpcs[gridId];
            return fixedNpc.DataModel.m_CellType == MapCellData.MapCellType.CanDestroy;
        }
        return false;
    }
}
