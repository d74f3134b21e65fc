/*
 * Keeps the bombs and explosion effects of an online match, keyed by grid id, and works out how a
 * burst spreads from bomb to bomb. UpdatePlaceInfo turns a server place-info record into a bomb
 * through CreateBomb, which applies the skin and effect the placing player chose earlier through
 * SetPlayerEffect and marks every cell in the bomb's range as a warning. Update, called each
 * frame, ticks live bombs and explosions and sweeps dead ones: it removes their warnings, disposes
 * them and resets their grid cell. ExcuteEventBurst walks chain reactions from the first given
 * bomb and returns each reached bomb's step count, and Clear tears everything down.
 */
using UnityEngine;
using System.Collections.Generic;
using LocalMsg;

public class BombMgrOL : Singleton<BombMgrOL>
{
    /// <summary>
    /// 炸弹列表，以网格ID为key
    /// </summary>
    public Dictionary<int, BombOL> Bombs { get; private set; }
    /// <summary>
    /// Explosion units created by CreateExplode; Update disposes each one and drops it from the
    /// list once it is no longer alive.
    /// </summary>
    List<ExplodeOL> Explodes;
    public Dictionary<GameObject, Material> BombModelMat { get; private set; }
    GridPosVo posParser = new GridPosVo();
    /// <summary>
    /// Last radius given for each grid id. CreateBomb overwrites it on every call, even when a bomb
    /// already exists on that grid, and nothing in this class removes entries.
    /// </summary>
    public Dictionary<int, int> RadiusMap { get; private set; }
    /// <summary>
    /// Created on the first ExcuteEventBurst call and cleared at the start of each later call.
    /// </summary>
    MinHeap<GridPosVo> heap;
    /// <summary>
    /// Per-player skin and effect ids set by SetPlayerEffect. They are read only when a bomb is
    /// created, so a change affects later bombs and not bombs already placed.
    /// </summary>
    Dictionary<long, int> BombSkinMap;
    Dictionary<long, int> BombEffectMap;

    public BombMgrOL()
    {
        Bombs = new Dictionary<int, BombOL>();
        Explodes = new List<ExplodeOL>();
        BombModelMat = new Dictionary<GameObject, Material>();
        BombSkinMap = new Dictionary<long, int>();
        BombEffectMap = new Dictionary<long, int>();
        RadiusMap = new Dictionary<int, int>();
    }

    public void SetPlayerEffect(long playerId, int bombSkinId, int bombEffectId)
    {
        // Inserts or overwrites both ids, so a second call for the same player replaces the
        // earlier choice.
        if (BombSkinMap.ContainsKey(playerId))
        {
            BombSkinMap[playerId] = bombSkinId;
        }
        else 
        {
            BombSkinMap.Add(playerId, bombSkinId);
        }

        if (BombEffectMap.ContainsKey(playerId))
        {
            BombEffectMap[playerId] = bombEffectId;
        }
        else
        {
            BombEffectMap.Add(playerId, bombEffectId);
        }
    }

    public void Init()
    {
        AddEvent();
    }
    private void AddEvent()
    {
    }
    private void RemoveEvent()
    {
    }

    //网格上的炸弹信息变更，立即创建炸弹
    public BombOL UpdatePlaceInfo(PlaceInfo pi)
    {
        if (pi.Good == GridGood.GRID_GOOD_BOMB)
        {

            // Timer is scaled by 0.001 before use, so a Timer of 3000 gives a time of 3. If a bomb
            // already sits on this grid, CreateBomb returns that bomb and makes no new one, but
            // the placing sound below still plays for the hero.
            BombOL bomb= CreateBomb(pi.PlayerId, pi.GridId, pi.Power, pi.Timer * 0.001f,false);
            if (LocalDataMgr.IsHero(pi.PlayerId))
            {
                SoundManager.instance.PlayEffectSound(SoundType.Put);
            }
            return bomb;

        }
        // Any other grid good yields null, and nothing is created or removed.
        return null;
    }

    //网格上的炸弹信息变更，创建炸弹时炸弹不一定存在
    private BombOL CreateBomb(long playerID, int GridId, int radius, float time,bool isStealth)
    {

        if (RadiusMap.ContainsKey(GridId))
        {
            RadiusMap[GridId] = radius;
        }
        else
        {
            RadiusMap.Add(GridId, radius);
        }

        // A bomb already registered on this grid id is kept as is and returned, and only RadiusMap
        // is updated for it.
        if (Bombs.ContainsKey(GridId))
        {
            //已经存在的炸弹
            GridPosVo gpvs = GridPosVo.ParseGridId(GridId);
        }
        else
        {
            GridPosVo gridPos = GridPosVo.ParseGridId(GridId);
            BombDataModelOL dataModel = new BombDataModelOL(playerID, gridPos.GridX, gridPos.GridZ, radius, time, isStealth);

            // Without a stored skin, the data model keeps whatever skinId its constructor set.
            // Without a stored effect, fxInfo stays null.
            if (BombSkinMap.ContainsKey(playerID))
            {
                dataModel.skinId = BombSkinMap[playerID];
            }

            dataModel.fxInfo = null;
            if (BombEffectMap.ContainsKey(playerID))
            {
                dataModel.fxInfo = BombFxConfig.Get(BombEffectMap[playerID]);
            }

            BombOL bomb = Singleton<UnitFactoryOL>.Instance.CreateUnit<BombOL, BombDataModelOL>(UnitType.Bomb, dataModel);
            Bombs.Add(GridId, bomb);
            // Warnings are added only for newly created bombs, so a repeated place-info for the
            // same grid does not stack warnings.
            UpdateWarning(bomb, true);
        }
        return Bombs[GridId];
    }

