/*
 * Drives an AI player toward a dying teammate. It requires the player to have a team and accepts
 * only dying players with the same TeamId. Filtering by grid, danger and range, the random roll,
 * the nearest-first A* search and the playerMap lookup follow the same steps as the poke tree.
 * While walking it may place bombs near boxes, except when the friend is in line within blast
 * range.
 */
using System.Collections.Generic;
using UnityEngine;
public class AIRescueBTTree : AIPlayerBT {
    /// <summary>备用点
    /// 
    /// 一个地图包含本身8个点
    /// </summary>
    private GridPosVo playerPos = new GridPosVo();
    /// <summary>
    /// Maps a candidate grid to the teammate's player ID. The first player found on a grid keeps
    /// it.
    /// </summary>
    private Dictionary<int, long> playerMap;
    private PlayerOL friend;

    public AIRescueBTTree(PlayerOL player)
        : base(player) {

    }

    protected override void Config() {
        actionType = AIActionType.rescue;
        base.Config();
    }

    /// <summary>检查是否开始找寻目标
    /// 
    /// </summary>
    /// <returns></returns>
    protected override bool  CheckBegin() {
        /// 没有组不能判断是否可以找队友
        if (player.DataModel.TeamId < 0) {
            // A negative TeamId means no team, so rescue never starts and the action timer is left
            // untouched.
            return false;
        }
        if (!player.AIData.IsTimeOver(actionType)) {
            return false;
        }
        player.AIData.ResetTime(actionType);
        isDoing = false;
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
            if (!playerOther.DataModel.IsDying)
            {
                continue;
            }
            if (playerOther.DataModel.PlayerID == player.DataModel.PlayerID) {
                continue;
            }
            if (playerOther.DataModel.TeamId != player.DataModel.TeamId) {
                continue;
            }
            playerPos.gridId = playerOther.GetPosGridId();
            if (playerPos.gridId == posParser.gridId) {
                continue;
            }
            if (CheckDanger(playerPos.gridId, 0.25f)) {
                continue;
            }
            /// 进入寻找
            GridPosVo pos = posParser.GetAbs(playerPos);
            if (pos.GridX > aiValue.width || pos.GridZ > aiValue.height) {
                continue;
            }

            // One failed roll for any eligible teammate abandons the whole search.
            if (!IsActiveByRandom())
            {
                return false;
            }

            pos.gridId = playerPos.gridId;

            posHeap.Add(pos);
            if (!playerMap.ContainsKey(playerPos.gridId)) {
                playerMap.Add(playerPos.gridId, playerOther.DataModel.PlayerID);
            }
        }
        while (posHeap.Count > 0) {
            GridPosVo goalPos = posHeap.Pop();
            MapCodeInfoX mapInfoX = SceneInterfaceOL.Instance.BigGridInfo;
            int key = mapInfoX.defaultFindKey;
            List<GridPosVo> movePath = mapInfoX.AStarFind(key, posParser, goalPos, player.LastBombGridId, aiValue.width, aiValue.height);
            isDoing = SetMovePath(movePath);
            if (isDoing) {
                // friend is set only after a path to that teammate's grid is found.
                friend = PlayerMgrOL.Instance.GetPlayer(playerMap[goalPos.gridId]);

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

    /// <summary> 不断检查是否达到目标和危险就终止，
    /// 
    /// 终止条件
    ///  执行完毕，
    ///  未执行完毕
    ///     1如果有bomb存在则要拆弹
    /// </summary>
    protected override bool CheckStep() {
        // The step ends when there is no friend, when IsAlive is true for it, or when it is dead.
        if (friend == null || friend.IsAlive() || friend.DataModel.IsDead) {
            return false;
        }
        if (!CheckPath()) {
            return false;
        }
        // Here the path is validated first, then the goal grid is checked for danger with a 0.25
        // second offset.
        if (CheckDanger(targetPos.gridId, 0.25f)) {
            return false;
        }
        if (player.motionInfo.IsVirtualMoving()) {
            CheckDestroBox(); //允许边走边放 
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
        End();
    }

    public override void End() {
        friend = null;
        base.End();
    }

    /// <summary>填放炸弹
    /// 
    /// </summary>
    protected override bool CheckDestroBox() {
        bool hasBox = false;
        // Reached only from CheckStep after friend was checked to be non-null.
        posParser.gridId = player.GetPosGridId();
        playerPos.gridId = friend.GetPosGridId();
        // playerPos holds the grid of the friend being rescued. No bomb is placed when that
        // grid is in line within blast range, e.g. power 3 and distance 2.
        if (posParser.GridX == playerPos.GridX || posParser.GridZ == playerPos.GridZ) {
            if (posParser.MaxSide(playerPos) <= player.DataModel.TotalBallPower) {
                return false;
            }
        }
        // Otherwise the base box scan decides, and it also refuses when a live bomb is already on
        // the player's grid.
        hasBox = base.CheckDestroBox();
        return hasBox;
    }
}
