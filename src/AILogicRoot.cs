/*
 * Holds one player's nine AI trees in ascending Priority order. On each step it gives control to
 * the first tree whose Update returns true and ends the previous holder when the holder changes.
 * Earlier trees are polled on every step, so a tree with a lower Priority value can take over from
 * a running one.
 */
using System.Collections.Generic;
using System;

public class AILogicRoot : IDisposable
{
    protected AIBehaviorTree currentNode;
    protected PlayerOL player;
    private List<AIPlayerBT> atreeList;

    public AILogicRoot(PlayerOL player)
    {
        SetPlayer(player);
    }

    public void SetPlayer(PlayerOL player)
    {
        if (this.player == player)
            return;

        this.player = player;

        if (atreeList == null)
        {
            atreeList = new List<AIPlayerBT>();
            atreeList.Add(new AIUseNeedleBTTree(player));
            atreeList.Add(new AIForcePatrolBTTree(player));
            atreeList.Add(new AIRescueBTTree(player));
            atreeList.Add(new AIPokeBTTree(player));
            atreeList.Add(new AIDodgeBTTree(player));
            atreeList.Add(new AIPickupBTTree(player));
            atreeList.Add(new AIAttackBTTree(player));
            atreeList.Add(new AIDestroyBTTree(player));
            atreeList.Add(new AIPatrolBTTree(player));
            // Lower Priority values come first. List.Sort is not stable, so trees with equal
            // Priority have no fixed order.
            atreeList.Sort(SortAI);
        }
        else
        {
            // Later calls keep the existing trees and only rebind them to the new player.
            for (int i = 0; i < atreeList.Count; i++)
            {
                atreeList[i].SetPlayer(player);
            }
        }
    }

    private int SortAI(AIBehaviorTree a, AIBehaviorTree b)
    {
        return a.Priority - b.Priority;
    }

    public void OnStep()
    {
        AIActionData data = player.AIData;
        if (data == null)
        {
            return;
        }

        for (int i = 0; i < atreeList.Count; i++)
        {
            AIPlayerBT node = atreeList[i];
            // Trees after the accepted one are not updated on this step. When no tree accepts,
            // currentNode keeps its value and is not ended.
            if (node.Update())
            {
                if (currentNode != node)
                {
                    if (currentNode != null)
                        currentNode.End();
                }
                currentNode = node;
                break;
            }
        }

    }

    public void Dispose()
    {
        player = null;
        if (currentNode != null)
            currentNode.End();
        currentNode = null;
        if (atreeList != null)
        {
            for (int i = 0; i < atreeList.Count; i++)
            {
                AIPlayerBT node = atreeList[i];
                node.Dispose();
            }
        }
        atreeList = null;
    }
}
