/*
 * Tracks live bombs and explosion effects, with at most one bomb per grid cell, and advances them
 * each frame. CreateBomb builds a bomb through UnitFactory and registers it twice: in a list, used
 * for per-frame updates, and in a dictionary keyed by merged grid id, used to reject a second bomb
 * on an occupied cell and to count a player's bombs. Update runs a batch of queued explosion
 * callbacks, updates living bombs and explosions, and disposes dead ones, removing dead bombs only
 * after the loop over the list has finished. Clear disposes everything and empties the
 * collections.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 炸弹管理器 
/// </summary>
public class BombMgr:Singleton<BombMgr>
{
    public delegate void ShowExplode();
    private List<Bomb> Bombs { get; set; }
    /// <summary>
    /// Keyed by the merged grid id of the cell a bomb was placed on; CreateBomb, Update and Clear
    /// add and remove entries here and in Bombs together.
    /// </summary>
    public Dictionary<int, Bomb> BombsDic{get; private set;}
    private List<Explode> Explodes;
    public Dictionary<GameObject, Material> BombModelMat { get; private set; }
    public BombMgr()
    {
        Bombs = new List<Bomb>();
        BombsDic = new Dictionary<int, Bomb>();
        Explodes = new List<Explode>();
        BombModelMat = new Dictionary<GameObject, Material>();
    }
    /// <summary>
    /// 存储已经爆炸的炸弹
    /// </summary>
    private List<Explode> explodeEffectd = new List<Explode>();

    /// <summary>
    /// 产生一个炸弹
    /// </summary>
    /// <param name="playerID">投放炸弹的玩家</param>
    /// <param name="x">出现的x坐标</param>
    /// <param name="z">出现的z坐标</param>
    /// <param name="radius">爆炸的半径</param>
    public Bomb CreateBomb(int playerID, int x, int z, int radius, bool isStealth, BombConfig bombCfg,BombFxConfig bombFxConfig)
    {
        int gridId = GridPosVo.MergeGridId(x, z);
        // A cell holds at most one bomb, so a request on an occupied cell returns null and creates
        // nothing; callers must check for null.
        if (BombsDic.ContainsKey(gridId))
        {
            return null;
        }

        BombDataModel bombDataModel = new BombDataModel(playerID, x, z, radius, isStealth, bombCfg, bombFxConfig);
        Bomb bomb = Singleton<UnitFactory>.Instance.CreateUnit<Bomb, BombDataModel>(UnitType.Bomb,bombDataModel);
        Bombs.Add(bomb);
        BombsDic.Add(gridId, bomb);

        return bomb;
    }

    /// <summary>
    /// 判断玩家是否可以投放炸弹
    /// 主要根据玩家已投放的炸弹数和炸弹的存在时间有关
    /// </summary>
    public int GetPlayerBombCount(int playerID)
    {
        int count = 0;
        foreach (var keyValuePair in BombsDic)
        {
            if (keyValuePair.Value.DataModel.PlayerID == playerID)
            {
                int gridId = GridPosVo.MergeGridId(keyValuePair.Value.DataModel.CellX,keyValuePair.Value.DataModel.CellZ);
                // deleteBombList is filled and emptied within a single Update call, so this
                // exclusion only affects calls made during Update, such as handlers of the
                // BombDispose event fired after a bomb is queued for removal.
                if (!deleteBombList.Contains(gridId))
                {
                    count++;
                }
            }
        }

        return count;
    }
    /// <summary>
    /// 产生一个爆炸效果
    /// </summary>
    public void CreateExplode(ExplodeDataModel explodeDataModel)
    {
        Explode explode = Singleton<UnitFactory>.Instance.CreateUnit<Explode, ExplodeDataModel>(UnitType.Explode, explodeDataModel);
        Explodes.Add(explode);
    }
    /// <summary>
    /// 释放对象池中的资源
    /// </summary>
    public void Clear()
    {
        foreach (var keyValuePair in BombsDic)
        {
            keyValuePair.Value.Dispose();
        }

        Bombs.Clear();
        BombsDic.Clear();
        // Queued explosion callbacks are dropped without running.
        showExplode.Clear();

        for (int i = 0; i < Explodes.Count; i++)
        {
           Explodes[i].Dispose();
        }
        Explodes.Clear();
    }

    /// <summary>
    /// Queued explosion callbacks, drained by ShowExplodeByFrame from the front.
    /// </summary>
    public List<ShowExplode> showExplode = new List<ShowExplode>();
    private void ShowExplodeByFrame() {
        if (showExplode.Count > 0) {
            // With ten or more queued, the first ten run and are removed; otherwise only one runs.
            // For 25 queued, two frames run 10 each, then the last 5 run one per frame over five
            // frames.
            if (showExplode.Count >= 10) {
                for (int i = 0; i < 10; i++) {
                    showExplode[i]();
                }
                showExplode.RemoveRange(0, 10);
            } else {
                showExplode[0]();
                showExplode.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Grid ids of bombs that died this frame; removal is deferred because Bombs cannot be changed
    /// while the foreach over it is running.
    /// </summary>
    List<int> deleteBombList = new List<int>();
    /// <summary>
    /// 释放对象
    /// 帧调用
    /// </summary>
    public void Update()
    {
        ShowExplodeByFrame();

        foreach (var bomb in Bombs)
        {
            if (bomb.m_blIsAlive)
            {
                bomb.Update();
            }
            else
            {
                int playerId = bomb.DataModel.PlayerID;
                bomb.Dispose();
                // The key the bomb is registered under; a thrown bomb that landed on an occupied
                // cell keeps the key of the cell it was thrown from.
                int gridId = GridPosVo.MergeGridId(bomb.DataModel.CellX, bomb.DataModel.CellZ);
                foreach (var kv in BombsDic)
                {
                    if (kv.Value == bomb)
                        gridId = kv.Key;
                }
                deleteBombList.Add(gridId);
                Singleton<EventManager>.Instance.FireEvent("BombDispose", this, new IntResultEventArgs() { Result = playerId });
            }
        }
        // Each key removes its bomb from both collections, so they stay in step.
        foreach (int key in deleteBombList)
        {
            Bombs.Remove(BombsDic[key]);
            BombsDic.Remove(key);
        }
        deleteBombList.Clear();

        for (int i = 0; i < Explodes.Count; i++)
        {
            if (Explodes[i].m_blIsAlive)
            {
                Explodes[i].Update();
            }
            else
            {
                Explodes[i].Dispose();
                // Decrementing i keeps the element that slid into this index from being skipped.
                Explodes.RemoveAt(i);
                i--;
            }
        }



    }
}
