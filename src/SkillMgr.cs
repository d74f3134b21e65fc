/*
 * Holds the live Skill casts. ReqCastSkill creates and begins one, Update advances running skills
 * and drops stopped ones, and Clear stops and removes them all.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillMgr : Singleton<SkillMgr> {

    public List<Skill> Skills = new List<Skill>();
    public SkillMgr()
    {

    }

    public bool ReqCastSkill(SkillConfig skillCfg, Player player)
    {
        bool ret = false;
        if (skillCfg != null)
        {
            Skill skill = new Skill(skillCfg, player);
            ret = skill.Begin();
            // The skill is added even when Begin fails; its IsRunning is then false, so the next
            // Update removes it.
            Skills.Add(skill);
        }
        return ret;
    }

	public void Update()
    {
        int i = 0;
        while (i < Skills.Count)
        {
            if (Skills[i].IsRunning)
            {
                Skills[i].Update();
                ++i;
            }
            else
            {
                // i is not advanced here because RemoveAt shifts the next skill into slot i.
                Skills.RemoveAt(i);
            }
        }
    }

    public void Clear()
    {
        for (int i = 0; i < Skills.Count; i++)
        {
            Skills[i].End();
        }
        Skills.Clear();
    }
}
