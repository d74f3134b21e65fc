/// <summary>
/// Holds value, max, index and a read-only type fixed at construction.
/// </summary>
public class SkillInfoVo
{
    public SkillInfoVo(int type)
    {
        this.type = type;
    }
    public int value;
    public int max;
    public int index;
    //自己定义类型从这上面往下写，如果需要的话
    public int type{ get; private set; }
}
