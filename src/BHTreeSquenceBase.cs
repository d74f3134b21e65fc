/// <summary>
/// Base class for sequences. It holds the owning fighter, exposes it as Player (null for other
/// fighters), and its DoCheck returns null.
/// </summary>
public class BHTreeSquenceBase : BHTreeNodeBase
{
    protected Fighter _fighter;

    protected Player player
    {
        get
        {
            return _fighter as Player;
        }
    }

    public BHTreeSquenceBase(Fighter fighter)
    {
        _fighter = fighter;
    }

    public virtual BHTreeSquenceBase DoCheck()
    {
        return null;
    }
}
