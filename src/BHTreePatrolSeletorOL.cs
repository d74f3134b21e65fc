/*
 * Behaviour-tree selector that makes a player wander between nearby cells. Every half second
 * without a target, it picks a random reachable cell near the player. It then navigates there
 * through its nav sequence until the move ends. While a target is set, DoCheck keeps returning
 * this selector. Update clears the target when the sequence reports the move finished, which lets
 * the timer run again. OnBegin relies on DoCheck having set the target first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
    public class BHTreePatrolSeletorOL : BHTreeSelectorBaseOL
    {
        NavMeshHit nmh;
        private GridCell target;
        private float doCheckInterval;
        private float doCheckTimeRemaining;
        /// <summary>
        /// Reused buffer of candidate cells. GetStandRange refills it on each check, and it is then
        /// narrowed to the drawn candidates.
        /// </summary>
        List<GridCell> walkableRange;

        public BHTreePatrolSeletorOL(FighterOL fighter) : base(fighter)
        {
            selectorType = BHTreeSelectorType.Patrol;
            doCheckInterval = 0.5f;
            doCheckTimeRemaining = doCheckInterval;
            walkableRange = new List<GridCell>(343);
        }

        /// <summary>
        /// Runs from the base constructor, before this class's constructor body, so it must not
        /// depend on fields set there.
        /// </summary>
        protected override void AddChild()
        {
            base.AddChild();
            childs.Add(new BHTreeNavSequenceOL(fighter));
        }

        public override BHTreeSelectorBaseOL DoCheck()
        {
            // An active patrol keeps control and skips the countdown, so the timer is frozen while
            // moving.
            if (target != null) return this;
            doCheckTimeRemaining -= Time.deltaTime;
            if (doCheckTimeRemaining <= 0f)
            {
                // Reset before searching, so a failed search also waits a full 0.5 s. Because the
                // countdown is frozen while a target is set, the next pick after a finished move
                // waits another 0.5 s.
                doCheckTimeRemaining = doCheckInterval;
                SceneInterfaceOL.Instance.GetStandRange(SceneInterfaceOL.Instance.CellPosToVector3(player.DataModel.CellX, player.DataModel.CellZ), walkableRange, GameConfig.AIWalkRange, false, true);
                walkableRange.Remove(new GridCell((byte)player.DataModel.CellX, (byte)player.DataModel.CellZ));
                List<GridCell> tmpCells = new List<GridCell>();
                // Draws random cells until three pass the path check or the pool is empty. Cells
                // that pass stay in the pool, so the same cell can be counted more than once.
                while (tmpCells.Count < 3 && walkableRange.Count > 0)
                {
                    int index = player.PlayerRandom.Next(0, walkableRange.Count);
                    Vector3 targetNavPos = SceneInterfaceOL.Instance.CellPosToVector3(walkableRange[index].X, walkableRange[index].Z);
                    NavMeshPath path = new NavMeshPath();
                    if (NavMesh.SamplePosition(targetNavPos, out nmh, CommonValue.SamplePositionDistance, -1) && !player.NavMeshAgent.CalculatePath(nmh.position, path) || path.status != NavMeshPathStatus.PathComplete)
                    {
                        // A cell that fails the NavMesh check leaves the pool so it cannot be
                        // drawn again, which also bounds the loop.
                        walkableRange.RemoveAt(index);
                        continue;
                    }
                    tmpCells.Add(walkableRange[index]);
                }
                // Keeps only drawn candidates, so the final random pick is among them.
                walkableRange.RemoveAll(c => !tmpCells.Contains(c));
                if (walkableRange.Count > 0)
                {
                    target = walkableRange[player.PlayerRandom.Next(0, walkableRange.Count)];
                    return this;
                }
            }
            // No candidate was found, so this falls back to the base, which returns null.
            return base.DoCheck();
        }

        public override void OnBegin()
        {
            player.BHTreeData.StartNav(SceneInterfaceOL.Instance.CellPosToVector3(target.X, target.Z));
            // childs[0] is the nav sequence added in AddChild.
            currSequence = childs[0] as BHTreeSquenceBaseOL;
            currSequence.OnBegin();
            base.OnBegin();
        }

        public override void Update()
        {
            base.Update();
            if (currSequence != null)
            {
                currSequence.Update();
                if ((currSequence as BHTreeNavSequenceOL).CheckMoveEnd())
                {
                    // Clearing the target makes the next DoCheck run the countdown and search
                    // again.
                    target = null;
                }
            }
        }

        public override void OnEnd()
        {
            base.OnEnd();
            if (currSequence != null)
                currSequence.OnEnd();
        }
    }
