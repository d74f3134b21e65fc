/*
 * Answers grid questions for the scene: cell-to-world conversion, map bounds, where a unit may
 * stand, which cells a blast reaches and which cells the NavMesh can reach. It keeps two
 * MapCodeInfoX grids loaded from the same map data. BigGridInfo has one entry per cell, and
 * MapCodeInfo has TileSplit by TileSplit entries per cell. SetGridData and the warning methods
 * write to both grids. InitData must run first, since most methods dereference BigGridInfo.
 * Occupancy checks look up fixed NPCs, bombs and props by merged grid id.
 */
using UnityEngine;
using System.Collections.Generic;
using galrera;

/// <summary>
/// 场景系统内部借口，用于提供常用接口，内部使用
/// </summary>
public class SceneInterfaceOL : Singleton<SceneInterfaceOL>
{
    public MapCodeInfoX BigGridInfo { get; private set; }     //网格地图系统，玩家、NPC等占一个格子

    private MapGridData _gridData;  //网格地图数据
    public MapGridData GridData { get { return _gridData; } } //网格地图数据
    public MapCodeInfoX MapCodeInfo { get; private set; }//网格地图信息系统，用于保存网格的属性以及类型
    /// <summary>
    /// This scratch GridPosVo is reused to split grid ids into coordinates and to rebuild them.
    /// Several methods overwrite it, so their calls must not interleave.
    /// </summary>
    GridPosVo posParser = new GridPosVo();

    /// <summary>
    /// 初始化地图系统
    /// </summary>
    /// <param name="mapInfo"></param>
    protected void InitMapCodeInfo(MapCodeInfoX mapInfo)//在场景初始化时设置地图信息
    {
        // Registers every map code the grids use. The default find key covers all of them except
        // Box and Obstacle.
        mapInfo.AddKey((int)MapCode.Nothing);
        mapInfo.AddKey((int)MapCode.Box);
        mapInfo.AddKey((int)MapCode.Obstacle);
        mapInfo.AddKey((int)MapCode.PropGood);
        mapInfo.AddKey((int)MapCode.PropNormal);
        mapInfo.AddKey((int)MapCode.Buff);
        mapInfo.AddKey((int)MapCode.Debuff);
        mapInfo.AddKey((int)MapCode.ObstaclePlayer);
        mapInfo.AddKey((int)MapCode.ObstacleBird);
        mapInfo.defaultFindKey = mapInfo.GetFindKey(new int[] { (int)MapCode.Nothing, (int)MapCode.PropGood, (int)MapCode.PropNormal, (int)MapCode.Buff, (int)MapCode.Debuff, (int)MapCode.ObstaclePlayer, (int)MapCode.ObstacleBird });

        // Empty cells get weight zero. Good props, normal props and buffs get negative weights,
        // while debuffs, player obstacles and bird obstacles get positive ones. Box and Obstacle
        // get no weight here.
        mapInfo.SetWeight((int)MapCode.Nothing, 0);
        mapInfo.SetWeight((int)MapCode.PropGood, -28);
        mapInfo.SetWeight((int)MapCode.PropNormal, -14);
        mapInfo.SetWeight((int)MapCode.Buff, -14);
        mapInfo.SetWeight((int)MapCode.Debuff, 28);
        mapInfo.SetWeight((int)MapCode.ObstaclePlayer, 28);
        mapInfo.SetWeight((int)MapCode.ObstacleBird, 14);
    }

    /// <summary>
    /// 场景初始化地图信息
    /// </summary>
    /// <param name="gridData"></param>
    public void InitData(MapGridData gridData)
    {
        _gridData = gridData;

        // Both grids are created and configured only on the first call. Later calls reuse them and
        // only reload the map data.
        if (MapCodeInfo == null)
        {
            MapCodeInfo = new MapCodeInfoX();
            InitMapCodeInfo(MapCodeInfo);
        }
        if (BigGridInfo == null)
        {
            BigGridInfo = new MapCodeInfoX();
            InitMapCodeInfo(BigGridInfo);
        }

        
        MapCodeInfo.SetMapData(gridData);
        // BigGridInfo is loaded with the extra true flag, and the fine grid without it.
        BigGridInfo.SetMapData(gridData, true);
    }

