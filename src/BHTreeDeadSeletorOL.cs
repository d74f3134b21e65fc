/*
 * Implements the death branch, chosen whenever BHTreeData.KillerID is positive; on begin it passes
 * that killer id to the player's OnDeath.
 */
using UnityEngine;

public class BHTreeDeadSeletorOL : BHTreeSelectorBaseOL
{
    public BHTreeDeadSeletorOL(FighterOL fighter) : base(fighter)
    {
        selectorType = BHTreeSelectorType.Death;
    }

    public override BHTreeSelectorBaseOL DoCheck()
    {
        if (fighter.BHTreeData.KillerID > 0)
        {
            return this;
        }

        return base.DoCheck();
    }

    public override void OnBegin()
    {
        base.OnBegin();
        (fighter as PlayerOL).OnDeath(fighter.BHTreeData.KillerID);
    }
}
