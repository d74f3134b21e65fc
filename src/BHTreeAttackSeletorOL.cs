/*
 * Implements an attack branch that drops a bomb and then walks to a cell outside its blast.
 * DoCheck keeps the branch selected while InAttack is set; otherwise it counts down AttackInterval
 * and forces InAttack when the countdown runs out. DoCreateBomb gathers standable cells around the
 * player and removes those in the cached danger range and in the new bomb's blast, including the
 * player's own cell. It then places the bomb and navigates to a random remaining cell. Each
 * arrival places another bomb until the player's bomb count reaches TotalBallNum. Clearing
 * InAttack lets DoCheck fall through to the base check.
 */
using UnityEngine;
using System.Collections.Generic;
using galrera;

public class BHTreeAttackSeletorOL : BHTreeSelectorBaseOL
{
    /// <summary>
    /// 可行走的网格范围
    /// </summary>
    List<GridCell> walkableRange;

    /// <summary>
    /// 新增炸弹的危险范围
    /// </summary>
    List<GridCell> newBombDangerousRange;

    /// <summary>
    /// 心跳检查时间
    /// </summary>
    float AttackInterval;

    /// <summary>
    /// Decreased by Time.deltaTime on each DoCheck call while not attacking, and restarted from
    /// AttackInterval when it reaches zero.
    /// </summary>
    float AttackTimeRemaining;

    public BHTreeAttackSeletorOL(FighterOL fighter) : base(fighter)
    {
        selectorType = BHTreeSelectorType.Attack;
        AttackInterval = 5f;
        AttackTimeRemaining = AttackInterval;

        walkableRange = new List<GridCell>(49);
        newBombDangerousRange = new List<GridCell>(13);
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeNavSequenceOL(player));
    }
    public override BHTreeSelectorBaseOL DoCheck()
    {
        if (player.BHTreeData.InAttack)
        {
            return this;
        }
        //特殊情况 条件没达到 要跳过 
        AttackTimeRemaining -= Time.deltaTime;
        if(AttackTimeRemaining <= 0.0f)
        {
            AttackTimeRemaining = AttackInterval;
            player.BHTreeData.InAttack = true;
            return this;
        }

        return base.DoCheck();
    }

    public override void OnBegin()
    {
        DoCreateBomb();
    }

    void DoCreateBomb()
    {
        walkableRange.Clear();
        Singleton<SceneInterfaceOL>.Instance.GetStandRange(player.position, walkableRange, 1u, false, true);
        //这里判断，待搭建炸弹后，是否致使自己安全区域为零

        newBombDangerousRange.Clear();
        // These are the blast cells of a bomb with the player's BallPower at the player's cell.
        // The cell itself is appended next, so the player never picks the cell it is standing on.
        Singleton<SceneInterfaceOL>.Instance.GetBombRange(player.DataModel.BallPower, player.DataModel.CellX, player.DataModel.CellZ, ref newBombDangerousRange);
        
        //检查是否会炸自己
        newBombDangerousRange.Add(new GridCell((byte)player.DataModel.CellX, (byte)player.DataModel.CellZ));

        //检查不再安全的区域,移除
        for (int i = 0; i < walkableRange.Count; )
        {
            if (player.BHTreeData.DangerousRangeCache.Contains(walkableRange[i]))
            {
                walkableRange.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }

        for (int i = 0; i < walkableRange.Count; )
        {
            if (newBombDangerousRange.Contains(walkableRange[i]))
            {
                walkableRange.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }

        Singleton<SceneInterfaceOL>.Instance.GetWalkableRange(ref walkableRange, player.NavMeshAgent, 3);

        // An empty list means the bomb would leave no safe cell, so no bomb is placed and InAttack
        // is cleared.
        if (walkableRange.Count > 0)
        {
            BombOL boom = null;
            player.CreateBomb(out boom);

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
            player.BHTreeData.InAttack = false;
        }
    }

    public override void Update()
    {
        base.Update();

        if (currSequence != null)
        {
            currSequence.Update();

            // On arrival the bomb budget decides what happens next. With TotalBallNum 3 and 3
            // bombs counted for the player, the attack ends; with 2 counted, another bomb is
            // placed and a new destination is chosen.
            if ((currSequence as BHTreeNavSequenceOL).CheckMoveEnd())
            {
                if (Singleton<BombMgrOL>.Instance.GetPlayerBombCount(player.DataModel.PlayerID) >= player.DataModel.TotalBallNum)
                {
                    player.BHTreeData.InAttack = false;
                }
                else
                {
                    DoCreateBomb();
                }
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
