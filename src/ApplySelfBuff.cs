/*
 * Gives the caster ball stealth for 5 s of frame time. OnBegin fires SkillCDReset, sets
 * IsBallStealth and plays fx and sound. When leftTime reaches zero, OnUpdate clears the flag and
 * ends.
 */
using UnityEngine;

public class ApplySelfBuff : Effect
{
    private float leftTime = 5.0f;

    public ApplySelfBuff(EffectConfig cfg, Player player)
        : base(cfg, player)
    {
    }

    public override bool OnBegin()
    {
        base.OnBegin();
        Singleton<EventManager>.Instance.FireEvent("SkillCDReset", this, null);
        player.DataModel.IsBallStealth = true;
        Singleton<FxManager>.Instance.Add(player.position, "fx_chuanyuepaopao", FxType.Skill, 1f);
        SoundManager.instance.PlayEffectSound(SoundType.StealthBall);
        return true;
    }

    public override void OnUpdate()
    {
        leftTime -= Time.deltaTime;
        if (leftTime <= 0.0f)
        {
            player.DataModel.IsBallStealth = false;
            End();
        }
    }
}
