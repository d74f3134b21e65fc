/*
 * Behaviour-tree selector that takes control while the fighter's BHTreeData holds a skill config.
 * It casts the hero skill on begin and clears the skill data once the skill action time elapses or
 * the cast fails.
 */
using UnityEngine;
    public class BHTreeSkillSelectorOL : BHTreeSelectorBaseOL
    {
        private SkillConfig skillCfg;

        public BHTreeSkillSelectorOL(FighterOL fighter) : base(fighter)
        {
            selectorType = BHTreeSelectorType.Skill;
        }

        public override BHTreeSelectorBaseOL DoCheck()
        {
            if (fighter.BHTreeData.SkillCfg != null) return this;
            return null;
        }

        public override void OnBegin()
        {
            //播放技能动作
            if (!(fighter as PlayerOL).CastHeroSkill())
            {
                // A failed cast clears the skill data at once, so the next DoCheck returns null
                // instead of retrying.
                fighter.BHTreeData.SetSkillData(null);
                return;
            }
            skillCfg = fighter.BHTreeData.SkillCfg;
            // The tick calls OnSkillActionEnd after the config's SkillActTime.
            tick = new FrameTick(skillCfg.SkillActTime, OnSkillActionEnd, false, true);
            base.OnBegin();
        }

        public override void Update()
        {
            base.Update();
            // Ending is also forced whenever the tick is missing or disabled, so the skill data
            // cannot stay set.
            if (tick == null || tick.Enabled == false)
            {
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
