/*
 * A base message-list row that reports a fixed size of 1176 by 102, which subclasses may override.
 */
using LitJson;
using UnityEngine;

class PcMessageBaseItem : UIBaseItem
{
    public PcMessageBaseItem(GameObject obj) : base(obj)
    {
    }

    public virtual int width
    {
        get { return 1176; }
    }

    public virtual int height
    {
        get { return 102; }
    }
}
