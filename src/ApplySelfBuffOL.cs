/*
 * Stealths the player's bombs for five seconds. Starting fires SkillCDReset, sets IsBallStealth
 * and plays an effect and sound. Each update counts the timer down, and when it runs out it clears
 * the flag and ends.
 */
using UnityEngine;

public class ApplySelfBuffOL : EffectOL
{
    float leftTime = 5.0f;
    public ApplySelfBuffOL(EffectConfig cfg, PlayerOL player)
    :base(cfg, player)
    {

    }

    public override bool OnBegin()
    {
        base.OnBegin();        
        Singleton<EventManager>.Instance.FireEvent("SkillCDReset", this, null);
        player.DataModel.IsBallStealth = true;
        Singleton<FxManagerOL>.Instance.Add(player.position, "fx_chuanyuepaopao", FxType.SinglePlayltOneTime, 1);
        SoundManager.instance.PlayEffectSound(SoundType.StealthBall);
        return true;
    }

    public override void OnUpdate()
    {
        leftTime -= Time.deltaTime;
        if (leftTime <= 0)
        {
            player.DataModel.IsBallStealth = false;       
            End();
        }
    }
}
