/*
 * Owns the fixed obstacle units and decoration units placed on the map grid, keyed by a merged
 * cell id, and brings destroyed obstacles back over time. CreateFixedNpc and CreateDecorate build
 * units from map cell data through UnitFactory. DestroyNpc queues a dead obstacle, and Update,
 * called each frame, periodically revives one queued obstacle whose cell has no nearby player,
 * prop or bomb. Clear disposes the units it holds and empties every collection before a new map is
 * built.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class NpcMgr: Singleton<NpcMgr>
{
    /// <summary>
    /// Every fixed unit built from grid data, keyed by GridPosVo.MergeGridId of its cell; Clear
    /// disposes the units held here.
    /// </summary>
    public Dictionary<int, FixedNpc> FixedNpcsDic { get; protected set; }
    /// <summary>
    /// Destroyed obstacles waiting to revive; DestroyNpc keeps it free of duplicates and Update
    /// removes an entry when it revives.
    /// </summary>
    public List<FixedNpc> DeadFixedNpcs { get; private set; }
    /// <summary>
    /// Destroyable obstacles from both the grid and CreateDestroyableNpc; its size sets the revival
    /// threshold in Update.
    /// </summary>
    public List<FixedNpc> CanDestroyFixedNpcs { get; private set; }

    /// <summary>
    /// Decoration units, keyed the same way as FixedNpcsDic.
    /// </summary>
    public Dictionary<int, NpcDecorate> decorateDic { get; protected set; }

    /// <summary>
    /// 正在复活
    /// </summary>
    public bool ReLifeWorking { get; private set; }

    public NpcMgr()
    {
        FixedNpcsDic = new Dictionary<int, FixedNpc>();
        DeadFixedNpcs = new List<FixedNpc>();
        CanDestroyFixedNpcs = new List<FixedNpc>();
        decorateDic = new Dictionary<int, NpcDecorate>();
    }
    public void CreateFixedNpc(MapGridData value)
    {
        int count = value.m_gridCellList.Count;
        for (int i = 0; i < count; i++)
        {
            MapCellData cellData = value.m_gridCellList[i];
            // Cells of the default type hold no obstacle and are skipped.
            if(cellData.m_cellType == default(MapCellData.MapCellType))
            {
                continue;
            }
            FixedNpcDataModel dataModel = new FixedNpcDataModel();
            dataModel.InitData(cellData.m_cellType, cellData.m_cellX, cellData.m_cellZ);
            FixedNpc fixedNpc = UnitFactory.Instance.CreateUnit<FixedNpc, FixedNpcDataModel>(UnitType.FixedNpc, dataModel);
            int idx = GridPosVo.MergeGridId(cellData.m_cellX, cellData.m_cellZ);
            // Dictionary.Add throws if two cells merge to the same id, so each cell must appear
            // once in the grid list.
            FixedNpcsDic.Add(idx, fixedNpc);
            if(cellData.m_cellType == MapCellData.MapCellType.CanDestroy)
            {
                CanDestroyFixedNpcs.Add(fixedNpc);
            }
        }
    }

    public void CreateDecorate(MapGridDecorateData data)
    {
        if (data == null) return;
        int count = data.m_gridCellList.Count;
        for (int i = 0; i < count; i++)
        {
            MapCellDecorateData cellData = data.m_gridCellList[i];
            // Cells with no resource name, and obstacle cells already built by CreateFixedNpc, get
            // no decoration.
            if(string.IsNullOrEmpty(cellData.m_cellResName)
                || cellData.m_cellType == MapCellData.MapCellType.CanDestroy
                || cellData.m_cellType == MapCellData.MapCellType.UnDestroy)
            {
                continue;
            }
            NpcDecorate npcDecorate = UnitFactory.Instance.CreateUnit<NpcDecorate, MapCellDecorateData>(UnitType.NpcDecorate,cellData);
            int idx = GridPosVo.MergeGridId(cellData.m_cellX, cellData.m_cellZ);
            decorateDic.Add(idx, npcDecorate);
        }
    }


    public void CreateDestroyableNpc(int x, int z)
    {
        FixedNpcDataModel dataModel = new FixedNpcDataModel();
        dataModel.InitData(MapCellData.MapCellType.CanDestroy, x, z);
        FixedNpc fixedNpc = UnitFactory.Instance.CreateUnit<FixedNpc, FixedNpcDataModel>(UnitType.FixedNpc, dataModel);
        // The unit goes only into CanDestroyFixedNpcs and not FixedNpcsDic, so it counts toward
        // the revival threshold but cannot be looked up by cell id.
        CanDestroyFixedNpcs.Add(fixedNpc);

        Hero hero = PlayerMgr.Instance.CurHero;
        if (hero != null)
        {
            // Passing false turns collision back on between this obstacle's box collider and the
            // hero's character controller.
            Physics.IgnoreCollision(fixedNpc.boxCollider, hero.characterCtrl, false);
        }
    }

    /// <summary>
    /// 销毁Npc
    /// </summary>
    /// <param name="fixedNpc">Fixed NPC.</param>
    public void DestroyNpc(FixedNpc fixedNpc)
    {
        // Contains keeps a unit from being queued twice if it is destroyed again before reviving.
        if (!DeadFixedNpcs.Contains(fixedNpc))
        {
            DeadFixedNpcs.Add(fixedNpc);
        }
    }


    public void Clear()
    {
        foreach (var item in FixedNpcsDic)
        {
            item.Value.Dispose();
        }
        FixedNpcsDic.Clear();
        foreach (var item in decorateDic)
        {
            item.Value.Dispose();
        }
        decorateDic.Clear();

        DeadFixedNpcs.Clear();
        CanDestroyFixedNpcs.Clear();
        ReLifeWorking = false;
    }

    public void Update()
    {
        // Runs only every 90th frame, and only when more than half of the destroyable obstacles
        // are dead: with 10 destroyable, 10 >> 1 is 5, so 6 dead are needed.
        if (Time.frameCount % 90 == 0 && DeadFixedNpcs.Count > CanDestroyFixedNpcs.Count >> 1)
        {
            ReLifeWorking = true;
            for (int i = 0; i < DeadFixedNpcs.Count; i++)
            {
                FixedNpc fixedNpc = DeadFixedNpcs[i];
                if (!fixedNpc.m_blIsAlive)
                {
                    // An obstacle stays dead for at least 10 seconds of real time before it can
                    // come back.
                    if (Time.realtimeSinceStartup - fixedNpc.DataModel.DeadTime >= 10f)
                    {
                        bool reLife = true;
                        // OtherPlayers includes the hero, so any player in the same cell within 1
                        // unit on the XZ plane blocks revival.
                        for (int j = 0; j < PlayerMgr.Instance.OtherPlayers.Count; j++)
                        {
                            if (fixedNpc.DataModel.CellX == PlayerMgr.Instance.OtherPlayers[j].DataModel.CellX &&
                                fixedNpc.DataModel.CellZ == PlayerMgr.Instance.OtherPlayers[j].DataModel.CellZ)
                            {
                                Vector3 otherPlayerPos = PlayerMgr.Instance.OtherPlayers[j].position;
                                Vector2 pos0 = new Vector2(otherPlayerPos.x, PlayerMgr.Instance.OtherPlayers[j].position.z);
                                Vector2 pos1 = new Vector2(fixedNpc.position.x, fixedNpc.position.z);
                                if (Vector2.Distance(pos0, pos1) < 1f)
                                {
                                    reLife = false;
                                    break;
                                }
                            }
                        }
                        // A prop or a bomb in the same cell also blocks revival.
                        int idx = GridPosVo.MergeGridId(fixedNpc.DataModel.CellX, fixedNpc.DataModel.CellZ);
                        if (SceneMgr.Instance.PropDic.ContainsKey(idx))
                        {
                            reLife = false;
                        }
                        if (BombMgr.Instance.BombsDic.ContainsKey(idx))
                        {
                            reLife = false;
                        }

                        if (reLife)
                        {
                            DeadFixedNpcs.Remove(fixedNpc);
                            fixedNpc.ReLife();
                            // At most one obstacle revives per check, and breaking right after
                            // Remove stops the index loop from running over a list that just
                            // shrank.
                            break;
                        }
                    }
                }
            }
        }
    }
}
