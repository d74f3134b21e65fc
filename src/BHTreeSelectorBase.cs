//选择器
public class BHTreeSelectorBase : BHTreeNodeBase
{
    protected Fighter fighter;
    /// <summary>
    /// The sequence that a selector's Update forwards to. Subclasses set it in OnBegin, and it
    /// stays null if they never start one.
    /// </summary>
    protected BHTreeSquenceBase currSequence;
    protected BHTreeSelectorType selectorType;

    protected Player player
    {
        get
        {
            // This is null when the fighter is not a Player.
            return fighter as Player;
        }
    }

    public BHTreeSelectorType SelectorType
    {
        get
        {
            return selectorType;
        }
    }

    public BHTreeSelectorBase(Fighter fighter)
    {
        this.fighter = fighter;
        selectorType = BHTreeSelectorType.None;
        // AddChild runs inside the base constructor, before any subclass constructor body.
        // Overrides can therefore rely only on fighter and childs.
        AddChild();
    }

    protected virtual void AddChild()
    {

    }

    public virtual BHTreeSelectorBase DoCheck()
    {
        // Returning null means this selector does not claim the frame.
        return null;
    }
}
