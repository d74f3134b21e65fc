/*
 * Base of the AI nodes. Update runs a two-state loop: an idle node asks CheckBegin and calls Begin
 * on success, and an active node (isDoing) asks CheckStep on each step and calls End once that
 * fails.
 */
using System;
using System.Collections.Generic;

public class AIBehaviorTree : IDisposable
{
    protected AIActionType actionType;
    public int Priority { get; protected set; }
    protected AIBehaviorTree curentNode;
    protected bool isDoing = false;

    protected List<AIBehaviorTree> nodeList = new List<AIBehaviorTree>();

    public AIBehaviorTree()
    {
        // Config runs inside the base constructor, so overrides execute before any derived
        // constructor body.
        Config();
    }

    protected virtual void Config()
    {
    }
    public virtual void Begin()
    {
    }
    protected virtual bool CheckBegin()
    {
        return false;
    }
    protected virtual bool CheckStep()
    {
        // The first child whose Update returns true wins. When the winner changes, the previous
        // child is ended; with no winner, curentNode becomes null.
        int count = nodeList.Count;
        AIBehaviorTree newNode = null;
        for (int i = 0; i < count; i++)
        {
            AIBehaviorTree node = nodeList[i];
            if (node.Update())
            {
                newNode = node;
                break;
            }
        }

        if (curentNode != newNode)
        {
            if (curentNode != null)
                curentNode.End();

            curentNode = newNode;
        }

        return curentNode != null;
    }

    public virtual bool Update()
    {
        bool b = false;
        if (isDoing)
        {
            if (CheckStep())
            {
                b = true;
            }
            else
            {
                End();
            }
        }
        else if (CheckBegin())
        {
            Begin();
            b = true;
        }
        return b;
    }
    public virtual void End()
    {
        isDoing = false;
        curentNode = null;
    }

    public virtual void Dispose()
    {
        curentNode = null;
        for (int i = 0; i < nodeList.Count; i++)
        {
            nodeList[i].Dispose();
        }
        nodeList.Clear();
    }
}
