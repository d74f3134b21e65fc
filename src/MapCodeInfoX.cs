/*
 * Extends the grid so each cell holds either a bitmask of registered keys or, at BOMB_OFFSET and
 * above, a bomb id, and runs eight-direction A* over it. Callers register keys with AddKey and
 * build a findKey mask with GetFindKey. A cell is passable when its mask shares a bit with
 * findKey, and each query's bomb id can make one bomb cell passable. Both searches share one heap,
 * one node dictionary and the FindGridPos pool, all reset at the start of each search, and
 * GetPathList copies the result out. Warning areas add weight to the path cost and keep their
 * timed entries in WarningData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//自定义的MapCodeInfo
public class MapCodeInfoX : MapCodeInfo
{
    /// <summary>
    /// Number of fine cells per big-grid cell along each axis.
    /// </summary>
    public static int TileSplit = 5;
    public const int MaxKeys = 15;

    /// <summary>
    /// Cell values from here up are bomb ids, not key masks.
    /// </summary>
    public static int BOMB_OFFSET = 65536;

    /// <summary>
    /// Open nodes ordered by G+H+W through SortPos. It is created on the first search and cleared
    /// on later ones.
    /// </summary>
    protected MinHeap<FindGridPos> heap;
    protected Dictionary<int, FindGridPos> astarMap;
    private Dictionary<int, int> weightMap;
    private Dictionary<int, int> keysMap;
    /// <summary>
    /// Key mask that IsMoveable tests against. Each search or probe overwrites it.
    /// </summary>
    private int findKey = 0;
    public int defaultFindKey = 0;
    protected int bombGridId = 0;

    protected Dictionary<int, WarningData> warningMap { get; set; }
    public bool IsBigGrid { get; protected set; }
    public UInt32 mapId { get; set; }
    /// <summary>
    /// Moves a cell corner to the cell centre: plus half a tile in x and minus half in z, because
    /// grid z runs opposite to world z.
    /// </summary>
    public Vector3 offset = new Vector3(0.5f, 0, -0.5f);
    public int keysCount {
        get { return keysMap.Count; }
    }

    /// <summary>
    /// The four straight neighbours are listed before the four diagonals, so they are examined
    /// first.
    /// </summary>
    private int[][] findAddList = new int[][] {
        new int[]{-1, 0},
        new int[]{1, 0},
        new int[]{0, -1},
        new int[]{0, 1},
        new int[]{-1, -1},
        new int[]{-1, 1},
        new int[]{1, -1},
        new int[]{1, 1},
    };

    //-----------------优化变量
    GridPosVo posParser = new GridPosVo();
    GridPosVo posParser2 = new GridPosVo();

    public MapCodeInfoX()
    {
        weightMap = new Dictionary<int, int>();
        keysMap = new Dictionary<int, int>();
        warningMap = new Dictionary<int, WarningData>();
    }
    public void ResetKeys()
    {
        keysMap.Clear();
    }

    public int AddKey(int key)
    {
        if (keysMap.ContainsKey(key)) {
            return keysMap[key];
        }

        // Each new key gets the next bit in registration order. Registering 7 and then 3 gives 1
        // and 2, and asking for 7 again returns 1. Going past MaxKeys only logs an error; the key
        // is still added.
        int idValue = 1 << keysMap.Count;
        keysMap.Add(key, idValue);
        if (keysMap.Count > MaxKeys) {
            Debug.LogError("警告！Key定义超出最大范围！");
        }
        return idValue;
    }

    public void SetWeight(int key, int value)
    {
        if (weightMap.ContainsKey(key)) {
            weightMap[key] = value;
        } else {
            weightMap.Add(key, value);
        }
    }

    public int GetWeight(int key)
    {
        // Adds the WarningArea weight for any gridId in warningMap, even one whose times were all
        // removed, plus that gridId's own weight. Unknown keys weigh 0.
        int result = 0;
        if (warningMap.ContainsKey(key)) {
            int warningKey = (int)MapCode.WarningArea;
            if (weightMap.ContainsKey(warningKey)) {
                result += weightMap[warningKey];
            }
        }

        if (weightMap.ContainsKey(key)) {
            result += weightMap[key];
        }
        return result;
    }

    public int GetFindKey(params int[] keys)
    {
        // ORs the bits of registered keys and skips unknown ones. With 7 and 3 registered as
        // above, GetFindKey(7, 3, 9) is 3. If no key is known the result is 0, which blocks every
        // non-bomb cell.
        int value = 0;
        for (int i = 0; i < keys.Length; i++) {
            var key = keys[i];
            if (keysMap.ContainsKey(key)) {
                value = value | keysMap[key];
            }
        }
        return value;
    }

    public void SetMapData(MapGridData info, bool isBigGrid = false)
    {
        IsBigGrid = isBigGrid;
        if (info != null) {
            // On the fine grid each map cell becomes TileSplit cells per axis, so a 20x10 map
            // becomes a 100x50 grid.
            int multy = !isBigGrid ? TileSplit : 1;
            base.SetSplit(multy);
            mapId = info.m_mapID;
            base.SetSize(info.m_cols * multy, info.m_rows * multy);
            if (isBigGrid) {
                iAround = 2;
                base.SetStartPos(info.m_startX, CommonValue.PlayerOffset, info.m_startZ);
            } else {
                iAround = 4;
                base.SetStartPos(info.m_startX, CommonValue.PlayerOffset, info.m_startZ);
            }
            // SetSize has already refilled the grid, so only the listed cells get new codes, each
            // written as a multy by multy block.
            SetMapCodes(info.m_gridCellList, multy);
        }

        //重置检测数据
        foreach (var kv in warningMap) {
            kv.Value.Reset();
        }
    }

    protected void SetMapCodes(List<MapCellData> bigGridList, int multy)
    {
        for (int i = 0; i < bigGridList.Count; i++) {
            MapCellData data = bigGridList[i];
            base.SetRect(data.m_cellX * multy, data.m_cellZ * multy, multy, multy, GetMapCode(data.m_cellType));
        }
    }

    protected int GetMapCode(MapCellData.MapCellType cellType)
    {
        // Water, buildings and indestructible cells become Obstacle, and all others become
        // Nothing. The stored value is that code's bit, which is 0 if the code was never
        // registered with AddKey.
        MapCode result = MapCode.Nothing;
        switch (cellType) {
            case MapCellData.MapCellType.UnDestroy:
                result = MapCode.Obstacle;
                break;
            case MapCellData.MapCellType.Water:
                result = MapCode.Obstacle; ;
                break;
            case MapCellData.MapCellType.Building:
                result = MapCode.Obstacle;
                break;
            default:
                break;
        }
        return GetFindKey((int)result);
    }

    public bool SetRect(int x, int y, MapCode value)
    {
        return base.SetRect(x, y, 1, 1, GetFindKey((int)value));
    }

    public bool SetRect(int x, int y, int w, int h, MapCode value)
    {
        return base.SetRect(x, y, w, h, GetFindKey((int)value));
    }

    //数组转实际坐标
    public Vector3 ToRealPos(GridPosVo gridPos)
    {
        Vector3 realpos = new Vector3(gridPos.GridX, 0, gridPos.GridZ);
        return ToRealPos(realpos);
    }

    public Vector3 ToRealPos(Vector3 pos, bool useOffset = true)
    {
        Vector3 realPos = base.ToRealPos(pos);
        if (useOffset) {
            // The offset is scaled to one tile, so at split 5 it adds 0.1 in x and subtracts 0.1
            // in z.
            realPos += offset * scaleTileToReal;
        }
        return realPos;
    }

    public Vector3 BigGridToPos(int GridX, int GridZ)
    {
        Vector3 vlogic = Vector3.zero;
        // Gives the centre tile of a big cell. Big cell 2 gives floor(2.5*5) = 12.
        vlogic.x = ((GridX + 0.5f) * TileSplit);
        vlogic.z = ((GridZ + 0.5f) * TileSplit);
        vlogic.x = Mathf.Floor(vlogic.x);
        vlogic.z = Mathf.Floor(vlogic.z);
        return vlogic;
    }

    public GridPosVo BigToTilePos(GridPosVo bigPos, GridPosVo result = null)
    {
        if (result == null) { result = new GridPosVo(); }
        // TileSplit >> 1 is 2, so big cell 2 maps to tile 12, the same as BigGridToPos.
        result.GridX = bigPos.GridX * TileSplit + (TileSplit >> 1);
        result.GridZ = bigPos.GridZ * TileSplit + (TileSplit >> 1);
        return result;
    }

    public GridPosVo TileToBigPos(GridPosVo tilePos, GridPosVo result = null)
    {
        if (result == null) { result = new GridPosVo(); }
        // Integer division truncates toward zero, so tile -3 gives big cell 0, whereas ToBigGrid
        // floors it to -1.
        result.GridX = tilePos.GridX / TileSplit;
        result.GridZ = tilePos.GridZ / TileSplit;
        return result;
    }

    public GridPosVo ToBigGrid(Vector3 gridPos, GridPosVo result = null)
    {
        Vector3 vlogic = Vector3.zero;
        vlogic.x = gridPos.x / TileSplit;
        vlogic.z = gridPos.z / TileSplit;
        if (result == null) { result = new GridPosVo(); }
        result.GridX = Mathf.FloorToInt(vlogic.x);
        result.GridZ = Mathf.FloorToInt(vlogic.z);
        return result;
    }

    //实际坐标装成逻辑坐标
    public GridPosVo ToGridPos(Vector3 realPos)
    {
        Vector3 posi = ToLogicPos(realPos);
        GridPosVo vo = new GridPosVo();
        // ToLogicPos has already floored or rounded, so the cast drops nothing.
        vo.GridX = (int)posi.x;
        vo.GridZ = (int)posi.z;
        return vo;
    }

    public GridPosVo FindGridByAngle(GridPosVo gridPos, float angle, int specialGridId, GridPosVo result = null)
    {
        findKey = defaultFindKey;
        this.bombGridId = specialGridId + BOMB_OFFSET;
        // The angle is mirrored as 360 - angle before probing with the default key mask. The probe
        // reaches 5 cells on the fine grid or 1 on the big grid.
        Vector3 retpos = FindAngle(new Vector3(gridPos.GridX, 0, gridPos.GridZ), 360 - angle, !IsBigGrid ? TileSplit : 1);
        if (result == null) { result = new GridPosVo(); }
        result.GridX = Mathf.FloorToInt(retpos.x);
        result.GridZ = Mathf.FloorToInt(retpos.z);
        return result;
    }

    public Vector3 FindPosByAngle(GridPosVo gridPos, float angle, int specialGridId)
    {
        findKey = defaultFindKey;
        this.bombGridId = specialGridId + BOMB_OFFSET;
        // Same probe as FindGridByAngle but up to 15 cells on the fine grid, returning the
        // FindAngle result directly with y at zeroPos.y.
        Vector3 retpos = FindAngle(new Vector3(gridPos.GridX, 0, gridPos.GridZ), 360 - angle, !IsBigGrid ? TileSplit * 3 : 1);
        return retpos;
    }

    public bool CheckMoveable(GridPosVo gridPos, int specialGridId)
    {
        // Keeps the current findKey; only the bomb id changes.
        this.bombGridId = specialGridId + BOMB_OFFSET;
        return IsMoveable(gridPos.GridX, gridPos.GridZ);
    }

    protected bool CheckDiagonal(GridPosVo pos1, GridPosVo pos2, bool both = false)
    {
        //直接走。或者某个为直线的话
        if (pos1.GridX == pos2.GridX || pos1.GridZ == pos2.GridZ) {
            return true;
        }

        // The big grid needs both corner cells free for a diagonal move, while the fine grid
        // accepts either one.
        if (both) {
            return IsMoveable(pos1.GridX, pos2.GridZ) && IsMoveable(pos2.GridX, pos1.GridZ);
        }
        return IsMoveable(pos1.GridX, pos2.GridZ) || IsMoveable(pos2.GridX, pos1.GridZ);
    }

    public override bool IsMoveable(int x, int y)
    {
        if (IsInside(x, y)) {
            int val = codeData[x, y];
            if (val < BOMB_OFFSET) {
                // A cell is passable when it shares a bit with findKey. A cell value of 6 passes
                // for findKey 2 but not for findKey 1.
                return ((val & findKey) != 0);
            }

            //炸弹特殊判定
            if (bombGridId > 0 && val == bombGridId) {
                return true;
            }
        }
        return false;
    }

    protected int SortPos(FindGridPos a, FindGridPos b)
    {
        return (a.GH() - b.GH());
    }

    public List<GridPosVo> AStarFind(int findKey, GridPosVo fromPos, GridPosVo toPos, int specialGridId, int rectW = 0, int rectH = 0)
    {
        // Returns the path from the goal back to the start. It returns null if the start is
        // blocked or the search ends without a result, and it pops at most width*height nodes.
        this.findKey = findKey;
        if (!CheckMoveable(fromPos, specialGridId)) {
            return null;
        }

        if (heap == null) {
            heap = new MinHeap<FindGridPos>(SortPos);
            astarMap = new Dictionary<int, FindGridPos>();
        } else {
            heap.Clear();
            astarMap.Clear();
        }
        // Nodes from any earlier search are recycled from here on. Paths already returned were
        // cloned by GetPathList.
        FindGridPos.ResetPool();
        FindGridPos startPos = FindGridPos.Create(fromPos.gridId);
        // When the target is blocked, the search may end early at a passable cell that
        // LessThanSide places near it.
        bool mustCheck = CheckMoveable(toPos, specialGridId);

        int checkMax = width * height;
        startPos.IsOpen = true;
        // A G of 1 marks the start node, and GetPathList stops there.
        startPos.G = 1;
        heap.Add(startPos);
        astarMap.Add(startPos.gridId, startPos);
        while (heap.Count > 0 && (checkMax-- > 0)) {
            FindGridPos minObj = heap.Pop();
            for (int i = 0; i < findAddList.Length; i++) {
                int[] addPos = findAddList[i];
                FindGridPos curPos = FindGridPos.Create(fromPos.gridId);
                curPos.GridX = minObj.GridX + addPos[0];
                curPos.GridZ = minObj.GridZ + addPos[1];
                GridPosVo toAbs = fromPos.GetAbs(curPos);
                //二级指引规则
                if ((rectW > 0 && toAbs.GridX > rectW) || (rectH > 0 && toAbs.GridZ > rectH)) {
                    continue;
                }

                // Cells already queued as open are skipped, and any other cell is scored again.
                if (astarMap.ContainsKey(curPos.gridId)) {
                    if (astarMap[curPos.gridId].IsOpen) {
                        continue;
                    }
                } else {
                    astarMap.Add(curPos.gridId, curPos);
                }
                curPos.SetParent(minObj);
                curPos.SetH(toPos);
                curPos.SetW(GetWeight(curPos.gridId));

                //排除掉走不通的斜线
                if (IsInside(curPos.GridX, curPos.GridZ) && CheckDiagonal(minObj, curPos, IsBigGrid)) {
                    if (curPos.Equals(toPos)) {
                        //目标必须为四方向
                        if (addPos[0] == 0 || addPos[1] == 0) {
                            return GetPathList(IsMoveable(curPos.GridX, curPos.GridZ) ? curPos : curPos.parent);
                        }
                    }

                    if (!mustCheck) {
                        //提前截断(这里可能提前结束，大格子状态下如果结束的结果是不能达到的，那么就有问题)
                        //优化后改成直径在100像素内都算通过，主要是基础为大格子在的
                        if (curPos.LessThanSide(toPos, !IsBigGrid ? TileSplit : 1, false)) {
                            return GetPathList(curPos);
                        }
                    }

                    // Only passable cells enter the heap, so the search never expands through a
                    // blocked cell.
                    if (IsMoveable(curPos.GridX, curPos.GridZ)) {
                        curPos.IsOpen = true;
                        heap.Add(curPos);
                    }
                }
            }
        }
        return null;
    }

    public List<GridPosVo> AStarFindByBreak(int findKey, GridPosVo fromPos, CheckBreakByPos breakByPos,
        int specialGridId, int rectW = 0, int rectH = 0, bool checkMoveable = true, bool showLog = false)
    {
        // The goal is decided by breakByPos: a result of 1 accepts the cell, 0 lets it be
        // expanded, and any other value drops it. There is no start check.
        if (breakByPos == null) {
            return null;
        }
        this.findKey = findKey;

        if (heap == null) {
            heap = new MinHeap<FindGridPos>(SortPos);
            astarMap = new Dictionary<int, FindGridPos>();
        } else {
            heap.Clear();
            astarMap.Clear();
        }

        FindGridPos.ResetPool();
        FindGridPos startPos = FindGridPos.Create(fromPos.gridId);
        int checkMax = width * height;
        startPos.G = 1;
        heap.Add(startPos);
        astarMap.Add(startPos.gridId, startPos);
        while (heap.Count > 0 && (checkMax-- > 0)) {
            FindGridPos minObj = heap.Pop();
            // Nodes are marked open when popped, not when queued as in AStarFind, so the start
            // node is open only after its first pop.
            minObj.IsOpen = true;
            for (int i = 0; i < findAddList.Length; i++) {
                int[] addPos = findAddList[i];
                FindGridPos curPos = FindGridPos.Create(0);
                curPos.GridX = minObj.GridX + addPos[0];
                curPos.GridZ = minObj.GridZ + addPos[1];
                GridPosVo toAbs = fromPos.GetAbs(curPos);
                //二级指引规则
                if ((rectW > 0 && toAbs.GridX > rectW) || (rectH > 0 && toAbs.GridZ > rectH)) {
                    continue;
                }

                if (astarMap.ContainsKey(curPos.gridId)) {
                    if (astarMap[curPos.gridId].IsOpen) {
                        continue;
                    }
                } else {
                    astarMap.Add(curPos.gridId, curPos);
                }
                curPos.SetParent(minObj);

                // The start cell counts as passable even if its code blocks it.
                bool ismove = IsMoveable(curPos.GridX, curPos.GridZ) || curPos.gridId == fromPos.gridId;
                bool isalign = addPos[0] == 0 || addPos[1] == 0;
                if (showLog) {

                    Debug.Log(minObj.ToString() + "-->" + curPos.ToString() + ">>>" +
                        IsInside(curPos.GridX, curPos.GridZ) + "&&" + CheckDiagonal(minObj, curPos, IsBigGrid));
                }
                //排除掉走不通的斜线
                if (IsInside(curPos.GridX, curPos.GridZ) && CheckDiagonal(minObj, curPos, IsBigGrid)) {
                    int checkResult = breakByPos(curPos);
                    if (showLog) {
                        Debug.Log(minObj.ToString() + "-->" + curPos.ToString() + ">>> checkMoveable= " + checkMoveable + "&& isAlign=" + isalign + "&& isMoveable=" + ismove);
                    }
                    if (checkResult == 1) {
                        //checkMoveable是可被通过，这里的对齐格子作为终点
                        if ((!checkMoveable && isalign) || ismove) {
                            return GetPathList(curPos);
                        }
                    }

                    if(checkResult == 0) {
                        if (ismove) {
                            curPos.IsOpen = true;
                            heap.Add(curPos);
                        }
                    }
                }
            }
        }
        return null;
    }

    //获得寻路列表//压栈数据
    protected List<GridPosVo> GetPathList(FindGridPos foundPos)
    {
        // The list runs from the found cell back to the start, which is the reverse of walking
        // order.
        List<GridPosVo> result = new List<GridPosVo>();
        // A counter of (width+height)*2 bounds the walk. When it runs out, the method returns null
        // or cuts the path short.
        int maxChecks = (width + height) << 1;
        while (foundPos.parent != null) {
            if (maxChecks-- < 0) {
                return null;
            }
            // The start node has G 1, so the walk stops here and the start is added below.
            if (foundPos.G <= 1 || maxChecks-- < 0) {
                break;
            }
            result.Add(foundPos.Clone());
            foundPos = foundPos.parent;
        }
        result.Add(foundPos.Clone());
        return result;
    }

    protected List<GridPosVo> SmoothList(List<GridPosVo> srclist)
    {
        // A single point is doubled so the result has two entries, and longer lists come back as
        // they are.
        if (srclist.Count > 1) {
            return srclist;
        }
        List<GridPosVo> list = new List<GridPosVo>();
        GridPosVo pos = srclist[0];
        list.Add(pos);
        list.Add(pos);
        return list;
    }

    public List<GridPosVo> GetPathKeyList(List<GridPosVo> srclist)
    {
        // A list of two or fewer points has no turns to drop.
        if (srclist.Count <= 2) {
            return srclist;
        }
        List<GridPosVo> list = new List<GridPosVo>();
        GridPosVo prev = posParser;
        GridPosVo next = posParser2;
        prev.GridX = srclist[1].GridX - srclist[0].GridX;
        prev.GridZ = srclist[1].GridZ - srclist[0].GridZ;
        list.Add(srclist[0]);
        // Keeps the first and last points and each point where the step direction changes, so
        // (0,0),(1,0),(2,0),(3,1) becomes (0,0),(2,0),(3,1). The step deltas are held in two
        // reused member objects and compared with Equals.
        for (int i = 1; i < srclist.Count - 1; i++) {
            next.GridX = srclist[i + 1].GridX - srclist[i].GridX;
            next.GridZ = srclist[i + 1].GridZ - srclist[i].GridZ;
            if (!prev.Equals(next)) {
                list.Add(srclist[i]);
                prev.GridX = next.GridX;
                prev.GridZ = next.GridZ;
            }
        }
        list.Add(srclist[srclist.Count - 1]);
        return list;
    }

    /// <summary>
    /// 添加危险区
    /// </summary>
    /// <param name="gridId"></param>
    /// <param name="burstTime"></param>
    public void AddWarning(int gridId, float burstTime)
    {
        // A cell can hold several burst times, and each call adds one. WarningData ignores times
        // of 0 or below.
        WarningData data = null;
        if (warningMap.ContainsKey(gridId)) {
            data = warningMap[gridId];
        } else {
            data = new WarningData();
            warningMap.Add(gridId, data);
        }
        data.AddTime(burstTime);
    }

    public void RemoveWarning(int gridId, float burstTime)
    {
        if (warningMap.ContainsKey(gridId)) {
            WarningData data = warningMap[gridId];
            // Removes one matching time if present. An emptied entry stays in warningMap and still
            // adds the WarningArea weight in GetWeight.
            data.RemoveTime(burstTime);
        }
    }

    public int GetWarningCount(int gridId)
    {
        if (warningMap.ContainsKey(gridId)) {
            WarningData data = warningMap[gridId];
            return data.count;
        }
        return 0;
    }

    //是否撞上危险区
    public bool CheckWarning(int gridId, float remainTime = 0, float offset = 0.1f)
    {
        if (warningMap.ContainsKey(gridId)) {
            WarningData data = warningMap[gridId];
            // Burst times are compared with Time.realtimeSinceStartup. remainTime checks a moment
            // that far ahead, and offset widens the window on both sides.
            return data.CheckTime(Time.realtimeSinceStartup + remainTime, offset);
        }
        return false;
    }
}
