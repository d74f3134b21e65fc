    /// <summary>
    /// Selector of type Idle that claims control once the battle data reports the battle is over.
    /// Otherwise it falls back to the base null result.
    /// </summary>
    public class BHTreeStopSeletorOL : BHTreeSelectorBaseOL
    {
        public BHTreeStopSeletorOL(FighterOL fighter) : base(fighter)
        {
            selectorType = BHTreeSelectorType.Idle;
        }

        public override BHTreeSelectorBaseOL DoCheck()
        {
            if (BattleDataModelOL.Instance.IsOver) return this;
            return base.DoCheck();
        }

        public override void OnBegin()
        {
            base.OnBegin();
        }
    }
