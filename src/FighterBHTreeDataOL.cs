/*
 * Per-fighter behaviour-tree state: movement direction, navigation target, control status, skill
 * config and death, plus cached target lists for AI checks. Setters keep these consistent. A new
 * control status cancels the skill and movement, and a new skill stops movement. Death clears the
 * skill and movement, and while KillerID is above 0 it blocks control status changes until ReLife
 * sets it to -1. The class also interpolates the server-reported position through a MotionInfo,
 * and scans players and props within a cell rectangle to fill the poke-dying and prop caches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
    public class FighterBHTreeDataOL : IDisposable
    {
        private FighterOL fighter;
        private PlayerOL player;

        uint checkBombRange;
        MotionInfo motionInfo;
        /// <summary>
        /// Half-extents of the search rectangles in cells: a target counts when it is at most 8
        /// cells away on X and at most 4 on Z.
        /// </summary>
        private int pokeDyingWidth = 8;
        private int pokeDyingHeight = 4;
        private int getPropWidth = 8;
        private int getPropHeight = 4;

        public FighterBHTreeDataOL(FighterOL fighter)
        {
            this.fighter = fighter;
            player = fighter as PlayerOL;
            checkBombRange = GameConfig.AIWalkRange * 2u;
            motionInfo = new MotionInfo();
            motionInfo.useRealTime = false;
            motionInfo.MagnitudeFlag = 0.15f;
            DangerousRangeCache = new List<GridCell>(49);
            PokeDyingTargets = new List<PlayerOL>(6);
            GetPropTargets = new List<PropOL>(63);
        }

        #region State
        public long KillerID { get; private set; }
        public FighterCtrlDataModel CtrlDataModel { get; private set; }
        public SkillConfig SkillCfg { get; private set; }

        public Vector3 NormalMoveDir { get; private set; }
        /// <summary>
        /// Moving means the stored direction is non-zero; StopMove sets it to Vector3.zero.
        /// </summary>
        public bool IsMoving { get { return !MathUtil.IsZero(NormalMoveDir); } }

        public Vector3 DestinationPos { get; private set; }
        public bool IsNavigating { get; private set; }

        public bool InDanger{ get; set; }
        public bool CanPokeDying { get; set; }
        public bool CanGetProp { get; set; }
        #endregion

        #region AI Cache
        public List<GridCell> DangerousRangeCache { get; private set; }
        public List<PlayerOL> PokeDyingTargets { get; private set; }
        public List<PropOL> GetPropTargets { get; private set; }
        #endregion

        #region Check
        public bool InDestroying { get; set; }
        public bool InAttack { get; set; }
        #endregion

        #region MotionInfo
        public bool IsServerMoving { get { return motionInfo.isMoving; } }
        public void AddServerPos(Vector3 targetPos)
        {
            // Starts a straight motion from the player's current position to the server position,
            // lasting GameConfig.StepSendMotion.
            motionInfo.MoveLine(player.position, targetPos);
            motionInfo.totalTime = GameConfig.StepSendMotion;
        }
        public Vector3 GetCurrentPos()
        {
            Vector3 currPosition = player.position;
            float tmpST = motionInfo.progress;
            // For example, progress 0.2 still lerps by 0.75, while 0.9 lerps by 0.9.
            if (tmpST < 0.75f) tmpST = 0.75f;//只有25%补间
            currPosition = Vector3.Lerp(currPosition, motionInfo.currentPosf, tmpST);
            return currPosition;
        }
        #endregion

        #region Func
        public void SetMoveData(Vector3 dir)
        {
            NormalMoveDir = dir;
        }
        public void StopMove()
        {
            SetMoveData(Vector3.zero);
        }

        /// <summary>
        /// KillerID above 0 marks the fighter dead, and SetCtrlStatus then ignores calls.
        /// </summary>
        public void SetDead(long killerID)
        {
            KillerID = killerID;
            SetCtrlStatus(null);
            SetSkillData(null);
            StopMove();
        }

        public void ReLife()
        {
            KillerID = -1;
        }

        public void SetCtrlStatus(FighterCtrlDataModel value)
        {
            if (KillerID > 0) return;//死亡状态不受控制
            CtrlDataModel = value;
            // Any new control status, including null, cancels the skill and movement.
            SetSkillData(null);
            StopMove();
        }

        public void ClearCtrlStatus()
        {
            CtrlDataModel = null;
        }

        public void SetSkillData(SkillConfig cfg)
        {
            // Passing null is how a skill is cancelled; a non-null skill also stops movement.
            if (cfg == null)
            {
                StopSkill();
                return;
            }
            SkillCfg = cfg;
            StopMove();
        }

        public void StopSkill()
        {
            SkillCfg = null;
        }

        public void StartNav(Vector3 destination)
        {
            IsNavigating = true;
            DestinationPos = destination;
        }

        public void StopNav()
        {
            IsNavigating = false;
            // Vector3.zero marks no destination.
            DestinationPos = Vector3.zero;
        }
        #endregion

        /// <summary>
        /// Only empties the caches; the lists stay usable.
        /// </summary>
        public void Dispose()
        {
            DangerousRangeCache.Clear();
            PokeDyingTargets.Clear();
            GetPropTargets.Clear();
        }

        #region Check Target
        public bool DoCheckInDager()
        {
            return false;
        }
        public bool DoCheckCanPokeDying()
        {
            // Once CanPokeDying is true, the cached targets are reused without a rescan until the
            // flag is set false again.
            if (!CanPokeDying)
            {
                PokeDyingTargets.Clear();
                List<PlayerOL> dyingList = PlayerMgrOL.Instance.PlayerList;
                for (int i = 0; i < dyingList.Count; i++)
                {
                    PlayerOL target = dyingList[i];
                    //忽略自己
                    if (target.DataModel.PlayerID == player.DataModel.PlayerID) continue;
                    //过滤出其他死亡玩家,距离小于一定范围
                    if (target.DataModel.IsDying && CheckPokeDyingRange(target.DataModel.CellX, target.DataModel.CellZ))
                    {
                        PokeDyingTargets.Add(target);
                    }
                }
                // The flag only turns true here, when at least one target was found.
                if (PokeDyingTargets.Count > 0) CanPokeDying = true;
            }
            return CanPokeDying;
        }
        private bool CheckPokeDyingRange(int x, int z)
        {
            int subX = Mathf.Abs(player.DataModel.CellX - x);
            int subZ = Mathf.Abs(player.DataModel.CellZ - z);
            // The rectangle is inclusive: a target at dx 8, dz 4 counts, while one at dx 9 does
            // not.
            if (subX <= pokeDyingWidth && subZ <= pokeDyingHeight) return true;
            return false;
        }
        /// <summary>
        /// Same caching as DoCheckCanPokeDying, applied to scene props within the 8 by 4 cell
        /// rectangle and skipping effect types 101 and 102.
        /// </summary>
        public bool DoCheckCanGetProp()
        {
            if (!CanGetProp)
            {
                GetPropTargets.Clear();
                foreach (PropOL target in SceneMgrOL.Instance.Props.Values)
                {
                    //筛选出远程武器和盾牌
                    if (target.DataModel.PropCfg.EffectType != 102 && target.DataModel.PropCfg.EffectType != 101)
                    {
                        if (CheckGetPropRange(target.DataModel.CellX, target.DataModel.CellZ))
                        {
                            GetPropTargets.Add(target);
                        }
                    }
                }
                if (GetPropTargets.Count > 0) CanGetProp = true;
            }
            return CanGetProp;
        }
        private bool CheckGetPropRange(int x, int z)
        {
            int subX = Mathf.Abs(player.DataModel.CellX - x);
            int subZ = Mathf.Abs(player.DataModel.CellZ - z);
            if (subX <= getPropWidth && subZ <= getPropHeight) return true;
            return false;
        }
        #endregion
    }
