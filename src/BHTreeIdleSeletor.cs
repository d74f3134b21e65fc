/// <summary>
/// Fallback selector whose DoCheck always claims the frame. On entry it plays the idle action.
/// </summary>
public class BHTreeIdleSeletor : BHTreeSelectorBase
{
	public BHTreeIdleSeletor(Fighter fighter)
		: base(fighter)
    {
		selectorType = BHTreeSelectorType.Idle;
	}

    public override BHTreeSelectorBase DoCheck()
    {
        return this;
    }

    public override void OnBegin()
    {
        fighter.PlayAction("idle");
        base.OnBegin();
    }
}
