/*
 * Implements a box-destroying branch. OnBegin snaps the target's position onto the navmesh and
 * navigates there, and arrival drops a bomb. Either arrival or a failed snap clears InDestroying
 * and restarts the check countdown from doCheckInterval. CheckDestroyBoxRange tests whether a cell
 * lies inside the checkWidth by checkHeight window around the player.
 */
using UnityEngine;
using System.Collections.Generic;
using galrera;

public class BHTreeDestroyBoxSeletorOL : BHTreeSelectorBaseOL
{
    public BHTreeDestroyBoxSeletorOL(FighterOL fighter) : base(fighter)
    {
        selectorType = BHTreeSelectorType.Dodge;

        doCheckInterval = 3f;
        doCheckTimeRemaining = doCheckInterval;

        fixedNpcs = new List<FixedNpcOL>(128);
        checkWidth = 4;     //检查方块安全的宽度
        checkHeight = 3;    //检查方块安全的长度
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeNavSequenceOL(player));
    }

    /// <summary>
    /// 心跳检查间隔
    /// </summary>
    float doCheckInterval;

    /// <summary>
    /// 心跳检查时间
    /// </summary>
    float doCheckTimeRemaining;
    /// <summary>
    /// 方块缓存
    /// </summary>
    List<FixedNpcOL> fixedNpcs;

    /// <summary>
    /// 检查方块安全的宽度
    /// </summary>
    int checkWidth;

    /// <summary>
    /// 检查方块安全的长度
    /// </summary>
    int checkHeight;

    FixedNpcOL target;

    public override BHTreeSelectorBaseOL DoCheck() 
    {
        return base.DoCheck();
    }

    private bool CheckDestroyBoxRange(int x, int z)
    {
        // Compares absolute cell distances per axis. A player at (5,5) and a box at (9,7) give 4
        // and 2, inside the 4 by 3 window; a box at (10,5) gives 5 on X and is outside.
        int distanceX = Mathf.Abs(player.DataModel.CellX - x);
        int distanceZ = Mathf.Abs(player.DataModel.CellZ - z);
        if (distanceX <= checkWidth && distanceZ <= checkHeight)
        {
            return true;
        }
        return false;
    }

    NavMeshHit nmh;

    public override void OnBegin()
    { 
        
        // The search radius is 2.2 times the usual sample distance, and the area mask -1 accepts
        // every navmesh area.
        if (NavMesh.SamplePosition(target.position, out nmh, CommonValue.SamplePositionDistance*2.2f, -1))
        {
            player.BHTreeData.StartNav(nmh.position);
            currSequence =  childs[0] as BHTreeSquenceBaseOL;
            currSequence.OnBegin();
            base.OnBegin();
        }
        else
        {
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
            if ((currSequence as BHTreeNavSequenceOL).CheckMoveEnd())
            {
                BombOL boom = null;
                // The bomb is dropped at the reached position, then the branch clears its flag so
                // the selection can move on.
                player.CreateBomb(out boom);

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
