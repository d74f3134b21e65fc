/// <summary>
/// Holds a protocol number and keeps the MsgPacket passed to fill().
/// </summary>
public class ScBase : ScSubData
{
    public int protocol;
    MsgPacket buffer;
    public ScBase(int protocol)
    {
        this.protocol = protocol;
    }
    public override void fill(MsgPacket mp)
    {
        buffer = mp;
    }
}
