/// <summary>
/// 攻击选择器.
/// </summary>
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every five seconds this selector has the bot place a bomb and then run to a cell that is outside
/// both the known danger and the new bomb's reach. It repeats this on each arrival until the
/// player's bomb limit is reached.
/// </summary>
public class BHTreeAttackSeletor : BHTreeSelectorBase
{
    /// <summary>
    /// Candidate destination cells, cleared and refilled on every DoCreateBomb call. The initial
    /// capacity is 7*7 = 49 cells.
    /// </summary>
    private List<GridCell> walkableRange;
    /// <summary>
    /// Cells the new bomb will reach, computed from TotalBallPower around the player's cell, plus
    /// that cell itself.
    /// </summary>
    private List<GridCell> newBombDangerousRange;


    /// <summary>
    /// 攻击间隔
    /// </summary>
    private float AttackInterval;
    /// <summary>
    /// 攻击计时
    /// </summary>
    private float AttackTimeRemaining;

    public BHTreeAttackSeletor(Fighter fighter)
        : base(fighter)
    {
        selectorType = BHTreeSelectorType.Attack;

        // Five seconds between attack starts. The countdown only runs on frames where the manager
        // reaches this DoCheck and no attack is under way.
        AttackInterval = 5;
        AttackTimeRemaining = AttackInterval;

        walkableRange = new List<GridCell>(7 * 7);
        newBombDangerousRange = new List<GridCell>(13);
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeNavSequence(player));
    }

    public override BHTreeSelectorBase DoCheck()
    {
        // While an attack is under way this selector keeps the frame. Update or DoCreateBomb
        // clears InAttack to release it.
        if (player.BHTreeData.InAttack)
        {
            return this;
        }

        AttackTimeRemaining -= Time.deltaTime;
        // When the countdown expires it is rearmed and InAttack is set, so on later frames DoCheck
        // returns at the check above.
        if (AttackTimeRemaining <= 0)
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

    /// <summary>
    /// 放置泡泡
    /// </summary>
    private void DoCreateBomb()
    {
        walkableRange.Clear();
        // Candidate cells around the player are gathered here. The loops below then strip every
        // cell that is already dangerous or that the new bomb would cover.
        SceneInterface.Instance.GetStandRange(player.position, walkableRange, 1, false, true);

        newBombDangerousRange.Clear();
        SceneInterface.Instance.GetBombRange(player.DataModel.TotalBallPower, player.DataModel.CellX, player.DataModel.CellZ, ref newBombDangerousRange);
        // The player's own cell is added so that it can never be chosen as the escape destination.
        newBombDangerousRange.Add(new GridCell((byte)player.DataModel.CellX, (byte)player.DataModel.CellZ));

        int i = 0;
        // The index advances only when nothing is removed, because RemoveAt shifts the next cell
        // into slot i. For example, in [A,B,C] with A dangerous, B is checked next at index 0.
        while (i < walkableRange.Count)
        {
            if (player.BHTreeData.DangerousRangeCache.Contains(walkableRange[i]))
            {
                walkableRange.RemoveAt(i);
            }
            else
            {
                ++i;
            }
        }

        int j = 0;
        while (j < walkableRange.Count)
        {
            if (newBombDangerousRange.Contains(walkableRange[j]))
            {
                walkableRange.RemoveAt(j);
            }
            else
            {
                ++j;
            }
        }

        // The remaining cells are filtered again by GetWalkableRange with the agent and 3 before
        // any bomb is created.
        SceneInterface.Instance.GetWalkableRange(ref walkableRange, player.NavMeshAgent, 3);

        // A bomb is created only if an escape cell remains. Otherwise InAttack is cleared and the
        // attack ends without placing anything.
        if (walkableRange.Count > 0)
        {
            Bomb lvBomb;
            player.CreateBomb(out lvBomb);

            // Next(0, Count) excludes its upper bound, so any index from 0 to Count-1 can be
            // picked.
            int index = player.PlayerRandom.Next(0, walkableRange.Count);
            GridCell desCell = walkableRange[index];
            player.BHTreeData.StartNav(SceneInterface.Instance.CellPosToVector3(desCell.X, desCell.Z));
            // childs[0] is the BHTreeNavSequence added in AddChild. Restarting it here, including
            // on repeat calls from Update, samples and paths to the new destination.
            currSequence = childs[0] as BHTreeSquenceBase;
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

            if ((currSequence as BHTreeNavSequence).CheckMoveEnd())
            {
                // On arrival the attack stops once BombMgr's count for this player reaches
                // TotalBallNum. Otherwise another bomb is placed and a fresh escape cell is chosen
                // from the new position.
                if (BombMgr.Instance.GetPlayerBombCount(player.ID) >= player.DataModel.TotalBallNum)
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

        // Ending the navigation sequence also clears the navigation request and stops the
        // NavMeshAgent.
        if (currSequence != null)
        {
            currSequence.OnEnd();
        }
    }
}
