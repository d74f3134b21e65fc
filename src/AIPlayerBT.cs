/*
 * Base class shared by the AI action trees. It holds the player, the candidate heap, the big-grid
 * path (pathList), the tile nodes still to walk (keyPosList) and the target grid. Subclasses fill
 * pathList through SetMovePath in CheckBegin. Begin then calls GoToPos, which turns the path into
 * keyPosList and issues the first segment via GoNextPos. Each CheckStep validates the path with
 * CheckPath and either sends the next segment or calls OnArrivePos. posParser and posParser2 are
 * scratch positions that many methods overwrite, so a value in them holds only until the next call
 * that sets them.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Text;

/// <summary>行为树基类
/// 
/// </summary>
public class AIPlayerBT : AIBehaviorTree {
    /// <summary>一个玩家对象
    /// 
    /// </summary>
    protected PlayerOL player;

    /// <summary>目标位置
    /// 
    /// </summary>
    protected GridPosVo targetPos = new GridPosVo();


    /// <summary>
    /// Tile positions still to walk. GoNextPos takes entries from the end, so the last entry is the
    /// next one walked.
    /// </summary>
    protected List<GridPosVo> keyPosList;

    /// <summary> 下标用
    /// 
    /// </summary>
    protected GridPosVo posParser = new GridPosVo();
    /// <summary>
    /// A second scratch position. It is used for comparison targets, tile-map goals and neighbour
    /// probes.
    /// </summary>
    protected GridPosVo posParser2 = new GridPosVo();

    /// <summary>非法格子
    /// 
    /// </summary>
    protected int unvalidGridId = -1;


    /// <summary> 巡逻路径
    /// 
    /// </summary>
    protected List<GridPosVo> pathList;

    /// <summary>目标列表用堆
    /// 
    /// </summary>
    protected MinHeap<GridPosVo> posHeap;

    /// <summary>发送三个消息用协议类
    /// 
    /// </summary>
    private static AIProtoCtrl mMvc;
    /// <summary>
    /// mMvc is static, so all AI trees share one AIProtoCtrl, created on first access. Its move
    /// frame counter is therefore shared as well.
    /// </summary>
    protected AIProtoCtrl mvc {
        get {
            if (mMvc == null) {
                mMvc = new AIProtoCtrl();
            }
            return mMvc;
        }
    }

    protected bool IsMoving;

    protected bool debug;

    /// <summary>
    /// Percent chance that IsActiveByRandom passes. It is replaced by the configured value in
    /// ConfigPriority.
    /// </summary>
    protected int RandomPercent = 100;

    public AIPlayerBT(PlayerOL player) {
        SetPlayer(player);
        ConfigPriority();
        // The heap orders entries with SortPos, which reads the player's current grid at every
        // comparison.
        posHeap = new MinHeap<GridPosVo>(SortPos);
    }

    public virtual void SetPlayer(PlayerOL player) {
        this.player = player;
    }

    public override void Begin() {
        // Only a tree that actually started records its action type on AIData and resets the
        // forceMove timer.
        if (isDoing) {
            player.AIData.actionType = actionType;
            player.AIData.ResetTime(AIActionType.forceMove);
        }
    }

    protected override bool CheckStep() {
        bool toWalk = base.CheckStep();
        return toWalk;
    }

    protected void ShowPath(List<GridPosVo> posList, bool isBigGrid= false){
    }
    protected void Print(params object[] logs) {
    }

    /// <summary>
    /// 只设置优先级和权重
    /// </summary>
    protected virtual void ConfigPriority() {
        // If there is no config entry for this action, the tree gets priority 1000 and always
        // passes the random roll.
        AIVo aiValue = AIConfig.Get(player.AIData.id).GetData(actionType);
        if (aiValue == null) {
            Priority = 1000;
            RandomPercent = 100;
        } else {
            RandomPercent = aiValue.value;
            Priority = aiValue.priority;
        }
    }

    protected bool IsActiveByRandom()
    {
        int rdom = UnityEngine.Random.Range(0, 100);
        // For example, RandomPercent 30 passes for rolls 0 to 29, which is 30 out of 100. A value
        // of 100 or more always passes, and 0 never does.
        return rdom < RandomPercent;
    }

    /// <summary> 计算pos在player中心点上的大地图格子坐标
    /// 
    /// </summary>
    /// <descript> MinHeap堆的排序条件</descript>
    /// <param pos="a"></param>
    /// <param pos="b"></param>
    /// <returns></returns>
    protected virtual int SortPos(GridPosVo a, GridPosVo b) {
        // A smaller squared distance sorts first, so Pop returns the nearest candidate. Every
        // comparison overwrites posParser with the player's grid.
        posParser.gridId = player.GetPosGridId();
        return a.sqrMagnitude(posParser) - b.sqrMagnitude(posParser);
    }

    /// <summary> 检查危险
    /// 
    /// 当前地块是否危险
    /// 当前时间下 移动等没有时间下是否危险 , 带偏移走过去就会死亡
    /// </summary>
    /// <param name="mpos"></param>
    protected bool CheckDanger(int gridId, float offsetTime = 0f ) {
        MapCodeInfoX mapInfo = SceneInterfaceOL.Instance.BigGridInfo;
        // With an offset, the check is timed. The travel time is distance divided by TotalSpeed,
        // for example 3 / 6 = 0.5, and it is passed to CheckWarning along with the offset. An
        // invincible player with more than 0.5 s of buff left is never in danger. Without an
        // offset, any warning count above zero counts as danger.
        if (offsetTime > 0f) {
            if (player.DataModel.IsInvincible && 
                Singleton<BuffMgrOL>.Instance.GetBuffLeftTime(player.DataModel.PlayerID) > 0.5f){
                    return false;
                }
            //进入这个格子的时间
            posParser.gridId = player.GetPosGridId();
            posParser2.gridId = gridId;
            float distance = GridPosVo.GetDistance(posParser,posParser2);
            float moveTime = distance / player.DataModel.TotalSpeed;
            return mapInfo.CheckWarning(gridId, moveTime, offsetTime);
        }
        return mapInfo.GetWarningCount(gridId) > 0;
    }

    protected string PathToString(List<GridPosVo> posList) {
        // Formats the path as "[x, z]" pairs separated by commas, and returns an empty string for
        // an empty list.
        StringBuilder sb = new StringBuilder();
        int count = posList.Count;
        for (int i = 0; i < count; i++) {
            if (i > 0) {
                sb.Append(",");
            }
            sb.Append("[" + posList[i].GridX + ", " + posList[i].GridZ + "]");
        }
        return sb.ToString(0, sb.Length);
    }

    /// <summary> 动态走格子的算法
    /// 
    /// 绑定每一次目标地点的行走计算，如果碰撞墙壁 只有两个情况下之后Arrive(),一个是无路可走 ，一个是进入bomb
    /// </summary>
    protected void GoNextPos() {
        // Pops the last node and skips nodes equal to the player's current tile while others
        // remain. It then starts a straight MoveLine to that node, turns the face toward it and
        // sends the move.
        Vector3 currentPos = player.motionInfo.currentPos;
        GridPosVo oneGridPos = keyPosList[keyPosList.Count - 1];
        keyPosList.Remove(oneGridPos);
        while (oneGridPos.Equals(player.motionInfo.GridPos) && keyPosList.Count > 0)
        {
            oneGridPos = keyPosList[keyPosList.Count - 1];
            keyPosList.Remove(oneGridPos);
        }
        Vector3 targetPos = new Vector3(oneGridPos.GridX, 0, oneGridPos.GridZ);
        Vector3 tdire = targetPos - currentPos;
        float toward = MapCodeInfo.ToAngle(tdire.x, tdire.z);
        // The angle from ToAngle is mirrored as 360 - angle and normalized by Format360, then
        // floored to an integer face direction.
        toward = MapCodeInfo.Format360(360 - toward);
        posParser.gridId = player.GetPosGridId();
        player.motionInfo.MoveLine(currentPos, targetPos);
        player.SetFaceDir((int)Mathf.FloorToInt((float)(toward)));
        /// 协议发送区域
        mvc.SendMove(player);
    }

    /// <summary> 到达
    /// 
    /// 比如一排Bomb 知道最后一个点
    /// </summary>
    protected virtual void OnArrivePos() {
        // Refreshes posParser to the player's grid and drops the whole path, which also sets
        // IsMoving false.
        posParser.gridId = player.GetPosGridId();
        ClearPath();
    }

    /// <summary> 检查路径
    /// 
    /// </summary>
    protected bool CheckPath(bool hasDangers=false, GridPosVo myPos = null) {
        // Index 0 of pathList is the goal end. The loop checks grids from the goal back until it
        // meets the player's grid, so only grids still ahead must be movable and, with hasDangers,
        // not dangerous at a 0.25 s offset. An empty or null path fails.
        if (pathList == null || pathList.Count < 1)
        {
            return false;
        }
        if (myPos==null){
            // With no position given, posParser is used and is refreshed to the player's grid.
            myPos = posParser;
            myPos.gridId = player.GetPosGridId();
        }

        if (targetPos.gridId < 0)
        {
            targetPos.gridId = pathList[0].gridId;
        }
        MapCodeInfoX mapInfo = SceneInterfaceOL.Instance.BigGridInfo;
        for (int i = 0; i < pathList.Count; i++)
        {
            GridPosVo pos = pathList[i];
            if (pos.Equals(myPos)){
                break;
            }
            if (!mapInfo.CheckMoveable(pos, player.LastBombGridId))
            {
                return false;
            }
            if (hasDangers && CheckDanger(pos.gridId, 0.25f)){
                return false;
            }
        }
        return true;
    }

    protected bool SetMovePath(List<GridPosVo> list)
    {
        pathList = list;
        // targetPos is reset first, so a failed search leaves it at -1. On success it becomes
        // list[0], the goal end of the path.
        targetPos.gridId = -1;
        if(list == null || list.Count <=0)
        {
            return false;
        }
        targetPos.gridId = list[0].gridId;
        return true;
    }

    protected virtual void ClearPath()
    {
        targetPos.gridId = -1;
        keyPosList = null;
        pathList = null;
        // Clearing IsMoving makes the patrol CheckStep stop on its next call.
        IsMoving = false;
    }

    /// <summary>
    /// 去已经存储的路径
    /// </summary>
    /// <param name="gridPos">目标格子</param>
    /// <param name="findKey">查找路径方法</param>
    /// <returns></returns>
    protected bool GoToPos(GridPosVo gridPos, int findKey = 0)
    {
        // Arriving is reported as success: if the player already stands on the target, or the
        // target is not movable and LessThanSide with 1 holds, OnArrivePos runs and true is
        // returned.
        targetPos.gridId = gridPos.gridId;
        player.AIData.targetPos.gridId = targetPos.gridId;
        MapCodeInfoX mapInfo = SceneInterfaceOL.Instance.MapCodeInfo;
        MapCodeInfoX bigInfo = SceneInterfaceOL.Instance.BigGridInfo;
        bool isValidTargetPos = bigInfo.CheckMoveable(targetPos, player.LastBombGridId);
        keyPosList = null;
        posParser.gridId = player.GetPosGridId();
        if (targetPos.gridId == posParser.gridId)
        {
            OnArrivePos();
            return true;
        }
        if (!isValidTargetPos && targetPos.LessThanSide(posParser,1, false))
        {
            OnArrivePos();
            return true;
        }
        GridPosVo startPos = player.motionInfo.GridPos;
        // A fresh A* search on the tile map, aimed at the tile position BigGridToPos gives for the
        // big grid, runs only when pathList is empty. Otherwise the stored big-grid path is
        // converted node by node.
        bool needFind = pathList == null || pathList.Count < 1;
        if (needFind)
        {
            Vector3 targetPosX2 = mapInfo.BigGridToPos(gridPos.GridX, gridPos.GridZ);
            GridPosVo mpos = posParser2;
            mpos.GridX = Mathf.FloorToInt(targetPosX2.x);
            mpos.GridZ = Mathf.FloorToInt(targetPosX2.z);
            if (findKey == 0)
            {
                findKey = mapInfo.defaultFindKey;
            }
            keyPosList = mapInfo.AStarFind(findKey, startPos, mpos, player.LastBombGridId);
        }
        else
        {
            keyPosList = new List<GridPosVo>();
            for (int i = 0; i < pathList.Count; i++)
            {
                GridPosVo oneGridPos = pathList[i];
                // Big-grid nodes that have become blocked are dropped instead of failing the whole
                // move.
                if (bigInfo.CheckMoveable(oneGridPos, player.LastBombGridId))
                {
                    keyPosList.Add(mapInfo.BigToTilePos(oneGridPos));
                }
            }
        }
        if (keyPosList == null || keyPosList.Count <= 0)
        {
            // With no nodes to walk, the AI target is cleared and the caller marks the move as
            // failed.
            player.AIData.targetPos.gridId = -1;
            return false;
        }
        ShowPath(keyPosList);
        // keyPosList is replaced by GetPathKeyList's result before the first segment is issued.
        keyPosList = mapInfo.GetPathKeyList(keyPosList);
        GoNextPos();
        return true;
    }

    public override void End() {
        // The AIData action type is reset only while this tree still owns it, so ending one tree
        // leaves another tree's action in place.
        if (player.AIData != null && actionType == player.AIData.actionType) {
            player.AIData.actionType = AIActionType.nothing;
        }
        ClearPath();
        base.End();
    }

    protected bool HasBox(int gridId) {
        return NpcMgrOL.Instance.CanDestroy(gridId);
    }

    /// <summary>填放炸弹
    /// 
    /// </summary>
    protected virtual bool CheckDestroBox() {
        // No bomb is placed if a live bomb already sits on the player's grid. Otherwise the scan
        // probes right, left, up and down at distance 1, then at 2, up to TotalBallPower, and
        // stops at the first destroyable NPC.
        posParser.gridId = player.GetPosGridId();
        //如果当前不安全,则不放炸弹
        if (BombMgrOL.Instance.HasALiveBomb(posParser.gridId)) {
            return false;
        }
        //检查炸弹是否可放
        bool hasBox = false;
        int power = player.DataModel.TotalBallPower;
        // pos is posParser2 itself, so each probe overwrites that shared scratch position.
        GridPosVo pos = posParser2;
        for (int i = 1; i <= power; i++) {
            pos.GridX = posParser.GridX + i;
            pos.GridZ = posParser.GridZ;
            if (HasBox(pos.gridId)) {
                hasBox = true;
                break;
            }
            pos.GridX = posParser.GridX - i;
            pos.GridZ = posParser.GridZ;
            if (HasBox(pos.gridId)) {
                hasBox = true;
                break;
            }
            pos.GridX = posParser.GridX;
            pos.GridZ = posParser.GridZ + i;
            if (HasBox(pos.gridId)) {
                hasBox = true;
                break;
            }
            pos.GridX = posParser.GridX;
            pos.GridZ = posParser.GridZ - i;
            if (HasBox(pos.gridId)) {
                hasBox = true;
                break;
            }
        }
        if (hasBox) {
            hasBox = CheckPlaceBomb();
        }
        return hasBox;
    }
    protected bool CheckPlaceBomb() {
        posParser.gridId = player.GetPosGridId();
        // The request is sent without further checks, and the method always returns true.
        mvc.PlaceBomb(player);
        return true;
    }
}
