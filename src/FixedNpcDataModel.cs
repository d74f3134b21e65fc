/*
 * Holds a fixed NPC's grid cell and cell type, set together through InitData and otherwise
 * read-only, plus a freely settable DeadTime.
 */
using UnityEngine;

public class FixedNpcDataModel{

    public FixedNpcDataModel()
    {

    }

    /// <summary>
    /// Fixednpc 所在的X坐标
    /// </summary>
    public int CellX { get; private set; }

    /// <summary>
    /// Fixednpc 所在的Z坐标
    /// </summary>
    public int CellZ { get; private set; }

    public MapCellData.MapCellType m_CellType
    {
        get;
        private set;
    }

    public float DeadTime
    {
        get;
        set;
    }

    public void InitData(MapCellData.MapCellType cellType, int cellX, int cellZ)
    {
        m_CellType = cellType;
        CellX = cellX;
        CellZ = cellZ;
    }
}
