/// <summary>
/// Prop data that flies from a source cell to the target cell passed to the base class, with
/// IsFlying set true.
/// </summary>
public class FlyPropDataModelOL : PropDataModelOL
{
	public FlyPropDataModelOL(long playerID, int fromX, int fromZ, int x, int z, PropConfig cfg)	: base(playerID, x, z, cfg)
	{
		FromCellX = fromX;
		FromCellZ = fromZ;
		IsFlying = true;
	}
	public int FromCellX { get; private set; }
	public int FromCellZ { get; private set; }
}
