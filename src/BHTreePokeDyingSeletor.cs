/// <summary>
/// 戳气泡.
/// 这个主角和其他玩家的都这样 
/// </summary>
using UnityEngine;

public class BHTreePokeDyingSeletor : BHTreeSelectorBase
{
    /// <summary>
    /// The dying player chosen in OnBegin. Update drops the attempt once it is null or no longer
    /// dying.
    /// </summary>
    private Player target;
    /// <summary>
    /// 广播间隔.
    /// </summary>
    private float DyingBroadcastInterval;
    /// <summary>
    /// 广播计时.
    /// </summary>
    private float DyingBroadcastTimeRemaining;

    public BHTreePokeDyingSeletor(Fighter fighter) : base(fighter)
    {
        selectorType = BHTreeSelectorType.PokeDying;

        // Rescue chances are re-checked every 0.5 s while the bot is not already heading to one.
        DyingBroadcastInterval = 0.5f;
        DyingBroadcastTimeRemaining = DyingBroadcastInterval;
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeNavSequence(player));
    }

    public override BHTreeSelectorBase DoCheck()
    {
        // Once CanPokeDying is set the selector keeps the frame until OnBegin or Update clears it.
        if (player.BHTreeData.CanPokeDying)
        {
            return this;
        }

        DyingBroadcastTimeRemaining -= Time.deltaTime;
        if (DyingBroadcastTimeRemaining <= 0)
        {
            DyingBroadcastTimeRemaining = DyingBroadcastInterval;
            if (player.BHTreeData.DoCheckCanPokeDying())
            {
                return this;
            }
        }

        return base.DoCheck();
    }

    public override void OnBegin()
    {
        if (player.BHTreeData.PokeDyingTargets.Count > 0)
        {
            // The target is a random entry of PokeDyingTargets, not the nearest one. Next's upper
            // bound is exclusive.
            int index = player.PlayerRandom.Next(0, player.BHTreeData.PokeDyingTargets.Count);
            target = player.BHTreeData.PokeDyingTargets[index];
            // Navigation aims at the target's position at this moment and is not retargeted if the
            // target moves.
            player.BHTreeData.StartNav(target.position);
            currSequence = childs[0] as BHTreeSquenceBase;
            currSequence.OnBegin();
            base.OnBegin();
        }
        else
        {
            // With no candidates the flag is cleared, so the selector releases the frame.
            player.BHTreeData.CanPokeDying = false;
        }
    }

    public override void Update()
    {
        base.Update();

        if (currSequence != null)
        {
            currSequence.Update();

            if (target == null || !target.DataModel.IsDying || (currSequence as BHTreeNavSequence).CheckMoveEnd())
            {
                player.BHTreeData.CanPokeDying = false;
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
