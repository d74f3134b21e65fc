/*
 * Drives an AI player toward a dying opponent. CheckBegin collects other players marked IsDying.
 * It skips itself, teammates when it has a team, players on its own grid, grids dangerous at a
 * 0.25 s offset, and players beyond the configured width and height. It records each candidate
 * grid's player ID in playerMap. Candidates are A*-searched nearest first, and the first one with
 * a path becomes the enemy. Begin walks there via GoToPos. CheckStep keeps walking and may place
 * bombs while a segment is in motion, until a stop condition holds or arrival ends the tree.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary> AI欺负别人
/// </summary>
public class AIPokeBTTree : AIPlayerBT {




    /// <summary>备用点
    /// 
    /// 一个地图包含本身8个点
    /// </summary>
    private GridPosVo playerPos = new GridPosVo();

    /// <summary>
    /// Maps a candidate grid to the player ID found there. When two players share a grid, the first
    /// one keeps it.
    /// </summary>
    private Dictionary<int, long> playerMap;

    private PlayerOL enemy;

    public AIPokeBTTree(PlayerOL player)
        : base(player) {

    }

    protected override void Config() {
        actionType = AIActionType.poke;
        base.Config();
    }

    /// <summary>检查是否开始找寻目标
    /// 
    /// </summary>
    /// <returns></returns>
    protected override bool CheckBegin() {
        isDoing = false;
        //是否达到指定时间
        if (!player.AIData.IsTimeOver(actionType)) {
            return false;
        }
        player.AIData.ResetTime(actionType);
        AIConfig aiConfig = AIConfig.Get(player.AIData.id);
        AIVo aiValue = aiConfig.GetData(actionType);
        List<PlayerOL> playerList = PlayerMgrOL.Instance.PlayerList;
        if (playerMap == null) {
            playerMap = new Dictionary<int, long>();
        } else {
            playerMap.Clear();
        }
        posHeap.Clear();
        posParser.gridId = player.GetPosGridId();
        for (int i = 0; i < playerList.Count; i++) {
            PlayerOL playerOther = playerList[i];
            //仅仅寻找马上要死的玩家
            if (!playerOther.DataModel.IsDying)
            {
                continue;
            }
            if (playerOther.DataModel.PlayerID == player.DataModel.PlayerID) {
                continue;
            }
            // A TeamId below zero disables the team filter, so every other dying player is
            // eligible.
            if (player.DataModel.TeamId >= 0 && playerOther.DataModel.TeamId == player.DataModel.TeamId) {
                continue;
            }
            playerPos.gridId = playerOther.GetPosGridId();
            if (playerPos.gridId == posParser.gridId) {
                continue;
            }
            if (CheckDanger(playerPos.gridId, 0.25f)) {
                continue;
            }

            GridPosVo pos = posParser.GetAbs(playerPos);
            if (pos.GridX > aiValue.width || pos.GridZ > aiValue.height) {
                continue;
            }
            // The roll happens once per eligible candidate, and one failure abandons the whole
            // search. For example, with RandomPercent 50 and two candidates, the search continues
            // only 25% of the time.
            if (!IsActiveByRandom())
            {
                return false;
            }
            //添加可搜索的点
            //进入寻找
            pos.gridId = playerPos.gridId;
            posHeap.Add(pos);
            if (!playerMap.ContainsKey(playerPos.gridId)) {
                playerMap.Add(playerPos.gridId, playerOther.DataModel.PlayerID);
            }
        }
        while (posHeap.Count > 0) {
            GridPosVo goalPos = posHeap.Pop();
            MapCodeInfoX mapInfoX = SceneInterfaceOL.Instance.BigGridInfo;
            int key =mapInfoX.defaultFindKey;
            // Uses the big grid's default key and passes width and height to the search as limits.
            List<GridPosVo> movePath = mapInfoX.AStarFind(key, posParser, goalPos, player.LastBombGridId, aiValue.width, aiValue.height);
            isDoing = SetMovePath(movePath);
            if (isDoing) {
                // The enemy is looked up by the player ID stored for the popped goal grid.
                enemy = PlayerMgrOL.Instance.GetPlayer(playerMap[goalPos.gridId]);
                break;
            }
        }
        return isDoing;
    }
    /// <summary> 开始
    /// 
    /// </summary>
    public override void Begin() {
        IsMoving = GoToPos(targetPos);
        if (!IsMoving)
        {
            isDoing = false;
        }
        base.Begin();
    }

    /// <summary>
    /// 不断检查是否达到目标和危险就终止，
    /// 终止条件
    ///  执行完毕，
    ///  未执行完毕
    ///     1如果有bomb存在则要拆弹
    ///     2如果无路可走，移动攻击点
    /// </summary>
    protected override bool CheckStep() {
        // The step ends when there is no enemy, when IsAlive is true for it, or when
        // DataModel.IsDead is set.
        if (enemy == null || enemy.IsAlive() || 
            enemy.DataModel.IsDead) {
            return false;
        }

        // Danger at the goal grid is checked with a 0.5 second offset before the path itself.
        if (CheckDanger(targetPos.gridId, 0.5f)) {
            return false;
        }

        if (!CheckPath())
        {
            return false;
        }
        if (player.motionInfo.IsVirtualMoving()) {
            // While a segment is in motion, CheckDestroBox runs on every step and may send a
            // place-bomb request each time.
            CheckDestroBox();
            return true;
        }
        if (keyPosList == null) {
            return false;
        }
        if (keyPosList.Count > 0) {
            GoNextPos();
        } else {
            OnArrivePos();
        }
        return true;
    }

    protected override void OnArrivePos() {
        // Arrival ends the tree, and no step is taken on the enemy's grid.
        End();
    }

    public override void End() {
        // The enemy reference is dropped before the base End clears the path and action type.
        enemy = null;
        base.End();
    }
}
