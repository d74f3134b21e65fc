/// <summary>
/// 死亡选择器.
/// </summary>
using UnityEngine;

public class BHTreeDeadSeletor : BHTreeSelectorBase
{
    public BHTreeDeadSeletor(Fighter fighter)
        : base(fighter)
    {
        selectorType = BHTreeSelectorType.Death;
    }

    public override BHTreeSelectorBase DoCheck()
    {
        // Claims once a killer is recorded. The selector stays current for as long as KillerID
        // stays above zero.
        if(fighter.BHTreeData.KillerID>0)
        {
            return this;
        }

        return base.DoCheck();
    }

    public override void OnBegin()
    {
        // OnDeath runs only on entry, receiving the recorded killer ID through the Player cast.
        base.OnBegin();
        (fighter as Player).OnDeath(fighter.BHTreeData.KillerID);
    }
}
