/*
 * Fires a projectile from the caster's cell. OnBegin takes a pooled fx_feibiao object, places it
 * 0.5 units above the cell position and tweens it 9 units along the snapped facing direction over
 * 2 s. Each frame, OnUpdate maps the bullet's position to a grid id. It ends on a distant bubble,
 * on a blocking fixed NPC, or when time runs out. OnEnd, which End() always calls, returns the
 * object to the pool.
 */
using UnityEngine;

public class FireBullet : Effect
{
    /// <summary>
    /// leftTime serves both as the tween duration in OnBegin and as the countdown in OnUpdate, so
    /// the two finish together.
    /// </summary>
    private float leftTime = 2.0f;
    private int startCellX;
    private int startCellZ;
    private Transform bulletTF;
    private Vector3 dir;
    private Vector3 targetPos;
    private int curCellX;
    private int curCellZ;

    public FireBullet(EffectConfig cfg, Player player)
        : base(cfg, player)
    {
    }

    public override bool OnBegin()
    {
        base.OnBegin();
        Singleton<EventManager>.Instance.FireEvent("SkillCDReset", this, null);
        player.PlayAction("skill");
        startCellX = player.DataModel.CellX;
        startCellZ = player.DataModel.CellZ;
        Vector3 startPos = Singleton<SceneInterface>.Instance.CellPosToVector3(startCellX, startCellZ);

        bulletTF = Singleton<GameResPool>.Instance.GetNPCUnitRes("fx_feibiao").transform;
        bulletTF.transform.position = startPos + new Vector3(0, 0.5f, 0);
        dir = MathUtil.CheckSkillDir(player.modelContainerTF.forward);
        targetPos = startPos + dir * 9;
        TweenPosition.Begin(bulletTF.gameObject, leftTime, targetPos, true);
        SoundManager.instance.PlayEffectSound(SoundType.FeiBiao);
        return true;
    }

    public override void OnUpdate()
    {
        leftTime -= Time.deltaTime;
        if (leftTime > 0.0f)
        {
            int cellX = 0;
            int cellZ = 0;
            Singleton<SceneInterface>.Instance.GetCell(bulletTF.position, ref cellX, ref cellZ);
            curCellX = cellX;
            curCellZ = cellZ;
            int gridId = GridPosVo.MergeGridId(curCellX,curCellZ);
            // 触碰到泡泡会炸泡泡并结束缠绕效果，缠绕飞行过程中可以穿过泡泡   
            if (Singleton<BombMgr>.Instance.BombsDic.ContainsKey(gridId))
            {
                Bomb bubble = Singleton<BombMgr>.Instance.BombsDic[gridId];
                // A bubble fewer than 3 cells from the start on both axes is flown through. With a
                // start of (5,5), a bubble at (7,6) is passed and a bubble at (8,5) is burst.
                if (Mathf.Abs(bubble.DataModel.CellX - startCellX) >= 3 || Mathf.Abs(bubble.DataModel.CellZ - startCellZ) >= 3)
                {
                    bubble.DataModel.LeftTime = 0;//炸泡泡
                    End();
                    return;
                }
            }
            gridId = GridPosVo.MergeGridId(curCellX,curCellZ);
            // 撞障碍物会结束缠绕效果   
            if (Singleton<NpcMgr>.Instance.FixedNpcsDic.ContainsKey(gridId))
            {
                FixedNpc fixedNpc = Singleton<NpcMgr>.Instance.FixedNpcsDic[gridId];
                // Dead NPCs and grass cells do not stop the bullet.
                if (fixedNpc.m_blIsAlive && fixedNpc.DataModel.m_CellType != MapCellData.MapCellType.Grass)
                {
                    End();
                }
            }
        }
        else
        {
            End();
        }
    }

    public override void OnEnd()
    {
        base.OnEnd();
        Singleton<GameResPool>.Instance.ReturnUnitRes("fx_feibiao", bulletTF.gameObject);
    }
}
