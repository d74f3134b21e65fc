/*
 * Implements the client-driven move branch, chosen while IsMoving is set and the DataModel does
 * not mark movement as server-driven. It plays the run animation and drives a move sequence that
 * steps the player and reports its position.
 */
using UnityEngine;
using galrera;

/// <summary>
/// 移动节点
/// </summary>
public class BHTreeMoveSeletorOL : BHTreeSelectorBaseOL
{
    public BHTreeMoveSeletorOL(FighterOL fighter) : base(fighter)
    {
        selectorType = BHTreeSelectorType.Move;
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeMoveSequenceOL(fighter));
    }

    public override BHTreeSelectorBaseOL DoCheck()
    {
        if (fighter.BHTreeData.IsMoving && !player.DataModel.MoveBySever)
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
            currSequence.Update();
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
