/// <summary>
/// Sends this object's buffer under its protocol number through ClientControl, calling fill()
/// first; protocol zero sends nothing.
/// </summary>
public class CsBase : CsSubData
{
    private ushort protocol;
    private bool isChild = true;
    public CsBase(ushort protocol)
    {
        this.protocol = protocol;
    }
    public void send()
    {
        if (protocol == 0)
        {
            return;
        }
        if (isChild)
        {
            fill();
        }
        ClientControl.Instance.send(protocol, buffer);
    }
}
