/*
 * Makes a bot seek out destroyable boxes and bomb them. Every 3 seconds DoCheck gathers living
 * destroyable NPCs inside a small cell window around the player, filters them through
 * GetWalkableRange, picks one at random and sets InDestroying so the selector keeps the frame.
 * OnBegin navigates to a NavMesh point near the chosen box through the BHTreeNavSequence child.
 * Update places a bomb once that sequence reports the move finished, then clears InDestroying and
 * rearms the timer.
 */
using System.Collections.Generic;
using UnityEngine;

public class BHTreeDestroyBoxSeletor : BHTreeSelectorBase
{
    /// <summary>
    /// 检测间隔.
    /// </summary>
    private float doCheckInterval;
    /// <summary>
    /// 检测计时.
    /// </summary>
    private float doCheckTimeRemaining;

    private List<FixedNpc> fixedNpcs;
    /// <summary>
    /// These are half-widths of the search window in cells: |dx| &lt;= 4 and |dz| &lt;= 3, which is
    /// a 9 by 7 cell rectangle centred on the player.
    /// </summary>
    private int checkWidth;
    private int checkHeight;

    private FixedNpc target;
    private NavMeshHit nmh;

    public BHTreeDestroyBoxSeletor(Fighter fighter)
        : base(fighter)
    {
        selectorType = BHTreeSelectorType.Dodge;

        doCheckInterval = 3;
        doCheckTimeRemaining = doCheckInterval;

        fixedNpcs = new List<FixedNpc>(128);
        checkWidth = 4;
        checkHeight = 3;
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeNavSequence(player));
    }

    /// <summary>
    /// 检测.
    /// </summary>
    public override BHTreeSelectorBase DoCheck()
    {
        if (player.BHTreeData.InDestroying)
        {
            return this;
        }

        doCheckTimeRemaining -= Time.deltaTime;

        if (doCheckTimeRemaining <= 0)
        {
            // The timer is rearmed whether or not a target is found, so an empty search waits
            // another 3 seconds.
            doCheckTimeRemaining = doCheckInterval;
            //添加可以摧毁箱子
            fixedNpcs.Clear();
            for (int i = 0; i < NpcMgr.Instance.CanDestroyFixedNpcs.Count; ++i)
            {
                if (NpcMgr.Instance.CanDestroyFixedNpcs[i].m_blIsAlive
                    && CheckDestroyBoxRange(NpcMgr.Instance.CanDestroyFixedNpcs[i].DataModel.CellX, NpcMgr.Instance.CanDestroyFixedNpcs[i].DataModel.CellZ))
                {
                    fixedNpcs.Add(NpcMgr.Instance.CanDestroyFixedNpcs[i]);
                }
            }
            //箱子周围随机一个位置路过去
            SceneInterface.Instance.GetWalkableRange(ref fixedNpcs, player.NavMeshAgent, 3);
            if (fixedNpcs.Count > 0)
            {
                target = fixedNpcs[player.PlayerRandom.Next(0, fixedNpcs.Count)];
                player.BHTreeData.InDestroying = true;
                return this;
            }
        }

        return base.DoCheck();
    }

    /// <summary>
    /// 在范围
    /// </summary>
    private bool CheckDestroyBoxRange(int x, int z)
    {
        // Example: a player at (10,10) and a box at (14,7) give cx 4 and cz 3, which is in range.
        // A box at (15,10) gives cx 5, which is out of range.
        int cx = Mathf.Abs(player.DataModel.CellX - x);
        int cz = Mathf.Abs(player.DataModel.CellZ - z);
        if (cx <= checkWidth && cz <= checkHeight)
        {
            return true;
        }
        return false;
    }

    public override void OnBegin()
    {
        //这里是拿安全位置碰撞盒
        if (NavMesh.SamplePosition(target.position, out nmh, CommonValue.SamplePositionDistance * 2.2f, NavMesh.AllAreas))
        {
            // The box position is sampled with 2.2 times SamplePositionDistance, wider than the
            // radius BHTreeNavSequence then uses. Navigation aims at the sampled point, not at the
            // box itself.
            player.BHTreeData.StartNav(nmh.position);
            currSequence = childs[0] as BHTreeSquenceBase;
            currSequence.OnBegin();
            base.OnBegin();
        }
        else
        {
            // With no NavMesh point the attempt is dropped and the 3-second wait starts over.
            // DoCheck no longer claims, so the manager moves on.
            player.BHTreeData.InDestroying = false;
            doCheckTimeRemaining = doCheckInterval;
        }
    }

    public override void Update()
    {
        base.Update();

        if (currSequence != null)
        {
            currSequence.Update();

            // CheckMoveEnd also returns true when any of its guards fails, such as navigation no
            // longer being active. The bomb may therefore be placed before the box is reached.
            if ((currSequence as BHTreeNavSequence).CheckMoveEnd())
            {
                //自动放炸弹
                Bomb bomb;
                player.CreateBomb(out bomb);
                player.BHTreeData.InDestroying = false;
                doCheckTimeRemaining = doCheckInterval;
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
