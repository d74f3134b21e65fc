/*
 * Moves the player off a dangerous cell. CheckBegin fires only when the current cell is in danger,
 * then searches for another cell that CheckBreak finds not dangerous; CheckStep walks there and
 * ends the node on arrival. The node also sets AIData.IsTrapped.
 */
using System.Collections.Generic;

public class AIDodgeBTTree : AIPlayerBT
{
    public AIDodgeBTTree(PlayerOL player) : base(player) { }

    protected override void Config()
    {
        actionType = AIActionType.dodge;
        base.Config();
    }

    protected int CheckBreak(GridPosVo pos)
    {
        // The start cell is not accepted even when it is safe.
        if (pos.gridId == posParser.gridId)
            return 0;

        if (CheckDanger(pos.gridId, 0f))
            return 0;

        return 1;
    }

    protected override bool CheckBegin()
    {
        if (!player.AIData.IsTimeOver(actionType))
            return false;
        player.AIData.ResetTime(actionType);
		
		// No new dodge starts while a virtual move is in progress.
		if(player.motionInfo.IsVirtualMoving())
		{
			return false;
		}
		
        posParser.gridId = player.GetPosGridId();
        if (!CheckDanger(posParser.gridId, 1f))
            return false;

        if (!player.AIData.CanBreak(actionType, posParser))
            return false;

        // Set before the search and then overwritten with the search's outcome; the two early
        // returns below leave it true.
        player.AIData.IsTrapped = true;

        //如果有攻击目标且未被围住
        if (player.AIData.actionType != AIActionType.patrol && player.AIData.targetPos.gridId > 0)
        {
            if (!CheckDanger(player.AIData.targetPos.gridId, 0.5f))
                return false;
        }

        if (!IsActiveByRandom())
            return false;

        AIConfig data = AIConfig.Get(player.AIData.id);
        AIVo vo = data.GetData(actionType);

        MapCodeInfoX info = SceneInterfaceOL.Instance.BigGridInfo;
        GridPosVo dest = new GridPosVo();
        int key = info.defaultFindKey;
        List<GridPosVo> list = info.AStarFindByBreak(key, posParser, CheckBreak, player.LastBombGridId, vo.width, vo.height, true, false);
        isDoing = SetMovePath(list);
        player.AIData.IsTrapped = !isDoing;
        return isDoing;
    }

    public override void Begin()
    {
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

        // Unlike the destroy and force-patrol trees, this path check passes false.
        if (!CheckPath(false, null))
            return false;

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
        base.OnArrivePos();
        End();
    }
}
