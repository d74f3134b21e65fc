/*
 * Builds a buff from a config id. A missing config logs a warning and yields null. BuffType 2 gets
 * a BuffPropertyChangeOL carrying the ball, power, speed and shoe values; any other type gets a
 * plain BuffOL that ignores them.
 */
using UnityEngine;
    public class BuffFactoryOL : Singleton<BuffFactoryOL>
    {
        public BuffFactoryOL()
        {

        }
        //创建Buff
        public BuffOL CreateBuff(long playerID,int buffID,int buffBallNum,int buffBallPower,float buffSpeed,int buffShoeNum)
        {
            BuffConfig buffCfg = BuffConfig.Get(buffID);
            if (buffCfg == null)
            {
                Debug.LogWarning("[BuffFactory.CreateBuff() => buff创建失败, buff配置id:" + buffID + "]");
                return null;
            }
            BuffOL buff = null;
            if(buffCfg.BuffType == 2)
            {
                buff = new BuffPropertyChangeOL(playerID, buffCfg, buffBallNum, buffBallPower, buffSpeed, buffShoeNum);
            }
            else
            {
                buff = new BuffOL(playerID,buffCfg);
            }
            return buff;
        }
    }
