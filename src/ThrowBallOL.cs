/*
 * Throws the bomb lying on the player's cell. OnBegin finds it, turns the player, picks a landing
 * spot in the map and starts a curved DOTween path. OnUpdate then keeps the bomb's cell in step
 * with its position until the 0.75 second flight ends, and then clears IsFlying.
 */
using UnityEngine;
using DG.Tweening;

public class ThrowBallOL : EffectOL
{
    private BombOL bomb;

    private Vector3 dir;
    private Vector3 targetPos;
    private float leftTime = 0.75f;

    public ThrowBallOL(EffectConfig cfg, PlayerOL player) : base(cfg, player)
    {

    }

    public override bool OnBegin()
    {
        base.OnBegin();

        var bombs = Singleton<BombMgrOL>.Instance.Bombs;
      
        // Bombs are keyed by merged grid id, so only a bomb on the player's own cell can be
        // thrown.
        int index = GridPosVo.MergeGridId(player.DataModel.CellX, player.DataModel.CellZ);
        if (bombs.ContainsKey(index))
        {
            bomb = bombs[index];
        }

        if (bomb != null)
        {
            // 设置投射方向
            dir = MathUtil.CheckSkillDir(player.modelContainerTF.forward);
            player.modelContainerTF.rotation = Quaternion.LookRotation(dir, Vector3.up);

            // 设置投射路线
            Vector3 pos = Singleton<SceneInterfaceOL>.Instance.CellPosToVector3(player.DataModel.CellX, player.DataModel.CellZ);
            // Tries distances 4, 3, 2 and 1 along dir and lands at the farthest one that is in the
            // map. If 4 steps falls off the map but 3 fits, the target is pos + dir * 3.
            int n = 4;
            for (; n > 0; --n)
            {
                if (Singleton<SceneInterfaceOL>.Instance.CheckPosInMap(pos + dir * n))
                {
                    targetPos = pos + dir * n;
                    SetBallPath();

                    //立即刷新技能CD
                    Singleton<EventManager>.Instance.FireEvent("SkillCDReset", this, null);

                    player.PlayAction("skill");

                    bomb.DataModel.IsFlying = true;

                    break;
                }
            }

            // n reaches 0 only when no distance fitted, so nothing is thrown and the effect ends.
            if (n == 0)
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

    /// <summary>
    /// 设置炸弹坐标抛物线曲线
    /// </summary>
    private void SetBallPath()
    {
        Vector3[] paths = new Vector3[4];
        // 起点
        paths[0] = bomb.position;
        // 中转点1
        Vector3 direction = targetPos - paths[0];
        // The first control point lies a third of the way to the target, turned by the rotation
        // built from the -75 offset. The second lies half the remaining way, turned by the -30
        // one.
        Vector3 populatedDir = Quaternion.Euler(player.modelContainerTF.TransformDirection(new Vector3(-75, 0, 0))) * direction * 0.34f;
        paths[1] = bomb.position + populatedDir;
        // 中转点2
        Vector3 direction2 = targetPos - paths[1];
        Vector3 populatedDir2 = Quaternion.Euler(player.modelContainerTF.TransformDirection(new Vector3(-30, 0, 0))) * direction2 * 0.5f;
        paths[2] = paths[1] + populatedDir2;
        // 终点
        paths[3] = targetPos;

        // The tween runs for leftTime, which is still 0.75 here, so it ends as the countdown in
        // OnUpdate runs out.
        Tweener tw = bomb.modelContainerTF.DOPath(paths, leftTime, PathType.CatmullRom, PathMode.Full3D, 5);
        tw.SetEase(Ease.InOutSine);
    }

    public override void OnUpdate()
    {
        leftTime -= Time.deltaTime;

        if (leftTime > 0f)
        {
            if (bomb != null)
            {
                int cellX = 0;
                int cellZ = 0;
                Singleton<SceneInterfaceOL>.Instance.GetCell(bomb.position, ref cellX, ref cellZ);

                bomb.DataModel.CellX = cellX;
                bomb.DataModel.CellZ = cellZ;
            }
        }
        else
        {
            if (bomb != null)
            {
                bomb.DataModel.IsFlying = false;
            }
            End();
        }
    }

}