    /// <summary>
    /// 设置格子上的物品类型
    /// </summary>
    /// <param name="gridId"></param>
    /// <param name="value"></param>
    public void SetGridData(int gridId, LocalMsg.GridGood value)
    {
        // Assigning gridId lets posParser supply the cell's GridX and GridZ for the rectangles
        // below.
        posParser.gridId = gridId;
        // Each cell covers a splitter-by-splitter block of fine tiles starting at GridX*splitter,
        // GridZ*splitter. With a TileSplit of 2, cell (3,4) fills fine tiles x 6–7, z 8–9.
        int splitter = MapCodeInfoX.TileSplit;
        switch (value)
        {
            case LocalMsg.GridGood.GRID_PROP_STONE:
                {
                    BigGridInfo.SetRect(posParser.GridX, posParser.GridZ, MapCode.Obstacle);
                    MapCodeInfo.SetRect(posParser.GridX * splitter, posParser.GridZ * splitter,
                        splitter, splitter, MapCode.Obstacle);
                }
                break;
            case LocalMsg.GridGood.GRID_GOOD_BOMB:
                {
                    // A bomb is stored as gridId plus BOMB_OFFSET rather than as a shared code, so
                    // each bomb cell carries its own distinct value.
                    int bombOffset = MapCodeInfoX.BOMB_OFFSET;
                    BigGridInfo.SetRect(posParser.GridX, posParser.GridZ, gridId + bombOffset);
                    MapCodeInfo.SetRect(posParser.GridX * splitter, posParser.GridZ * splitter,
                        splitter, splitter, gridId + bombOffset);
                }
                break;
            case LocalMsg.GridGood.GRID_GOOD_BOX:
                {
                    BigGridInfo.SetRect(posParser.GridX, posParser.GridZ, MapCode.Box);
                    MapCodeInfo.SetRect(posParser.GridX * splitter, posParser.GridZ * splitter,
                       splitter, splitter, MapCode.Box);
                }
                break;
            // All the listed pickups map to PropGood.
            case LocalMsg.GridGood.GRID_PROP_BOMB_NUM:
            case LocalMsg.GridGood.GRID_PROP_BOMB_RANGE:
            case LocalMsg.GridGood.GRID_PROP_SHOES:
            case LocalMsg.GridGood.GRID_PROP_BLUE_DIAMOND:
            case LocalMsg.GridGood.GRID_PROP_RED_DIAMOND:
            case LocalMsg.GridGood.GRID_PROP_PURPLE_DIAMOND:
            case LocalMsg.GridGood.GRID_PROP_SHIELD:
            case LocalMsg.GridGood.GRID_PROP_VIOLENT:
            case LocalMsg.GridGood.GRID_PROP_NEEDLE:
                {
                    BigGridInfo.SetRect(posParser.GridX, posParser.GridZ, MapCode.PropGood);
                    MapCodeInfo.SetRect(posParser.GridX * splitter, posParser.GridZ * splitter,
                      splitter, splitter, MapCode.PropGood);
                }
                break;
            case LocalMsg.GridGood.GRID_PROP_QUESTION:
            case LocalMsg.GridGood.GRID_PROP_REVERSE_M:
            case LocalMsg.GridGood.GRID_PROP_SECCOTINE_M:
                {
                    BigGridInfo.SetRect(posParser.GridX, posParser.GridZ, MapCode.PropNormal);
                    MapCodeInfo.SetRect(posParser.GridX * splitter, posParser.GridZ * splitter,
                      splitter, splitter, MapCode.PropNormal);
                }
                break;
            case LocalMsg.GridGood.GRID_PROP_VIOLENT_BUFF:
            case LocalMsg.GridGood.GRID_PROP_SHIELD_BUFF:
                {
                    BigGridInfo.SetRect(posParser.GridX, posParser.GridZ, MapCode.Buff);
                    MapCodeInfo.SetRect(posParser.GridX * splitter, posParser.GridZ * splitter,
                      splitter, splitter, MapCode.Buff);
                }
                break;
            case LocalMsg.GridGood.GRID_PROP_SECCOTINE:
            case LocalMsg.GridGood.GRID_PROP_REVERSE:
                {
                    BigGridInfo.SetRect(posParser.GridX, posParser.GridZ, MapCode.Debuff);
                    MapCodeInfo.SetRect(posParser.GridX * splitter, posParser.GridZ * splitter,
                      splitter, splitter, MapCode.Debuff);
                }
                break;
            // GRID_NONE resets the cell to Nothing. Any GridGood value without a case leaves both
            // grids unchanged.
            case LocalMsg.GridGood.GRID_NONE:
                {
                    BigGridInfo.SetRect(posParser.GridX, posParser.GridZ, MapCode.Nothing);
                    MapCodeInfo.SetRect(posParser.GridX * splitter, posParser.GridZ * splitter,
                      splitter, splitter, MapCode.Nothing);
                }
                
                break;
        }
    }

