/*
 * Runs a timed skill effect. Starting it fires SkillCDReset and plays the player's "skill" action.
 * After 0.43 seconds it adds an effect at the player, triggers the hero camera shake, plays the
 * Shake sound and ends.
 */
using UnityEngine;

public class ApplyBuffOL : EffectOL
{
    float hitTime = 0.43f;
    public ApplyBuffOL(EffectConfig cfg, PlayerOL player)
    :base(cfg, player)
    {

    }

    public override bool OnBegin()
    {
        base.OnBegin();     
        Singleton<EventManager>.Instance.FireEvent("SkillCDReset", this, null);
        player.PlayAction("skill");        
        return true;
    }

    public override void OnUpdate()
    {
        hitTime -= Time.deltaTime;
        if (hitTime <= 0f)
        {
            Singleton<FxManagerOL>.Instance.Add(player.position, "fx_zhendiban", FxType.SinglePlayltOneTime, 1);
            Singleton<CameraMgr>.Instance.OnHeroCameraShake();
            SoundManager.instance.PlayEffectSound(SoundType.Shake);
            End();
        }
    }
}
