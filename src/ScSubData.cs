/// <summary>
/// Base type whose virtual fill() takes a MsgPacket and does nothing.
/// </summary>
public class ScSubData
{
    public ScSubData()
    {
    }
    public virtual void fill(MsgPacket mp)
    {
    }
}
