/// <summary>
/// BuffConfig.BuffType的取值(配置里是int)
/// </summary>
public static class BuffType
{
    public const int PropertyChange = 2; //改变泡泡数、威力、速度
}
