/// <summary>
/// 主角update的时候扫的
/// 客户端不用管这个
/// </summary>

public class BHTreeCtrlSelector : BHTreeSelectorBase
{
    public BHTreeCtrlSelector(Fighter fighter)
        : base(fighter)
    {
        selectorType = BHTreeSelectorType.Ctrl;

    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeMoveSequence(fighter));
    }

    public override BHTreeSelectorBase DoCheck()
    {
        // Claims whenever a control command is present. Returning null here gives the same result
        // as the base default.
        if (fighter.BHTreeData.CtrlDataModel != null)
        {
            return this;
        }
        return null;
    }

    public override void OnBegin()
    {
        //播放动作
        string act = fighter.BHTreeData.CtrlDataModel.m_ctrlAction;
        if (act != null)
        {
            fighter.PlayAction(act);
        }

        // The move sequence is started only if movement is active on entry. Update steps it only
        // on frames where IsMoving holds.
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

        // The move sequence is ended unconditionally, even if it was never started.
        childs[0].OnEnd();
    }
}
