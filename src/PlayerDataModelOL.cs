/*
 * Holds one character's battle state and dispatches events when key parts of it change. The
 * position lives in a GridPosVo, which SetGridPos updates and can report through
 * EVENT_POS_CHANGED. Bomb count, bomb power and speed are clamped between 1 and per-role or global
 * caps. Kills, deaths and battle points are tallied, but the tallies stop once the battle is over.
 * The constructor and ReLife load the role config first, because the bomb setters clamp against
 * the maxima it supplies.
 */
using galrera;
using UnityEngine;
using galrera.mvc;
public class PlayerDataModelOL : EventDispatcher { //负责角色信息数据，处理角色行为逻辑


    public readonly string EVENT_POS_CHANGED = "event_pos_changed";
    public readonly string EVENT_ON_POS_RESET = "event_on_pos_reset";
    public readonly string EVENT_ON_DEATH = "event_on_death";
    public readonly string EVENT_ON_MOVE_ERROR = "event_on_move_error";

    public readonly string EVENT_ON_DISPOSE = "event_on_dispose";

    //是本地还是远程
    public bool IsClient = true;

    public uint aliveStatus;//local
    public UnitType UnitType { get; set; }     //角色类型，玩家，怪物
    public long PlayerID { get; private set; }     //服务器ID
    public string PlayerName { get; set; }     //角色名字

    //xy位置上的另一种表现形式
    public int CellX { get { return myPos.GridX; } }
    public int CellZ { get { return myPos.GridZ; } }

    public int GridId { get { return myPos.gridId; } }

    public int MaxBallNum { get; private set; }    //最大炸弹数量
    int m_BallNum; //剩余炸弹数量
    public int BallNum {//角色剩余炸弹数量
        get { return m_BallNum; }
        set
        {
            // The value is clamped to 1..min(MaxBallNum, PlayerTopBallNum), so MaxBallNum must
            // already be set. With a cap of 5, assigning 8 stores 5 and assigning 0 stores 1.
            m_BallNum = (int)Mathf.Clamp(value, 1, Mathf.Min(MaxBallNum, GameConfig.PlayerTopBallNum));
        }
    }

    public int BuffBallNum { get; set; }//角色炸弹数量增益Buff

    public int TotalBallNum
    {//角色总计炸弹数量
        // The buff is added before clamping, so it can never push the total past the same cap that
        // limits BallNum.
        get { return (int)Mathf.Clamp(BallNum + BuffBallNum, 1, Mathf.Min(MaxBallNum, GameConfig.PlayerTopBallNum)); }
    }

    public int MaxBallPower { get; private set; }   //最大炸弹威力
    int m_BallPower;//剩余炸弹威力
    public int BallPower {//角色剩余炸弹威力
        get { return m_BallPower; }
        set
        {
            m_BallPower = (int)Mathf.Clamp(value, 1, Mathf.Min(MaxBallPower, GameConfig.PlayerTopBallPower));
        }
    }
    public int BuffBallPower { get; set; }//角色炸弹威力增益Buff

    public int TotalBallPower
    {//角色总计炸弹威力
        get { return (int)Mathf.Clamp(BallPower + BuffBallPower, 1, Mathf.Min(MaxBallPower, GameConfig.PlayerTopBallPower)); }
    }

    int m_PropNum;//剩余技能道具数量
    public int PropNum
    {//角色剩余技能道具数量
        get { return m_PropNum; }
        set
        {
            // Values outside 0 to 3 are silently ignored, and the old count stays in place.
            if (value >= 0 && value <= 3)
            {
                m_PropNum = value;
            }
        }
    }

    public PropSkillType PropSkillType { get; set; }    //角色技能道具类型

    float m_Speed;  //角色实际移动速度
    public float Speed {//角色速度
        set
        {
            m_Speed = Mathf.Clamp(value, 1, GameConfig.PlayerTopSpeed);
        }
        get { return m_Speed; }
    }
    public float BuffSpeed { get; set; }    //角色速度增益Buff
    float mTotalSpeed = 0.0f;
    public float TotalSpeed
    {
        get
        {
            // A positive TotalSpeed assigned while IsClient is true overrides the computed value.
            // Otherwise Speed plus BuffSpeed is clamped to 1..PlayerTopSpeed. Assigning zero or
            // less is ignored, so once set, the override cannot be cleared through this setter.
            if (mTotalSpeed > 0.0f && IsClient)
                return mTotalSpeed;

            return Mathf.Clamp(Speed + BuffSpeed, 1, GameConfig.PlayerTopSpeed);
        }
        set
        {
            if (value > 0.0f)
            {
                mTotalSpeed = value;
            }
        }
    }   //角色总计速度

