/*
 * Implements the rescue branch, taken whenever the player's DataModel reports IsDying. On begin it
 * plays the struggle animation and turns the model to a 180-degree yaw. Only when needles remain
 * does it start the needle sequence, which sends the use request after a delay.
 */
using UnityEngine;
using galrera;
public class BHTreeHelpSeletorOL : BHTreeSelectorBaseOL
{
    public BHTreeHelpSeletorOL(FighterOL fighter) : base(fighter)
    {
        selectorType = BHTreeSelectorType.Help;
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeNeedleSequenceOL(player));
    }

    public override BHTreeSelectorBaseOL DoCheck()
    {
        //死亡阶段特殊处理
        if (player.DataModel.IsDying)
        {
            return this;
        }

        return base.DoCheck();
    }

    public override void OnBegin()
    {
        fighter.PlayAction("struggle");
        fighter.modelContainerTF.eulerAngles = new Vector3(0, 180, 0);
        // Without needles only the animation and rotation happen, and no sequence is started here.
        if (player.DataModel.Needle > 0)
        {
            currSequence = childs[0] as BHTreeSquenceBaseOL;
            currSequence.OnBegin();
            base.OnBegin();
        }
    }

    public override void Update()
    {
        base.Update();
        if (currSequence != null)
        {
            currSequence.Update();
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();
        if (currSequence != null)
        {
            currSequence.OnEnd();
        }
    }
}
