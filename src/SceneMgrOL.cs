/*
 * Runs the battle scene's props and its per-frame pass. Place-info messages enter through
 * UpdatePlaceInfo, BurstOutPlaceInfo or delayed entries in OnTimer. They reach
 * OnBombBursPlaceInfo, which empties the cell and creates a prop from the message's good, keyed by
 * grid id in Props. Pick-ups by the hero raise "ShowPickupTip" events and play sounds. InitScene
 * loads a map's grid data, builds fixed NPCs and pre-fills the resource pool. Update ticks the
 * other managers, updates live props, removes dead ones and ticks BattleDataModelOL last. Clear
 * tears everything down in a set order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SceneMgrOL : Singleton<SceneMgrOL>
{
	#region 查询属性
	/// <summary>
	/// Assigned by InitScene from the scene grid config of the requested map.
	/// </summary>
	public MapGridData gridData;
	public MapGridDecorateData decorateData;
    public Vector3 MapMaxPos;
	/// <summary>
	/// A shared scratch decoder. CreateProp sets gridId and then reads GridX and GridZ from it.
	/// </summary>
	private GridPosVo posParser;
	/// <summary>
	/// Keyed by grid id, with at most one prop per cell. CreateProp uses Dictionary.Add, which
	/// throws on an existing key, so callers remove the cell's prop first.
	/// </summary>
	public Dictionary<int, PropOL> Props { get; private set; }
	#endregion
	/// <summary>
	/// OnTimer replays each entry once real time reaches its delay.
	/// </summary>
	private List<PlaceInfoResultEventArgs> delayDelList = new List<PlaceInfoResultEventArgs>();
	/// <summary>
	/// RemoveProp appends every disposed prop here.
	/// </summary>
	private List<PropOL> pool;
	/// <summary>
	/// Holds a TimerHeap id. OnTimer deletes that timer and sets this back to 0 when it finds the
	/// delayed list empty.
	/// </summary>
	private uint delayRemoveId = 0;

	private GameCtrlBase mvc;
	/// <summary>
	/// Compared with the requested id at the start of InitScene. Clear sets it back to 0.
	/// </summary>
	private uint mapId;

    private AILogicMgr aiLogicMgr;

	private Dictionary<int, int> dangerMap;

	/// <summary>
	/// Builds all collections up front, so Props and the other lists are never null before Init.
	/// </summary>
	public SceneMgrOL()
	{
		Props = new Dictionary<int, PropOL>();
		pool = new List<PropOL>();
		posParser = new GridPosVo();
		mvc = new GameCtrlBase();
		dangerMap = new Dictionary<int, int>();
    }

    /// <summary>
    /// Returns 0 until StartAI has created the AI manager.
    /// </summary>
    public float GetFps()
    {
        if (aiLogicMgr == null)
        {
            return 0f;
        }

        return aiLogicMgr.GetFps();
    }

	public void Init()
	{
		AddEvent();
	}

    /// <summary>
    /// Creates the AI manager on first use and reuses it for later starts. StopAI keeps the
    /// instance.
    /// </summary>
    public void StartAI(int total, List<long> list)
    {
        if (aiLogicMgr == null)
        {
            aiLogicMgr = new AILogicMgr();
        }
        aiLogicMgr.Start(total, list);
    }

    /// <summary>
    /// Does nothing before the first StartAI.
    /// </summary>
    public void UpdateAI()
    {
        if (aiLogicMgr != null)
        {
            aiLogicMgr.UpdateData();
        }
    }

    public void StopAI()
    {
        if (aiLogicMgr != null)
        {
            aiLogicMgr.Stop();
        }
    }

	private void AddEvent()
	{
	}

	private void RemoveEvent()
	{
	}

    /// <summary>
    /// Passes player id 0 and a non-null origin, so the prop is created as a flying prop that
    /// travels from pos to the info's grid cell.
    /// </summary>
    public void BurstOutPlaceInfo(LocalMsg.PlaceInfo info, GridPosVo pos)
    {
        OnBombBursPlaceInfo(info, 0, pos);
    }

	/// <summary>
	/// The cell is always emptied first, so CreateProp's Dictionary.Add cannot hit an existing key.
	/// GRID_NONE and any good not listed leave the cell empty.
	/// </summary>
	protected void OnBombBursPlaceInfo(LocalMsg.PlaceInfo info, long PlayerID, GridPosVo flyPos)
	{
		RemoveProp(info.GridId);
		// Each good maps to a fixed PropConfig id. For example, GRID_PROP_SHOES creates a prop
		// from config 111, as a flying prop when flyPos is set.
		switch (info.Good)
		{
			case LocalMsg.GridGood.GRID_PROP_BOMB_NUM:
				CreateProp(PlayerID, info.GridId, PropConfig.Get(101), info.Score, flyPos);
				break;
			case LocalMsg.GridGood.GRID_PROP_BOMB_RANGE:
				CreateProp(PlayerID, info.GridId, PropConfig.Get(102), info.Score, flyPos);
				break;
			case LocalMsg.GridGood.GRID_PROP_SHOES:
				CreateProp(PlayerID, info.GridId, PropConfig.Get(111), info.Score, flyPos);
				break;
			case LocalMsg.GridGood.GRID_PROP_BLUE_DIAMOND:
				CreateProp(PlayerID, info.GridId, PropConfig.Get(107), info.Score, flyPos);
				break;
			case LocalMsg.GridGood.GRID_PROP_RED_DIAMOND:
				CreateProp(PlayerID, info.GridId, PropConfig.Get(108), info.Score, flyPos);
				break;
			case LocalMsg.GridGood.GRID_PROP_PURPLE_DIAMOND:
				CreateProp(PlayerID, info.GridId, PropConfig.Get(109), info.Score, flyPos);
				break;
			case LocalMsg.GridGood.GRID_PROP_SHIELD:					//炸出的无敌盾
				CreateProp(PlayerID, info.GridId, PropConfig.Get(103), info.Score, flyPos);
				break;
			case LocalMsg.GridGood.GRID_PROP_SECCOTINE:
				CreateProp(PlayerID, info.GridId, PropConfig.Get(1001), info.Score, flyPos);
				break;
			case LocalMsg.GridGood.GRID_PROP_VIOLENT:
				CreateProp(PlayerID, info.GridId, PropConfig.Get(105), info.Score, flyPos);
				break;
			case LocalMsg.GridGood.GRID_PROP_REVERSE:
				CreateProp(PlayerID, info.GridId, PropConfig.Get(1002), info.Score, flyPos);
				break;
			case LocalMsg.GridGood.GRID_PROP_QUESTION:
				CreateProp(PlayerID, info.GridId, PropConfig.Get(110), info.Score, flyPos);
				break; 
			case LocalMsg.GridGood.GRID_PROP_NEEDLE:
				CreateProp(PlayerID, info.GridId, PropConfig.Get(112), info.Score, flyPos);
				break;
			case LocalMsg.GridGood.GRID_PROP_REVERSE_M:
				CreateProp(PlayerID, info.GridId, PropConfig.Get(106), info.Score, flyPos);
				break;
			case LocalMsg.GridGood.GRID_PROP_SECCOTINE_M:
				CreateProp(PlayerID, info.GridId, PropConfig.Get(104), info.Score, flyPos);
				break;
			case LocalMsg.GridGood.GRID_NONE:
				break;
		}
	}

	/// <summary>
	/// Loops over a copy of the list because matched entries are removed inside the loop. A call
	/// that finds the list empty deletes its own timer registration.
	/// </summary>
	private void OnTimer()
	{
		if (delayDelList.Count>0)
		{
			var now = Time.realtimeSinceStartup;
			foreach (var item in delayDelList.ToArray())
			{
				if(now >= item.delay)
				{
					delayDelList.Remove(item);
					// A delayed entry is replayed with a null origin, so its prop appears in place
					// without flying.
					OnBombBursPlaceInfo(item.Result, item.PlayerID, null);
				}
			}
		}else
		{
			TimerHeap.DelTimer(delayRemoveId);
			delayRemoveId = 0;
		}
	}

	/// <summary>
	/// GRID_NONE means the cell was emptied. If it held a prop and the acting player is the hero,
	/// pick-up feedback plays before removal; for any other player the prop is only removed.
	/// </summary>
	public void UpdatePlaceInfo(LocalMsg.PlaceInfo pi, long PlayerID, int Score)
	{
		var gridID = pi.GridId;
		var flyPos = GridPosVo.ParseGridId(gridID);
		
		if (pi.Good == LocalMsg.GridGood.GRID_NONE)
		{
			if (Props.ContainsKey(gridID))
			{
				var propOL = Props[gridID];
				if (LocalDataMgr.IsHero(PlayerID))
				{
					PickUpProp(propOL, Score);
				}
				RemoveProp(gridID);
			}
		}
		else
		{
			// Any other good places a new prop in place, owned by pi.PlayerId rather than the
			// PlayerID argument. Score is used only in the pick-up branch.
			OnBombBursPlaceInfo(pi, pi.PlayerId, null);
		}
	}

    /// <summary>
    /// Gives pick-up feedback from a bare good with score 0 and no prop. Reverse and seccotine only
    /// play their sound here, and goods not listed do nothing.
    /// </summary>
    public void OnUpdateUnknown(LocalMsg.GridGood good)
    {
        switch (good)
        {
            case LocalMsg.GridGood.GRID_PROP_BOMB_NUM://炸弹加一
                PickUpProp(PropEffectType.AddBombNum, 0);
                break;
            case LocalMsg.GridGood.GRID_PROP_BOMB_RANGE://威力加一
                PickUpProp(PropEffectType.AddPowerNum, 0);
                break;
            case LocalMsg.GridGood.GRID_PROP_SHOES://鞋子
                PickUpProp(PropEffectType.AddSpeed, 0);
                break;
            case LocalMsg.GridGood.GRID_PROP_NEEDLE://定身针
                PickUpProp(PropEffectType.AddNeedleSkill, 0);
                break;
            case LocalMsg.GridGood.GRID_PROP_SHIELD_BUFF://盾牌
                PickUpProp(PropEffectType.AddHuDunSkill, 0);
                break;
            case LocalMsg.GridGood.GRID_PROP_VIOLENT_BUFF://狂暴buff
                PickUpProp(PropEffectType.AddKuangbaoSkill, 0);
                break;
            case LocalMsg.GridGood.GRID_PROP_REVERSE:
                SoundManager.instance.PlayEffectSound(SoundType.EatGhostTrap);
                break;
            case LocalMsg.GridGood.GRID_PROP_SECCOTINE:
                SoundManager.instance.PlayEffectSound(SoundType.EatJiaoShui);
                break;
        }
    }

	/// <summary>
	/// A missing key does nothing. The prop leaves Props before Dispose and is then kept in pool.
	/// </summary>
	public void RemoveProp(int gridId)
	{
		if (Props.ContainsKey(gridId))
		{
			var prop = Props[gridId];
			Props.Remove(gridId);
			prop.Dispose();
			pool.Add(prop);	
		}
	}

	/// <summary>
	/// posParser turns gridId into the target cell. Without flyPos a plain prop appears there; with
	/// flyPos a flying prop starts at flyPos and lands on the target. It returns true on every path
	/// and throws if gridId is already in Props.
	/// </summary>
	protected bool CreateProp(long playerID, int gridId, PropConfig cfg, int score, GridPosVo flyPos)
	{
		posParser.gridId = gridId;
		if (flyPos == null)
		{
			var dataModel = new PropDataModelOL(playerID, posParser.GridX, posParser.GridZ, cfg);
			dataModel.BattlePoint = score;
			var unit = Singleton<UnitFactoryOL>.Instance.CreateUnit<PropOL, PropDataModelOL>(UnitType.Prop, dataModel);
			Props.Add(gridId, unit);
		}else
		{
			var dataModel = new FlyPropDataModelOL(playerID, flyPos.GridX, flyPos.GridZ, posParser.GridX, posParser.GridZ, cfg);
			dataModel.BattlePoint = score;
			var unit = Singleton<UnitFactoryOL>.Instance.CreateUnit<FlyPropOL, FlyPropDataModelOL>(UnitType.FlyProp, dataModel);
			Props.Add(gridId, unit);
		}
		return true;
	}
	protected void PickUpProp(PropOL prop,int score)
	{
		// Converts the prop's configured effect number to PropEffectType and forwards to the
		// effect-based overload.
		var effectType = (PropEffectType)prop.DataModel.PropCfg.EffectType;
		PickUpProp(effectType,score,null);
	}
	/// <summary>
	/// Acts on the current hero. Stat pick-ups show a tip only while the hero's last recorded value
	/// is below its configured cap. The default sound is PickProp, and only RandomEffect silences
	/// it.
	/// </summary>
	protected void PickUpProp(PropEffectType effectType, int score, PropOL prop = null)
	{
		HeroOL hero = Singleton<PlayerMgrOL>.Instance.CurHero;
		SoundType soundType = SoundType.PickProp;
		PickipTipVo vo;
		switch (effectType)
		{
			case PropEffectType.AddBombNum:
                // For example, with a cap of 8, lastBallCount 3 and BallNum 4, lastBallCount
                // becomes 4 and the tip shows 4. At lastBallCount 8 no tip shows, but the sound
                // still plays.
                if (hero.lastBallCount < GameClientConfig.Get<int>("PlayerTopBallNum"))
                {
                    hero.lastBallCount = hero.DataModel.BallNum;
                    vo = new PickipTipVo(4, 1, hero.DataModel.BallNum);
                    Singleton<EventManager>.Instance.FireEvent("ShowPickupTip", vo);
                }
				break;
			case PropEffectType.AddPowerNum:
                if (hero.lastBallPower < GameClientConfig.Get<int>("PlayerTopBallPower"))
                {
                    hero.lastBallPower = hero.DataModel.BallPower;
                    vo = new PickipTipVo(2, 1, hero.DataModel.BallPower);
                    Singleton<EventManager>.Instance.FireEvent("ShowPickupTip", vo);
                }
				break;
			case PropEffectType.AddSpeed:
                if (hero.lastShoesCount < GameClientConfig.Get<int>("PlayerTopShoes"))
                {
                    hero.lastShoesCount = hero.DataModel.ShoeNum;
                    // The cap check and the stored value use ShoeNum, but the tip displays Speed.
                    vo = new PickipTipVo(3, 1, hero.DataModel.Speed);
                    Singleton<EventManager>.Instance.FireEvent("ShowPickupTip", vo);
                }
				break;
			case PropEffectType.AddBattlePoint:
				// Needs a prop with a positive BattlePoint before it shows the score tip.
				if (prop != null && prop.DataModel.BattlePoint > 0)
				{
					vo = new PickipTipVo(1, 1, prop.DataModel.BattlePoint);
					Singleton<EventManager>.Instance.FireEvent("ShowPickupTip", vo);
				}
				break;
			case PropEffectType.AddNeedleSkill:
				vo = new PickipTipVo(5, 1, 1);
				Singleton<EventManager>.Instance.FireEvent("ShowPickupTip", vo);
				break;
			case PropEffectType.JiaoShui:
				soundType = SoundType.EatJiaoShui;
				break;
			case PropEffectType.GhostTrap:
				soundType = SoundType.EatGhostTrap;
				break;
			case PropEffectType.AddKuangbaoSkill://狂暴刷新提示
				vo = new PickipTipVo(8, 1, 1);
				Singleton<EventManager>.Instance.FireEvent("ShowPickupTip", vo);
				break;
			case PropEffectType.AddHuDunSkill://护盾刷新提示
				vo = new PickipTipVo(9, 1, 1);
				Singleton<EventManager>.Instance.FireEvent("ShowPickupTip", vo);
				break;
			case PropEffectType.RandomEffect:
				soundType = SoundType.None;
				break;
		}
		// Plays for every effect except RandomEffect, including effects that raised no tip.
		if (soundType != SoundType.None)
		{
			SoundManager.instance.PlayEffectSound(soundType);
		}
	}

	/// <summary>
	/// Grid data must be loaded before SceneInterfaceOL, SceneUtils and the NPC manager use it.
	/// MapMaxPos uses cols + 1 and rows + 1, so it lies one cell past the grid's far edge.
	/// </summary>
	public void InitScene(uint mapID)
	{
		if (mapID == mapId)
		{
			return;
		}
		gridData = Singleton<SceneGridCfgMgr>.Instance.GetSceneGridDataByMapID(mapID);
		decorateData = Singleton<SceneGridCfgMgr>.Instance.GetSceneGridDecorateDataByMapID(mapID);
		Singleton<SceneInterfaceOL>.Instance.InitData(gridData);
		Singleton<SceneUtils>.Instance.InitScene();
		Singleton<NpcMgrOL>.Instance.CreateFixedNpc(gridData);
		Singleton<NpcMgrOL>.Instance.CreateDecorate(decorateData);
        MapMaxPos = Singleton<SceneInterfaceOL>.Instance.CellPosToVector3(gridData.m_cols + 1, gridData.m_rows + 1);
        //预设置泡泡
        for (int i = 0; i < 42; i++)
        {
            GameObject go = Singleton<GameResMgr>.Instance.GetPropPrefabByName("Prop_ballNum");
            Singleton<GameResPool>.Instance.ReturnUnitRes("Prop_ballNum", go);
            go = Singleton<GameResMgr>.Instance.GetPropPrefabByName("Prop_shoe");
            Singleton<GameResPool>.Instance.ReturnUnitRes("Prop_shoe", go);
        }
        //预设置泡泡
        for (int i = 0; i < 18; i++)
        {
            GameObject go = Singleton<GameResMgr>.Instance.GetPropPrefabByName("prop_ballPower");
            Singleton<GameResPool>.Instance.ReturnUnitRes("prop_ballPower", go);
        }
        //预设置针
        for (int i = 0; i < (1 * 6); i++)
        {
            GameObject go = Singleton<GameResMgr>.Instance.GetPropPrefabByName("Prop_needle");
            Singleton<GameResPool>.Instance.ReturnUnitRes("Prop_needle", go);
        }
        //预设置盾牌
        for (int i = 0; i < (2 * 6); i++)
        {
            GameObject go = Singleton<GameResMgr>.Instance.GetPropPrefabByName("prop_shield");
            Singleton<GameResPool>.Instance.ReturnUnitRes("prop_shield", go);
            go = Singleton<GameResMgr>.Instance.GetPropPrefabByName("prop_kuangbao");
            Singleton<GameResPool>.Instance.ReturnUnitRes("prop_kuangbao", go);
            go = Singleton<GameResMgr>.Instance.GetPropPrefabByName("fx_qianglijiao");
            Singleton<GameResPool>.Instance.ReturnUnitRes("fx_qianglijiao", go);
            go = Singleton<GameResMgr>.Instance.GetPropPrefabByName("fx_xianjing");
            Singleton<GameResPool>.Instance.ReturnUnitRes("fx_xianjing", go);
            go = Singleton<GameResMgr>.Instance.GetPropPrefabByName("Prop_random");
            Singleton<GameResPool>.Instance.ReturnUnitRes("Prop_random", go); 
        }
        //预设置钻石
        for (int i = 0; i < (2 * 3); i++)
        {
            GameObject go = Singleton<GameResMgr>.Instance.GetPropPrefabByName("Prop_copper");
            Singleton<GameResPool>.Instance.ReturnUnitRes("Prop_copper", go);
            go = Singleton<GameResMgr>.Instance.GetPropPrefabByName("Prop_silver");
            Singleton<GameResPool>.Instance.ReturnUnitRes("Prop_silver", go);
            go = Singleton<GameResMgr>.Instance.GetPropPrefabByName("Prop_gold");
            Singleton<GameResPool>.Instance.ReturnUnitRes("Prop_gold", go);
        }


        // The five bomb skin models, each pre-filled 42 times below, for 210 instances.
        List<string> PaoBombPaths = new List<string>();
        PaoBombPaths.Add("newBomb");
        PaoBombPaths.Add("xigua");
        PaoBombPaths.Add("shuipaopao");
        PaoBombPaths.Add("gangtieqiu");
        PaoBombPaths.Add("paofuqiu");

        //预设置泡
        for (int j = 0; j < PaoBombPaths.Count; j++)
        {
            for (int i = 0; i < 42; i++)
            {
                GameObject go = Singleton<GameResMgr>.Instance.GetPropPrefabByName(PaoBombPaths[j]);
                Material bombMat;
                // Caches one material per instance. Reading Renderer.material gives that renderer
                // its own material copy, so caching avoids repeating this when the pooled bomb is
                // reused.
                if (!Singleton<BombMgrOL>.Instance.BombModelMat.TryGetValue(go, out bombMat))
                {
                    bombMat = go.GetComponentInChildren<SkinnedMeshRenderer>().material;
                    Singleton<BombMgrOL>.Instance.BombModelMat.Add(go, bombMat);
                }
                Singleton<GameResPool>.Instance.ReturnUnitRes(PaoBombPaths[j], go);
            }
        }
        //预设置警告
        if (LocalDataMgr.Star <= GameConfig.WarningStar)
        {
            for (int i = 0; i < 42; i++)
            {
                for (int j = 0; j < 13; j++)
                {//0-12
                    GameObject go = Singleton<GameResMgr>.Instance.GetNpcPrefabByName("warning");
                    Singleton<GameResPool>.Instance.ReturnUnitRes("warning", go);
                }
            }
        }
        //预设置爆炸
        List<List<string>> bombPath = new List<List<string>>();
        List<string> bombPathList = new List<string>();
        bombPathList.Add("Cheng_Explode_C");
        bombPathList.Add("Cheng_Explode_D");
        bombPathList.Add("Cheng_Explode_L");
        bombPathList.Add("Cheng_Explode_OD");
        bombPathList.Add("Cheng_Explode_OL");
        bombPathList.Add("Cheng_Explode_OR");
        bombPathList.Add("Cheng_Explode_OU");
        bombPathList.Add("Cheng_Explode_R");
        bombPathList.Add("Cheng_Explode_U");
        bombPath.Add(bombPathList);
        bombPathList = new List<string>();
        bombPathList.Add("Hong_Explode_C");
        bombPathList.Add("Hong_Explode_D");
        bombPathList.Add("Hong_Explode_L");
        bombPathList.Add("Hong_Explode_OD");
        bombPathList.Add("Hong_Explode_OL");
        bombPathList.Add("Hong_Explode_OR");
        bombPathList.Add("Hong_Explode_OU");
        bombPathList.Add("Hong_Explode_R");
        bombPathList.Add("Hong_Explode_U");
        bombPath.Add(bombPathList);
        bombPathList = new List<string>();
        bombPathList.Add("Lan_Explode_C");
        bombPathList.Add("Lan_Explode_D");
        bombPathList.Add("Lan_Explode_L");
        bombPathList.Add("Lan_Explode_OD");
        bombPathList.Add("Lan_Explode_OL");
        bombPathList.Add("Lan_Explode_OR");
        bombPathList.Add("Lan_Explode_OU");
        bombPathList.Add("Lan_Explode_R");
        bombPathList.Add("Lan_Explode_U");
        bombPath.Add(bombPathList);
        bombPathList = new List<string>();
        bombPathList.Add("Lv_Explode_C");
        bombPathList.Add("Lv_Explode_D");
        bombPathList.Add("Lv_Explode_L");
        bombPathList.Add("Lv_Explode_OD");
        bombPathList.Add("Lv_Explode_OL");
        bombPathList.Add("Lv_Explode_OR");
        bombPathList.Add("Lv_Explode_OU");
        bombPathList.Add("Lv_Explode_R");
        bombPathList.Add("Lv_Explode_U");
        bombPath.Add(bombPathList);
        bombPathList = new List<string>();
        bombPathList.Add("Zi_Explode_C");
        bombPathList.Add("Zi_Explode_D");
        bombPathList.Add("Zi_Explode_L");
        bombPathList.Add("Zi_Explode_OD");
        bombPathList.Add("Zi_Explode_OL");
        bombPathList.Add("Zi_Explode_OR");
        bombPathList.Add("Zi_Explode_OU");
        bombPathList.Add("Zi_Explode_R");
        bombPathList.Add("Zi_Explode_U");
        bombPath.Add(bombPathList);
        //预设置 5种颜色爆炸层
        for(int i = 0; i < bombPath.Count; i++)
        {
            for(int j = 0; j < bombPath[i].Count; j++)
            {
                for (int k = 0; k < 14; k++)//用十四个
				{
					 GameObject go = Singleton<GameResMgr>.Instance.GetPropPrefabByName(bombPath[i][j]);
                    Singleton<GameResPool>.Instance.ReturnUnitRes(bombPath[i][j], go);
                }
            }
        }


        // Six passes over the effect list. fx_beijiansu is listed twice, so it ends up with 12
        // instances.
        for (int i = 0; i < 6; i++)
        {
            GameObject go = Singleton<GameResMgr>.Instance.GetFxByName("fx_dunpai");
            Singleton<GameResPool>.Instance.ReturnUnitRes("fx_dunpai", go);

            go = Singleton<GameResMgr>.Instance.GetFxByName("fx_wudihudun_01"); 
            Singleton<GameResPool>.Instance.ReturnUnitRes("fx_wudihudun_01", go);

            go = Singleton<GameResMgr>.Instance.GetFxByName("fx_beijiansu");
            Singleton<GameResPool>.Instance.ReturnUnitRes("fx_beijiansu", go);

            go = Singleton<GameResMgr>.Instance.GetFxByName("fx_kuangbao_01");
            Singleton<GameResPool>.Instance.ReturnUnitRes("fx_kuangbao_01", go);

            go = Singleton<GameResMgr>.Instance.GetFxByName("fx_zhongxianjing");
            Singleton<GameResPool>.Instance.ReturnUnitRes("fx_zhongxianjing", go);

            go = Singleton<GameResMgr>.Instance.GetFxByName("fx_beijiansu");
            Singleton<GameResPool>.Instance.ReturnUnitRes("fx_beijiansu", go);

            go = Singleton<GameResMgr>.Instance.GetFxByName("fx_wudi");
            Singleton<GameResPool>.Instance.ReturnUnitRes("fx_wudi", go);
        }

    }

    /// <summary>
    /// Managers tick in a fixed order before the props. BattleDataModelOL goes last, so the
    /// countdown step follows this frame's gameplay.
    /// </summary>
    public void Update()
	{
		Singleton<PlayerMgrOL>.Instance.Update();
		Singleton<BombMgrOL>.Instance.Update();
		Singleton<BuffMgrOL>.Instance.Update();
		Singleton<FxManagerOL>.Instance.Update();
		Singleton<SkillMgrOL>.Instance.Update();

		// Dead props are collected here and removed after the loop, because removing from Props
		// while enumerating its Keys would throw.
		List<int> list = new List<int>();
		foreach (var k in Props.Keys)
		{
			var prop = Props[k];
			if (prop.m_blIsAlive)
			{
                prop.Update();
			}
			else
			{
                list.Add(k);
			}
		}

        for (int i = 0; i < list.Count; i++)
        {
            RemoveProp(list[i]);
        }
        Singleton<BattleDataModelOL>.Instance.Update();
    }

	/// <summary>
	/// Resets the scene for the next battle. Prop keys are copied first because RemoveProp changes
	/// Props.
	/// </summary>
	public void Clear()
	{
		// Setting this to 0 lets the next InitScene compare against a cleared id.
		mapId = 0;
		RemoveEvent();
		// The delayed entries are dropped, so none of them replays after the battle ends.
		delayDelList.Clear();
		dangerMap.Clear();
        StopAI();
		int[] keys = new int[Props.Count];
		Props.Keys.CopyTo(keys, 0);
		for (int i = 0; i < keys.Length; i++)
		{
			RemoveProp(keys[i]);
		}

		// Buffs end while their players still exist, so OnEnd can undo what they changed.
		Singleton<BuffMgrOL>.Instance.Clear();
		Singleton<PlayerMgrOL>.Instance.Clear();
		Singleton<NpcMgrOL>.Instance.Clear();
		Singleton<SceneUtils>.Instance.ClearSceneData();
		Singleton<BombMgrOL>.Instance.Clear();
		// Clears the pooled resources that InitScene pre-filled, after the managers above have
		// finished with their units.
		Singleton<GameResPool>.Instance.ClearAllRes();
		Singleton<FxManagerOL>.Instance.Clear();
		Singleton<SkillMgrOL>.Instance.Clear();
		// Runs after the scene managers. It destroys the scene objects and drops MapConfig and
		// MiniMap.
		Singleton<BattleDataModelOL>.Instance.Clear();
        Singleton<PopMessageItemMgr>.Instance.Clear();
	}
}
