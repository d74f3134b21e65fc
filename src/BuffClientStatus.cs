/// <summary>
/// BuffConfig.ClientStatus的取值(配置里是int)
/// </summary>
public static class BuffClientStatus
{
    /// <summary>
    /// These must equal the ints stored in BuffConfig.ClientStatus; renumbering breaks existing
    /// config.
    /// </summary>
    public const int Stealth = 1;        //隐身
    public const int OutOfControl = 2;   //失控
    public const int Detention = 3;      //禁锢
    public const int ReverseMove = 4;    //反向移动
    public const int Defensive = 5;      //无敌
}
