/*
 * Keeps active buffs in a list for ticking and in a map keyed by player id, allowing at most one
 * buff per player. AddBuff either refreshes a buff with the same id, or builds a new one through
 * the factory, binds it to the player and replaces any older buff. Update ticks each buff and
 * removes it once its time runs out. Single removals go through RemoveBuff, which calls OnEnd
 * before dropping the buff from both collections.
 */
using System.Collections.Generic;
    public class BuffMgrOL : Singleton<BuffMgrOL>
    {
       
        private List<BuffOL> buffs;
        //每个玩家每次只有一个buff
        private Dictionary<long, BuffOL> buffMap;

        public BuffMgrOL()
        {
            buffs = new List<BuffOL>();
            buffMap = new Dictionary<long, BuffOL>();
        }
			   
		public void AddBuff(long playerID,int buffID,int buffBallNum,int buffBallPower,float buffSpeed,int buffShoeNum)
		{
            BuffOL oldBuff = null;
            if (buffMap.ContainsKey(playerID))
            {
                oldBuff = buffMap[playerID];
                // For the same buff id, only the timer and effect are reset; the new property
                // values passed in are ignored.
                if(oldBuff.Cfg.Id == buffID)
                {
                    oldBuff.Reset();
                    return;
                }
            }

            BuffOL buff = BuffFactoryOL.Instance.CreateBuff(playerID, buffID, buffBallNum, buffBallPower, buffSpeed, buffShoeNum);
            // Nothing changes if the config is missing or the player is not registered, and any
            // old buff stays active.
            if (buff == null || PlayerMgrOL.Instance.GetPlayer(playerID) == null) return;
            buff.fighter = PlayerMgrOL.Instance.GetPlayer(playerID);
            // The old buff is removed only after the new one is known to be valid. It must also
            // happen before Add, because Dictionary.Add throws on a key already present.
            if(oldBuff != null)
            {
                RemoveBuff(oldBuff);
            }
            buffMap.Add(playerID,buff);
            buffs.Add(buff);
            // OnBegin runs after fighter is assigned, since BuffOL.OnBegin reads the fighter's
            // data.
            buff.OnBegin();
        }
        public void RemoveBuff(BuffOL buff)
        {
            buff.OnEnd();
            buffMap.Remove(buff.PlayerID);
            buffs.Remove(buff);
        }


        //update
        public void Update()
        {
            if(buffs != null && buffs.Count > 0)
            {
                // The index only advances when a buff survives; RemoveBuff shifts the list, so the
                // next buff lands at the same index. A buff whose LeftTime is already 0 or below
                // is removed without a final Update.
                for(int i=0;i<buffs.Count;)
                {
                    if (buffs[i].LeftTime > 0f) { buffs[i].Update();i++;}
                    else {RemoveBuff(buffs[i]);}
                }
            }
        }

        public void ClearByPlayerID(long playerID)
        {
            if (buffMap.ContainsKey(playerID))
            {
                var buff= buffMap[playerID];
                RemoveBuff(buff);
            }
        }

        public float GetBuffLeftTime(long playerID)
        {
            if (buffMap.ContainsKey(playerID))
            {
                var buff = buffMap[playerID];
                return buff.LeftTime;
            }
            // 0 means the player has no buff.
            return 0;
        }
        public BuffOL GetBuff(long playerID)
        {
            if (buffMap.ContainsKey(playerID))
            {
                var buff = buffMap[playerID];
                return buff;
            }
            return null;
        }

        /// <summary>
        /// Ends every buff, then empties both collections at once. Calling RemoveBuff per buff here
        /// would change the list while it is being iterated.
        /// </summary>
        public void Clear()
        {
            for(int i = 0; i < buffs.Count; i++)
            {
                buffs[i].OnEnd();
            }
            buffMap.Clear();
            buffs.Clear();
        }
    }
