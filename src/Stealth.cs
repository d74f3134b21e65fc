/*
 * Makes the caster stealthy for 5 s. OnBegin fires SkillCDReset, calls SetStealth(true, true) and
 * plays fx and sound. When the frame-time countdown runs out, OnUpdate undoes the stealth, puts
 * the model back on the Char layer and ends.
 */
using UnityEngine;

public class Stealth : Effect {

    private float leftTime = 5;

    public Stealth(EffectConfig cfg, Player player)
        : base(cfg, player)
    {
    }

    public override bool OnBegin()
    {
        base.OnBegin();
        Singleton<EventManager>.Instance.FireEvent("SkillCDReset", this, null);
        player.SetStealth(true,true);
        Singleton<FxManager>.Instance.Add(player.position, "fx_chuanyuepaopao",FxType.Skill, 1f);
        SoundManager.instance.PlayEffectSound(SoundType.Stealth);
        return true;
    }

    public override void OnUpdate()
    {
        leftTime -= Time.deltaTime;
        if (leftTime <= 0.0f)
        {
            player.SetStealth(false,true);
            player.modelContainerTF.gameObject.layer = LayerMask.NameToLayer("Char");
            End();
        }
    }
}
