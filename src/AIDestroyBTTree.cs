/*
 * Looks for a destroyable block to bomb. CheckBegin searches with CheckBreak, SetMovePath stores
 * the route, and CheckStep walks it. On arrival, OnArrivePos places a bomb only if a cell outside
 * the player's range can still be reached. A target that GoToPos cannot reach is stored in
 * unvalidGridId so that the next search rejects it.
 */
using System.Collections.Generic;

public class AIDestroyBTTree : AIPlayerBT
{
    private int findKey;
    private GridPosVo newPos = new GridPosVo();
    private readonly int FOUND_MAX = 5;

    public AIDestroyBTTree(PlayerOL player) : base(player) { }

    protected override void Config()
    {
        actionType = AIActionType.destroy;
        base.Config();
        MapCodeInfoX info = SceneInterfaceOL.Instance.BigGridInfo;
        findKey = info.GetFindKey(0, 3, 4, 5, 8);
    }

    public override void Begin()
    {
        MapCodeInfoX info = SceneInterfaceOL.Instance.MapCodeInfo;
        IsMoving = GoToPos(targetPos, findKey);
        if (!IsMoving)
        {
            // The next CheckBreak returns -1 for this cell until OnArrivePos sets unvalidGridId
            // back to -1.
            unvalidGridId = targetPos.gridId;
            isDoing = false;
        }
        base.Begin();
    }

    protected override void OnArrivePos()
    {
        unvalidGridId = -1;
        // A gridId above zero marks a set target; the block must still be destroyable and in range
        // when the player arrives.
        if (targetPos.gridId > 0 && NpcMgrOL.Instance.CanDestroy(targetPos.gridId) && player.DataModel.IsInRange(targetPos))
        {
            posParser.gridId = player.GetPosGridId();
            MapCodeInfoX info = SceneInterfaceOL.Instance.BigGridInfo;
            // CheckSave returns 0 for cells inside the player's range and 1 for cells outside it,
            // and the bomb is placed only when this search returns a list.
            List<GridPosVo> list = info.AStarFindByBreak(findKey, posParser, CheckSave, player.LastBombGridId, 4, 4, true, false);
            if (list != null)
                CheckPlaceBomb();
        }
        base.OnArrivePos();
        End();
    }

    protected int CheckSave(GridPosVo pos)
    {
        if (player.DataModel.IsInRange(pos))
        {
            return 0;
        }
        return 1;
    }

    protected int CheckBreak(GridPosVo pos)
    {
        if (pos.gridId == posParser.gridId)
            return 0;

        if (pos.gridId == unvalidGridId)
            return -1;

        if (CheckDanger(pos.gridId, 0f))
            return -1;

        // A destroyable cell is rejected when the cell the search reached it from is dangerous.
        // For example, a crate reached from a warned cell returns -1.
        if (NpcMgrOL.Instance.CanDestroy(pos.gridId))
        {
            if (pos is FindGridPos)
            {
                FindGridPos tempPos = (FindGridPos)pos;
                tempPos = tempPos.parent;
                if (CheckDanger(tempPos.gridId, 0f))
                    return -1;
            }
            
            return 1;
        }
        
        return 0;
    }

    protected override bool CheckBegin()
    {
        if (!player.AIData.IsTimeOver(actionType))
            return false;
        player.AIData.ResetTime(actionType);
        if (player.DataModel.BombNumLeft < 1)
            return false;

        if (!IsActiveByRandom())
            return false;

        AIConfig data = AIConfig.Get(player.AIData.id);
        AIVo vo = data.GetData(actionType);

        MapCodeInfoX info = SceneInterfaceOL.Instance.BigGridInfo;
        posParser.gridId = player.GetPosGridId();
        // vo.width and vo.height bound the search, and whether SetMovePath accepts the result
        // becomes isDoing.
        List<GridPosVo> list = info.AStarFindByBreak(findKey, posParser, CheckBreak, player.LastBombGridId, vo.width, vo.height, false, false);
        isDoing = SetMovePath(list);
        return isDoing;
    }

    protected override bool CheckStep()
    {
        if (!player.IsAlive())
            return false;
        if (player.DataModel.BombNumLeft < 1)
            return false;

        // The route is dropped as soon as CheckPath(true, …) fails, the same test as in the
        // dodge and patrol trees.
        if (!CheckPath(true, null))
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
}
