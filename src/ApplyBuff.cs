/*
 * Delays an area hit. OnBegin fires SkillCDReset and plays the skill action. After 0.43 s of frame
 * time, OnUpdate adds buff 2012 to every other player within 2 units, plays ground fx, camera
 * shake and sound, and then ends.
 */
using UnityEngine;

public class ApplyBuff : Effect
{
    private float hitTime = 0.43f;

    public ApplyBuff(EffectConfig cfg, Player player)
        : base(cfg, player)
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
        // End() clears IsRunning, so the hit below runs only once.
        hitTime -= Time.deltaTime;
        if (hitTime <= 0.0f)
        {
            for (int i = 0; i < Singleton<PlayerMgr>.Instance.OtherPlayers.Count; i++)
            {
                // 如果是自己不会触发技能   
                if (player == Singleton<PlayerMgr>.Instance.OtherPlayers[i])
                    continue;	
				if (Vector3.Distance(player.position, Singleton<PlayerMgr>.Instance.OtherPlayers[i].position) <= 2.0f)
                {
					// The last argument is 1 minus the target's Speed, so a Speed of 0.4 passes
					// 0.6.
					Singleton<BuffMgr>.Instance.AddBuff(Singleton<PlayerMgr>.Instance.OtherPlayers[i].ID, 2012, 0, 0, (1 - Singleton<PlayerMgr>.Instance.OtherPlayers[i].DataModel.Speed));
                }
            }
			Singleton<FxManager>.Instance.Add(player.position, "fx_zhendiban", FxType.Skill, 1f);
            Singleton<CameraMgr>.Instance.OnHeroCameraShake();
            SoundManager.instance.PlayEffectSound(SoundType.Shake);
            End();
        }
    }
}
