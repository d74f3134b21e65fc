/*
 * Holds a grid cell position and converts it to and from a packed id, with X in the high 16 bits
 * and Z in the low 16. The id is cached: setting GridX or GridZ to a new value marks it stale, and
 * the gridId getter recomputes it on the next read. Setting gridId writes both coordinates
 * directly. The distance helpers measure either squared straight-line distance or per-axis
 * absolute differences.
 */
using UnityEngine;

public class GridPosVo
{
    public GridPosVo() { }
    public GridPosVo(int x, int z)
    {
        GridX = x;
        GridZ = z;
    }

    private int mGridX;
    public int GridX
    {
        get { return this.mGridX; }
        set
        {
            // Only a real change marks the cached id stale, so writing the same value costs
            // nothing.
            if (this.mGridX != value)
            {
                mIsChanged = true;
            }
            this.mGridX = value;
        }
    }

    private int mGridZ;
    public int GridZ
    {
        get { return this.mGridZ; }
        set
        {
            if (this.mGridZ != value)
            {
                mIsChanged = true;
            }
            this.mGridZ = value;
        }
    }

    private int mGridId;
    private bool mIsChanged;
    /// <summary>
    /// Example: X 3, Z 5 packs to (3&lt;&lt;16)+5 = 196613, and setting 196613 gives back X 3, Z 5.
    /// </summary>
    public int gridId
    {
        get
        {
            if (this.mIsChanged)
            {
                this.mIsChanged = false;
                this.mGridId = GridPosVo.MergeGridId(this.GridX, this.GridZ);
            }
            return this.mGridId;
        }
        set
        {
            this.mGridId = value;
            this.mGridX = (this.mGridId >> 16);
            // Z is decoded from the low 16 bits, so it reads back in the range 0 to 65535.
            this.mGridZ = 0xffff & this.mGridId;
        }
    }

    public bool Equals(GridPosVo vo)
    {
        return (GridX == vo.GridX && GridZ == vo.GridZ);
    }

    public bool Equals(int x, int z)
    {
        return GridX == x && GridZ == z;
    }

    public GridPosVo GetAbs(GridPosVo vo)
    {
        // Returns a new object holding |dx| and |dz| between this cell and vo. Neither input is
        // changed.
        GridPosVo newVo = this.Clone();
        int vx = this.GridX - vo.GridX;
        int vy = this.GridZ - vo.GridZ;
        if (vx < 0)
        {
            vx = -vx;
        }
        if (vy < 0)
        {
            vy = -vy;
        }
        newVo.GridX = vx;
        newVo.GridZ = vy;
        return newVo;
    }

    public int MaxSide(GridPosVo vo)
    {
        GridPosVo absVo = this.GetAbs(vo);

        // This is the larger of the two axis differences. For example, offsets 2 and 5 give 5.
        return absVo.GridX<=absVo.GridZ ? absVo.GridZ : absVo.GridX;
    }

    public bool LessThanSide(GridPosVo vo, int side, bool isAcross=true)
    {
        GridPosVo absVo = this.GetAbs(vo);
        // With isAcross, any cell inside the square of half-width side passes. Otherwise the cell
        // must share a row or column with vo. For side 2, offset (1,1) passes only with isAcross.
        if (isAcross)
        {
            return absVo.GridX <= side && absVo.GridZ<=side;
        }
        else {
            return (absVo.GridX == 0 && absVo.GridZ <= side)
                || (absVo.GridX <= side && absVo.GridZ == 0);
        }
    }

    public int sqrMagnitude()
    {
        return GetSqrDistance(this, null);
    }

    public int sqrMagnitude(GridPosVo vo)
    {
        return GetSqrDistance(this, vo);
    }

    public static int GetSqrDistance(GridPosVo from, GridPosVo to)
    {
        // A null target stands for the origin, so sqrMagnitude() is the squared distance from
        // (0,0).
        int dx = to != null ? to.GridX : 0;
        int dz = to != null ? to.GridZ : 0;
        dx -= from.GridX;
        dz -= from.GridZ;
        return dx * dx + dz * dz;
    }

    public static float GetDistance(GridPosVo from, GridPosVo to)
    {
        int sqrDistance = GetSqrDistance(from, to);
        return Mathf.Sqrt(sqrDistance);
    }

    public GridPosVo Clone()
    {
        GridPosVo vo = new GridPosVo();
        // Copying through the gridId getter first brings the cached id up to date.
        vo.gridId = this.gridId;
        return vo;
    }

    public static GridPosVo ParseGridId(int gridId)
    {
        GridPosVo vo = new GridPosVo();
        vo.gridId = gridId;
        return vo;
    }

    public static int MergeGridId(int gridX, int gridZ)
    {
        return (gridX << 16) + (0xffff & gridZ);
    }

    public static int GetSqrDistance(int bx, int bz, int tx, int tz)
    {
        int dx = tx - bx;
        int dz = tz - bz;
        return dx * dx + dz * dz;
    }

    public string ToString()
    {
        return string.Format("(GridPosVo)[{0},{1}]", GridX, GridZ);
    }
}
