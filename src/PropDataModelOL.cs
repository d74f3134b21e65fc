/// <summary>
/// 道具数据模块，每一个道具代表的就是数据
/// </summary>
public class PropDataModelOL {

    /// <summary>
    /// Stores the owning player's ID, the cell and the prop config. The cell is fixed after
    /// construction, while the config, battle point and flying flag remain settable.
    /// </summary>
    public PropDataModelOL(long playerID, int x, int z, PropConfig cfg)
    {
        this.PlayerID = playerID;
        this.CellX = x;
        this.CellZ = z;
        PropCfg = cfg;
    }

    public long PlayerID { get; private set; }     //产生道具的角色ID

    public int CellX { get; private set; }//位置X
    public int CellZ { get; private set; }//位置Z

    public PropConfig PropCfg { get; set; }//道具基础配置信息

    public int BattlePoint { get; set; }//道具战斗力积分

    public bool IsFlying { get; set; }
}
