/*
 * Implements the fallback branch: DoCheck always claims control, so as the last selector it takes
 * any poll that no earlier selector claims, and it plays the idle animation on begin.
 */
using UnityEngine;

public class BHTreeIdleSeletorOL : BHTreeSelectorBaseOL
{ 
    public BHTreeIdleSeletorOL(FighterOL fighter) : base(fighter)
    {
        selectorType = BHTreeSelectorType.Idle;
    }

    public override BHTreeSelectorBaseOL DoCheck()
    {
        return this;
    }

    public override void OnBegin()
    {
        fighter.PlayAction("idle");
        base.OnBegin();
    }
}
