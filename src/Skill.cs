/*
 * Builds one cast of a skill. The constructor turns each EffectConfig into the Effect subclass
 * named by its EffectName, all sharing the caster. Begin, Update and End then drive these effects
 * as a group until none is running.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skill {

    private SkillConfig cfg;
    private Player player;

    public List<Effect> Effects = new List<Effect>();
    public Skill(SkillConfig cfg, Player player)
    {
        this.cfg = cfg;
        this.player = player;
        for (int i = 0; i < cfg.EffectConfigs.Count; i++)
        {
            string effectName = cfg.EffectConfigs[i].EffectName;
            // Names not listed here are skipped, so such configs add no effect.
            switch(effectName)
            {
                case "ThrowBall":
                    Effects.Add(new ThrowBall(cfg.EffectConfigs[i], player));
                    break;
                case "Stealth":
                    Effects.Add(new Stealth(cfg.EffectConfigs[i], player));
                    break;
                case "ApplyBuff":
                    Effects.Add(new ApplyBuff(cfg.EffectConfigs[i], player));
                    break;
                case "Jump":
                    Effects.Add(new Jump(cfg.EffectConfigs[i], player));
                    break;
                case "ApplySelfBuff":
                    Effects.Add(new ApplySelfBuff(cfg.EffectConfigs[i], player));
                    break;
                case "FireBullet":
                    Effects.Add(new FireBullet(cfg.EffectConfigs[i], player));
                    break;
            }
        }
    }

    public bool IsRunning { get; set; }

    public bool Begin()
    {
        bool ret = true;
        for (int i = 0; i < Effects.Count; i++)
        {
            // The && short-circuits: once one effect's Begin returns false, later effects are not
            // begun.
            ret = ret && Effects[i].Begin();
        }
        // A skill whose effect list is empty begins as running and then ends on its first Update.
        IsRunning = ret;
        return IsRunning; 
    }

    public void Update()
    {
        if (IsRunning)
        {
            bool isEffectRunning = false;
            for (int i = 0; i < Effects.Count; i++)
            {
                Effects[i].Update();
                // Each effect is updated before its flag is read, so an effect that ends this
                // frame already counts as stopped.
                isEffectRunning = isEffectRunning || Effects[i].IsRunning;
            }
            if(!isEffectRunning)
                End();
        }
    }

    public void End()
    {
        // Only the flag changes here; SkillMgr.Update removes the skill on its next pass.
        IsRunning = false;
    }
}
