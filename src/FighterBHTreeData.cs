/*
 * Keeps one fighter's AI state: move direction, navigation target, control action, active skill
 * and death. It also caches scans for nearby bomb danger, dying players to poke and props to
 * collect. The setters interlock: a control action or a skill stops movement, and a positive
 * killer id blocks control changes until ReLife. The Do-check methods cast the fighter to Player
 * and read BombMgr, PlayerMgr and SceneMgr to fill the public lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class FighterBHTreeData : System.IDisposable
{
	private Fighter fighter;
	private uint checkBombRange;
	private int pokeDyingWidth = 8;
	private int pokeDyingHeight = 8;
	private int getPropWidth = 8;
	private int getPropHeight = 4;
	public FighterBHTreeData(Fighter fighter)
	{
		this.fighter = fighter;
		// The bomb search window reaches twice the walk range along one axis, so an AIWalkRange of
		// 3 gives 6.
		checkBombRange = GameConfig.AIWalkRange * 2;
		DangerousRangeCache = new List<GridCell>();
		PokeDyingTargets = new List<Player>();
		GetPropTargets = new List<Prop>();
	}
	public int KillerID { get; private set; }
	public FighterCtrlDataModel CtrlDataModel { get; private set; }
	public SkillConfig SkillCfg { get; private set; }
	public Vector3 NormalMoveDir { get; private set; }
	public bool IsMoving
	{
		// True while the stored direction is non-zero by MathUtil.IsZero; StopMove makes it false.
		get { return !MathUtil.IsZero(NormalMoveDir);}
	}
	public Vector3 DestinationPos { get; private set; }
	public bool IsNavigating { get; private set; }
	public bool InDanger { get; set; }
	public bool CanPokeDying { get; set; }
	public bool CanGetProp { get; set; }
	public List<GridCell> DangerousRangeCache { get; private set; }
	public List<Player> PokeDyingTargets { get; private set; }
	public List<Prop> GetPropTargets { get; private set; }
	public bool InDestroying { get; set; }
	public bool InAttack { get; set; }
	private Player player { get { return fighter as Player; } }
	public void SetMoveData(Vector3 dir)
	{
		NormalMoveDir = dir;
	}
	public void StopMove()
	{
		NormalMoveDir = Vector3.zero;
	}
	public void SetDead(int killerID)
	{
		KillerID = killerID;
		SetCtrlStatus(null);
		SetSkillData(null);
		StopMove();
	}
	public void ReLife()
	{
		KillerID = -1;
	}
	public void SetCtrlStatus(FighterCtrlDataModel value)
	{
		// KillerID starts at 0, so control is accepted before any death, and ReLife sets it to -1.
		if (KillerID > 0)
		{
			return;
		}
		CtrlDataModel = value;
		// Taking control cancels any skill and halts movement.
		SetSkillData(null);
		StopMove();
	}
	public void ClearCtrlStatus()
	{
		CtrlDataModel = null;
	}
	public void SetSkillData(SkillConfig cfg)
	{
		// A null skill routes to StopSkill and leaves movement as it is.
		if (cfg == null)
		{
			StopSkill();
			return;
		}
		SkillCfg = cfg;
		StopMove();
	}
	public void StopSkill()
	{
		SkillCfg = null;
	}
	public void StartNav(Vector3 destination)
	{
		IsNavigating = true;
		// The destination is flattened to y 0 so that it lies on the ground plane.
		destination.y = 0;
		DestinationPos = destination;
	}
	public void StopNav()
	{
		IsNavigating = false;
		DestinationPos = Vector3.zero;
	}
	public void Dispose()
	{
		DangerousRangeCache.Clear();
		PokeDyingTargets.Clear();
		GetPropTargets.Clear();
	}
	private bool CheckDangerousRange(int x, int z)
	{
		int dx = Mathf.Abs(player.DataModel.CellX - x);
		int dz = Mathf.Abs(player.DataModel.CellZ - z);
		// The test is cross-shaped: the walk-range square, or that square stretched to
		// checkBombRange along x or along z. With AIWalkRange 3, a bomb at dx 5, dz 2 counts, and
		// one at dx 5, dz 5 does not.
		if ((dx <= GameConfig.AIWalkRange && dz <= GameConfig.AIWalkRange) ||
			(dx <= checkBombRange && dz <= GameConfig.AIWalkRange) ||
			(dx <= GameConfig.AIWalkRange && dz <= checkBombRange))
		{
			return true;
		}
		return false;
	}
	public bool DoCheckInDager()
	{
		List<Bomb> list = new List<Bomb>();
		foreach (var item in Singleton<BombMgr>.Instance.BombsDic)
		{
			if (CheckDangerousRange(item.Value.DataModel.CellX, item.Value.DataModel.CellZ))
			{
				list.Add(item.Value);
			}
		}
		// The cache keeps only blast cells inside the walk-range square around the player, each
		// added once.
		DangerousRangeCache.Clear();
		for (int j = 0; j < list.Count; j++)
		{
			for (int i = 0; i < list[j].DataModel.BombRangeCache.Count; i++)
			{
				int dx = Mathf.Abs(player.DataModel.CellX - list[j].DataModel.BombRangeCache[i].X);
				int dz = Mathf.Abs(player.DataModel.CellZ - list[j].DataModel.BombRangeCache[i].Z);
				if (dx <= GameConfig.AIWalkRange && dz <= GameConfig.AIWalkRange
				    && !DangerousRangeCache.Contains(list[j].DataModel.BombRangeCache[i]))
				{
					DangerousRangeCache.Add(list[j].DataModel.BombRangeCache[i]);
				}
			}
		}
		// The player's own cell is wrapped as a GridCell with byte coordinates, so the match
		// depends on GridCell equality.
		InDanger = DangerousRangeCache.Contains(new GridCell((byte)player.DataModel.CellX, (byte)player.DataModel.CellZ));
		return InDanger;
	}
	public bool DoCheckCanPokeDying()
	{
		// The result latches: once true, the target list is not rebuilt until other code sets
		// CanPokeDying to false. A scan that finds nothing leaves it false.
		if (!CanPokeDying)
		{
			PokeDyingTargets.Clear();
			for (int j = 0; j < Singleton<PlayerMgr>.Instance.OtherPlayers.Count; j++)
			{
				if (Singleton<PlayerMgr>.Instance.OtherPlayers[j].ID != player.ID && Singleton<PlayerMgr>.Instance.OtherPlayers[j].DataModel.IsDying &&
					CheckPokeDyingRange(Singleton<PlayerMgr>.Instance.OtherPlayers[j].DataModel.CellX, Singleton<PlayerMgr>.Instance.OtherPlayers[j].DataModel.CellZ))
				{
					PokeDyingTargets.Add(Singleton<PlayerMgr>.Instance.OtherPlayers[j]);
				}
			}
			if (PokeDyingTargets.Count > 0)
			{
				CanPokeDying = true;
			}
		}
		return CanPokeDying;
	}
	private bool CheckPokeDyingRange(int x, int z)
	{
		int dx = Mathf.Abs(player.DataModel.CellX - x);
		int dz = Mathf.Abs(player.DataModel.CellZ - z);
		// Dying players within 8 cells on each axis qualify.
		if (dx <= pokeDyingWidth && dz <= pokeDyingHeight)
		{
			return true;
		}
		return false;
	}
	public bool DoCheckCanGetProp()
	{
		if (!CanGetProp)
		{
			GetPropTargets.Clear();
			foreach (var item in Singleton<SceneMgr>.Instance.PropDic)
			{
				Prop prop = item.Value;
				// Catch-bomb and throw-bomb props are never picked as targets.
				if ((PropEffectType)prop.DataModel.PropCfg.EffectType == PropEffectType.CatchBomb // 抓炸弹道具
					|| (PropEffectType)prop.DataModel.PropCfg.EffectType == PropEffectType.ThrowBomb // 投炸弹道具
				)
				{
					continue;
				}
				if (CheckGetPropRange(prop.DataModel.CellX, prop.DataModel.CellZ))
				{
					GetPropTargets.Add(prop);
				}
			}
			if (GetPropTargets.Count > 0)
			{
				CanGetProp = true;
			}
		}
		// This latches like DoCheckCanPokeDying, through CanGetProp.
		return CanGetProp;
	}
	private bool CheckGetPropRange(int x, int z)
	{
		int dx = Mathf.Abs(player.DataModel.CellX - x);
		int dz = Mathf.Abs(player.DataModel.CellZ - z);
		// Props within 8 cells on x and 4 cells on z qualify.
		if (dx <= getPropWidth && dz <= getPropHeight)
		{
			return true;
		}
		return false;
	}
}