    public void AddWarning(int gridId, float burstTime)
    {
        posParser.gridId = gridId;
        // The coarse grid gets one warning for the cell. The fine grid gets one warning per tile,
        // found by walking the cell's tile block and re-encoding each tile through posParser.
        BigGridInfo.AddWarning(gridId, burstTime);
        int splitter = MapCodeInfoX.TileSplit;
        // The start coordinates are read before the loop because the loop overwrites posParser's
        // coordinates.
        int startGridX = posParser.GridX * splitter;
        int startGridZ = posParser.GridZ * splitter;
        for (int i = startGridX; i < startGridX + splitter; i++)
        {
            for (int j = startGridZ; j < startGridZ + splitter; j++)
            {
                posParser.GridX = i;
                posParser.GridZ = j;
                MapCodeInfo.AddWarning(posParser.gridId, burstTime);
            }
        }
    }

    public void RemoveWarning(int gridId, float burstTime)
    {
        posParser.gridId = gridId;
        // Mirrors AddWarning, using the same id and burst time on both grids.
        BigGridInfo.RemoveWarning(gridId, burstTime);
        int splitter = MapCodeInfoX.TileSplit;
        int  startGridX = posParser.GridX * splitter;
        int startGridZ = posParser.GridZ * splitter;
        for (int i = startGridX; i < startGridX + splitter; i++)
        {
            for (int j = startGridZ; j < startGridZ + splitter; j++)
            {
                posParser.GridX = i;
                posParser.GridZ = j;
                MapCodeInfo.RemoveWarning(posParser.gridId, burstTime);            
            }           
        }        
    }

    /// <summary>
    /// 将角色的二维数组坐标转换成世界坐标
    /// </summary>
    /// <param name="cellx"></param>
    /// <param name="cellz"></param>
    /// <returns></returns>
    public Vector3 CellPosToVector3(int cellX, int cellZ)
    {
        if (BigGridInfo == null)
        {
            // Before InitData, this returns the world origin instead of throwing.
            return Vector3.zero;
        }
        // The logical position is passed with CommonValue.PlayerOffset as its height.
        return BigGridInfo.ToRealPos(new Vector3(cellX, CommonValue.PlayerOffset, cellZ), true);
    }

    /// <summary>
    /// 将角色的世界坐标转换成二维数组坐标
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="cellx"></param>
    /// <param name="cellz"></param>
    public void GetCell(Vector3 pos, ref int cellx, ref int cellz)
    {
        Vector3 xz = BigGridInfo.ToLogicPos(pos);
        // Flooring maps any point inside a cell to that cell, and negative logic coordinates floor
        // downward.
        cellx = Mathf.FloorToInt(xz.x);
        cellz = Mathf.FloorToInt(xz.z);
    }

    /// <summary>
    /// 检测该坐标是否在可移动范围内
    /// </summary>
    /// <param name="gridX"></param>
    /// <param name="gridZ"></param>
    /// <returns></returns>
    public bool CheckIsInMap(int gridX, int gridZ)
    {
        return BigGridInfo.IsInside(gridX, gridZ);
    }

    /// <summary>
    /// 检测该世界坐标是否在可移动位置内
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public bool CheckPosInMap(Vector3 pos)
    {
        GridPosVo gridPos = BigGridInfo.ToGridPos(pos);
        return CheckIsInMap(gridPos.GridX, gridPos.GridZ);
    }

    /// <summary>
    /// 检测角色移动是否已经超时
    /// </summary>
    /// <param name="curTime"></param>
    /// <returns></returns>
    public bool CheckTimeout(float curTime)
    {
        // curTime is a deadline on the Time.realtimeSinceStartup clock, and reaching it exactly
        // counts as timed out.
        return Time.realtimeSinceStartup >= curTime;
    }

