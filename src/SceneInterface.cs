/*
 * Stores the current map's grid data and answers grid questions for the scene. It converts between
 * cell coordinates and world positions through MapCodeInfoX, and checks whether a cell is inside
 * the map. It also finds the cells around a point that a unit can stand on, the cells a bomb blast
 * reaches, and which candidates a NavMesh agent can reach. InitData must run first, because every
 * other method reads the grid data or BigGridInfo it sets. The stand and blast checks combine
 * static cell types from MapGridData with live occupants, which NpcMgr, BombMgr and SceneMgr index
 * by packed grid id.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneInterface : Singleton<SceneInterface>
{
    private MapGridData _gridData;
    public MapGridData GridData
    {
        get { return _gridData; }
    }

    /// <summary>
    /// Created once and kept across InitData calls; only its map data is replaced.
    /// </summary>
    public MapCodeInfoX BigGridInfo { get; private set; }
    public List<MapCellData> BornMapCellList { get; private set; }  //出生点
    public List<MapCellData> GrassMapCellList { get; private set; }  //草坪区

    public bool debug = false;

    public void InitData(MapGridData gridData)
    {
        this._gridData = gridData;

        if (BigGridInfo == null)
        {
            BigGridInfo = new MapCodeInfoX();
        }
        BigGridInfo.SetMapData(gridData, true);

        // Both lists are rebuilt on every InitData, so the previous map's cells are dropped. One
        // cell can be in both lists.
        BornMapCellList = new List<MapCellData>();
        GrassMapCellList = new List<MapCellData>();
        //对出生点出生点位莫遍历
        for (int i = 0; i < _gridData.m_gridCellList.Count; i++)
        {
            if (_gridData.m_gridCellList[i].m_born == true)
            {
                BornMapCellList.Add(_gridData.m_gridCellList[i]);
            }

            if(_gridData.m_gridCellList[i].m_cellType == MapCellData.MapCellType.Grass)
            {
                GrassMapCellList.Add(_gridData.m_gridCellList[i]);
            }
        }
    }

    public Vector3 CellPosToVector3(int cellX, int cellZ)
    {
        // Returns the world position of a cell at the CommonValue.PlayerOffset height.
        return BigGridInfo.ToRealPos(new Vector3(cellX, CommonValue.PlayerOffset, cellZ), true);
    }

    public void GetCell(Vector3 pos, ref int cellx, ref int cellz)
    {
        Vector3 logicPos = BigGridInfo.ToLogicPos(pos);
        // Flooring maps every point inside a cell to that cell. A negative logic coordinate such
        // as -0.5 goes to cell -1.
        cellx = Mathf.FloorToInt(logicPos.x);
        cellz = Mathf.FloorToInt(logicPos.z);
    }

    public int GetMapRow() { return this._gridData.m_rows; }
    public int GetMapCol() { return this._gridData.m_cols; }

    /* 判断是否在地图范围内 */
    public bool CheckIsInMap(int gridX, int gridZ)
    {
        return BigGridInfo.IsInside(gridX, gridZ);
    }
    /* 判断是否在地图范围内 */
    public bool CheckPosInMap(Vector3 pos)
    {
        GridPosVo logicPos = BigGridInfo.ToGridPos(pos);
        return CheckIsInMap(logicPos.GridX, logicPos.GridZ);
    }

    /// <summary>
    /// True once the realtime clock has reached curTime, which is measured in seconds since
    /// startup.
    /// </summary>
    public bool CheckTimeout(float curTime) { return Time.realtimeSinceStartup >= curTime; }

    public Vector3 CheckPlayerPos(Vector3 pos, Vector3 dir, int x, int z, float radius)
    {
        // Turns the facing into a direction code. The angle to +X (when dir.z > 0) or to -X
        // (otherwise) falls into 30/60/120/150 degree bands. The switch below turns that code into
        // an (x, z) step. Example: dir (1,0,1) gives 45 degrees, code 3, step (1,-1).
        int direction = 0;
        if (dir.z > 0)
        {
            int angle = Mathf.FloorToInt(Vector3.Angle(dir, Vector3.right));
            if (angle < 30)
            {
                direction = 5;
            }
            else if (angle >= 30 && angle < 60)
            {
                direction = 3;
            }
            else if (angle >= 60 && angle < 120)
            {
                direction = 2;
            }
            else if (angle >= 120 && angle < 150)
            {
                direction = 1;
            }
            else if (angle >= 150 && angle < 180)
            {
                direction = 4;
            }
        }
        else
        {
            int angle = Mathf.FloorToInt(Vector3.Angle(dir, Vector3.left));
            if (angle < 30)
            {
                direction = 4;
            }
            else if (angle >= 30 && angle < 60)
            {
                direction = 6;
            }
            else if (angle >= 60 && angle < 120)
            {
                direction = 7;
            }
            else if (angle >= 120 && angle < 150)
            {
                direction = 8;
            }
            else if (angle >= 150 && angle < 180)
            {
                direction = 5;
            }
        }
        int xPos = 0;
        int zPos = 0;
        switch (direction)
        {
            case 1:
                xPos = -1; zPos = -1;
                break;
            case 2:
                xPos = 0; zPos = -1;
                break;
            case 3:
                xPos = 1; zPos = -1;
                break;
            case 4:
                xPos = -1; zPos = 0;
                break;
            case 5:
                xPos = 1; zPos = 0;
                break;
            case 6:
                xPos = -1; zPos = 1;
                break;
            case 7:
                xPos = 0; zPos = 1;
                break;
            case 8:
                xPos = 1; zPos = 1;
                break;
        }
        if (!Singleton<SceneInterface>.Instance.CheckIsInMap(x + xPos, z + zPos))
        {
            return pos;
        }
        return pos;
    }

    /* 获取当前的可以行走格子 */
    public void GetStandRange(Vector3 startPos, List<GridCell> result, uint searchRange, bool checkProp = true, bool checkRiver = true)
    {
        // Every offset in the square of half-width searchRange is tested once, (2r+1)^2 cells in
        // all, because offset 0 on each axis appears only in the first loops. For r = 1 the order
        // is (0,0),(0,-1),(0,1),(1,0),(1,-1),(1,1),(-1,0),(-1,-1),(-1,1). Passing cells are
        // appended without clearing result.
        GridPosVo vo = Singleton<SceneInterface>.Instance.BigGridInfo.ToGridPos(startPos);
        for (int i = 0; i <= searchRange; i++)
        {
            for (int j = 0; j <= searchRange; j++)
            {
                GridCell tmpCell = null;
                if (CheckStandCell(vo.GridX, vo.GridZ, i, -j, checkProp, checkRiver, ref tmpCell))
                {
                    result.Add(tmpCell);
                }
            }
            for (int j = 1; j <= searchRange; j++)
            {
                GridCell tmpCell = null;
                if (CheckStandCell(vo.GridX, vo.GridZ, i, j, checkProp, checkRiver, ref tmpCell))
                {
                    result.Add(tmpCell);
                }
            }
        }
        for (int i = 1; i <= searchRange; i++)
        {
            for (int j = 0; j <= searchRange; j++)
            {
                GridCell tmpCell = null;
                if (CheckStandCell(vo.GridX, vo.GridZ, -i, -j, checkProp, checkRiver, ref tmpCell))
                {
                    result.Add(tmpCell);
                }
            }
            for (int j = 1; j <= searchRange; j++)
            {
                GridCell tmpCell = null;
                if (CheckStandCell(vo.GridX, vo.GridZ, -i, j, checkProp, checkRiver, ref tmpCell))
                {
                    result.Add(tmpCell);
                }
            }
        }
    }

    public bool CheckStandCell(int cellX, int cellZ, int xPos, int zPos, bool checkProp, bool checkRiver, ref GridCell cell)
    {
        int tmpX = cellX + xPos;
        int tmpZ = cellZ + zPos;
        // Cells outside the map are rejected before any lookup.
        if (!Singleton<SceneInterface>.Instance.CheckIsInMap(tmpX, tmpZ))
        {
            return false;
        }
        // The cell is filled in for any in-map offset, even if a later check rejects it. The byte
        // cast keeps only the low 8 bits of each coordinate.
        cell = new GridCell((byte)tmpX, (byte)tmpZ);

        if (GridData.IsCellType(tmpX, tmpZ, MapCellData.MapCellType.Building))
        {
            return false;
        }
        if (GridData.IsCellType(tmpX, tmpZ, MapCellData.MapCellType.UnDestroy))
        {
            return false;
        }
        if (checkRiver && GridData.IsCellType(tmpX, tmpZ, MapCellData.MapCellType.Water))
        {
            return false;
        }

        int gridId = GridPosVo.MergeGridId(tmpX, tmpZ);
        // Fixed NPCs are keyed by packed grid id. A dead one no longer blocks the cell.
        if (Singleton<NpcMgr>.Instance.FixedNpcsDic.ContainsKey(gridId))
        {
            FixedNpc npc = Singleton<NpcMgr>.Instance.FixedNpcsDic[gridId];
            if (npc.m_blIsAlive)
            {
                if (npc.DataModel.m_CellType == MapCellData.MapCellType.UnDestroy ||
                    npc.DataModel.m_CellType == MapCellData.MapCellType.CanDestroy ||
                    npc.DataModel.m_CellType == MapCellData.MapCellType.Building ||
                    (checkRiver && npc.DataModel.m_CellType == MapCellData.MapCellType.Water))
                {
                    return false;
                }
            }
        }

        gridId = GridPosVo.MergeGridId(tmpX, tmpZ);
        // A living bomb blocks standing whatever checkRiver and checkProp say.
        if (Singleton<BombMgr>.Instance.BombsDic.ContainsKey(gridId))
        {
            Bomb bomb = Singleton<BombMgr>.Instance.BombsDic[gridId];
            if (bomb.m_blIsAlive)
            {
                return false;
            }
        }

        // Props block only when checkProp is set and the prop is alive.
        if (checkProp)
        {
            gridId = GridPosVo.MergeGridId(tmpX, tmpZ);
            if (Singleton<SceneMgr>.Instance.PropDic.ContainsKey(gridId))
            {
                Prop prop = Singleton<SceneMgr>.Instance.PropDic[gridId];
                if (prop.m_blIsAlive)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// The blast spreads from the centre along -X, +X, -Z and +Z, one arm at a time. Each arm stops
    /// at its first blocked cell, and that cell is not included. The centre itself is never added.
    /// Cells are appended to bombCellList, which is created if null, and the same list is returned.
    /// Example: radius 2 with a blocker at +X 2 adds (-1,0), (-2,0) and (+1,0) before the Z arms.
    /// </summary>
    public List<GridCell> GetBombRange(int radius, int cellX, int cellZ, ref List<GridCell> bombCellList)
    {
        if (bombCellList == null)
        {
            bombCellList = new List<GridCell>();
        }
        for (int i = 1; i <= radius; i++)
        {
            GridCell tmpCell = null;
            if (!CheckBombRange(cellX, cellZ, -i, 0, ref tmpCell))
            {
                break;
            }
            bombCellList.Add(tmpCell);
        }
        for (int i = 1; i <= radius; i++)
        {
            GridCell tmpCell = null;
            if (!CheckBombRange(cellX, cellZ, i, 0, ref tmpCell))
            {
                break;
            }
            bombCellList.Add(tmpCell);
        }
        for (int i = 1; i <= radius; i++)
        {
            GridCell tmpCell = null;
            if (!CheckBombRange(cellX, cellZ, 0, -i, ref tmpCell))
            {
                break;
            }
            bombCellList.Add(tmpCell);
        }
        for (int i = 1; i <= radius; i++)
        {
            GridCell tmpCell = null;
            if (!CheckBombRange(cellX, cellZ, 0, i, ref tmpCell))
            {
                break;
            }
            bombCellList.Add(tmpCell);
        }
        return bombCellList;
    }

    private bool CheckBombRange(int cellX, int cellZ, int xPos, int zPos, ref GridCell cell)
    {

        // Only the centre cell is bounds-checked here.
        if (!Singleton<SceneInterface>.Instance.CheckIsInMap(cellX, cellZ))
        {
            return false;
        }
        Vector3 bombPos = Singleton<SceneInterface>.Instance.CellPosToVector3(cellX, cellZ);
        cell = null;
        int tmpGridX = 0;
        int tmpGridZ = 0;
        // The offset is added to the centre's world position and mapped back with GetCell, so each
        // step is measured in world units.
        Singleton<SceneInterface>.Instance.GetCell(new Vector3(xPos, 0, zPos) + bombPos, ref tmpGridX, ref tmpGridZ);
        cell = new GridCell((byte)tmpGridX, (byte)tmpGridZ);

        int gridId = GridPosVo.MergeGridId(tmpGridX, tmpGridZ);
        if (Singleton<NpcMgr>.Instance.FixedNpcsDic.ContainsKey(gridId))
        {
            FixedNpc npc = Singleton<NpcMgr>.Instance.FixedNpcsDic[gridId];
            if (npc.m_blIsAlive)
            {
                // Only a living fixed NPC of type UnDestroy, CanDestroy or Building stops an arm.
                // Map cell types and bombs are not checked here.
                if (npc.DataModel.m_CellType == MapCellData.MapCellType.UnDestroy || npc.DataModel.m_CellType == MapCellData.MapCellType.CanDestroy ||
                    npc.DataModel.m_CellType == MapCellData.MapCellType.Building)
                {
                    return false;
                }
            }
        }

        return true;
    }

    public void GetWalkableRange(ref List<GridCell> walkableRange, NavMeshAgent agent, int count = 1)
    {
        int index = 0;
        // Filters the list in place and keeps the first count cells the agent can reach. Each cell
        // is snapped to the NavMesh within CommonValue.SamplePositionDistance and kept only if the
        // agent's path to it is complete. Failures are removed, and the loop stops once count
        // cells pass. Example: count 1 and list [A,B,C] with A unreachable: A is removed, B
        // passes, and C is cut off.
        while (index < walkableRange.Count)
        {
            Vector3 pos = Singleton<SceneInterface>.Instance.CellPosToVector3(walkableRange[index].X, walkableRange[index].Z);
            NavMeshPath path = new NavMeshPath();
            NavMeshHit hit;
            if (!NavMesh.SamplePosition(pos, out hit, CommonValue.SamplePositionDistance, NavMesh.AllAreas) || 
                !agent.CalculatePath(hit.position, path) || path.status != NavMeshPathStatus.PathComplete)
            {
                walkableRange.RemoveAt(index);
            }
            else
            {
                index++;
                if (index >= count)
                {
                    break;
                }
            }
        }
        // Candidates past count are dropped without testing. If none was reachable, the list ends
        // empty.
        while (walkableRange.Count > count)
        {
            walkableRange.RemoveAt(walkableRange.Count - 1);
        }
    }

    public void GetWalkableRange(ref List<FixedNpc> walkableRange, NavMeshAgent agent, int count = 1)
    {
        int index = 0;
        while (index < walkableRange.Count)
        { 
            NavMeshPath path = new NavMeshPath();
            NavMeshHit hit;
            // Uses the same filter for fixed NPCs, snapping each NPC's position within 2.2 times
            // the usual sample distance.
            if (!NavMesh.SamplePosition(walkableRange[index].position, out hit, CommonValue.SamplePositionDistance*2.2f, NavMesh.AllAreas) ||
                !agent.CalculatePath(hit.position, path) || path.status != NavMeshPathStatus.PathComplete)
            {
                walkableRange.RemoveAt(index);
            }
            else
            {
                index++;
                if (index >= count)
                {
                    break;
                }
            }
        }
        while (walkableRange.Count > count)
        {
            walkableRange.RemoveAt(walkableRange.Count - 1);
        }
    }
}
