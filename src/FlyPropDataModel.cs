/*
 * A prop that flies from a start cell to a target cell: the base class keeps the target as
 * CellX/CellZ, FromCellX/FromCellZ keep the start, and IsFlying starts true.
 */
using UnityEngine;

/// <summary>
/// 飞到指定地点的PropDataModel
/// </summary>
public class FlyPropDataModel : PropDataModel
{
    public FlyPropDataModel(int playerID, int fromX, int fromZ, int x, int z, PropConfig cfg)
        : base(playerID, x, z, cfg)
    {
        FromCellX = fromX;
        FromCellZ = fromZ;
        IsFlying = true;
    }

    /// <summary>
    /// 道具所在的X坐标
    /// </summary>
    public int FromCellX { get; private set; }

    /// <summary>
    /// 道具所在的Z坐标
    /// </summary>
    public int FromCellZ { get; private set; }
}
