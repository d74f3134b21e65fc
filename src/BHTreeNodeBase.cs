/*
 * Shared lifecycle for behaviour-tree nodes. OnBegin marks a node started, and Update marks it
 * running and steps the optional FrameTick while that tick is enabled. OnEnd marks it ended and
 * disposes the tick. Dispose disposes every child and the tick, then drops both references.
 * Subclasses fill childs and may assign tick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BHTreeNodeBase : IDisposable
{

    private BHTreeNodeStatus status;

    protected List<BHTreeNodeBase> childs;

    protected FrameTick tick;

    public BHTreeNodeBase()
    {
        childs = new List<BHTreeNodeBase>();
    }

    public virtual void OnBegin()
    {
        status = BHTreeNodeStatus.Start;
    }

    public virtual void Update()
    {
        if (status != BHTreeNodeStatus.Running)
        {
            status = BHTreeNodeStatus.Running;
        }

        if (tick != null && tick.Enabled)
        {
            tick.Update();
        }
    }

    public virtual void OnEnd()
    {
        status = BHTreeNodeStatus.End;

        if (tick != null)
        {
            tick.Dispose();
            tick = null;
        }
    }

    public virtual void Dispose()
    {
        status = BHTreeNodeStatus.Dispose;

        if (childs != null)
        {
            int i = 0;
            int l = childs.Count;
            for (; i < l; ++i)
            {
                childs[i].Dispose();
            }

            childs.Clear();
            childs = null;
        }

        if (tick != null)
        {
            tick.Dispose();
            tick = null;
        }
    }
}
