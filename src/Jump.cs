/*
 * Moves the caster up to 2 cells along its snapped facing direction. OnBegin first tries 2 cells
 * ahead: the point must be in the map, with no alive non-grass fixed NPC and no alive bomb. If
 * that fails, it tries 1 cell ahead under the same checks. If both fail, the jump ends and returns
 * false. On success, OnBegin fires SkillCDReset and sets IsFlying, and OnUpdate runs three
 * countdowns on the same frame time.
 */
using UnityEngine;

public class Jump : Effect {

    /// <summary>
    /// Timeline: after 0.1 s the 0.5 s position tween starts, so the model arrives at about 0.6 s,
    /// which is when leftTime ends the jump. The landing fx plays at 0.5 s.
    /// </summary>
    private float leftTime = 0.6f;
    private float takeOffTime = 0.1f;
    private float landTime = 0.5f;
    private bool isTakeOff = false;
    private bool isLand = false;
    private Vector3 dir;
    private Vector3 targetPos;
    private bool isBeginFly = false;

    public Jump(EffectConfig cfg, Player player)
        : base(cfg, player)
    {
    }

    public override bool OnBegin()
    {
        base.OnBegin();
        dir = MathUtil.CheckSkillDir(player.modelContainerTF.forward);
        int jumpCells = 2;
        // 目标为停建、炸弹、障碍物被挡住 且 可落脚点为可通行区域直接失败   
        Vector3 realPos = Singleton<SceneInterface>.Instance.CellPosToVector3(player.DataModel.CellX, player.DataModel.CellZ);
        int cellX = 0;
        int cellZ = 0;
        Singleton<SceneInterface>.Instance.GetCell(realPos + dir * 2, ref cellX, ref cellZ);
        // This replaces the initial value of 2, so a target outside the map drops straight to the
        // 1-cell check.
        jumpCells = Singleton<SceneInterface>.Instance.CheckPosInMap(realPos + dir * 2) ? 2 : 1;
        int gridId = GridPosVo.MergeGridId(cellX, cellZ);
        // 判断障碍
        if (Singleton<NpcMgr>.Instance.FixedNpcsDic.ContainsKey(gridId))
        {
            FixedNpc build = Singleton<NpcMgr>.Instance.FixedNpcsDic[gridId];
            if (build.m_blIsAlive && build.DataModel.m_CellType !=  MapCellData.MapCellType.Grass)
            {
                jumpCells = 1;
            }
        }
        // 判断泡泡
        if (jumpCells == 2)
        {
            gridId = GridPosVo.MergeGridId(cellX, cellZ);
            if (Singleton<BombMgr>.Instance.BombsDic.ContainsKey(gridId) && Singleton<BombMgr>.Instance.BombsDic[gridId].m_blIsAlive)
            {
                jumpCells = 1;
            }
        }

        int cellX1 = 0;
        int cellZ1 = 0;
        if (jumpCells == 1)
        {
            Vector3 standPos1 = Singleton<SceneInterface>.Instance.CellPosToVector3(player.DataModel.CellX, player.DataModel.CellZ);
            
            Singleton<SceneInterface>.Instance.GetCell(standPos1 + dir * 1, ref cellX1, ref cellZ1);
			// A result of 0 here means even the adjacent cell is outside the map, and the obstacle
			// and bomb checks below are then skipped.
			jumpCells = Singleton<SceneInterface>.Instance.CheckPosInMap(standPos1 + dir * 1) ? 1 : 0; 

            //判断BUILD
            if (jumpCells == 1)
            {
                gridId = GridPosVo.MergeGridId(cellX1, cellZ1);
                if (Singleton<NpcMgr>.Instance.FixedNpcsDic.ContainsKey(gridId))
                {
                    FixedNpc build = Singleton<NpcMgr>.Instance.FixedNpcsDic[gridId];
                    if (build.m_blIsAlive && build.DataModel.m_CellType != MapCellData.MapCellType.Grass)
                    {
                        jumpCells = 0;
                    }
                }
            }

            gridId = GridPosVo.MergeGridId(cellX1, cellZ1);
            if (jumpCells == 1 && Singleton<BombMgr>.Instance.BombsDic.ContainsKey(gridId) && Singleton<BombMgr>.Instance.BombsDic[gridId].m_blIsAlive)
            {
                jumpCells = 0;
            }
        }
        if (jumpCells > 0)
        {
            Singleton<EventManager>.Instance.FireEvent("SkillCDReset", this, null);
            //两米
            if (jumpCells == 2)
            {
                // targetPos is the position CellPosToVector3 gives for the chosen cell, not an
                // offset from the model, so the landing spot comes from the grid.
                targetPos = Singleton<SceneInterface>.Instance.CellPosToVector3(cellX, cellZ);
            }
            else
            {
                targetPos = Singleton<SceneInterface>.Instance.CellPosToVector3(cellX1, cellZ1);
            }
            
            player.PlayAction("skill");
            player.DataModel.IsFlying = true;
            Singleton<FxManager>.Instance.Add(player.modelContainerTF, "fx_tiaoyue02", FxType.Skill, 1.5f);
            SoundManager.instance.PlayEffectSound(SoundType.Jump);
            return true;
        }
        // Returning false makes Effect.Begin return false, which leaves the whole Skill not
        // running.
        End();
        return false;
    }

    public override void OnUpdate()
    {
        takeOffTime -= Time.deltaTime;
        if (!isTakeOff && takeOffTime <= 0.0f)
            isTakeOff = true;

        landTime -= Time.deltaTime;
        if (!isLand && landTime <= 0.0f)
        {
            isLand = true;
            Singleton<FxManager>.Instance.Add(player.position, "fx_tiaoyue01", FxType.Skill, 1f);
        }

        leftTime -= Time.deltaTime;
        if(leftTime > 0.0f)
        {
            // isBeginFly makes the rotation and the tween start once, on the first frame after
            // takeoff.
            if (isTakeOff && !isBeginFly)
            {
                isBeginFly = true;
                player.modelContainerTF.rotation = Quaternion.LookRotation(dir, Vector3.up);
                TweenPosition.Begin(player.modelContainerTF.gameObject, 0.5f, targetPos, true);
            }
        }
        else
        {
            player.DataModel.IsFlying = false;
            player.modelContainerTF.gameObject.layer = LayerMask.NameToLayer("Char");
            End();
        }
    }
}
