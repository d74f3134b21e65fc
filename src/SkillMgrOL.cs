/*
 * Holds the live skills. ReqCastSkill builds a SkillOL from a config, begins it and stores it even
 * if Begin fails. Update ticks running skills and drops stopped ones, and Clear ends and removes
 * them all.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillMgrOL : Singleton<SkillMgrOL>
{
    public List<SkillOL> Skills = new List<SkillOL>();

    public SkillMgrOL()
    {

    }

    public bool ReqCastSkill(SkillConfig skillCfg, PlayerOL player)
    {
        bool result = false;

        if (skillCfg != null)
        {
            SkillOL skill = new SkillOL(skillCfg, player);

            result = skill.Begin();

            Skills.Add(skill);
        }

        return result;
    }

    public void Update()
    {
        // The index advances only when nothing was removed, since RemoveAt shifts the next skill
        // into slot i.
        for (int i = 0; i < Skills.Count; )
        {
            if (Skills[i].IsRunning)
            {
                Skills[i].Update();
                ++i;
            }
            else
            {
                Skills.RemoveAt(i);
            }
        }
    }

    public void Clear()
    {
        for (int i = 0; i < Skills.Count; ++i)
        {
            Skills[i].End();
        }

        Skills.Clear();
    }
}
