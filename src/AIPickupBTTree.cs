/*
 * Drives an AI player to pick up props. CheckBegin is gated by the action timer, a random roll and
 * AIData.CanBreak. It runs AStarFindByBreak from the player's grid, using CheckBreak as the
 * per-grid test and the configured width and height as limits, and keeps the returned path. Begin
 * walks the path via GoToPos, and CheckStep advances node by node. On arrival, any prop under the
 * player has its PickupTimes raised, the tree ends, and CheckBegin runs again straight away.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary> AI拾取道具
/// 
/// </summary>
public class AIPickupBTTree : AIPlayerBT {

    /// <summary>
    /// Big-grid search key built once in Config from 0, 3, 4, 5 and 8. It is used only for the
    /// AStarFindByBreak call.
    /// </summary>
    private int findKey;

    public AIPickupBTTree(PlayerOL player)
        : base(player) {

    }

    protected override void Config() {
        actionType = AIActionType.pickup;
        base.Config();


        MapCodeInfoX mapInfo = SceneInterfaceOL.Instance.BigGridInfo;
        findKey = mapInfo.GetFindKey(0, 3, 4, 5, 8);
    }

    public override void Begin() {
        // No key is passed here, so GoToPos uses the tile map's defaultFindKey if it needs a fresh
        // search.
        IsMoving = GoToPos(targetPos);
        if (!IsMoving)
        {
            unvalidGridId = targetPos.gridId;
            isDoing = false;
        }
        base.Begin();
    }

    public override void End() {
        // ClearPath runs before the base End, which clears the path again. This keeps keyPosList,
        // pathList and targetPos reset however End is reached.
        ClearPath();
        base.End();
    }

    protected override void OnArrivePos() {
        unvalidGridId = -1;
        Dictionary<int, PropOL> propMap = SceneMgrOL.Instance.Props;
        posParser.gridId = player.GetPosGridId();
        // PickupTimes counts arrivals on a prop's grid. CheckBreak rejects any prop with a nonzero
        // count, so the same prop is not sought again.
        if (propMap.ContainsKey(posParser.gridId))
        {
            PropOL prop = propMap[posParser.gridId];
            prop.PickupTimes++;
        }
        base.OnArrivePos();
        End();
        // The result of this new search is discarded here. It still resets the timer and may set
        // pathList and isDoing for the tree's next Begin.
        CheckBegin();
    }

    /// <summary> 中断执行条件
    /// 
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    protected int CheckBreak(GridPosVo pos) {
        // The return value steers AStarFindByBreak: 0 for a grid to pass over, -1 for a grid to
        // reject, and 1 for a prop worth reaching. The own grid, the last failed target and grids
        // dangerous at a 0.5 second offset are handled before props.
        if (pos.gridId == posParser.gridId) {
            //已经到了道具所在地点
            return 0;
        }
        if (pos.gridId == unvalidGridId) {
            //目标点不可行
            return -1;
        }
        if (CheckDanger(pos.gridId, 0.5f)) {
            //危险区域
            return -1;
        }
        Dictionary<int, PropOL> propMap = SceneMgrOL.Instance.Props;
        if (propMap.ContainsKey(pos.gridId))
        {
            PropOL prop = propMap[pos.gridId];
            if (prop.PickupTimes > 0)
            {
                return -1;
            }

            // Props with EffectType 101 or 102 are rejected. Every other prop that has not been
            // picked up returns 1.
            if (prop.DataModel.PropCfg.EffectType == 102)
            {
                return -1;
            }
            if (prop.DataModel.PropCfg.EffectType == 101)
            {
                return -1;
            }
            return 1;
        }
        return 0;
    }

    /// <summary> 拾取检查的初始化
    /// 
    /// </summary>
    /// <returns></returns>
    protected override bool CheckBegin() {
        if (!player.AIData.IsTimeOver(actionType))
        {
            return false;
        }
        player.AIData.ResetTime(actionType);
        if (!IsActiveByRandom())
        {
            return false;
        }
        posParser.gridId = player.GetPosGridId();
        // CanBreak receives the player's current grid in posParser. When it refuses, the attempt
        // stops after the timer has already been reset.
        if (!player.AIData.CanBreak(actionType, posParser))
        {
            return false;
        }
        AIConfig aiConfig = AIConfig.Get(player.AIData.id);
        AIVo aiData = aiConfig.GetData(actionType);
        MapCodeInfoX mapInfo = SceneInterfaceOL.Instance.BigGridInfo;
        List<GridPosVo> movePath = mapInfo.AStarFindByBreak(findKey, posParser, CheckBreak, player.LastBombGridId, aiData.width, aiData.height);
        isDoing = SetMovePath(movePath);
        return isDoing;
    }

    protected override bool CheckStep() {
        /// 是否死掉
        if (!player.IsAlive()) {
            return false;
        }
        // Without the danger flag, CheckPath only tests that the grids ahead of the player are
        // still movable.
        if (!CheckPath()) { 
            return false;
        }

        //动不动
        if (player.motionInfo.IsVirtualMoving()) {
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
}