    public bool m_IsDying; //角色是否在死亡状态
    public bool IsDying { get { return m_IsDying; } set { m_IsDying = value; } } //角色是否正在死亡过程
    public bool IsDead { get; set; }    //角色是否死亡
    public bool IsInvincible { get; set; }  //角色是否处于无敌状态
    public void SetGridPos(int x, int z, bool eventable = false)
    {
        // Setting the same cell does nothing. When eventable is true, LastPos keeps the previous
        // cell and listeners receive myPos. When it is false, LastPos is overwritten with the new
        // id and ends up equal to the current cell.
        if (myPos.GridX != x || myPos.GridZ != z)
        {
            LastPos.gridId = myPos.gridId;
            myPos.GridX = x;
            myPos.GridZ = z;
            if (eventable)
            {
                this.DispatchType(EVENT_POS_CHANGED, myPos);
            }
            else
            {
                LastPos.gridId = myPos.gridId;
            }
        }
    }

    public bool IsRobot {
        get
        {
            // IDs in the inclusive range 900000000 to 910000000 count as robots.
            return PlayerID >= 900000000 && PlayerID <= 910000000;
        }
    }

    public bool IsStealth { get; set; } //角色是否隐身
    public bool IsBallStealth { get; set; } //角色是否隐形炸弹
    public bool IsFlying { get; set; }

    public string ModelName { get; private set; }    //角色模型名字

    public RoleConfig Cfg { get; private set; } //角色基础配置信息
    public SkillConfig SkillCfg { get; private set; }   //角色技能信息


    public float BirthTime { get; set; }    //角色出生时间
    public float DeadTime { get; set; }    //角色死亡时间

    public int BeKillCount { get; set; }//角色被杀死次数
    public int KillCount { get; set; }//角色杀死对方次数

    int m_ContinuousKillCount;
    public int ContinuousKillCount
    {//连击杀死次数
        get { return m_ContinuousKillCount; }
        set
        {
            m_ContinuousKillCount = value;
            // Each write also offers the value to MaxContinuousKillCount, which keeps it only if
            // it is a new high. Resetting to 0 therefore leaves the record intact.
            MaxContinuousKillCount = m_ContinuousKillCount;
        }
    }

    int m_MaxContinuousKillCount;
    public int MaxContinuousKillCount
    {//最大连击杀死次数
        get { return m_MaxContinuousKillCount; }
        set
        {
            if (value > m_MaxContinuousKillCount)
            {
                m_MaxContinuousKillCount = value;
            }
        }
    }
    public string KillerName { get; set; } //死亡时杀死自己对方的名字
    public int CurrentRank { get; set; }    //角色当前排名

    public int m_BattlePoint;
    public int BattlePoint {//角色战斗力积分
        get { return m_BattlePoint; }
        private set
        {
            // BattlePointChange fires only when the value actually changes.
            if (m_BattlePoint != value)
            {
                m_BattlePoint = value;
                Singleton<EventManager>.Instance.FireEvent("BattlePointChange", this, null);
            }
        }
    }

    public int LostBattlePoint { get; set; }    //遗失了多少战斗积分

    public void AddBattlePoint(int addPoint, Vector3 pos,bool isShow = true)
    {
        // Once the battle is over, points are frozen. The gold-collect popup is shown only for the
        // Hero unit and only when isShow is true.
        if (Singleton<BattleDataModelOL>.Instance.IsOver)
        {
            return;
        }
        BattlePoint += addPoint;

        if(UnitType == UnitType.Hero)
        {
            //得到的战斗积分是否要在界面上显示个
            if (isShow)
            {
                Singleton<EventManager>.Instance.FireEvent("ShowGoldCollect", this, new Vector3ResultEventArgs()
                {
                    Pos = pos,
                    Point = addPoint
                });
            }
        }
    }

    public void SetBattlePoint(int point)
    {
        BattlePoint = point;
    }

    public long KillerID { get; set; }

    public bool MoveBySever { get; set; }   //角色是不是通过服务器通知移动

    public bool IsEnemy(int teamId)
    {//是否是敌人
        // A negative TeamId makes every team id count as an enemy, including this unit's own.
        if (TeamId < 0 || TeamId != teamId)
        {
            return true;
        }
        return false;
    }
    public int TeamId = -1;//队伍ID，在3V3模式中有用到

    public float BuffShoeNum { get; set; }//角色鞋子数量增益Buff
    public int ShoeNum { get; set; }// 角色鞋子数量
    /// <summary>
    /// The float buff is added before clamping to 1..7, and the result is truncated to int.
    /// </summary>
    public int TotalShoeNum { get { return (int)Mathf.Clamp(ShoeNum + BuffShoeNum, 1, 7); } }//角色总计鞋子数量
    public int Needle;//角色针的数量
    public int Violent;//角色暴走道具数量
    public int Shield;//角色保护盾道具数量
    public int BombNumLeft { get; set; }    //角色剩余炸弹数量
    public int effectId;//特效ID
    public int FaceDir;//面部朝向

