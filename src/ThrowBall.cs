/*
 * Throws the bomb under the caster up to 4 cells along its snapped facing direction, on a curved
 * DOTween path. The effect fails through End() when there is no bomb or no distance fits the map.
 * While the bomb is flying, OnUpdate copies its cell into its data model. When leftTime runs out,
 * OnUpdate clears IsFlying and moves the BombsDic entry to the landing cell.
 */
using UnityEngine;
using DG.Tweening;

public class ThrowBall : Effect {

    private Vector3 dir;
    private Vector3 targetPos;

    private Bomb bomb;
    private int fromGridId;
    private float leftTime = 0.75f;

    public ThrowBall(EffectConfig cfg, Player player)
        : base(cfg, player)
    {
    }

    public override bool OnBegin()
    {
        base.OnBegin();
        // 判定当前脚下是否有泡泡
        int gridId = GridPosVo.MergeGridId(player.DataModel.CellX, player.DataModel.CellZ);
        if (Singleton<BombMgr>.Instance.BombsDic.ContainsKey(gridId))
        {
            bomb = Singleton<BombMgr>.Instance.BombsDic[gridId];
            // fromGridId keeps the key the bomb is registered under, so its entry can be moved on
            // landing.
            fromGridId = gridId;
        }

        if (bomb != null)
        {
            dir = MathUtil.CheckSkillDir(player.modelContainerTF.forward);
            player.modelContainerTF.rotation = Quaternion.LookRotation(dir, Vector3.up);
            Vector3 playerPos = Singleton<SceneInterface>.Instance.CellPosToVector3(player.DataModel.CellX, player.DataModel.CellZ);
            int cellLength = 4;
            // Tries distances of 4, 3, 2 and 1 and stops at the first point inside the map. If
            // none fits, the loop leaves cellLength at 0.
            for (; cellLength > 0; cellLength--)
            {
                if (Singleton<SceneInterface>.Instance.CheckPosInMap(playerPos + dir * cellLength))
                {
                    targetPos = playerPos + dir * cellLength;
                    SetBallPath();
                    Singleton<EventManager>.Instance.FireEvent("SkillCDReset", this, null);
                    player.PlayAction("skill");
                    bomb.DataModel.IsFlying = true;
                    
                    break;
                }
            }
            if (cellLength == 0)
            {
                End();
                return false;
            }
            SoundManager.instance.PlayEffectSound(SoundType.ThrowBall);
            return true;
        }
        End();
        return false; 
    }

    private void SetBallPath()
    {
        // Four CatmullRom points: the bomb, two middle points and the target. The middle steps are
        // 0.34 and 0.5 of the remaining vector, each rotated by Euler angles taken from the
        // player's local (-75,0,0) or (-30,0,0) turned into world space.
        Vector3[] paths = new Vector3[4];
        paths[0] = bomb.position;//当前位置
        Vector3 fallTargetDirTmp = (targetPos - paths[0]);
        Vector3 rightDir1 = player.modelContainerTF.TransformDirection(new Vector3(-75, 0, 0));
        Vector3 fall1 = Quaternion.Euler(rightDir1) * fallTargetDirTmp * 0.34f;
        paths[1] = bomb.position + fall1;
        fallTargetDirTmp = (targetPos - paths[1]);
        Vector3 rightDir2 = player.modelContainerTF.TransformDirection(new Vector3(-30, 0, 0));
        Vector3 fall2 = Quaternion.Euler(rightDir2) * fallTargetDirTmp * 0.5f;
        paths[2] = paths[1] + fall2;
        paths[3] = targetPos;
        // The duration is leftTime, still 0.75 here because OnBegin runs before any OnUpdate, so
        // the tween and the countdown end together.
        Tweener t = bomb.modelContainerTF.DOPath(paths, leftTime, PathType.CatmullRom, PathMode.Full3D
        , 5
        );
        t.SetEase(Ease.InOutSine);
    }

    public override void OnUpdate()
    {
        leftTime -= Time.deltaTime;
        if(leftTime > 0.0f)
        {
            if (bomb != null)
            {
                int cellX = 0;
                int cellZ = 0;
                // Refreshed every frame, so the landing cell is the one under the bomb on the last
                // frame before leftTime runs out.
                Singleton<SceneInterface>.Instance.GetCell(bomb.position, ref cellX, ref cellZ);
                bomb.DataModel.CellX = cellX;
                bomb.DataModel.CellZ = cellZ;
            }
        }
        else
        {
            if (bomb != null)
            {
                bomb.DataModel.IsFlying = false;
                // 落地后按落点重新登记到BombsDic(落点已有泡泡时保留原来的登记)
                int toGridId = GridPosVo.MergeGridId(bomb.DataModel.CellX, bomb.DataModel.CellZ);
                // When the bomb lands on fromGridId itself, the key is found and the entry stays
                // unchanged.
                if (!Singleton<BombMgr>.Instance.BombsDic.ContainsKey(toGridId))
                {
                    Singleton<BombMgr>.Instance.BombsDic.Remove(fromGridId);
                    Singleton<BombMgr>.Instance.BombsDic.Add(toGridId, bomb);
                }
            }
            End();
        }
    }
}
