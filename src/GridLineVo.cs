/*
 * Packs a grid line from (GridX, GridZ) to (ToX, ToZ) into one int, one byte per coordinate, and
 * unpacks it again.
 */
using UnityEngine;

public class GridLineVo : GridPosVo {
    public int ToX;
    public int ToZ;
    private int mLineId;

    public int gridId
    {
        // Setting gridId decodes the packed line into all four coordinates.
        get { return this.mLineId; }
        set
        {
            this.mLineId = value;
            ParseLine(value, this);
        }
    }

    public static GridLineVo ParseLine(int lineId, GridLineVo vo=null)
    {
        if (vo == null)
        {
            vo = new GridLineVo();
        }
        // Byte order from high to low is GridX, GridZ, ToX, ToZ. For example, 0x01020304 gives 1,2
        // -> 3,4. Each part is masked to 0-255.
        vo.GridX = 0xff & (lineId >> 24);
        vo.GridZ = ((0xff<<16) & lineId) >> 16;
        vo.ToX = ((0xff<<8) & lineId) >> 8;
        vo.ToZ = 0xff & lineId;
        return vo;
    }

    public static int MergeLine(GridLineVo vo)
    {
        return MergeLine(vo.GridX, vo.GridZ, vo.ToX, vo.ToZ);
    }

    public static int MergeLine(int x, int z, int toX, int toZ)
    {
        // Every coordinate keeps only its low 8 bits, so a value such as 256 packs as 0.
        return ((x&0xff) << 24) + ((z&0xff) << 16) + ((toX&0xff) << 8) + (toZ & 0xff);
    }

    public string ToString()
    {
        return string.Format("(GridLineVo)[{0},{1}->{2},{3}]", GridX, GridZ, ToX, ToZ);
    }
}
