/// <summary>
/// Top-priority selector that claims every frame once BattleDataModel reports the battle over, so
/// no lower selector runs. It only marks itself started.
/// </summary>
public class BHTreeStopSeletor : BHTreeSelectorBase
{
    public BHTreeStopSeletor(Fighter fighter)
        : base(fighter)
    {
        selectorType = BHTreeSelectorType.Idle;
    }

    public override BHTreeSelectorBase DoCheck()
    {
        if (BattleDataModel.Instance.IsOver)
        {
            return this;
        }


        return base.DoCheck();
    }

    public override void OnBegin()
    {
        base.OnBegin();

    }
}
