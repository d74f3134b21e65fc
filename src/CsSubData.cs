/*
 * fill() replaces the shared byte buffer with a new empty list.
 */
using System.Collections.Generic;
public class CsSubData
{
    public List<byte> buffer;
    public CsSubData()
    {
    }
    public virtual void fill()
    {
        buffer = new List<byte>();
    }
}
