/*
 * Builds a Buff from its config id and chooses the subclass by the config's BuffType. An unknown
 * id logs a warning and returns null.
 */
using UnityEngine;

public class BuffFactory : Singleton<BuffFactory>
{
	public Buff CreateBuff(int playerID, int buffID, int buffBallNum, int buffBallPower, float buffSpeed)
	{
		var cfg = BuffConfig.Get(buffID);
		if (cfg == null)
		{
            Debug.LogWarning("[" + GetType().Name + "." + "CreateBuff() => buff创建失败, buff配置id:" + buffID + "]");
			return null;
		}
		Buff buff = null;
		if(cfg.BuffType == BuffType.PropertyChange)
		{
			// PropertyChange buffs get the subclass that also sets the Player's ball and speed
			// values.
			buff = new BuffPropertyChange(playerID, buffBallNum, buffBallPower, buffSpeed, cfg);
		}
		else
		{
			buff = new Buff(playerID, buffBallNum, buffBallPower, buffSpeed, cfg);
		}
		return buff;
	}

}
