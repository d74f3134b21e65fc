/*
 * Holds the A* search nodes used by MapCodeInfoX. Each node has a parent link, an open flag, a
 * step cost G, an estimate H and an extra weight W. The sum of G, H and W orders the heap. Nodes
 * come from a static list that is handed out again from the start after each ResetPool, so the
 * next search overwrites them and anything kept must be cloned first.
 */
using System;
using System.Collections.Generic;

public class FindGridPos : GridPosVo
{
    /// <summary>
    /// Cost of a straight step. The diagonal cost of 14 is about 10 times the square root of two,
    /// which keeps every cost an integer.
    /// </summary>
    public const int LEN = 10;
    public const int LEN_DIAGONAL = 14;

    //简易池子(不回收)
    public static List<FindGridPos> pool;
    /// <summary>
    /// Next pool slot to hand out. ResetPool sets it back to 0 without clearing the nodes.
    /// </summary>
    static int poolIndex;

    public FindGridPos parent;
    public bool IsOpen;
    public int G;
    public int H;
    public int W;

    public static FindGridPos Create(int gridId)
    {
        if (pool == null) {
            poolIndex = 0;
            pool = new List<FindGridPos>();
        }

        FindGridPos pos;
        if (poolIndex < pool.Count) {
            pos = pool[poolIndex];
            ++poolIndex;
            pos.Reset();
        } else {
            // While the pool is growing, new nodes go to the end and poolIndex moves with them, so
            // no node is handed out twice before the next ResetPool.
            pos = new FindGridPos();
            pool.Add(pos);
            ++poolIndex;
        }
        // Reset leaves gridId alone, so it is set here for both reused and new nodes.
        pos.gridId = gridId;
        return pos;
    }

    public static void ResetPool()
    {
        poolIndex = 0;
    }

    protected void Reset()
    {
        parent = null;
        IsOpen = false;
        G = 0;
        H = 0;
        W = 0;
    }

    /// <summary>
    /// Octile distance. If GetAbs gives components 3 and 1, side is 1 and del is 2, so the cost is
    /// 1*14 + 2*10 = 34.
    /// </summary>
    protected void SetGH(GridPosVo vo, bool isG)
    {
        GridPosVo toAbs = GetAbs(vo);
        //对角线方向
        int del = toAbs.GridX <= toAbs.GridZ ? toAbs.GridZ - toAbs.GridX : toAbs.GridX - toAbs.GridZ;
        int side = toAbs.GridX >= toAbs.GridZ ? toAbs.GridZ : toAbs.GridX;
        if (isG) {
            G = side * LEN_DIAGONAL + del * LEN;
        } else {
            H = side * LEN_DIAGONAL + del * LEN;
        }
    }

    public void SetParent(FindGridPos vo)
    {
        //计算当前结点和父结点的距离
        int dx = GridX - vo.GridX;
        int dz = GridZ - vo.GridZ;
        // The parent's G plus 14 for a diagonal step or 10 for a straight one. A parent with G 1
        // reached diagonally gives 15.
        int soleG = vo.G + (dx != 0 && dz != 0 ? LEN_DIAGONAL : LEN);
        // A node that is not open, or has G 0, always takes the new parent. Otherwise only a
        // cheaper route replaces it.
        if (!IsOpen || G == 0 || soleG < G) {
            this.parent = vo;
            this.G = soleG;
        }
    }

    public void SetH(GridPosVo vo)
    {
        SetGH(vo, false);
    }

    public void SetW(int value)
    {
        this.W = value;
    }

    public int GH()
    {
        return this.G + this.H + this.W;
    }
}
