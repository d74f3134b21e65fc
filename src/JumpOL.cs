/*
 * Runs a jump skill that moves the player one or two cells along its checked facing direction.
 * OnBegin picks the landing cell, then either starts the jump or ends at once. OnUpdate drives a
 * fixed 0.6-second timeline: take-off, a 0.5-second position tween, a landing effect, then
 * cleanup. The timers and flags are per-instance fields that are never reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class JumpOL : EffectOL
{
    Vector3 dir;
    Vector3 targetPos;

    bool isTakeOff;
    bool isLand;
    bool isBeginFly;

    float leftTime = 0.6f;
    float takeOffTime = 0.1f;
    float landTime = 0.5f;
    public JumpOL(EffectConfig cfg, PlayerOL player)
    :base(cfg, player)
    {

    }

    public override bool OnBegin()
    {
        base.OnBegin();

        dir = MathUtil.CheckSkillDir(player.modelContainerTF.forward);

        // State 2 means the cell two steps ahead is free. State 1 means only the adjacent cell is
        // free. State 0 means neither is free, and the jump is cancelled.
        int state = 2;
        
        Vector3 standPos = SceneInterfaceOL.Instance.CellPosToVector3(player.DataModel.CellX, player.DataModel.CellZ);

        int bombCellX = 0;
        int bombCellZ = 0;
        // The far cell counts as blocked if it is off the map, holds an obstacle NPC or holds a
        // living bomb. Any one of these drops state to 1.
        SceneInterfaceOL.Instance.GetCell(standPos + dir * 2, ref bombCellX, ref bombCellZ);
        if (!SceneInterfaceOL.Instance.CheckPosInMap(standPos + dir * 2))
        {
            state = 1;
        }
        Dictionary<int, FixedNpcOL> fixedNpcs = Singleton<NpcMgrOL>.Instance.FixedNpcs;
        int vIndex = GridPosVo.MergeGridId(bombCellX, bombCellZ);
        if (fixedNpcs.ContainsKey(vIndex))
        {
            FixedNpcOL fixedNpc = fixedNpcs[vIndex];
            if (fixedNpc.IsObstacle())
            {
                state = 1;
            }           
        }
        Dictionary<int, BombOL> bombDic = Singleton<BombMgrOL>.Instance.Bombs;
        if (bombDic.ContainsKey(vIndex))
        {
            if (bombDic[vIndex].m_blIsAlive)
            {
                state = 1;
            }           
        }
        int cellX = 0;
        int cellZ = 0;
        // The fallback runs the same three tests on the adjacent cell and drops state to 0 if any
        // of them fails.
        if (state == 1)
        {
            Vector3 checkStandPos = SceneInterfaceOL.Instance.CellPosToVector3(player.DataModel.CellX, player.DataModel.CellZ);
            SceneInterfaceOL.Instance.GetCell(checkStandPos + dir * 1, ref cellX, ref cellZ);
            if (!SceneInterfaceOL.Instance.CheckPosInMap(checkStandPos + dir * 1))
            {
                state = 0;
            }
            vIndex = GridPosVo.MergeGridId(cellX, cellZ);
            if (fixedNpcs.ContainsKey(vIndex))
            {
                FixedNpcOL fixedNpc = fixedNpcs[vIndex];
                if (fixedNpc.IsObstacle())
                {
                    state = 0;
                }
            }
            if (bombDic.ContainsKey(vIndex))
            {
                if (bombDic[vIndex].m_blIsAlive)
                {
                    state = 0;
                }
            }           
        }
        if (state > 0)
        {
            Singleton<EventManager>.Instance.FireEvent("SkillCDReset", this, null);
            if (state == 2)
            {
                targetPos = SceneInterfaceOL.Instance.CellPosToVector3(bombCellX, bombCellZ);
            }
            else
            {
                targetPos = SceneInterfaceOL.Instance.CellPosToVector3(cellX, cellZ);
            }
            player.PlayAction("skill");
            player.DataModel.IsFlying = true;
            Singleton<FxManagerOL>.Instance.Add(player.modelContainerTF, "fx_tiaoyue02", FxType.SinglePlayltOneTime, 1.5f);
            SoundManager.instance.PlayEffectSound(SoundType.Jump);
            return true;
        }
        else
        {
            // A cancelled jump ends immediately and returns false without firing SkillCDReset.
            End();
            return false;
        }        
    }

    public override void OnUpdate()
    {
        takeOffTime -= Time.deltaTime;
        if (!isTakeOff && takeOffTime <= 0)
        {
            isTakeOff = true;
        }
        landTime -= Time.deltaTime;
        if (!isLand && landTime <= 0)
        {
            isLand = true;
            Singleton<FxManagerOL>.Instance.Add(player.position, "fx_tiaoyue01", FxType.SinglePlayltOneTime, 1);
        }
        // With 0.05-second frames, take-off is flagged on the second frame and the tween starts in
        // that same call. The landing effect fires at 0.5 s and the effect ends at 0.6 s. If a
        // single frame exceeds 0.6 s, the tween never starts.
        leftTime -= Time.deltaTime;
        if (leftTime > 0)
        {
            if (isTakeOff && !isBeginFly)
            {
                isBeginFly = true;
                player.modelContainerTF.rotation = Quaternion.LookRotation(dir, Vector3.up);
                TweenPosition.Begin(player.modelContainerTF.gameObject, 0.5f, targetPos, true);
            }                        
        }
        else
        {
            // Cleanup clears IsFlying and moves the model back to the Char layer before ending.
            player.DataModel.IsFlying = false;
            player.modelContainerTF.gameObject.layer = LayerMask.NameToLayer("Char");
            End();
        }
    }
}
