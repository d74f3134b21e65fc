/// <summary>
/// 挣扎选择器( 不需要NavMeshAgent ).
/// </summary>
using UnityEngine;

public class BHTreeHelpSeletor : BHTreeSelectorBase
{
    public BHTreeHelpSeletor(Fighter fighter)
        : base(fighter)
    {
        selectorType = BHTreeSelectorType.Help;
    }

    protected override void AddChild()
    {
        base.AddChild();
        childs.Add(new BHTreeNeedleSequence(player));
    }

    public override BHTreeSelectorBase DoCheck()
    {
        // Claims for as long as the player's DataModel reports IsDying.
        if (player.DataModel.IsDying)
        {
            return this;
        }
        return base.DoCheck();
    }

    public override void OnBegin()
    {
        fighter.PlayAction("struggle");
        // The model container is turned to 180 degrees about the vertical axis while struggling.
        fighter.modelContainerTF.eulerAngles = Vector3.up * 180f;

        //自动使用救援针.
        if (player.DataModel.PropSkillType == PropSkillType.Needle
            && player.DataModel.PropNum > 0)
        {
            // The needle sequence added in AddChild starts only when the held prop skill is Needle
            // with at least one charge. It then casts the pickup skill after a one-second delay.
            currSequence = childs[0] as BHTreeSquenceBase;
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
