/*
 * Runs one timed effect on one fighter. OnBegin applies an optional control action, a visual
 * effect and a client status, and Update counts LeftTime down. OnEnd undoes the action and status
 * and then disposes. Reset restarts the timer and replaces the effect. BuffMgr sets fighter before
 * OnBegin, and it ends the buff once LeftTime reaches zero.
 */
using System;

public class Buff : IDisposable
{
	/// <summary>
	/// Holds the effect spawned for this buff so that Reset and Dispose can mark it dead.
	/// </summary>
	protected FxNode _BuffEffectNode = null;
    /// <summary>
    /// This class never reads these three values; BuffPropertyChange pushes them onto a Player.
    /// </summary>
    protected int buffBallNum;
    protected int buffBallPower;
    protected float buffSpeed;

    public Buff(int playerID, int buffBallNum, int buffBallPower, float buffSpeed, BuffConfig cfg)
	{
		Cfg = cfg;
		PlayerID = playerID;
        this.buffBallNum = buffBallNum;
        this.buffBallPower = buffBallPower;
        this.buffSpeed = buffSpeed;
		// Config time is in milliseconds, so a BuffTime of 5000 gives 5 seconds.
		LeftTime = cfg.BuffTime / 1000f;
	}
	public Fighter fighter { get; set; }
	public BuffConfig Cfg { get; protected set; }
	public int PlayerID { get; protected set; }
	public float LeftTime { get; set; }
	public virtual void OnBegin()
	{
		if (Cfg.BuffAction > 0)
		{
			FighterCtrlDataModel dataModel = new FighterCtrlDataModel();
			dataModel.m_ctrlAction = Cfg.BuffAction.ToString();
			// SetCtrlStatus also cancels any skill and stops movement, and it is ignored once the
			// fighter has a positive killer id.
			fighter.BHTreeData.SetCtrlStatus(dataModel);
		}
		if (!StrUtil.IsInvalideString(Cfg.BuffEffect))
		{
			// The effect is given the same lifetime as the buff.
			_BuffEffectNode = Singleton<FxManager>.Instance.Add(fighter.modelContainerTF, Cfg.BuffEffect, FxType.NoSelfRotation, Cfg.BuffTime / 1000f);
		}
		AddBuffClientStatus();
	}
	/// <summary>
	/// Stealth, OutOfControl and Detention reach empty hooks here, so only subclasses give them
	/// behaviour.
	/// </summary>
	protected virtual void AddBuffClientStatus()
	{
		switch (Cfg.ClientStatus)
		{
			case BuffClientStatus.Stealth:
				DoAddStealth();
				break;
			case BuffClientStatus.OutOfControl:
				DoAddOutOfControl();
				break;
			case BuffClientStatus.Detention:
				DoAddDetention();
				break;
			case BuffClientStatus.ReverseMove:
				DoReverseMove();
				break;
			case BuffClientStatus.Defensive:
				DoDefensive();
				break;
		}
	}
	protected virtual void DoReverseMove()
	{
		// Only a Hero flips the joystick; other fighters are unaffected.
		if (fighter is Hero)
		{
			JoyStickMgr.Instance.OppositeJoyStick = true;
		}
	}
	protected virtual void DoDefensive()
	{
		// Only a Player can be made invincible.
		if (fighter is Player)
		{
			(fighter as Player).DataModel.IsInvincible = true;
		}
	}
	protected virtual void DoAddStealth()
	{

	}
	protected virtual void DoAddOutOfControl()
	{

	}
	protected virtual void DoAddDetention()
	{

	}
	public virtual void OnEnd()
	{
		if (Cfg.BuffAction > 0)
		{
			fighter.BHTreeData.ClearCtrlStatus();
		}
		// Status removal must come before Dispose, because Dispose nulls fighter and Cfg, which
		// these steps read.
		RemoveBuffClientStatu();
		Dispose();
	}
	protected virtual void RemoveBuffClientStatu()
	{
		switch (Cfg.ClientStatus)
		{
			case BuffClientStatus.Stealth:
				RemoveStealthStatu();
				break;
			case BuffClientStatus.OutOfControl:
				RemoveOutOfCtlStatu();
				break;
			case BuffClientStatus.Detention:
				RemoveDetention();
				break;
			case BuffClientStatus.ReverseMove:
				RemoveReverseMove();
				break;
			case BuffClientStatus.Defensive:
				RemoveDefensive();
				break;
		}
	}
	protected virtual void RemoveReverseMove()
	{
		if (fighter is Hero)
		{
			JoyStickMgr.Instance.OppositeJoyStick = false;
		}
	}
	protected virtual void RemoveDefensive()
	{
		if (fighter is Player)
		{
			(fighter as Player).DataModel.IsInvincible = false;
		}
	}
	protected virtual void RemoveStealthStatu()
	{

	}
	protected virtual void RemoveOutOfCtlStatu()
	{

	}
	protected virtual void RemoveDetention()
	{

	}

	public virtual void Update()
	{
		// BuffMgr checks LeftTime before each call and removes the buff once it is zero or below.
		LeftTime -= UnityEngine.Time.deltaTime;
	}

	public virtual void Reset()
	{
		LeftTime = Cfg.BuffTime / 1000f;
		// The old effect is marked dead before a new one is spawned, so at most one stays
		// attached.
		if (_BuffEffectNode != null)
		{
			_BuffEffectNode.IsDead = true;
		}
		if (!StrUtil.IsInvalideString(Cfg.BuffEffect))
		{
			_BuffEffectNode = Singleton<FxManager>.Instance.Add(fighter.modelContainerTF, Cfg.BuffEffect, FxType.NoSelfRotation, Cfg.BuffTime / 1000f);
		}
	}

	public virtual void Dispose()
	{
		// Clearing the reference makes a second Dispose skip the effect.
		if (_BuffEffectNode != null)
		{
			_BuffEffectNode.IsDead = true;
			_BuffEffectNode = null;
		}
		fighter = null;
		Cfg = null;
	}
}
