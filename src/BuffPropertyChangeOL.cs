/*
 * Buff variant that carries ball count, ball power, speed and shoe count values. It pushes them to
 * a PlayerOL on begin and sets them all to 0 on end.
 */
using UnityEngine;
    public class BuffPropertyChangeOL : BuffOL
    {
        private int buffBallNum;
        private int buffBallPower;
        private float buffSpeed;
        private int buffShoeNum;



        public BuffPropertyChangeOL(long playerID, BuffConfig cfg, int buffBallNum, int buffBallPower, float buffSpeed, int buffShoeNum) : base(playerID, cfg)
        {
            this.buffBallNum = buffBallNum;
            this.buffBallPower = buffBallPower;
            this.buffSpeed = buffSpeed;
            this.buffShoeNum = buffShoeNum;
        }

		public override void OnBegin()
		{
            // Values are applied before base.OnBegin, so they are in place before the action and
            // client status are set.
            if (fighter is PlayerOL)
            {
                (fighter as PlayerOL).SetBuffBallNum(buffBallNum);
                (fighter as PlayerOL).SetBuffBallPower(buffBallPower);
                (fighter as PlayerOL).SetBuffSpeed(buffSpeed);
                (fighter as PlayerOL).SetBuffShoeNum(buffShoeNum);
            }   
            base.OnBegin();
        }

		public override void OnEnd()
		{
            // Must run before base.OnEnd, whose Dispose nulls fighter. After that the PlayerOL
            // check would fail and the values would stay set.
            if (fighter is PlayerOL)
            {
                (fighter as PlayerOL).SetBuffBallNum(0);
                (fighter as PlayerOL).SetBuffBallPower(0);
                (fighter as PlayerOL).SetBuffSpeed(0);
                (fighter as PlayerOL).SetBuffShoeNum(0);
            }
            base.OnEnd();
        }
	}
