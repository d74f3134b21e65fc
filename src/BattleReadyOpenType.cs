/// <summary>
/// Holds two fixed uint codes for callers to compare against: Login as 0 and HeroDead as 1.
/// </summary>
public class BattleReadyOpenType
{
    public static readonly uint Login = 0;
    public static readonly uint HeroDead = 1;
}