    //立即删除炸弹
    public void RemoveBomb(int GridId)
    {
        // Unknown grid ids are ignored. The bomb's warnings are removed and the bomb is disposed,
        // but its entry stays in Bombs.
        if (Bombs.ContainsKey(GridId))
        {
            BombOL bomb = Bombs[GridId];
            UpdateWarning(bomb, false);
            bomb.Dispose();
        }
    }

    /// <summary>
    /// Walks every cell in the bomb's cached blast range and adds or removes a scene warning for
    /// it, passing the bomb's burst time. The shared posParser field is overwritten for each cell
    /// and serves only to turn that cell's X/Z into a grid id.
    /// </summary>
    void UpdateWarning(BombOL bomb, bool isAdd)
    {
        SceneInterfaceOL sceneInter = Singleton<SceneInterfaceOL>.Instance;
        for (int i = 0; i < bomb.DataModel.BombRangeCache.Count; i++)
        {
            GridCell iter = bomb.DataModel.BombRangeCache[i];
            posParser.GridX = iter.X;
            posParser.GridZ = iter.Z;
            if (isAdd)
                sceneInter.AddWarning(posParser.gridId, bomb.DataModel.burstTime);
            else
                sceneInter.RemoveWarning(posParser.gridId, bomb.DataModel.burstTime);
        }
    }

    public int GetPlayerBombCount(long playerID)
    {
        int cnt = 0;
        // Counts every tracked entry owned by the player, including bombs that are no longer alive
        // but have not yet been swept by Update.
        foreach (var bomb in Bombs.Values)
        {
            if (bomb.DataModel.PlayerID == playerID)
                ++cnt;
        }

        return cnt;
    }
    /// <summary>
    /// 炸弹爆炸后消失，产生爆炸效果，这个时候不再算为障碍物
    /// </summary>
    /// <param name="playerID"></param>
    /// <param name="explodeDataModel"></param>
    public void CreateExplode(long playerID, ExplodeDataModel explodeDataModel)
    {
        ExplodeOL explode = Singleton<UnitFactoryOL>.Instance.CreateUnit<ExplodeOL, ExplodeDataModel>(UnitType.Explode, explodeDataModel);
        // The new explosion is then ticked and later disposed by Update or Clear.
        Explodes.Add(explode);
    }

    public bool HasALiveBomb(int gridId)
    {
        // True only when the grid holds a bomb that is still alive and not yet marked to burst. A
        // bomb already marked counts as absent.
        if (Bombs.ContainsKey(gridId))
        {
            BombOL bomb = Bombs[gridId];
            return bomb.m_blIsAlive && !bomb.IsMarkBurst;
        }
        return false;
    }

    public void Clear()
    {
        //清理炸弹
        foreach (var v in Bombs.Values)
        {
            // Warnings are removed before disposal so the scene keeps no markers for bombs that no
            // longer exist.
            UpdateWarning(v, false);
            v.Dispose();
        }
        // RadiusMap and the per-player skin and effect maps are not cleared here.
        Bombs.Clear();
        //清理爆炸
        for (int i = 0; i < Explodes.Count; i++)
            Explodes[i].Dispose();
        Explodes.Clear();

        RemoveEvent();
    }
    public void Update()
    {
        //检查并移除销毁掉的炸弹
        List<int> tmpKey = new List<int>();
        // Dead keys are collected first and removed in a second loop, because removing from a
        // Dictionary while enumerating it throws InvalidOperationException.
        foreach (var bomb in Bombs.Keys)
        {
            if (Bombs[bomb].m_blIsAlive)
            {
                Bombs[bomb].Update();
            }
            else
            {
                tmpKey.Add(bomb);
            }
        }
        foreach (var bomb in tmpKey)
        {
            BombOL b = Bombs[bomb];
            UpdateWarning(b, false);
            b.Dispose();
            Bombs.Remove(bomb);
            // The grid cell is reset to GRID_NONE only after the bomb has left Bombs.
            Singleton<SceneInterfaceOL>.Instance.SetGridData(bomb, GridGood.GRID_NONE);
        }
        //检查并移除销毁掉的爆炸效果，以及移除已经爆炸的炸弹
        for (int i = 0; i < Explodes.Count; i++)
        {
            if (Explodes[i].m_blIsAlive)
            {
                Explodes[i].Update();
            }
            else
            {
                Explodes[i].Dispose();
                Explodes.RemoveAt(i);
                // Stepping i back after RemoveAt makes the next pass look at the element that
                // shifted into slot i, so no element is skipped.
                --i;
            }
        }
    }

