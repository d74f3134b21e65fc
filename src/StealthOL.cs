/*
 * Stealths the player for five seconds. Starting fires SkillCDReset, calls SetStealth(true, true)
 * and plays an effect and sound. When the countdown runs out it calls SetStealth(false, true),
 * moves the model back to the Char layer and ends.
 */
using UnityEngine;

public class StealthOL : EffectOL
{
    float leftTime = 5.0f;
    public StealthOL(EffectConfig cfg, PlayerOL player)
    :base(cfg, player)
    {
        
    }

    public override bool OnBegin()
    {
        base.OnBegin();
        Singleton<EventManager>.Instance.FireEvent("SkillCDReset", this, null);
        player.SetStealth(true, true);
        Singleton<FxManagerOL>.Instance.Add(player.position, "fx_chuanyuepaopao", FxType.SinglePlayltOneTime, 1);
        SoundManager.instance.PlayEffectSound(SoundType.Stealth);
        return true;
    }

    public override void OnUpdate()
    {
        leftTime -= Time.deltaTime;
        if (leftTime <= 0)
        {
            player.SetStealth(false, true);
            player.modelContainerTF.gameObject.layer = LayerMask.NameToLayer("Char");
            End();
        }
    }
}
