/// <summary>
/// Holds a cell type and cell position, set together by InitData, plus a DeadTime the caller
/// assigns. The constructor leaves all of them at their defaults.
/// </summary>
public class NpcWaringOLDataModel
{
    public NpcWaringOLDataModel()
    {
    }
    public int CellX { get; private set; }
    public int CellZ { get; private set; }

    public MapCellData.MapCellType m_CellType { get; private set; }

    public float DeadTime { get; set; }

    public void InitData(MapCellData.MapCellType cellType, int cellX, int cellZ)
    {
        m_CellType = cellType;
        CellX = cellX;
        CellZ = cellZ;
    }
}
