/*
 * Chooses an enemy to chase and bomb. CheckBegin gathers opponents within the configured area and
 * tries FindPath on each; the first one it can reach becomes enemy. CheckStep then walks that path
 * and calls CheckAttack along the way, until the path runs out or the enemy dies. playerPos is
 * shared scratch space: CheckBegin, Begin and CheckAttack each overwrite its gridId before using
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIAttackBTTree : AIPlayerBT
{
    private PlayerOL enemy;
    /// <summary>
    /// Maps an enemy's grid id to its PlayerID, so a popped heap entry can be turned back into a
    /// player; when enemies share a cell, only the first one seen is kept.
    /// </summary>
    private Dictionary<int, long> playerMap;
    private int findKey;
    private GridPosVo playerPos = new GridPosVo();

    public AIAttackBTTree(PlayerOL player) : base(player) { }

    protected override void Config()
    {
        actionType = AIActionType.attack;
        
        base.Config();
        MapCodeInfoX info = SceneInterfaceOL.Instance.BigGridInfo;
        findKey = info.GetFindKey(0, 3, 4, 5, 8);
    }

    //路径合法性检测
    protected int CheckBreak(GridPosVo pos)
    {
        if (playerPos.Equals(pos))
            return 1;

        return 0;
    }

    protected override bool CheckBegin()
    {
        // The timer is reset as soon as it has run out, so every failed check below waits for the
        // timer again.
        if (!player.AIData.IsTimeOver(actionType))
            return false;
        player.AIData.ResetTime(actionType);
        isDoing = false;
        if (player.DataModel.BombNumLeft <= 0)
            return false;

        posParser.gridId = player.GetPosGridId();
        if (!player.AIData.CanBreak(actionType, posParser))
            return false;

        List<PlayerOL> list = PlayerMgrOL.Instance.PlayerList;
        AIConfig data = AIConfig.Get(player.AIData.id);
        AIVo vo = data.GetData(actionType);
        MapCodeInfoX info = SceneInterfaceOL.Instance.BigGridInfo;
        enemy = null;
        if (playerMap == null)
            playerMap = new Dictionary<int, long>();
        else
            playerMap.Clear();

        posHeap.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            PlayerOL tempPlayer = list[i];
            if (!tempPlayer.IsAlive())
                continue;

            if (tempPlayer.DataModel.PlayerID == player.DataModel.PlayerID)
                continue;

            // A negative own TeamId means no team, so every other living player counts as an
            // enemy.
            if (player.DataModel.TeamId >= 0 && tempPlayer.DataModel.TeamId == player.DataModel.TeamId)
                continue;

            // One roll is made per eligible enemy, and any failed roll ends the whole check with
            // false.
            if (!IsActiveByRandom())
                return false;

            playerPos.gridId = tempPlayer.GetPosGridId();
            GridPosVo playerAbsPos = posParser.GetAbs(playerPos);
            if (playerAbsPos.GridX > vo.width || playerAbsPos.GridZ > vo.height)
                continue;

            // This check and the bomb check both read posParser, which is the player's own cell,
            // so their result is the same for every candidate.
            if (info.GetWarningCount(posParser.gridId) > 1)
                continue;

            if (BombMgrOL.Instance.HasALiveBomb(posParser.gridId))
                continue;

            // Copying the enemy's grid id onto the heap entry is what lets playerMap find the
            // winner after Pop.
            playerAbsPos.gridId = playerPos.gridId;
            posHeap.Add(playerAbsPos);
            if (!playerMap.ContainsKey(playerPos.gridId))
                playerMap.Add(playerPos.gridId, tempPlayer.DataModel.PlayerID);
        }

        // Candidates are tried in Pop order. If no path is found to any of them, isDoing stays
        // false.
        while (posHeap.Count > 0)
        {
            GridPosVo tempPos = posHeap.Pop();
            if (FindPath(tempPos))
            {
                isDoing = true;
                enemy = PlayerMgrOL.Instance.GetPlayer(playerMap[tempPos.gridId]);
                break;
            }
        }
        return isDoing;
    }

    /// <summary>
    /// 寻找路径
    /// </summary>
    protected bool FindPath(GridPosVo pos)
    {
        AIConfig data = AIConfig.Get(player.AIData.id);
        AIVo vo = data.GetData(actionType);

        MapCodeInfoX info = SceneInterfaceOL.Instance.BigGridInfo;
        posParser.gridId = player.GetPosGridId();
        List<GridPosVo> list = info.AStarFind(findKey, posParser, pos, player.LastBombGridId, vo.width, vo.height);
        return SetMovePath(list);
    }

    public override void Begin()
    {
        playerPos.gridId = targetPos.gridId;
        IsMoving = GoToPos(targetPos, 0);
        // Clearing isDoing makes the next Update call CheckBegin again.
        if (!IsMoving)
            isDoing = false;
    }

    protected override bool CheckStep()
    {
        if (!player.IsAlive())
            return false;
        if (player.DataModel.BombNumLeft < 1)
            return false;

        //移动目标不存在
        if (enemy == null || !enemy.IsAlive())
            return false;

        // Called for its effect. CheckPlaceBomb runs only when the enemy is in range, because &&
        // short-circuits, and this first try also happens during a virtual move.
        if (CheckAttack())
        {
        }
        
        //攻击完后，走一格停一会
        if (player.motionInfo.IsVirtualMoving())
        {
            return true;
        }

        if (CheckAttack())
        {
        }

        if (keyPosList == null)
            return false;

        if (keyPosList.Count > 0)
        {
            GoNextPos();
        }
        else
        {
            // OnArrivePos ends the tree, so this step still returns true but the next Update
            // starts over with CheckBegin.
            OnArrivePos();
        }
        return true;
    }

    protected override void OnArrivePos()
    {
        CheckAttack();
        End();
    }

    public override void End()
    {
        enemy = null;
        base.End();
    }

    protected bool CheckAttack()
    {
        playerPos.gridId = enemy.GetPosGridId();
        // Relies on enemy being set, which CheckStep checks before it calls this.
        return player.DataModel.IsInRange(playerPos) && CheckPlaceBomb();
    }
}