    /// <summary>
    /// 获取某块扇形区域的位置列表
    /// </summary>
    /// <param name="startPos"></param>
    /// <param name="result"></param>
    /// <param name="searchRange"></param>
    /// <param name="checkProp"></param>
    /// <param name="checkRiver"></param>
    public void GetStandRange(Vector3 startPos, List<GridCell> result, uint searchRange, bool checkProp, bool checkRiver)
    {
        // Scans the full square of offsets from -searchRange to +searchRange on both axes,
        // visiting each offset once. With searchRange 1 that is nine offsets, starting (0,0),
        // (0,-1), (0,1), (1,0). Offsets are added to startPos in world units, and accepted cells
        // are appended to result without clearing it.
        for (int x = 0; x <= searchRange; x++)
        {
            for (int z = 0; z <= searchRange; z++)
            {
                GridCell cell = null;
                if (CheckStandCell(startPos, x, -z, checkProp, checkRiver, ref cell))
                {
                    result.Add(cell);
                }
            }

            for (int z = 1; z <= searchRange; z++)
            {
                GridCell cell = null;
                if (CheckStandCell(startPos, x, z, checkProp, checkRiver, ref cell))
                {
                    result.Add(cell);
                }
            }
        }

        // The loop starts at 1 so the x=0 column, already handled above, is not repeated.
        for (int x = 1; x <= searchRange; x++)
        {
            for (int z = 0; z <= searchRange; z++)
            {
                GridCell cell = null;
                if (CheckStandCell(startPos, -x, -z, checkProp, checkRiver, ref cell))
                {
                    result.Add(cell);
                }
            }

            for (int z = 1; z <= searchRange; z++)
            {
                GridCell cell = null;
                if (CheckStandCell(startPos, -x, z, checkProp, checkRiver, ref cell))
                {
                    result.Add(cell);
                }
            }
        }
    }

