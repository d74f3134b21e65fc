/// <summary>
/// Claims whenever BHTreeData reports IsMoving. On entry it plays the run action and starts its
/// move sequence, steps that sequence every frame after that, and ends it when another selector
/// takes over.
/// </summary>
public class BHTreeMoveSeletor : BHTreeSelectorBase
{
    public BHTreeMoveSeletor(Fighter fighter) : base(fighter)
    {
        selectorType = BHTreeSelectorType.Move;
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeMoveSequence(fighter));
    }

    public override BHTreeSelectorBase DoCheck()
    {
        if (fighter.BHTreeData.IsMoving)
        {
            return this;
        }

        return base.DoCheck();
    }

    public override void OnBegin()
    {
        fighter.PlayAction("run");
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
