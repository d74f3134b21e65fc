using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bomb 的数值模型。Mono层的Bomb需要引用它。
/// </summary>
public class BombDataModel
{
    /// <summary>
    /// Filled by GetBombRange through ref, then extended with the bomb's own cell.
    /// </summary>
    List<GridCell> bombRangeCache = null;

    public BombDataModel(int playerID, int x, int z, int radius, bool isStealth, BombConfig cfg, BombFxConfig fxCfg)
    {
        PlayerID = playerID;
        CellX = x;
        CellZ = z;
        Radius = radius;
        IsStealth = isStealth;
        Cfg = cfg;
        FxCfg = fxCfg;
        // Fuse is a fixed 3 seconds, independent of Cfg.
        LeftTime = 3.0f;
        SceneInterface.Instance.GetBombRange(radius, x, z, ref bombRangeCache);
        // The bomb's own cell is appended after the range cells. The byte cast requires x and z to
        // be in 0–255.
        bombRangeCache.Add(new GridCell((byte)x, (byte)z));
    }

    /// <summary>
    /// 炸弹属于的玩家ID
    /// </summary>
    public int PlayerID
    {
        get;
        private set;
    }

    /// <summary>
    /// 炸弹所在的X坐标
    /// </summary>
    public int CellX { get; set; }

    /// <summary>
    /// 炸弹所在的Z坐标
    /// </summary>
    public int CellZ { get; set; }

    /// <summary>
    /// 炸弹爆炸距离。曼哈顿距离。
    /// </summary>
    public int Radius { get; private set; }

    /// <summary>
    /// 炸弹距离爆炸的剩余时间。秒
    /// </summary>
    public float LeftTime { get; set; }

    /// <summary>
    /// 是否是隐身炸弹
    /// </summary>
    public bool IsStealth
    { get; private set; }

    /// <summary>
    /// 是否以导航障碍物的方式生成
    /// </summary>
    public bool IsNavMeshObstacle
    { get; set; }

    /// <summary>
    /// 是否是飞行中
    /// </summary>
    public bool IsFlying
    { get; set; }

    /// <summary>
    /// 未被墙挡住前的的炸弹爆炸范围
    /// </summary>
    public List<GridCell> BombRangeCache
    {
        get { return bombRangeCache; }
        private set { bombRangeCache = value; }
    }

    /// <summary>
    /// 炸弹配置数据
    /// </summary>
    public BombConfig Cfg { get; private set; }

    /// <summary>
    /// 炸弹爆炸特效配置数据
    /// </summary>
    public BombFxConfig FxCfg { get; private set; }
}