    /// <summary>
    ///  在目标位置产生角色的可移动点
    /// </summary>
    /// <param name="startPos">起始位置</param>
    /// <param name="xPos">横坐标X</param>
    /// <param name="zPos">纵坐标Z</param>
    /// <param name="checkProp"></param>
    /// <param name="checkRiver"></param>
    /// <param name="cell"></param>
    /// <returns></returns>
    public bool CheckStandCell(Vector3 startPos, int xPos, int zPos, bool checkProp, bool checkRiver, ref GridCell cell)
    {
        if (!CheckPosInMap(new Vector3(xPos, 0, zPos) + startPos))
        {
            return false;
        }

        int cellX = 0;
        int cellZ = 0;
        GetCell(new Vector3(xPos, 0, zPos) + startPos, ref cellX, ref cellZ);
        // cell is assigned as soon as the position is inside the map, even if a later check
        // rejects it. Callers should use it only when the result is true.
        cell = new GridCell((byte)cellX, (byte)cellZ);
        Dictionary<int, FixedNpcOL> fixedNpcs = Singleton<NpcMgrOL>.Instance.FixedNpcs;
        int vIndex = GridPosVo.MergeGridId(cellX, cellZ);
        // A cell is not standable when it holds an obstacle NPC or a living bomb. When checkProp
        // is set, a living prop also blocks it.
        if (fixedNpcs.ContainsKey(vIndex))
        {
            FixedNpcOL fixedNpc = fixedNpcs[vIndex];
            if (fixedNpc.IsObstacle())
            {
                return false;
            }
        }        
        Dictionary<int, BombOL> bombDic = Singleton<BombMgrOL>.Instance.Bombs;
        if (bombDic.ContainsKey(vIndex))
        {
            if (bombDic[vIndex].m_blIsAlive)
            {
                return false;
            }
        }
        if (checkProp)
        {
            Dictionary<int, PropOL> propDic = Singleton<SceneMgrOL>.Instance.Props;
            if (propDic.ContainsKey(vIndex))
            {
                if (propDic[vIndex].m_blIsAlive)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// 得到炸弹范围列表
    /// </summary>
    /// <param name="radius"></param>
    /// <param name="cellX"></param>
    /// <param name="cellZ"></param>
    /// <param name="bombCellList"></param>
    /// <returns></returns>
    public List<GridCell> GetBombRange(int radius, int cellX, int cellZ, ref List<GridCell> bombCellList)
    {
        // Cells are appended to bombCellList, which is created if null and otherwise added to
        // without clearing. The centre cell itself is never added.
        if (bombCellList == null)
        {
            bombCellList = new List<GridCell>();
        }
        // Each arm walks outward one cell at a time up to radius. It stops at the first cell that
        // is off the map or holds an obstacle NPC, without adding that cell. Bombs and props do
        // not stop an arm. For radius 2 at (5,5) with an obstacle at (6,5), the right arm adds
        // nothing, while an open left side adds (4,5) and (3,5).
        int left = 1;
        while (left <= radius)
        {
            GridCell cell = null;
            if (!CheckBombRange(cellX, cellZ, -left, 0, ref cell))
            {
                break;
            }
            left++;
            bombCellList.Add(cell);
        }

        int right = 1;
        while (right <= radius)
        {
            GridCell cell = null;
            if (!CheckBombRange(cellX, cellZ, right, 0, ref cell))
            {
                break;
            }
            right++;
            bombCellList.Add(cell);
        }

        int up = 1;
        while (up <= radius)
        {
            GridCell cell = null;
            if (!CheckBombRange(cellX, cellZ, 0, -up, ref cell))
            {
                break;
            }
            up++;
            bombCellList.Add(cell);
        }

        int down = 1;
        while (down <= radius)
        {
            GridCell cell = null;
            if (!CheckBombRange(cellX, cellZ, 0, down, ref cell))
            {
                break;
            }
            down++;
            bombCellList.Add(cell);
        }

        return bombCellList;
    }

    /// <summary>
    /// 检测炸弹范围内是否存在障碍
    /// </summary>
    /// <param name="cellX"></param>
    /// <param name="cellZ"></param>
    /// <param name="xPos"></param>
    /// <param name="zPos"></param>
    /// <param name="cell"></param>
    /// <returns></returns>
    private bool CheckBombRange(int cellX, int cellZ, int xPos, int zPos, ref GridCell cell)
    {
        Vector3 centerPos = CellPosToVector3(cellX, cellZ);
        cell = null;
        int gridX = cellX + xPos;

        int gridZ = cellZ + zPos;

        // Bounds are tested directly on cell coordinates, unlike CheckStandCell, which goes
        // through world positions.
        if (!BigGridInfo.IsInside(gridX, gridZ))
        {
            return false;
        }

        // cell is set for any in-map cell, including a blocked one, and GetBombRange discards it
        // when the result is false.
        cell = new GridCell((byte)gridX, (byte)gridZ);
        Dictionary<int, FixedNpcOL> fixedNpcs = Singleton<NpcMgrOL>.Instance.FixedNpcs;
        int vIndex = GridPosVo.MergeGridId(gridX, gridZ);
        if (fixedNpcs.ContainsKey(vIndex))
        {
            FixedNpcOL fixedNpc = fixedNpcs[vIndex];
            if (fixedNpc.IsObstacle())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 在可移动范围列表中，移除超出可移动范围的移动位置
    /// </summary>
    /// <param name="walkableRange">可移动范围列表</param>
    /// <param name="agent">移动代理</param>
    /// <param name="count">截取长度</param>
    public void GetWalkableRange(ref List<GridCell> walkableRange, UnityEngine.NavMeshAgent agent, int count = 1)
    {
        // Keeps the first count entries that have a complete NavMesh path from the agent, removing
        // unreachable entries that come before them. Once count entries are kept, the loop stops
        // and the tail is cut without being tested. For [A,B,C,D] with count 2 and B unreachable:
        // A is kept, B removed, C kept, then D is trimmed, leaving [A,C].
        int i = 0;
        while (i < walkableRange.Count)
        {
            Vector3 standPos = SceneInterfaceOL.Instance.CellPosToVector3(walkableRange[i].X, walkableRange[i].Z);
            UnityEngine.NavMeshPath path = new UnityEngine.NavMeshPath();
            UnityEngine.NavMeshHit hit;
            // An entry fails if no NavMesh point in any area lies within SamplePositionDistance of
            // its cell's position, or if the path to that point is not complete.
            if (!UnityEngine.NavMesh.SamplePosition(standPos, out hit, CommonValue.SamplePositionDistance, -1) ||
                !agent.CalculatePath(hit.position, path) || path.status != UnityEngine.NavMeshPathStatus.PathComplete)
            {
                walkableRange.RemoveAt(i);
            }
            else
            {
                i++;
                if (i >= count)
                {
                    break;
                }
            }
        }

        // If fewer than count entries pass, all survivors stay. Otherwise only the first count
        // remain.
        while (walkableRange.Count > count)
        {
            walkableRange.RemoveAt(walkableRange.Count - 1);
        }
    }

    /// <summary>
    /// 在可移动范围列表中，移除超出可移动范围的移动位置
    /// </summary>
    /// <param name="walkableRange"></param>
    /// <param name="agent"></param>
    /// <param name="count"></param>
    public void GetWalkableRange(ref List<FixedNpcOL> walkableRange, UnityEngine.NavMeshAgent agent, int count = 1)
    {
        // Applies the same filter to fixed NPCs, sampling around each NPC's position with a radius
        // 2.2 times SamplePositionDistance.
        int i = 0;
        while (i < walkableRange.Count)
        {
            UnityEngine.NavMeshPath path = new UnityEngine.NavMeshPath();
            UnityEngine.NavMeshHit hit;
            if (!UnityEngine.NavMesh.SamplePosition(walkableRange[i].position, out hit, CommonValue.SamplePositionDistance * 2.2f, -1) ||
                !agent.CalculatePath(hit.position, path) || path.status != UnityEngine.NavMeshPathStatus.PathComplete)
            {
                walkableRange.RemoveAt(i);
            }
            else
            {
                i++;
                if (i >= count)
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
