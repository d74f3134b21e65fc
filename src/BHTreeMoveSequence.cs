//移动
public class BHTreeMoveSequence : BHTreeSquenceBase
{
    public BHTreeMoveSequence(Fighter fighter):base(fighter)
    {

    }

    public override void OnBegin()
    {
        base.OnBegin();
    }

    public override void Update()
    {
        base.Update();
        DoClientMove();
    }

    /// <summary>
    /// Casts the owner to Player and passes the movement direction from BHTreeData to DoSimpleMove.
    /// Update calls this every frame after base.Update.
    /// </summary>
    public void DoClientMove()
    {
        (_fighter as Player).DoSimpleMove(_fighter.BHTreeData.NormalMoveDir);
    }

    public override void OnEnd()
    {
        base.OnEnd();
    }
}
