/*
 * Tracks the props it creates in PropDic, keyed by the merged grid id of each prop's cell, and
 * runs the scene's setup, per-frame and teardown work. Each Create method builds a data model,
 * creates the unit through UnitFactory and registers it through AddProp. PickUpProp applies a
 * prop's effect to a player, pays its points and removes it. InitScene loads the map's grid data,
 * initializes the scene, battle and NPC singletons, and pre-fills GameResPool. Update ticks the
 * other managers in a fixed order and drops props that are no longer alive. Clear removes all
 * props and then clears the managers.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneMgr : Singleton<SceneMgr>
{
    /// <summary>
    /// Maps GridPosVo.MergeGridId(cellX, cellZ) to the prop in that cell, so a cell holds at most
    /// one entry. AddProp fills the map; RemoveProp and RemovePropByPos empty it.
    /// </summary>
    public Dictionary<int, Prop> PropDic { get; private set; }

    public MapGridData gridData;
    public MapGridDecorateData decorateData;
    /// <summary>
    /// Set in InitScene by converting cell (m_cols + 1, m_rows + 1). For a 15 by 13 grid that is
    /// cell (16, 14), one past the last column and row.
    /// </summary>
    public Vector3 MapMaxPos;

    public SceneMgr()
    {
        PropDic = new Dictionary<int, Prop>();
    }

    /// <summary>
    /// Returns false and creates nothing when the cell already has an entry in PropDic. Otherwise
    /// it gives point-bearing types a random BattlePoint, creates the unit and registers it.
    /// </summary>
    public bool CreateProp(int playerID, int x, int z, PropConfig cfg)
    {
        int gridCellId = GridPosVo.MergeGridId(x, z);
        if (PropDic.ContainsKey(gridCellId))
        {
            return false;
        }

        PropDataModel dataModel = new PropDataModel(playerID, x, z, cfg);

        //初始化道具中的积分
        PropEffectType type = (PropEffectType)cfg.EffectType;
        // Only the seven effect types listed get a random score. Any other type keeps the
        // BattlePoint that the PropDataModel constructor leaves.
        switch (type)
        {
            case PropEffectType.AddBombNum:
            case PropEffectType.AddPowerNum:
            case PropEffectType.AddSpeed:
            case PropEffectType.AddHuDunSkill:
            case PropEffectType.AddKuangbaoSkill:
            case PropEffectType.RandomEffect:
            case PropEffectType.AddNeedleSkill:
                // If the two bounds are integers, Unity's Random.Range excludes its maximum, so
                // the + 1 makes GetPropPointMax reachable. Bounds of 10 and 20 then give a value
                // from 10 to 20.
                dataModel.BattlePoint = (int)Random.Range(GameConfig.GetPropPointMin, GameConfig.GetPropPointMax + 1);
                break;
        }

        Prop prop = Singleton<UnitFactory>.Instance.CreateUnit<Prop, PropDataModel>(UnitType.Prop, dataModel);
        AddProp(prop);
        return true;
    }

    /// <summary>
    /// Uses the score passed in instead of rolling one, and does not check the cell first. The
    /// caller must know the cell is free, because AddProp uses Dictionary.Add, which throws on a
    /// key that is already present.
    /// </summary>
    public bool CreatePropOL(int playerID, int x, int z, PropConfig cfg, int score)
    {
        PropDataModel dataModel = new PropDataModel(playerID, x, z, cfg);
        dataModel.BattlePoint = score;

        Prop prop = Singleton<UnitFactory>.Instance.CreateUnit<Prop, PropDataModel>(UnitType.Prop, dataModel);
        AddProp(prop);
        return true;
    }

    /// <summary>
    /// Scatters flying props from the player's cell onto standRange, one cell per prop. It spawns
    /// config 112 once per PropNum (only for the Needle skill type), then 101 per BallNum, 102 per
    /// BallPower and 111 per shoe step. idx is shared by all four loops, so when the cells run out
    /// the remaining props are dropped, and earlier groups take priority.
    /// </summary>
    public void CreateBeKilledProp(int playerID, List<GridCell> standRange, PlayerDataModel dataModel)
    {
        PropConfig newPropCfg = PropConfig.Get(112);
        int idx = 0;

        if (dataModel.PropSkillType == PropSkillType.Needle)
        {
            if (dataModel.PropNum > 0)
            {
                for (int i = 0; i < dataModel.PropNum; i++)
                {
                    if (idx < standRange.Count)
                    {
                        CreateOnBeKilledProp(playerID, dataModel.CellX, dataModel.CellZ, standRange[idx++], newPropCfg);
                    }
                    else
                        break;
                }
            }
        }

        //泡泡球加成
        newPropCfg = PropConfig.Get(101);
        for (int i = 0; i < dataModel.BallNum; i++)
        {
            if (idx < standRange.Count)
            {
                CreateOnBeKilledProp(playerID, dataModel.CellX, dataModel.CellZ, standRange[idx++], newPropCfg);
            }
            else
                break;
        }

        //威力球加成
        newPropCfg = PropConfig.Get(102);
        for (int i = 0; i < dataModel.BallPower; i++)
        {
            if (idx < standRange.Count)
            {
                CreateOnBeKilledProp(playerID, dataModel.CellX, dataModel.CellZ, standRange[idx++], newPropCfg);
            }
            else
                break;
        }

        //速度加成
        int shoenum = Mathf.CeilToInt((dataModel.TotalSpeed - GameConfig.PlayerStartSpeed + GameConfig.ShoeAddSpeed) * (1.0f / GameConfig.ShoeAddSpeed));

        // shoenum equals ceil((TotalSpeed - PlayerStartSpeed) / ShoeAddSpeed + 1). With a start of
        // 5, a step of 0.5 and a total of 6.2, it is ceil(3.4) = 4. A total at or below the start
        // minus one step gives zero or less, so this loop does not run.
        newPropCfg = PropConfig.Get(111);
        for (int i = 0; i < shoenum; i++)
        {
            if (idx < standRange.Count)
            {
                CreateOnBeKilledProp(playerID, dataModel.CellX, dataModel.CellZ, standRange[idx++], newPropCfg);
            }
            else
                break;
        }
    }

    /// <summary>
    /// Builds a FlyPropDataModel from the origin cell (x, z) and the target cell's X and Z. The
    /// score is rolled as in CreateProp, and the prop is registered under whatever cell its data
    /// model reports.
    /// </summary>
    public void CreateOnBeKilledProp(int playerID, int x, int z, GridCell cell, PropConfig newPropCfg)
    {
        FlyPropDataModel dataModel = new FlyPropDataModel(playerID, x, z, cell.X, cell.Z, newPropCfg);
        dataModel.BattlePoint = (int)Random.Range(GameConfig.GetPropPointMin, GameConfig.GetPropPointMax + 1);
        Prop prop = Singleton<UnitFactory>.Instance.CreateUnit<FlyProp, FlyPropDataModel>(UnitType.FlyProp, dataModel);
        AddProp(prop);
    }

    /// <summary>
    /// The list returned by MathUtil.GetRandomList replaces the parameter. Its first cell receives
    /// the scored prop and is removed, so the drops in CreateBeKilledProp cannot reuse it. With no
    /// cells the scored prop is skipped, and CreateBeKilledProp then spawns nothing, because every
    /// loop there checks idx against Count.
    /// </summary>
    public void CreatePointProp(int playerID, List<GridCell> standRange, PlayerDataModel dataModel)
    {
        standRange = MathUtil.GetRandomList<GridCell>(standRange, 0);
        if (standRange.Count > 0)
        {
            GridCell cell = standRange[0];
            standRange.Remove(cell);
            // The score has a floor of KillPlayerMinPoint. With a floor of 50, a LostBattlePoint
            // of 30 becomes 50 and a LostBattlePoint of 80 stays 80.
            int score = dataModel.LostBattlePoint <= (int)GameConfig.KillPlayerMinPoint ? (int)GameConfig.KillPlayerMinPoint : dataModel.LostBattlePoint;

            Dictionary<int, PropConfig> dic = PropConfig.Get();
            PropConfig newPropCfg = null;
            // LostScoreSplit must parse to at least two integers. A score equal to a threshold
            // falls into the lower tier: with "100,300", 350 picks violetPointID, 300 picks
            // redPointID and 100 picks bluePointID. The dictionary indexer throws
            // KeyNotFoundException if the chosen id is not in PropConfig.
            List<int> splits = StrUtil.ParseTextToList<int>(GameConfig.Get<string>("LostScoreSplit"), ',');
            if (score > splits[1])
            {
                newPropCfg = dic[(int)GameConfig.violetPointID];
            }
            else if (score > splits[0])
            {
                newPropCfg = dic[(int)GameConfig.redPointID];
            }
            else
                newPropCfg = dic[(int)GameConfig.bluePointID];

            FlyPropDataModel fpd = new FlyPropDataModel(playerID, dataModel.CellX, dataModel.CellZ, cell.X, cell.Z, newPropCfg);
            fpd.BattlePoint = score;
            Prop prop = Singleton<UnitFactory>.Instance.CreateUnit<FlyProp, FlyPropDataModel>(UnitType.FlyProp, fpd);
            AddProp(prop);
        }

        // Runs whether or not a scored prop was placed, so the player's other drops use whatever
        // cells remain.
        CreateBeKilledProp(playerID, standRange, dataModel);
    }

    /// <summary>
    /// Three flags steer what follows the effect switch. canPick plays the pickup sound,
    /// canShowpickupTip adds one to PickPropCount, and canPlayMusic gates the whole closing block
    /// of sound, tips, points and removal. A prop that lands in the default branch therefore stays
    /// on the map with nothing applied.
    /// </summary>
    public void PickUpProp(Player player, Prop prop)
    {
        bool canPick = true;
        bool canPlayMusic = true;
        bool canShowpickupTip = true;
        bool realPick = true;

        PropEffectType type = (PropEffectType)prop.DataModel.PropCfg.EffectType;

        // Overwrites the prop's config in place with one drawn from RandomItemConfig. Everything
        // below, including the trap check, then works on the drawn type.
        if (type == PropEffectType.RandomEffect)
        {
            prop.DataModel.PropCfg = PropConfig.Get(RandomItemConfig.GetRandomId());
            type = (PropEffectType)prop.DataModel.PropCfg.EffectType;
        }

        // A trap does not catch the player who placed it.
        if ((type == PropEffectType.JiaoShui || type == PropEffectType.GhostTrap) && prop.DataModel.PlayerID == player.ID)
            return;

        PickipTipVo vo;
        // realPick starts true, and only the bomb, power and speed cases overwrite it with the
        // player's return value. It only decides whether a tip is shown; the prop is still removed
        // and its points still paid.
        switch (type)
        {
            case PropEffectType.AddBombNum:
                realPick = player.PickUpAddBombNum();
                break;
            case PropEffectType.AddPowerNum:
                realPick = player.PickUpAddPowerNum();
                break;
            case PropEffectType.AddSpeed:
                realPick = player.EatShoeAddSpeed();
                break;
            case PropEffectType.AddHuDunSkill:
                player.EatHuDun();
                break;
            case PropEffectType.AddJiaoShuiSkill:
                player.PickUpAddJiaoShuiSkill();
                break;
            case PropEffectType.AddKuangbaoSkill:
                player.EatKuangbao();
                break;
            case PropEffectType.AddGhostTrapSkill:
                player.PickUpAddGhostTrapSkill();
                break;
            // Trap cases act on the player but clear canPick and canShowpickupTip. There is no
            // pickup sound and no count, yet canPlayMusic stays true, so the trap is still removed
            // below.
            case PropEffectType.JiaoShui:
                player.EatJiaoShui();
                canPick = false;
                canShowpickupTip = false;
                break;
            case PropEffectType.GhostTrap:
                player.EatGhostTrap();
                canPick = false;
                canShowpickupTip = false;
                break;
            // Nothing is applied to the player here; the value arrives through the BattlePoint
            // payment after the switch.
            case PropEffectType.AddBattlePoint:
                break;

            case PropEffectType.AddNeedleSkill:
                player.PickUpAddNeedleSkill();
                break;

            // Clearing canPlayMusic also skips the points and the RemoveProp call.
            default:
                {
                    canPick = false;
                    canPlayMusic = false;
                    canShowpickupTip = false;
                }
                break;
        }

        if (canShowpickupTip)
        {
            player.DataModel.PickPropCount += 1;
        }

        if (canPlayMusic)
        {
            // Sound and tips are played only for a Hero. Any other player still receives the
            // points, and the prop is still removed.
            if (player is Hero)
            {
                if (canPick)
                {
                    SoundManager.instance.PlayEffectSound(SoundType.PickProp);
                }

                // Each tip carries the player's new total, the prop's BattlePoint, or 1 for the
                // skill pickups. AddBattlePoint shows no tip when the prop carries no points.
                switch (type)
                {
                    case PropEffectType.AddBombNum:
                        {
                            if (realPick)
                            {
                                vo = new PickipTipVo(4, 1, player.DataModel.BallNum);
                                Singleton<EventManager>.Instance.FireEvent("ShowPickupTip", vo);
                            }
                        }
                        break;
                    case PropEffectType.AddPowerNum:
                        {
                            if (realPick)
                            {
                                vo = new PickipTipVo(2, 1, player.DataModel.BallPower);
                                Singleton<EventManager>.Instance.FireEvent("ShowPickupTip", vo);
                            }
                        }
                        break;
                    case PropEffectType.AddSpeed:
                        {
                            if (realPick)
                            {
                                vo = new PickipTipVo(3, 1, player.DataModel.Speed);
                                Singleton<EventManager>.Instance.FireEvent("ShowPickupTip", vo);
                            }
                        }
                        break;
                    case PropEffectType.AddBattlePoint:
                        {
                            if (prop.DataModel.BattlePoint > 0)
                            {
                                vo = new PickipTipVo(1, 1, prop.DataModel.BattlePoint);
                                Singleton<EventManager>.Instance.FireEvent("ShowPickupTip", vo);
                            }
                        }
                        break;

                    case PropEffectType.AddNeedleSkill:
                        {
                            vo = new PickipTipVo(5, 1, 1);
                            Singleton<EventManager>.Instance.FireEvent("ShowPickupTip", vo);
                        }
                        break;
                    case PropEffectType.JiaoShui:
                        { }
                        break;
                    case PropEffectType.GhostTrap:
                        { }
                        break;
                    case PropEffectType.AddKuangbaoSkill:
                        {
                            vo = new PickipTipVo(8, 1, 1);
                            Singleton<EventManager>.Instance.FireEvent("ShowPickupTip", vo);
                        }
                        break;
                    case PropEffectType.AddHuDunSkill:
                        {
                            vo = new PickipTipVo(9, 1, 1);
                            Singleton<EventManager>.Instance.FireEvent("ShowPickupTip", vo);
                        }
                        break;
                }
            }

            // Points are paid only when positive, together with the prop's position.
            if (prop.DataModel.BattlePoint > 0)
            {
                player.DataModel.AddBattlePoint(prop.DataModel.BattlePoint, prop.position, true);
            }
            RemoveProp(prop);
        }
    }

    /// <summary>
    /// A null prop is ignored. Otherwise the prop is disposed and its entry is removed, keyed by
    /// the cell its data model holds.
    /// </summary>
    public void RemoveProp(Prop prop)
    {
        if (prop == null)
            return;
        prop.Dispose();
        int gridCellId = GridPosVo.MergeGridId(prop.DataModel.CellX, prop.DataModel.CellZ);
        PropDic.Remove(gridCellId);
    }

    /// <summary>
    /// Removes only the PropDic entry; the prop object is not disposed here. An empty cell is a
    /// no-op, because Dictionary.Remove just returns false.
    /// </summary>
    public void RemovePropByPos(int x, int z)
    {
        int gridCellId = GridPosVo.MergeGridId(x, z);
        PropDic.Remove(gridCellId);
    }

    /// <summary>
    /// Every Create method registers its prop through this method, and a null prop is ignored.
    /// Dictionary.Add throws ArgumentException if the cell already has a prop; CreateProp checks
    /// for that beforehand.
    /// </summary>
    private void AddProp(Prop prop)
    {
        if (prop == null)
            return;
        int gridCellId = GridPosVo.MergeGridId(prop.DataModel.CellX, prop.DataModel.CellZ);
        PropDic.Add(gridCellId, prop);
    }

    /// <summary>
    /// Grid and decoration data are loaded first, because SceneInterface, NpcMgr and the MapMaxPos
    /// conversion all read them. After setup, each loop below hands GameResPool the result of a
    /// GameResMgr lookup, the shown number of times per name.
    /// </summary>
    public void InitScene(uint mapID)
    {
        gridData = Singleton<SceneGridCfgMgr>.Instance.GetSceneGridDataByMapID(mapID);
        decorateData = Singleton<SceneGridCfgMgr>.Instance.GetSceneGridDecorateDataByMapID(mapID);

        Singleton<SceneInterface>.Instance.InitData(gridData);
        Singleton<SceneUtils>.Instance.InitScene();
        Singleton<BattleDataModel>.Instance.Init(mapID, GameConfig.BattleTime);
        Singleton<NpcMgr>.Instance.CreateFixedNpc(gridData);
        Singleton<NpcMgr>.Instance.CreateDecorate(decorateData);
        MapMaxPos = Singleton<SceneInterface>.Instance.CellPosToVector3(Singleton<SceneMgr>.Instance.gridData.m_cols + 1,
            Singleton<SceneMgr>.Instance.gridData.m_rows + 1);

        //预载道具资源
        for (int i = 0; i < 42; i++)
        {
            Singleton<GameResPool>.Instance.ReturnUnitRes("Prop_ballNum",
                Singleton<GameResMgr>.Instance.GetPropPrefabByName("Prop_ballNum"));
            Singleton<GameResPool>.Instance.ReturnUnitRes("Prop_shoe",
                Singleton<GameResMgr>.Instance.GetPropPrefabByName("Prop_shoe"));
        }
        for (int i = 0; i < 18; i++)
            Singleton<GameResPool>.Instance.ReturnUnitRes("prop_ballPower",
                Singleton<GameResMgr>.Instance.GetPropPrefabByName("prop_ballPower"));
        for (int i = 0; i < 6; i++)
            Singleton<GameResPool>.Instance.ReturnUnitRes("Prop_needle",
                Singleton<GameResMgr>.Instance.GetPropPrefabByName("Prop_needle"));
        for (int i = 0; i < 12; i++)
        {
            Singleton<GameResPool>.Instance.ReturnUnitRes("prop_shield",
                Singleton<GameResMgr>.Instance.GetPropPrefabByName("prop_shield"));
            Singleton<GameResPool>.Instance.ReturnUnitRes("prop_kuangbao",
                Singleton<GameResMgr>.Instance.GetPropPrefabByName("prop_kuangbao"));
            Singleton<GameResPool>.Instance.ReturnUnitRes("fx_qianglijiao",
                Singleton<GameResMgr>.Instance.GetPropPrefabByName("fx_qianglijiao"));
            Singleton<GameResPool>.Instance.ReturnUnitRes("fx_xianjing",
                Singleton<GameResMgr>.Instance.GetPropPrefabByName("fx_xianjing"));
            Singleton<GameResPool>.Instance.ReturnUnitRes("Prop_random",
                Singleton<GameResMgr>.Instance.GetPropPrefabByName("Prop_random"));
        }

        for (int i = 0; i < 6; i++)
        {
            Singleton<GameResPool>.Instance.ReturnUnitRes("Prop_copper",
                Singleton<GameResMgr>.Instance.GetPropPrefabByName("Prop_copper"));
            Singleton<GameResPool>.Instance.ReturnUnitRes("Prop_silver",
                Singleton<GameResMgr>.Instance.GetPropPrefabByName("Prop_silver"));
            Singleton<GameResPool>.Instance.ReturnUnitRes("Prop_gold",
                Singleton<GameResMgr>.Instance.GetPropPrefabByName("Prop_gold"));
        }

        // 炸弹资源预载
        List<string> bombResNameLst = new List<string>();
        // 默认炸弹皮肤
        bombResNameLst.Add("newBomb");
        bombResNameLst.Add("xigua");
        bombResNameLst.Add("shuipaopao");
        bombResNameLst.Add("gangtieqiu");
        bombResNameLst.Add("paofuqiu");
        for (int i = 0; i < bombResNameLst.Count; ++i)
        {
            for (int j = 0; j < 42; j++)
            {
                GameObject bombGo = Singleton<GameResMgr>.Instance.GetPropPrefabByName(bombResNameLst[i]);
                Material bombMat = null;
                // BombModelMat caches one material per bomb GameObject, and TryGetValue skips
                // objects already cached so that Add never sees a repeated key. Renderer.material
                // returns the renderer's own material instance, not the shared material.
                if (!Singleton<BombMgr>.Instance.BombModelMat.TryGetValue(bombGo, out bombMat))
                {
                    bombMat = bombGo.GetComponentInChildren<SkinnedMeshRenderer>().material;
                    Singleton<BombMgr>.Instance.BombModelMat.Add(bombGo, bombMat);
                }
                Singleton<GameResPool>.Instance.ReturnUnitRes(bombResNameLst[i], bombGo);
            }
        }

        // Warning objects are pooled only when the saved Star value is at most WarningStar. That
        // means 42 × 13 = 546 calls for the one name.
        if (LocalDataMgr.Star <= GameConfig.WarningStar)
        {
            for (int n = 0; n < 42; n++)
            {
                for (int j = 0; j < 13; j++)
                {
                    Singleton<GameResPool>.Instance.ReturnUnitRes("warning",
                        Singleton<GameResMgr>.Instance.GetNpcPrefabByName("warning"));
                }
            }
        }

        //bubble effect
        List<List<string>> bombEffectNameList = new List<List<string>>();

        List<string> tmpList = new List<string>();
        tmpList.Add("Cheng_Explode_C");
        tmpList.Add("Cheng_Explode_D");
        tmpList.Add("Cheng_Explode_L");
        tmpList.Add("Cheng_Explode_OD");
        tmpList.Add("Cheng_Explode_OL");
        tmpList.Add("Cheng_Explode_OR");
        tmpList.Add("Cheng_Explode_OU");
        tmpList.Add("Cheng_Explode_R");
        tmpList.Add("Cheng_Explode_U");
        bombEffectNameList.Add(tmpList);

        tmpList = new List<string>();
        tmpList.Add("Hong_Explode_C");
        tmpList.Add("Hong_Explode_D");
        tmpList.Add("Hong_Explode_L");
        tmpList.Add("Hong_Explode_OD");
        tmpList.Add("Hong_Explode_OL");
        tmpList.Add("Hong_Explode_OR");
        tmpList.Add("Hong_Explode_OU");
        tmpList.Add("Hong_Explode_R");
        tmpList.Add("Hong_Explode_U");
        bombEffectNameList.Add(tmpList);

        tmpList = new List<string>();
        tmpList.Add("Lan_Explode_C");
        tmpList.Add("Lan_Explode_D");
        tmpList.Add("Lan_Explode_L");
        tmpList.Add("Lan_Explode_OD");
        tmpList.Add("Lan_Explode_OL");
        tmpList.Add("Lan_Explode_OR");
        tmpList.Add("Lan_Explode_OU");
        tmpList.Add("Lan_Explode_R");
        tmpList.Add("Lan_Explode_U");
        bombEffectNameList.Add(tmpList);

        tmpList = new List<string>();
        tmpList.Add("Lv_Explode_C");
        tmpList.Add("Lv_Explode_D");
        tmpList.Add("Lv_Explode_L");
        tmpList.Add("Lv_Explode_OD");
        tmpList.Add("Lv_Explode_OL");
        tmpList.Add("Lv_Explode_OR");
        tmpList.Add("Lv_Explode_OU");
        tmpList.Add("Lv_Explode_R");
        tmpList.Add("Lv_Explode_U");
        bombEffectNameList.Add(tmpList);

        tmpList = new List<string>();
        tmpList.Add("Zi_Explode_C");
        tmpList.Add("Zi_Explode_D");
        tmpList.Add("Zi_Explode_L");
        tmpList.Add("Zi_Explode_OD");
        tmpList.Add("Zi_Explode_OL");
        tmpList.Add("Zi_Explode_OR");
        tmpList.Add("Zi_Explode_OU");
        tmpList.Add("Zi_Explode_R");
        tmpList.Add("Zi_Explode_U");
        bombEffectNameList.Add(tmpList);

        // Five lists of nine names each, pooled 14 times per name, make 5 × 9 × 14 = 630 calls.
        for (int idx = 0; idx < bombEffectNameList.Count; ++idx)
        {
            for (int idxIn = 0; idxIn < bombEffectNameList[idx].Count; ++idxIn)
            {
                for (int i = 0; i < 14; i++)
                {
                    Singleton<GameResPool>.Instance.ReturnUnitRes(bombEffectNameList[idx][idxIn],
                        Singleton<GameResMgr>.Instance.GetPropPrefabByName(bombEffectNameList[idx][idxIn]));
                }
            }
        }

        //耗类
        for (int i = 0; i < 6; i++)
        {
            Singleton<GameResPool>.Instance.ReturnUnitRes("fx_dunpai",
                Singleton<GameResMgr>.Instance.GetFxByName("fx_dunpai"));
            Singleton<GameResPool>.Instance.ReturnUnitRes("fx_wudihudun_01",
                Singleton<GameResMgr>.Instance.GetFxByName("fx_wudihudun_01"));
            Singleton<GameResPool>.Instance.ReturnUnitRes("fx_beijiansu",
                Singleton<GameResMgr>.Instance.GetFxByName("fx_beijiansu"));
            Singleton<GameResPool>.Instance.ReturnUnitRes("fx_kuangbao_01",
                Singleton<GameResMgr>.Instance.GetFxByName("fx_kuangbao_01"));
            Singleton<GameResPool>.Instance.ReturnUnitRes("fx_zhongxianjing",
                Singleton<GameResMgr>.Instance.GetFxByName("fx_zhongxianjing"));
            Singleton<GameResPool>.Instance.ReturnUnitRes("fx_beijiansu",
                Singleton<GameResMgr>.Instance.GetFxByName("fx_beijiansu"));
            Singleton<GameResPool>.Instance.ReturnUnitRes("fx_wudi",
                Singleton<GameResMgr>.Instance.GetFxByName("fx_wudi"));
        }
    }

    /// <summary>
    /// Replaces gridData and re-initializes SceneInterface for the map, then hides the object of
    /// each Water cell found under the scene object named mapgrid. Transform.Find looks up children
    /// by the name grid_{x}_{z}. A missing mapgrid, or a missing child, is simply skipped.
    /// </summary>
    public void HideWaterGrid(uint mapID)
    {
        gridData = Singleton<SceneGridCfgMgr>.Instance.GetSceneGridDataByMapID(mapID);
        Singleton<SceneInterface>.Instance.InitData(gridData);

        var mapgrid = GameObject.Find("mapgrid");
        if (mapgrid != null)
        {
            var trs = mapgrid.transform;
            for (int i = 0; i < gridData.m_gridCellList.Count; i++)
            {
                if (gridData.m_gridCellList[i].m_cellType == MapCellData.MapCellType.Water)
                {
                    string name = $"grid_{gridData.m_gridCellList[i].m_cellX}_{gridData.m_gridCellList[i].m_cellZ}";
                    var cell = trs.Find(name);

                    if (cell != null)
                    {
                        cell.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The order is fixed: players, bombs, buffs, effects, skills and NPCs, then props, with
    /// BattleDataModel last.
    /// </summary>
    public void Update()
    {
        Singleton<PlayerMgr>.Instance.Update();
        Singleton<BombMgr>.Instance.Update();
        Singleton<BuffMgr>.Instance.Update();
        Singleton<FxManager>.Instance.Update();
        Singleton<SkillMgr>.Instance.Update();
        Singleton<NpcMgr>.Instance.Update();
        // Dead props are collected first and removed after the loop. Removing entries from PropDic
        // while enumerating it would throw InvalidOperationException.
        List<Prop> deadProps = new List<Prop>();
        foreach (var item in PropDic)
        {
            if (item.Value.m_blIsAlive)
            {
                item.Value.Update();
            }
            else
            {
                deadProps.Add(item.Value);
            }
        }
        foreach (Prop prop in deadProps)
        {
            RemoveProp(prop);
        }
        Singleton<BattleDataModel>.Instance.Update();
    }

    /// <summary>
    /// Props are copied into a list before removal because RemoveProp changes PropDic, which cannot
    /// change while it is being enumerated.
    /// </summary>
    public void Clear()
    {
        List<Prop> list = new List<Prop>();
        foreach (Prop prop in PropDic.Values)
        {
            list.Add(prop);
        }
        foreach (Prop prop in list)
        {
            RemoveProp(prop);
        }
        // Listeners receive this event after every prop is gone but before any manager is cleared.
        Singleton<EventManager>.Instance.FireEvent("OnClearScene");
        // Buffs end while their players still exist, so OnEnd can undo what they changed.
        Singleton<BuffMgr>.Instance.Clear();
        Singleton<PlayerMgr>.Instance.Clear();
        Singleton<NpcMgr>.Instance.Clear();
        Singleton<SceneUtils>.Instance.ClearSceneData();
        Singleton<BombMgr>.Instance.Clear();
        Singleton<GameResPool>.Instance.ClearAllRes();
        Singleton<FxManager>.Instance.Clear();
        Singleton<SkillMgr>.Instance.Clear();
        Singleton<BattleDataModel>.Instance.Clear();
        Singleton<PopMessageItemMgr>.Instance.Clear();
    }
}
