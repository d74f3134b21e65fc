/*
 * Tracks every player unit, the local hero among them, and builds the score ranking. CreatePlayer
 * spawns units through UnitFactory and turns off collision between the new unit and those already
 * listed; for the hero it also sets up the camera, battle panel, effect and buff. ToRankList sorts
 * OtherPlayers in place and refills a reused list of rank entries, and GetTheTop returns the
 * leader found by its last call. Update ticks each player and then the camera, and Clear disposes
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerMgr : Singleton<PlayerMgr>
{
    public Hero CurHero { get; private set; }
    public List<Player> OtherPlayers { get; private set; }//包含主角
    public Dictionary<GameObject, List<Material>> PlayerModelMats { get; private set; }

    /// <summary>
    /// Reused across calls so rank entries are refilled rather than reallocated.
    /// </summary>
    private List<GameRankVo> mRankList;
    /// <summary>
    /// Leader from the latest ToRankList call; null when there were no players.
    /// </summary>
    private Player mTheTop;

    public PlayerMgr()
    {
        OtherPlayers = new List<Player>();
        PlayerModelMats = new Dictionary<GameObject, List<Material>>();
    }

    public List<GameRankVo> ToRankList()
    {
        if (mRankList == null)
        {
            mRankList = new List<GameRankVo>();
        }
        else if (mRankList.Count > OtherPlayers.Count)
        {
            // Extra entries are trimmed: with 5 cached entries and 3 players, RemoveRange(3, 2)
            // drops the last two.
            mRankList.RemoveRange(OtherPlayers.Count, mRankList.Count - OtherPlayers.Count);
        }
        // Sorting reorders OtherPlayers itself, highest BattlePoint first.
        OtherPlayers.Sort(SortByScore);
        for (int i = 0; i < OtherPlayers.Count; i++)
        {
            Player player = OtherPlayers[i];
            GameRankVo item = null;
            if (i < mRankList.Count)
            {
                item = mRankList[i];
            }
            else
            {
                item = new GameRankVo();
                mRankList.Add(item);
            }
            // Ranks are 1-based and are also written back to each player's data model.
            player.DataModel.CurrentRank = i + 1;

            item.rank = i + 1;
            item.id = player.ID;
            item.name = player.PlayerName;
            item.score = player.DataModel.BattlePoint;
            item.ping = -1;
            item.isHero = player.Type == UnitType.Hero;
        }

        if (OtherPlayers.Count > 0)
        {
            mTheTop = OtherPlayers[0];
        }
        else
        {
            mTheTop = null;
        }
        return mRankList;
    }

    private int SortByScore(Player a, Player b)
    {
        // Negative when a has more points, so larger scores sort first.
        return b.DataModel.BattlePoint - a.DataModel.BattlePoint;
    }

    public Player GetTheTop()
    {
        return mTheTop;
    }

    /// <summary>
    /// Called before the new player is added to OtherPlayers, so it is never paired with itself.
    /// </summary>
    private void IgnoreCollision(Player player)
    {
        foreach (var item in OtherPlayers)
        {
            Physics.IgnoreCollision(player.characterCtrl, item.characterCtrl);
        }
    }

    public Player CreatePlayer(PlayerDataModel model)
    {
        Player player = null;
        if (model.UnitType == UnitType.Hero)//re login.
        {
            // A new hero replaces the old one, which leaves OtherPlayers before disposal so
            // IgnoreCollision below does not touch it.
            if (CurHero != null)
            {
                OtherPlayers.Remove(CurHero);
                CurHero.Dispose();
                CurHero = null;
            }
            CurHero = UnitFactory.Instance.CreateUnit<Hero, PlayerDataModel>(UnitType.Hero, model);
            IgnoreCollision(CurHero);
            OtherPlayers.Add(CurHero);
            CameraMgr.Instance.SetFollower(CurHero.modelContainerTF);
            BattlePanel.Instance.SetHero(CurHero);
            FxManager.Instance.Add(CurHero.position, "fx_fuhuo", FxType.DelayDisappear30, 1f);
            BuffMgr.Instance.AddBuff(CurHero.ID, 2013, 0, 0, 0f);//救活后无敌
            player = CurHero;
        }
        else
        {
            player = UnitFactory.Instance.CreateUnit<Player, PlayerDataModel>(UnitType.Player, model);
            IgnoreCollision(player);
            OtherPlayers.Add(player);
        }
        return player;
    }

    public Player GetPlayer(int id)
    {
        for (int i = 0; i < OtherPlayers.Count; i++)
        {
            if (OtherPlayers[i].ID == id)
            {
                return OtherPlayers[i];
            }
        }
        return null;
    }

    public void RemovePlayer(Player oldPlayer)
    {
        oldPlayer.Dispose();
        OtherPlayers.Remove(oldPlayer);
    }

    public void Update()
    {
        // OtherPlayers holds the hero too, so it is updated here; the camera updates after all
        // players.
        for (int i = 0; i < OtherPlayers.Count; i++)
        {
            OtherPlayers[i].Update();
        }
        CameraMgr.Instance.Update();
    }

    public void Clear()
    {
        CameraMgr.Instance.Clear();
        if (OtherPlayers != null && OtherPlayers.Count > 0)
        {
            for (int i = 0; i < OtherPlayers.Count; i++)
            {
                OtherPlayers[i].Dispose();
            }
            OtherPlayers.Clear();
        }
        if (CurHero != null)
        {
            CurHero.Dispose();
            CurHero = null;
        }
    }
}
