/// <summary>
/// Claims while the player's BHTreeData reports IsNavigating. Its begin, update and end methods
/// only forward to the base node lifecycle.
/// </summary>
public class BHTreeNavSeletor : BHTreeSelectorBase
{
    public BHTreeNavSeletor(Fighter fighter)
        : base(fighter)
	{
		selectorType = BHTreeSelectorType.NavToDestination;
	}

    public override BHTreeSelectorBase DoCheck()
    {
        if (player.BHTreeData.IsNavigating)
        {
            return this;
        }
        return base.DoCheck();
    }

    public override void OnBegin()
    {
        base.OnBegin();
    }

    public override void Update()
    {
        base.Update();
    }

    public override void OnEnd()
    {
        base.OnEnd();
    }
}
