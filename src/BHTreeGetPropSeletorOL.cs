/*
 * Implements the prop-pickup branch. DoCheck keeps it selected while CanGetProp is set; otherwise
 * it polls DoCheckCanGetProp every HasPropBroadcastInterval of counted-down frame time. OnBegin
 * picks a random entry from GetPropTargets and navigates to its position. CanGetProp is cleared
 * when the list is empty, when the target vanishes, or when the target is reached.
 */
using UnityEngine;
using galrera;

public class BHTreeGetPropSeletorOL : BHTreeSelectorBaseOL
{
    PropOL target;

    /// <summary>
    /// 心跳检查时间
    /// </summary>
    float HasPropBroadcastInterval;
    float HasPropBroadcastTimeRemaining;

    public BHTreeGetPropSeletorOL(FighterOL fighter) : base(fighter)
    {
        selectorType = BHTreeSelectorType.GetProp;
        HasPropBroadcastInterval = 0.5f;
        HasPropBroadcastTimeRemaining = HasPropBroadcastInterval;
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeNavSequenceOL(fighter));
    }
    public override BHTreeSelectorBaseOL DoCheck()
    {
        if (fighter.BHTreeData.CanGetProp)
        {
            return this;
        }
		//特殊情况 条件没达到 要跳过
        HasPropBroadcastTimeRemaining -= Time.deltaTime;
        if (HasPropBroadcastTimeRemaining <= 0f)
        {
            HasPropBroadcastTimeRemaining = HasPropBroadcastInterval;
            if (player.BHTreeData.DoCheckCanGetProp())
            {
                return this;
            }
        }

        return base.DoCheck();
    }

    public override void OnBegin()
    {
        // With no candidates, nothing is started and the flag is cleared so the branch stops
        // claiming control.
        if (player.BHTreeData.GetPropTargets.Count > 0)
        {
            int index = player.PlayerRandom.Next(0, player.BHTreeData.GetPropTargets.Count);
            target = fighter.BHTreeData.GetPropTargets[index];
            player.BHTreeData.StartNav(target.position);
            currSequence = childs[0] as BHTreeSquenceBaseOL;
            currSequence.OnBegin();
            base.OnBegin();
        }
        else
        {
            player.BHTreeData.CanGetProp = false;
        }
    }

    public override void Update()
    {
        base.Update();

        if (currSequence != null)
        {
            currSequence.Update();
            // Ends the approach when the prop is null, no longer alive, or reached. The null test
            // comes first so m_blIsAlive is never read on a null target.
            if (((null == target || !target.m_blIsAlive) || (currSequence as BHTreeNavSequenceOL).CheckMoveEnd()))
            {
                player.BHTreeData.CanGetProp = false;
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
