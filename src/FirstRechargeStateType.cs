/// <summary>
/// 首充活动状态(ActivityCtrl.SetFirstRechargeState)：0 未充值，1 可领取，2 已领取
/// </summary>
public static class FirstRechargeStateType
{
	public const int Welfare = 2;	//已领取
}
