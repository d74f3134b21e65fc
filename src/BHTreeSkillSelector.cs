/// <summary>
/// 技能选择器（只有主角会走这个选择器）
/// </summary>

public class BHTreeSkillSelector : BHTreeSelectorBase
{
    private SkillConfig skillCfg;

    public BHTreeSkillSelector(Fighter fighter)
        : base(fighter)
    {
        selectorType = BHTreeSelectorType.Skill;
    }

    public override BHTreeSelectorBase DoCheck()
    {
        // Claims only while BHTreeData holds a skill config. Clearing the config releases the
        // selector on the next frame.
        if (fighter.BHTreeData.SkillCfg != null)
        {
            return this;
        }
        return null;
    }

    public override void OnBegin()
    {
        //有技能打断，（播放*_end ，打断回拉 没有就发送增值技能数据）
        if (!(fighter as Player).CastHeroSkill())
        {
            // A failed cast clears the skill data, so DoCheck stops claiming on the next frame.
            fighter.BHTreeData.SetSkillData(null);
        }
        else
        {
            //记录数据，当下一帧是释放普通技能时 不修改 这个技能
            skillCfg = fighter.BHTreeData.SkillCfg;

            // The tick lasts SkillActTime and then calls OnSkillActionEnd. base.Update steps it
            // every frame.
            tick = new FrameTick(skillCfg.SkillActTime, OnSkillActionEnd, false, true);

            base.OnBegin();
        }
    }

    public override void Update()
    {
        base.Update();

        //服务器是获取到我播放骨骼动画的时间来作为这个动作的时间  所以这里要判断一下 动作是否播放完才进行操作
        if (tick == null || !tick.Enabled)
        {
            //播放完继续,自动进入下一个选择器
            OnSkillActionEnd();
        }
    }

    private void OnSkillActionEnd()
    {
        fighter.BHTreeData.SetSkillData(null);
        skillCfg = null;
    }

    public override void OnEnd()
    {
        base.OnEnd();
    }
}
