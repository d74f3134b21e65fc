/*
 * Implements the control branch, which runs while BHTreeData.CtrlDataModel is set. It plays the
 * control action named there, if any, and drives a move sequence only while IsMoving is true.
 * DoCheck returns null otherwise, so the manager goes on to the next selector without consulting
 * the base check.
 */
using UnityEngine;
using galrera;

public class BHTreeCtrlSelectorOL : BHTreeSelectorBaseOL
{
    public BHTreeCtrlSelectorOL(FighterOL fighter) : base(fighter)
    {
        selectorType = BHTreeSelectorType.Ctrl;
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeMoveSequenceOL(fighter));
    }

    public override BHTreeSelectorBaseOL DoCheck()
    {
        if (fighter.BHTreeData.CtrlDataModel != null)
        {
            return this;
        }

        return null;
    }

    public override void OnBegin()
    {
        string action = fighter.BHTreeData.CtrlDataModel.m_ctrlAction;

        if (action != null)
        {
            fighter.PlayAction(action);
        }

        if (fighter.BHTreeData.IsMoving)
        {
            childs[0].OnBegin();
        }

        base.OnBegin();
    }

    public override void Update()
    {
        
        if (fighter.BHTreeData.IsMoving)
        {
            childs[0].Update();
        }

        base.Update();
    }

    public override void OnEnd()
    {
        base.OnEnd();
        // The move sequence is ended even if it was never begun because IsMoving was false.
        childs[0].OnEnd();
    }
}