    int SortGridPod(GridPosVo a, GridPosVo b)
    {
        return 0;
    }

    /// <summary>
    /// 队列伸展排序
    /// </summary>
    /// <param name="posList"></param>
    public Dictionary<int, int> ExcuteEventBurst(List<GridPosVo> posList)
    {
        // Indexes the given bomb positions by grid id. A duplicate grid id in posList makes Add
        // throw.
        Dictionary<int, GridPosVo> eCells = new Dictionary<int, GridPosVo>();
        foreach (var bombCell in posList)
        {
            eCells.Add(bombCell.gridId, bombCell);
        }

        if (heap == null)
        {
            heap = new MinHeap<GridPosVo>(SortGridPod);
        }
        else
        {
            heap.Clear();
        }
        Dictionary<int, int> retPos = new Dictionary<int, int>();
        Dictionary<int, int> hasPop = new Dictionary<int, int>();
        if (posList.Count > 0)
        {
            // Only posList[0] seeds the walk, so bombs that no chain reaches from it are absent
            // from the result. An empty list returns an empty dictionary.
            heap.Add(posList[0]);
        }

        while (heap.Count > 0)
        {
            GridPosVo pos = heap.Pop();
            // hasPop maps each reached grid id to the bomb that reached it, with the seed mapping
            // to itself, and retPos holds the step count. A child's step is its parent's plus one.
            // The parent is always in retPos already, because it was popped before it pushed the
            // child.
            if (!retPos.ContainsKey(pos.gridId))
            {
                if (hasPop.ContainsKey(pos.gridId))
                {
                    retPos.Add(pos.gridId, retPos[hasPop[pos.gridId]] + 1);
                }
                else
                {
                    retPos.Add(pos.gridId, 0);
                    hasPop.Add(pos.gridId, pos.gridId);
                }

                // Every reached position must be in Bombs, otherwise the indexer throws
                // KeyNotFoundException.
                BombOL eBomb = Bombs[pos.gridId];
                int radius = eBomb.DataModel.Radius;

                //向上爆炸
                for (int i = 1; i <= radius; i++)
                {
                    // Each direction scan stops at the first given bomb within radius cells, so a
                    // bomb further along the same line is reached only through the nearer one.
                    // Example: from (5,5) with radius 2 and given bombs at (6,5) and (7,5), the +X
                    // scan stops at (6,5), which gets step 1. (7,5) gets step 2 only if the scan
                    // of (6,5) reaches it.
                    int gID = GridPosVo.MergeGridId(pos.GridX + i, pos.GridZ);
                    if (eCells.ContainsKey(gID))
                    {
                        // A bomb already reached still blocks the scan but is not pushed again.
                        if (!hasPop.ContainsKey(gID))
                        {
                            hasPop.Add(gID, pos.gridId);
                            heap.Add(eCells[gID]);
                        }
                        break;
                    }
                }

                //向下爆炸
                for (int i = 1; i <= radius; i++)
                {
                    int gID = GridPosVo.MergeGridId(pos.GridX - i, pos.GridZ);
                    if (eCells.ContainsKey(gID))
                    {
                        if (!hasPop.ContainsKey(gID))
                        {
                            hasPop.Add(gID, pos.gridId);
                            heap.Add(eCells[gID]);
                        }
                        break;
                    }
                }

                //向右爆炸
                for (int i = 1; i <= radius; i++)
                {
                    int gID = GridPosVo.MergeGridId(pos.GridX, pos.GridZ + i);
                    if (eCells.ContainsKey(gID))
                    {
                        if (!hasPop.ContainsKey(gID))
                        {
                            hasPop.Add(gID, pos.gridId);
                            heap.Add(eCells[gID]);
                        }
                        break;
                    }
                }

                //向左爆炸
                for (int i = 1; i <= radius; i++)
                {
                    int gID = GridPosVo.MergeGridId(pos.GridX, pos.GridZ - i);
                    if (eCells.ContainsKey(gID))
                    {
                        if (!hasPop.ContainsKey(gID))
                        {
                            hasPop.Add(gID, pos.gridId);
                            heap.Add(eCells[gID]);
                        }
                        break;
                    }
                }

            }
        }

        // Keys are the grid ids of reached bombs and values their step count from the seed, which
        // has step 0.
        return retPos;
    }
}
