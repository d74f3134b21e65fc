/// <summary>
/// 地图上的一个格子(x,z)。按值比较，List.Contains/Remove(new GridCell(x,z))能找到相同坐标的格子
/// </summary>
public class GridCell
{
    public GridCell(byte x, byte z)
    {
        X = x;
        Z = z;
    }

    public byte X { get; private set; }
    public byte Z { get; private set; }

    public override bool Equals(object obj)
    {
        GridCell other = obj as GridCell;
        return other != null && other.X == X && other.Z == Z;
    }

    public override int GetHashCode()
    {
        // X fills the high byte and Z the low byte, so cell (3,5) hashes to 3*256+5 = 773. Every
        // byte pair gets its own hash, so equal cells always hash alike.
        return (X << 8) | Z;
    }
}
