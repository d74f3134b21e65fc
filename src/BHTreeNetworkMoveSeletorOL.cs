/*
 * Implements the server-driven move branch, chosen while IsServerMoving is set and the DataModel
 * marks movement as server-driven. It plays the run animation on begin and again on every update,
 * and switches to idle when it ends.
 */
using UnityEngine;
using galrera;

/// <summary>
/// 移动节点
/// </summary>
public class BHTreeNetworkMoveSeletorOL : BHTreeSelectorBaseOL
{
    public BHTreeNetworkMoveSeletorOL(FighterOL fighter) : base(fighter)
    {
        selectorType = BHTreeSelectorType.Move;
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeNetworkMoveSequence(fighter));
    }

    public override BHTreeSelectorBaseOL DoCheck()
    {
        if (fighter.BHTreeData.IsServerMoving && player.DataModel.MoveBySever)
        {
            return this;
        }

        return base.DoCheck();
    }

    public override void OnBegin()
    {
        fighter.PlayAction("run");
        currSequence = childs[0] as BHTreeSquenceBaseOL;
        currSequence.OnBegin();
        base.OnBegin();
    }

    public override void Update()
    {
        base.Update();
        if (currSequence != null)
        {
            // Run is reasserted every update so other actions cannot leave the player in a
            // different animation while moving.
            fighter.PlayAction("run");
            currSequence.Update();
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();
        fighter.PlayAction("idle");
        if (currSequence != null)
        {
            currSequence.OnEnd();
        }
    }
}
