/// <summary>
/// A Buff variant. When the fighter is a Player, it pushes ball count, ball power and speed onto
/// that Player before the base begin steps run. It sets all three back to zero before the base end
/// steps, which null the fighter.
/// </summary>
public class BuffPropertyChange : Buff
{
    public BuffPropertyChange(int playerID, int buffBallNum, int buffBallPower, float buffSpeed, BuffConfig cfg) : base(playerID, buffBallNum, buffBallPower, buffSpeed, cfg)
	{
	}

    public override void OnBegin()
    {
        if (fighter is Player)
        {
            (fighter as Player).SetBuffBallNum(buffBallNum);
            (fighter as Player).SetBuffBallPower(buffBallPower);
            (fighter as Player).SetBuffSpeed(buffSpeed);
        }

        base.OnBegin();
    }

    public override void OnEnd()
    {
        if (fighter is Player)
        {
            (fighter as Player).SetBuffBallNum(0);
            (fighter as Player).SetBuffBallPower(0);
            (fighter as Player).SetBuffSpeed(0f);
        }

        base.OnEnd();
    }
}