    protected GridPosVo myPos = new GridPosVo();
    public GridPosVo LastPos = new GridPosVo();

    public bool IsInRange(GridPosVo pos)
    {
        // Returns true only when pos shares a row or column with this unit and the MaxSide
        // distance between them is no more than TotalBallPower.
        return (myPos.GridX == pos.GridX || myPos.GridZ == pos.GridZ) && myPos.MaxSide(pos) <= TotalBallPower;
    }

    public PlayerDataModelOL(UnitType UnitType, long id, string playerName,
                        int x, int z, int configID, float birthTime,
                        int ballNum, int ballPower, float speed,
                        int shoeNum, int needle)
    {
        this.UnitType = UnitType;
        this.PlayerID = id;
        this.PlayerName = playerName;
        this.Cfg = RoleConfig.Get(configID);
        this.SkillCfg = SkillConfig.Get(Cfg.Skill);

        myPos.GridX = x;
        myPos.GridZ = z;
        // LastPos starts equal to the spawn cell.
        LastPos.gridId = myPos.gridId;

        this.ModelName = Cfg.Char;
        // The maxima come from the role config before BallNum and BallPower are assigned, because
        // those setters clamp against them.
        this.MaxBallNum = Cfg.MaxBombNum;
        this.MaxBallPower = Cfg.MaxBombRange;
        this.BallNum = ballNum;
        this.BallPower = ballPower;
        this.Speed = speed;
        this.ShoeNum = shoeNum;

        this.BuffSpeed = 0;
        this.PropNum = 0;
        this.Needle = needle;

        this.IsDead = false;
        this.IsDying = false;

        this.BirthTime = birthTime;
        this.DeadTime = -1;
        if (needle > 0)
        {
            this.PropSkillType = PropSkillType.Needle;
            // PropNum accepts at most 3, so a larger needle count leaves PropNum at 0 while Needle
            // keeps the full count.
            this.PropNum = needle;           
        }

        this.BombNumLeft = ballNum;
    }

    public void ReLife(int configID, int bombNum, int power, float speed, int shoes, int needle, int groupId = -1)
    {
        Cfg = RoleConfig.Get(configID);
        this.SkillCfg = SkillConfig.Get(Cfg.Skill);

        this.ModelName = Cfg.Char;
        this.MaxBallNum = Cfg.MaxBombNum;
        this.MaxBallPower = Cfg.MaxBombRange;
        this.BallNum = bombNum;
        this.BallPower = power;
        this.Speed = speed;
        this.ShoeNum = shoes;

        // A negative groupId leaves the current TeamId unchanged.
        if (groupId >= 0)
            this.TeamId = groupId;

        this.BombNumLeft = bombNum;
        // With needle at 0, the previous PropSkillType and PropNum are kept.
        if (needle > 0)
        {
            this.PropSkillType = PropSkillType.Needle;
            this.PropNum = needle;           
        }
        this.Needle = needle;
        this.BuffSpeed = 0;
        this.IsDead = false;
        this.IsDying = false;
        this.BirthTime = Time.realtimeSinceStartup;
    }

    public void OnDeath(PlayerOL killer, int lostPoint)
    {
        // The death flags and DeadTime are set even after the battle ends. Only the tallies,
        // killer name, room stats and EVENT_ON_DEATH are skipped then.
        IsDying = false;
        IsDead = true;
        DeadTime = Time.realtimeSinceStartup;
        if (Singleton<BattleDataModelOL>.Instance.IsOver)
            return;
        ContinuousKillCount = 0;
        BeKillCount += 1;
        if (killer != null)
        {
            // KillerName keeps its previous value when killer is null.
            KillerName = killer.DataModel.PlayerName;
        }
        
        if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom)
        {
            RoomModeData.Instance.AddTotalDeath(PlayerID);
        }
        DispatchType(EVENT_ON_DEATH, PlayerID);
    }
    public void OnKill(PlayerOL deadPlayer, int getPoint)
    {
        if (Singleton<BattleDataModelOL>.Instance.IsOver)
            return;
        // The increment goes through the ContinuousKillCount setter, which also updates the
        // running maximum.
        ContinuousKillCount += 1;
        KillCount += 1;
        if (LocalDataMgr.isOnlineMode == SocketInfo.PlayRoom)
        {
            RoomModeData.Instance.AddTotalKill(PlayerID);
        }
    }
}
