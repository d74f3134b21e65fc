/*
 * Implements the dodge branch. DoCheck keeps it selected while InDanger is set. Otherwise, every
 * InDangerBroadcastInterval of counted-down frame time, it runs BHTreeData.DoCheckInDager and
 * takes over when that returns true. OnBegin collects standable cells within
 * GameConfig.AIWalkRange, drops those in DangerousRangeCache, lets the scene narrow them by the
 * agent, and navigates to one picked with PlayerRandom. InDanger is cleared on arrival, or at once
 * when no cell survives.
 */
using UnityEngine;
using System.Collections.Generic;
using galrera;

/// <summary>
/// 躲避炸弹选择节点
/// </summary>
public class BHTreeDodgeSeletorOL : BHTreeSelectorBaseOL
{

    /// <summary>
    /// 可行走的网格范围
    /// </summary>
    List<GridCell> walkableRange;

    /// <summary>
    /// 心跳检查时间
    /// </summary>
    float InDangerBroadcastInterval;
    /// <summary>
    /// Decreased by Time.deltaTime on each DoCheck call while not in danger; at zero it restarts
    /// and the danger check runs.
    /// </summary>
    float InDangerBroadcastTimeRemaining;

    public BHTreeDodgeSeletorOL(FighterOL fighter) : base(fighter)
    {
        selectorType = BHTreeSelectorType.Dodge;
        InDangerBroadcastInterval = 0.5f;
        InDangerBroadcastTimeRemaining = InDangerBroadcastInterval;

        walkableRange = new List<GridCell>(49);
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeNavSequenceOL(player));
    }
    public override BHTreeSelectorBaseOL DoCheck()
    {
        if (player.BHTreeData.InDanger)
        {
            return this;
        }
		//特殊情况 条件没达到 要跳过
        InDangerBroadcastTimeRemaining -= Time.deltaTime;
        if (InDangerBroadcastTimeRemaining <= 0f)
        {
            InDangerBroadcastTimeRemaining = InDangerBroadcastInterval;
            //如果检查到已经在危险范围了
            if (player.BHTreeData.DoCheckInDager())
            {
                return this;
            }
        }

        return base.DoCheck();
    }

    public override void OnBegin()
    {
        walkableRange.Clear();
        Singleton<SceneInterfaceOL>.Instance.GetStandRange(player.position, walkableRange, GameConfig.AIWalkRange, false, true);

        //检查不再安全的区域,移除
        for (int i = 0; i < walkableRange.Count; )
        {
            // The index advances only when nothing is removed, because RemoveAt shifts the next
            // cell into slot i.
            if (player.BHTreeData.DangerousRangeCache.Contains(walkableRange[i]))
            {
                walkableRange.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }

        Singleton<SceneInterfaceOL>.Instance.GetWalkableRange(ref walkableRange, player.NavMeshAgent, 3);

        if (walkableRange.Count > 0)
        {
            int index = player.PlayerRandom.Next(0, walkableRange.Count);
            GridCell gc = walkableRange[index];
            Vector3 destinationPos = Singleton<SceneInterfaceOL>.Instance.CellPosToVector3(gc.X, gc.Z);

            player.BHTreeData.StartNav(destinationPos);
            currSequence = childs[0] as BHTreeSquenceBaseOL;
            currSequence.OnBegin();

            base.OnBegin();
        }
        else
        {
            // No safe cell was found, so the flag is cleared and the branch is taken again only
            // after a later timed check detects danger.
            player.BHTreeData.InDanger = false;
        }
    }

    public override void Update()
    {
        base.Update();

        if (currSequence != null)
        {
            currSequence.Update();
            if ((currSequence as BHTreeNavSequenceOL).CheckMoveEnd())
            {
                // Arrival clears InDanger; the next timed check decides whether the player is
                // still threatened.
                player.BHTreeData.InDanger = false;
            }
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();
        if (currSequence != null)
        {
            currSequence.OnEnd();
        }
    }
}
