/*
 * Makes a bot wander when nothing more urgent applies. Every 0.5 s without a destination, DoCheck
 * gathers cells within GameConfig.AIWalkRange of the player's cell, tests random ones for a
 * complete NavMesh path and stores one passing cell as target. A non-null target keeps the
 * selector claiming. OnBegin navigates there through the BHTreeNavSequence child, and Update
 * clears target when the move reports finished so that the search can run again.
 */
using System.Collections.Generic;
using UnityEngine;

public class BHTreePatrolSeletor : BHTreeSelectorBase
{
    private NavMeshHit nmh;
    /// <summary>
    /// The chosen patrol cell. DoCheck only returns this selector when target is set, and OnBegin
    /// relies on that.
    /// </summary>
    private GridCell target;
    /// <summary>
    /// 检测间隔.
    /// </summary>
    private float doCheckInterval;
    /// <summary>
    /// 检测计时.
    /// </summary>
    private float doCheckTimeRemaining;

    private List<GridCell> walkableRange;

    public BHTreePatrolSeletor(Fighter fighter) : base(fighter)
    {
        selectorType = BHTreeSelectorType.Patrol;

        doCheckInterval = 0.5f;
        doCheckTimeRemaining = doCheckInterval;

        // The initial capacity is 7*7*7 = 343 cells.
        walkableRange = new List<GridCell>(7*7*7);
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeNavSequence(fighter));
    }
    /// <summary>
    /// 检测.
    /// </summary>
	public override BHTreeSelectorBase DoCheck()
    {
        if (target != null)
        {
            return this;
        }

        doCheckTimeRemaining -= Time.deltaTime;
        if (doCheckTimeRemaining <= 0)
        {
            doCheckTimeRemaining = doCheckInterval;
            walkableRange.Clear();
            SceneInterface.Instance.GetStandRange(SceneInterface.Instance.CellPosToVector3(player.DataModel.CellX, player.DataModel.CellZ),
                                    walkableRange, GameConfig.AIWalkRange, false, true);
            // List.Remove drops the first cell equal to a newly built GridCell for the player's
            // position, so the bot does not pick the cell it stands on.
            walkableRange.Remove(new GridCell((byte)player.DataModel.CellX, (byte)player.DataModel.CellZ));

            // Up to 3 reachable cells are picked at random; each picked cell leaves walkableRange.
            List<GridCell> vaildCells = new List<GridCell>();
            while (vaildCells.Count < 3 && walkableRange.Count > 0)
            {
                // Each pick leaves walkableRange whether it passes or fails, so the loop runs at
                // most as many times as there are candidates.
                int index = player.PlayerRandom.Next(0, walkableRange.Count); ;
                Vector3 desPos = SceneInterface.Instance.CellPosToVector3(walkableRange[index].X, walkableRange[index].Z);
                NavMeshPath lvPath = new NavMeshPath();
                if (NavMesh.SamplePosition(desPos, out nmh, CommonValue.SamplePositionDistance, NavMesh.AllAreas)
                    && !player.NavMeshAgent.CalculatePath(nmh.position, lvPath)
                    || lvPath.status != NavMeshPathStatus.PathComplete)
                {
                    walkableRange.RemoveAt(index);
                    continue;
                }
                vaildCells.Add(walkableRange[index]);
                walkableRange.RemoveAt(index);
            }

            if (vaildCells.Count > 0)
            {
                // For example, with 3 passing cells Next(0, 3) picks index 0, 1 or 2.
                target = vaildCells[player.PlayerRandom.Next(0, vaildCells.Count)];
                return this;
            }
        }
        return base.DoCheck();
    }

    public override void OnBegin()
    {
        player.BHTreeData.StartNav(SceneInterface.Instance.CellPosToVector3(target.X, target.Z));
        currSequence = childs[0] as BHTreeSquenceBase;
        currSequence.OnBegin();
        base.OnBegin();
    }

    public override void Update()
    {
        base.Update();

        if (currSequence != null)
        {
            currSequence.Update();

            // CheckMoveEnd reports true on arrival and whenever one of its guards fails. Either
            // way the target is dropped, and DoCheck searches again once its timer runs out.
            if ((currSequence as BHTreeNavSequence).CheckMoveEnd())
            {
                target = null;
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
