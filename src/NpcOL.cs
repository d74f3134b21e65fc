/*
 * Monster unit that adds nothing to FixedNpcOL beyond its constructor.
 */
#region 怪物
public class NpcOL : FixedNpcOL
{
    #region 基础
    public NpcOL(UnitType type) : base(type) { }
    #endregion
}
#endregion
