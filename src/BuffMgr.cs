/*
 * Keeps every active buff in one list. AddBuff resets a matching buff or creates a new one, and
 * Update, called each frame, ticks each buff and removes expired ones. The Clear methods end buffs
 * when they are torn down.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffMgr : Singleton<BuffMgr>
{
	private List<Buff> buffs;

	public BuffMgr()
	{
		buffs = new List<Buff>();
	}

	public Buff AddBuff(int playerID, int buffID, int buffBallNum, int buffBallPower, float buffSpeed)
	{
		for (int i = 0; i < buffs.Count; i++)
		{
			// A repeat of the same buff id on the same player restarts it instead of stacking.
			if (buffs[i].PlayerID == playerID && buffs[i].Cfg.Id == buffID)
			{
				//[Buff - 重置]
				buffs[i].Reset();
				return buffs[i];
			}
		}
		Buff buff = Singleton<BuffFactory>.Instance.CreateBuff(playerID, buffID, buffBallNum, buffBallPower, buffSpeed);
		if (buff == null)
		{
			return null;
		}
		// fighter has to be set before OnBegin, which reads it.
		buff.fighter = Singleton<PlayerMgr>.Instance.GetPlayer(playerID);
		//永久吃鞋子变为临时的只显示最后一个鞋子效果
		for (int i = 0; i < buffs.Count; i++)
		{
			if (buffs[i].PlayerID == playerID)
			{
				// The loop calls RemoveBuff on this player's buffs so that the new buff takes
				// their place.
				RemoveBuff(buffs[i]);
			}
		}

		buffs.Add(buff);
		buff.OnBegin();
		return buff;
	}

	public void RemoveBuff(Buff buff)
	{
		// OnEnd disposes the buff, and Remove then drops it from the list.
		buff.OnEnd();
		buffs.Remove(buff);
	}

	public void Update()
	{
		if (buffs == null || buffs.Count == 0)
			return;
		int i = 0;
		while (i < buffs.Count)
		{
			if (buffs[i].LeftTime > 0)
			{
				//[Buff - 物体效果更新]
				buffs[i].Update();
				// The index advances only when the buff is kept, because a removal shifts the
				// later entries down.
				i++;
			}
			else
			{
				RemoveBuff(buffs[i]);
			}
		}
	}

    /// <summary>
    /// 清除指定玩家所有的buff [场景退出时重新销毁模型用]
    /// </summary>
    public void ClearByPlayerID(int playerID)
    {
        for (int i = 0; i < buffs.Count; i++)
        {
            if (buffs[i].PlayerID == playerID)
                RemoveBuff(buffs[i]);
        }
    }

    public void Clear()
	{
		for (int i = 0; i < buffs.Count; i++)
		{
			buffs[i].OnEnd();
		}
		// Every buff is ended first and the list is emptied in one step afterwards.
		buffs.Clear();
	}
}
