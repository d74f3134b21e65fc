/*
 * Drives an AI player's patrol action. CheckBegin runs only when the per-action timer and a random
 * roll allow it. It collects candidate goal grids into posHeap, which is ordered by distance,
 * tries an A* search to each one nearest first, and keeps the first path found through
 * SetMovePath. If the player's TotalBallNum is at least a random 2 to 4, the candidates are
 * destroyable fixed NPC grids; otherwise they are other players' grids, in both cases limited by
 * the configured width and height. If no candidate gives a path, it searches toward the midpoint
 * between the player and the first candidate popped. Begin then walks via GoToPos, and CheckStep
 * issues one segment at a time until arrival calls End.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary> 巡逻行为树
/// 
/// </summary>
public class AIPatrolBTTree : AIPlayerBT {
    /// <summary> 巡查地图用的寻找连通区域的等级key
    /// 
    /// </summary>
    private int findKey;

    /// <summary>
    /// The base constructor has already stored the player, set priority and RandomPercent, and
    /// built posHeap before debug is turned off here.
    /// </summary>
    public AIPatrolBTTree(PlayerOL player)
        : base(player) {
        debug = false;
    }

    protected override void Config() {
        actionType = AIActionType.patrol;
        base.Config();
        MapCodeInfoX mapInfo = SceneInterfaceOL.Instance.BigGridInfo;
        // This key is computed once for the tree from the big-grid map. It is reused for every A*
        // search in CheckBegin and for the walk started in Begin.
        findKey = mapInfo.GetFindKey(0, 3, 4, 5);
    }
    /// <summary> 中断执行条件
    /// 
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    protected int CheckBreak(GridPosVo pos) {
        // Returns 0 for the player's own grid. Returns -1 for the last failed target or for a grid
        // that CheckDanger flags with a 1 second offset. Otherwise it returns 1 with a chance that
        // grows with squared distance.
        if (pos.gridId == posParser.gridId) {
            //已经到了可放泡泡地点
            return 0;
        }
        if (pos.gridId == unvalidGridId) {
            //目标点不可行
            return -1;
        }
        if (CheckDanger(pos.gridId, 1f)) {
            //危险区域
            return -1;
        }
        //可休息点要随机
        int sqrPos = posParser.sqrMagnitude(pos);
        int MinDis =4;
        // With MinDis 4, a squared distance of 4 gives (4-4+1)*10 = 10%, a distance of 9 gives
        // 60%, and 13 or more gives 100, which every roll from 0 to 99 passes. Closer grids never
        // return 1.
        if (sqrPos >= MinDis && Random.Range(0, 100) < (sqrPos - MinDis + 1) * 10) {
            return 1;
        }
        return 0;
    }

    /// <summary> 巡逻的节点是否可以执行
    /// 
    /// 准备数据和开始寻找
    /// </summary>
    /// <returns></returns>
    protected override bool CheckBegin() {
        // isDoing is cleared first, so every early return below leaves the action marked as not
        // running.
        isDoing = false;

        //是否超过了最小时间
        if (!player.AIData.IsTimeOver(actionType)) {
            return false;
        }
        //设置最后一次时间
        player.AIData.ResetTime(actionType);
        //通过随机算出 巡逻权重是否开始
        if (!IsActiveByRandom()) {
            return false;
        }
        // The action timer was reset before the random roll, so a failed roll still waits a full
        // interval before the next attempt.
        AIConfig aiConfig = AIConfig.Get(player.AIData.id);
        AIVo aiValue = aiConfig.GetData(actionType);
        MapCodeInfoX mapInfo = SceneInterfaceOL.Instance.BigGridInfo;
        // posHeap is shared across calls and is emptied here. posParser holds the player's grid
        // and is the origin both for the offsets below and for SortPos ordering.
        posHeap.Clear();
        posParser.gridId = player.GetPosGridId();
        // The integer Random.Range excludes its upper bound, so ramdomSize is 2, 3 or 4. For
        // example, with TotalBallNum 3, rolls of 2 or 3 search boxes and a roll of 4 searches
        // players.
        int ramdomSize = Random.Range(2, 5);
        if (ramdomSize <= player.DataModel.TotalBallNum){
            NpcMgrOL npcMgr = NpcMgrOL.Instance;
            foreach(int gridId in npcMgr.FixedNpcs.Keys){
                posParser2.gridId = gridId;
                //是否是DestroyableFixedNpc
                if (!npcMgr.CanDestroy(gridId))
                {
                    continue;
                }
                GridPosVo oneGridPos = posParser.GetAbs(posParser2);
                // The offset from GetAbs is compared per axis with the configured width and
                // height, and a candidate beyond either one is skipped.
                if (oneGridPos.GridX > aiValue.width || oneGridPos.GridZ > aiValue.height)
                {
                    continue;
                }

                //添加可搜索的点
                oneGridPos.gridId = gridId;
                posHeap.Add(oneGridPos);
            }

        }else{
            ///寻找附近的其他玩家
            List<PlayerOL>playerList = PlayerMgrOL.Instance.PlayerList;
            for (int i = 0; i < playerList.Count; i++)
            {
                PlayerOL playerOther = playerList[i];
                // Only the AI player itself is skipped in this branch. Team, life state and danger
                // are not checked here.
                if (playerOther.DataModel.PlayerID == player.DataModel.PlayerID)
                {
                    continue;
                }

                posParser2.gridId = playerOther.GetPosGridId();
                GridPosVo oneGridPos = posParser.GetAbs(posParser2);
                if (oneGridPos.GridX > aiValue.width || oneGridPos.GridZ > aiValue.height)
                {
                    continue;
                }
                //添加可搜索的点
                //进入寻找
                oneGridPos.gridId = posParser2.gridId;
                posHeap.Add(oneGridPos);

            }
        }
        // Candidates are popped nearest first. isFirst stores only the first popped goal in
        // posParser2, which the midpoint fallback uses.
        bool isFirst = true;
        while (posHeap.Count > 0) {
            GridPosVo goalPos = posHeap.Pop();
            List<GridPosVo> movePath = mapInfo.AStarFind(findKey, posParser, goalPos, player.LastBombGridId);
            // A null or empty path makes SetMovePath return false, so the loop moves on to the
            // next candidate.
            isDoing = SetMovePath(movePath);
            if (isFirst) {
                isFirst = false;
                posParser2.gridId = goalPos.gridId;
            }
            if (isDoing) {
                break;
            }
        }
        if (!isDoing) {
            /// 没有找到自然寻找一个靠近中心点的格子
            targetPos.GridX = (posParser.GridX + posParser2.GridX) >> 1;
            targetPos.GridZ = (posParser.GridZ + posParser2.GridZ) >> 1;
            List<GridPosVo> movePath = mapInfo.AStarFind(findKey, posParser, targetPos, player.LastBombGridId);
            isDoing = SetMovePath(movePath);
        }
        return isDoing;
    }
    //寻找可以选择方式
    public override void Begin() {
        MapCodeInfoX B_Info = SceneInterfaceOL.Instance.MapCodeInfo;
        // targetPos was set by SetMovePath to the goal end of the path. If GoToPos fails, that
        // grid becomes unvalidGridId and isDoing is cleared, so base.Begin does not record the
        // action.
        IsMoving = GoToPos(targetPos,findKey);
        if (!IsMoving)
        {
            unvalidGridId = targetPos.gridId;
            isDoing = false;
        }
        base.Begin();
    }

    /// <summary> 走下一步
    /// 
    /// </summary>
    protected override bool CheckStep() {
        /// 是否死掉
        if (!player.IsAlive()) {
            return false;
        }
        //运动中
        if (!IsMoving)
        {
            return false;
        }

        //快速判断是否危险
        if (!CheckPath(true))
        {
            return false;
        }


        //动不动 由节点列表初始剩余数目决定
        if (player.motionInfo.IsVirtualMoving()) {
            return true;
        }
        if (keyPosList == null) {
            return false;
        }
        // GoNextPos consumes keyPosList from its end. When no entries remain, the player has
        // arrived.
        if (keyPosList.Count > 0) {
            GoNextPos();
        } else {
            OnArrivePos();
        }
        return true;
    }

    /// <summary> 到达最后目标
    /// 
    /// </summary>
    protected override void OnArrivePos() {
        // Clearing unvalidGridId after a successful arrival lets a previously failed grid be
        // chosen again.
        unvalidGridId = -1;
        End();
    }
}
