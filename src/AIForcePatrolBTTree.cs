/*
 * Sends the player to a random cell away from its position once the forceMove timer has run out
 * and the random roll passes. It then walks the path until arrival or until a step check fails.
 * Cells that GoToPos cannot reach are stored in unvalidGridId and rejected by the next search.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIForcePatrolBTTree : AIPlayerBT
{
    public AIForcePatrolBTTree(PlayerOL player) : base(player) { }

    protected override void Config()
    {
        actionType = AIActionType.forceMove;
        base.Config();
    }

    protected int CheckBreak(GridPosVo pos)
    {
        if (pos.gridId == unvalidGridId)
            return -1;
        //离的越近就越容易被选择
        if (posParser.sqrMagnitude(pos) > 4 && Random.Range(0, 100) < 30)
            return 1;

        return 0;
    }

    protected override bool CheckBegin()
    {
        if (player.AIData.IsTimeOver(actionType) && IsActiveByRandom())
        {
            isDoing = false;
            //取得坐标对应的目标
            AIConfig data = AIConfig.Get(player.AIData.id);
            AIVo vo = data.GetData(actionType);

            MapCodeInfoX info = SceneInterfaceOL.Instance.BigGridInfo;
            posParser.gridId = player.GetPosGridId();
            int key = info.defaultFindKey;
            List<GridPosVo> list = info.AStarFindByBreak(key, posParser, CheckBreak, player.LastBombGridId, vo.width, vo.height, true, false);
            isDoing = SetMovePath(list);
        }
        return isDoing;
    }

    public override void Begin()
    {
        // The timer is reset here, after a path has been set, and not in CheckBegin, so a failed
        // roll or search does not reset it.
        player.AIData.ResetTime(actionType);
        IsMoving = GoToPos(targetPos, 0);
        if (!IsMoving)
        {
            unvalidGridId = targetPos.gridId;
            isDoing = false;
        }
        base.Begin();
    }

    protected override bool CheckStep()
    {
        if (!player.IsAlive())
            return false;

        if (!IsMoving)
            return false;

        if (!CheckPath(true, null))
            return false;

        //检查是否停留
        if (player.motionInfo.IsVirtualMoving())
        {
            return true;
        }

        if (keyPosList == null)
            return false;

        if (keyPosList.Count > 0)
        {
            GoNextPos();
        }
        else
        {
            OnArrivePos();
        }
        return true;
    }

    protected override void OnArrivePos()
    {
        unvalidGridId = -1;
        End();
    }
}
