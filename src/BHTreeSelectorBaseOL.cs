    /// <summary>
    /// Base for behaviour-tree selectors. It stores the fighter, exposes it as PlayerOL (null for
    /// other fighters), lets subclasses add children through AddChild during construction, and by
    /// default returns null from DoCheck.
    /// </summary>
    public class BHTreeSelectorBaseOL : BHTreeNodeBase
    {
        protected FighterOL fighter;
        protected BHTreeSquenceBaseOL currSequence;
        protected BHTreeSelectorType selectorType;

        public BHTreeSelectorBaseOL(FighterOL fighter)
        {
            this.fighter = fighter;
            selectorType = BHTreeSelectorType.None;
            AddChild();
        }

        protected PlayerOL player { get { return fighter as PlayerOL; } }
        public BHTreeSelectorType SelectorType { get { return selectorType; } }

        protected virtual void AddChild() { }
        public virtual BHTreeSelectorBaseOL DoCheck() { return null; }
    }
