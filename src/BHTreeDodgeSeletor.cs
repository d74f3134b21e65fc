/// <summary>
/// 躲避选择器.
/// </summary>
using System.Collections.Generic;
using UnityEngine;

public class BHTreeDodgeSeletor : BHTreeSelectorBase
{
    /// <summary>
    /// Escape candidates around the player, cleared and refilled on each OnBegin.
    /// </summary>
    private List<GridCell> walkableRange;

    /// <summary>
    /// 广播间隔.
    /// </summary>
    private float InDangerBroadcastInterval;
    /// <summary>
    /// 广播计时.
    /// </summary>
    private float InDangerBroadcastTimeRemaining;

    public BHTreeDodgeSeletor(Fighter fighter) : base(fighter)
    {
        selectorType = BHTreeSelectorType.Dodge;

        // Danger is re-checked every 0.5 s while the bot is not already dodging.
        InDangerBroadcastInterval = 0.5f;
        InDangerBroadcastTimeRemaining = InDangerBroadcastInterval;

        walkableRange = new List<GridCell>(7 * 7);
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeNavSequence(player));
    }

    public override BHTreeSelectorBase DoCheck()
    {
        // Once InDanger is set the selector keeps the frame until OnBegin or Update clears it.
        if (player.BHTreeData.InDanger)
        {
            return this;
        }

        InDangerBroadcastTimeRemaining -= Time.deltaTime;
        if (InDangerBroadcastTimeRemaining <= 0)
        {
            InDangerBroadcastTimeRemaining = InDangerBroadcastInterval;
            // A true result claims this frame. Later frames keep the selector only while InDanger
            // is true.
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
        // Cells within GameConfig.AIWalkRange are gathered, every cell in DangerousRangeCache is
        // removed, and GetWalkableRange filters the rest with the agent and 3.
        SceneInterface.Instance.GetStandRange(player.position,
            walkableRange, GameConfig.AIWalkRange, false, true);
        int i = 0;
        // The index moves only when no cell is removed, because RemoveAt shifts the following cell
        // into the current slot.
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

        SceneInterface.Instance.GetWalkableRange(ref walkableRange, player.NavMeshAgent, 3);

        if (walkableRange.Count > 0)
        {
            int index = player.PlayerRandom.Next(0, walkableRange.Count);
            GridCell desCell = walkableRange[index];
            player.BHTreeData.StartNav(SceneInterface.Instance.CellPosToVector3(desCell.X, desCell.Z));
            currSequence = childs[0] as BHTreeSquenceBase;
            currSequence.OnBegin();
            base.OnBegin();
        }
        else
        {
            // With no safe cell left the dodge is abandoned by clearing InDanger, so the selector
            // releases the frame.
            player.BHTreeData.InDanger = false;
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
                // Arrival, or any failed guard in CheckMoveEnd, clears InDanger. The 0.5 s danger
                // check then resumes.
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
