using UnityEngine;

/// <summary>
/// Prop 的数值模型。
/// </summary>
public class PropDataModel
{
    /// <summary>
    /// BattlePoint and IsFlying keep their defaults; FlyPropDataModel sets IsFlying.
    /// </summary>
    public PropDataModel(int playerID, int x, int z, PropConfig cfg)
    {
        PlayerID = playerID;
        CellX = x;
        CellZ = z;
        PropCfg = cfg;
    }

    /// <summary>
    /// 道具释放者玩家ID
    /// </summary>
    public int PlayerID { get; private set; }

    /// <summary>
    /// 道具所在的X坐标
    /// </summary>
    public int CellX { get; private set; }

    /// <summary>
    /// 道具所在的Z坐标
    /// </summary>
    public int CellZ { get; private set; }

    /// <summary>
    /// 道具配置表
    /// </summary>
    public PropConfig PropCfg { get; set; }

    /// <summary>
    /// 道具打击后分值
    /// </summary>
    public int BattlePoint { get; set; }

    /// <summary>
    /// 是否是飞行中
    /// </summary>
    public bool IsFlying
    { get; set; }
}
