/*
 * Turns a skill config into effect objects, one per entry with a known EffectName, and runs them
 * as a group. The skill starts only if every effect begins, and it stops once no effect is still
 * running.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillOL
{
    public bool IsRunning { get; set; }

    public List<EffectOL> Effects = new List<EffectOL>();

    private SkillConfig cfg;
    private PlayerOL player;

    public SkillOL(SkillConfig cfg, PlayerOL player)
    {
        this.cfg = cfg;
        this.player = player;

        for (int i = 0; i < cfg.EffectConfigs.Count; i++)
        {
            // Names not listed here add no effect, so an unknown name leaves the skill with fewer
            // effects or none.
            switch (cfg.EffectConfigs[i].EffectName)
            {
                case "ThrowBall":
                    Effects.Add(new ThrowBallOL(cfg.EffectConfigs[i], player));
                    break;
                case "Stealth":
                    Effects.Add(new StealthOL(cfg.EffectConfigs[i], player));
                    break;
                case "ApplyBuff":
                    Effects.Add(new ApplyBuffOL(cfg.EffectConfigs[i], player));
                    break;
                case "Jump":
                    Effects.Add(new JumpOL(cfg.EffectConfigs[i], player));
                    break;
                case "ApplySelfBuff":
                    Effects.Add(new ApplySelfBuffOL(cfg.EffectConfigs[i], player));
                    break;

            }
        }
    }

    public bool Begin()
    {
        bool result = true;

        for (int i = 0; i < Effects.Count; ++i)
        {
            // Short-circuits: after the first effect that fails, later effects are never begun and
            // the skill does not run.
            result = (result && Effects[i].Begin());
        }

        IsRunning = result;

        return IsRunning;
    }

    public void Update()
    {
        if (IsRunning)
        {
            bool hasEffectRunning = false;

            for (int i = 0; i < Effects.Count; ++i)
            {
                Effects[i].Update();
                // Every effect is updated each frame, and any one still running keeps the skill
                // alive.
                hasEffectRunning = (hasEffectRunning || Effects[i].IsRunning);
            }

            if (!hasEffectRunning)
            {
                End();
            }
        }
    }

    public void End()
    {
        IsRunning = false;
    }
}
