    /// <summary>
    /// Base for behaviour-tree sequences. It keeps the fighter, exposes it as PlayerOL, and returns
    /// null from DoCheck by default.
    /// </summary>
    public class BHTreeSquenceBaseOL : BHTreeNodeBase
    {
        protected FighterOL _fighter;

        public BHTreeSquenceBaseOL(FighterOL fighter)
        {
            _fighter = fighter;
        }

        protected PlayerOL player { get { return _fighter as PlayerOL; } }

        public virtual BHTreeSquenceBaseOL DoCheck()
        {
            return null;
        }
    }
