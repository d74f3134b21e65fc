/*
 * Shared base for players and enemies. Each frame it runs the base update, then the behaviour tree
 * manager if one exists. PlayAction drives the Animator and crossfades only to a clip that is not
 * already playing. The run clip uses its own speed from SetActionSpeed, and every other clip plays
 * at 1.
 */
using UnityEngine;

//玩家与敌人共同父类
public class FighterOL : UnitBase
{
	protected BHTreeManagerOL bhTreeMgr;
	public FighterBHTreeDataOL BHTreeData
	{
		get
		{
			return bhTreeData;
		}
	}
	public BHTreeManagerOL BHTreeMgr
	{
		get
		{
			return bhTreeMgr;
		}
	}
	protected FighterBHTreeDataOL bhTreeData;
	protected Animator animator;
	protected string lastActionName;
	private float runActionSpeed = 1.0f;

	protected string runActionName = "run";

	public FighterOL(UnitType type) : base(type)
	{
	}
	public override void Update()
	{
		base.Update();

		if (bhTreeMgr != null)
		{
			bhTreeMgr.Update();
		}
	}

	public void PlayAction(string nextClipName)
	{
		if (animator != null && animator.isInitialized && !IsPlaying(nextClipName))
		{
			if (nextClipName == runActionName)
			{
				animator.speed = runActionSpeed;
			}
			else
			{
				animator.speed = 1.0f;
			}
			animator.CrossFade(nextClipName, 0);
			lastActionName = nextClipName;
		}
	}

	protected void SetActionSpeed(float speed)
	{
		// Speeds below 0.5 are raised to 0.5, and if the run clip is current it is restarted so
		// the new speed takes effect.
		if (speed < 0.5f)
		{
			speed = 0.5f;
		}
		if (speed != runActionSpeed)
		{
			runActionSpeed = speed;
			if (animator != null && lastActionName == runActionName)
			{
				animator.speed = runActionSpeed;
				animator.CrossFade(runActionName, 0);
			}
		}
	}

	public bool IsPlaying(string nextClipName)
	{
		if (animator != null && animator.isInitialized)
		{
			if (animator.IsInTransition(0))
			{
				return animator.GetNextAnimatorStateInfo(0).IsName(nextClipName) || animator.GetNextAnimatorStateInfo(0).IsTag(nextClipName);
			}
			else
			{
				return animator.GetCurrentAnimatorStateInfo(0).IsName(nextClipName) || animator.GetCurrentAnimatorStateInfo(0).IsTag(nextClipName);
			}
		}

		// Without an initialised animator this reports true.
		return true;
	}

	public override void Dispose()
	{
		animator = null;

		if (bhTreeMgr != null)
		{
			bhTreeMgr.Dispose();
			bhTreeMgr = null;
		}
		if (bhTreeData != null)
		{
			bhTreeData.Dispose();
			bhTreeData = null;
		}

		base.Dispose();
	}
}
