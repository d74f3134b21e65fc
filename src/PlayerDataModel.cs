/*
 * Keeps one unit's battle stats. The constructor and ReLife load role, bomb, effect and skill
 * configs and reset bombs, power and speed from the role config. Setters clamp values, and the
 * Total getters add buffs and clamp again. Score is kept as a list that BattlePoint sums: OnDeath
 * replaces it with the reduced total, while OnKill and AddBattlePoint append to it, all doing
 * nothing to score once BattleDataModel reports IsOver. Static maps turn long player ids into
 * small sequential int ids.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;

/// <summary>
/// 玩家状态数据,玩家数据 play Hero Data
/// </summary>
public class PlayerDataModel
{
    #region ConstValue
    /// <summary>
    /// Last int id issued, shared by all players; the first id handed out is 1.
    /// </summary>
    protected static int serialId = 0;
    //int id映射到long id
    protected static Dictionary<int, long> intToLongMap = new Dictionary<int, long>();
    //long id映射到int id
    protected static Dictionary<long, int> longToIntMap = new Dictionary<long, int>();
    #endregion

    /// <summary>
    /// Order matters: Cfg must load before Cfg.Skill is read, and MaxBallNum/MaxBallPower must be
    /// set before BallNum/BallPower, whose setters clamp against them.
    /// </summary>
    public PlayerDataModel(UnitType UnitType, int x, int z, int configID, int bombConfigID, int bombFxConfigID, int roleFxConfigID)
    {
        this.UnitType = UnitType;
        Cfg = RoleConfig.Get(configID);
        BombCfg = BombConfig.Get(bombConfigID);
        BombFxCfg = BombFxConfig.Get(bombFxConfigID);
        // An id of 0 means no role effect config, and RoleFxCfg stays null.
        if (roleFxConfigID != 0)
        {
            RoleFxCfg = RoleFxConfig.Get(roleFxConfigID);
        }
        SkillCfg = SkillConfig.Get(Cfg.Skill);

        CellX = x;
        CellZ = z;
        ModelName = Cfg.Char;
        MaxBallNum = Cfg.MaxBombNum;
        MaxBallPower = Cfg.MaxBombRange;
        BallNum = Cfg.DefaultBombNum;
        BallPower = Cfg.DefaultBombRange;
        Speed = Cfg.DefaultMoveSpeed;
        BuffSpeed = (0);
        PropNum = (0);
        IsDead = false;
        IsDying = false;
        BirthTime = Time.realtimeSinceStartup;
        // Stays -1 until OnDeath records the real time.
        DeadTime = -1;
        PropSkillType = PropSkillType.Needle;
        PropNum = 1;
        BoxCount = 0;
        HelpCount = 0;
    }

    //long转int
    public static int ToRoleId(long id)
    {
        // Known long ids return their int; a new one gets the next serial. Example: the first new
        // id becomes 1, and asking again returns 1.
        if (longToIntMap.ContainsKey(id))
        {
            return longToIntMap[id];
        }
        else
        {
            serialId++;
            longToIntMap.Add(id, serialId);
            intToLongMap[serialId] = id;
            return serialId;
        }
    }

    //int转long
    public static long ToPlayerId(int id)
    {
        // Ids never produced by ToRoleId return 0.
        if (intToLongMap.ContainsKey(id))
        {
            return intToLongMap[id];
        }
        return 0;
    }

    /// <summary>
    /// 类型
    /// </summary>
    public UnitType UnitType { get; set; }

    /// <summary>
    /// 角色所在的X坐标
    /// </summary>
    public int CellX { get; set; }

    /// <summary>
    /// 角色所在的Z坐标
    /// </summary>
    public int CellZ { get; set; }

    /// <summary>
    /// 最大可携带炸弹数
    /// </summary>
    public int MaxBallNum
    {
        get;
        private set;
    }

    /// <summary>
    /// 当前可携带炸弹数。
    /// </summary>
    public int BallNum
    {
        get { return ballNum; }
        // Clamped to 1..min(MaxBallNum, PlayerTopBallNum). Example: max 5, top 8, setting 7 stores
        // 5.
        set { ballNum = (int)Mathf.Clamp(value, 1, Mathf.Min(MaxBallNum, GameConfig.PlayerTopBallNum)); }
    }
    int ballNum;

    /// <summary>
    /// 道具增加炸弹数量
    /// </summary>
    public int BuffBallNum
    {
        get;
        set;
    }

    /// <summary>
    /// 总共携带炸弹数
    /// </summary>
    public int TotalBallNum
    {
        // Buffs cannot exceed the same cap. Example: BallNum 3 + BuffBallNum 4 with a cap of 5
        // gives 5.
        get { return (int)Mathf.Clamp(BallNum + BuffBallNum, 1, Mathf.Min(MaxBallNum, GameConfig.PlayerTopBallNum)); }
    }

    /// <summary>
    /// 最大炸弹威力，即炸弹可以一次炸多少个格子。1表示只能炸作用于当前格子
    /// </summary>
    public int MaxBallPower
    {
        get;
        private set;
    }

    /// <summary>
    /// 当前炸弹威力
    /// </summary>
    public int BallPower
    {
        get { return ballPower; }
        // Clamped to 1..min(MaxBallPower, PlayerTopBallPower), like BallNum.
        set { ballPower = (int)Mathf.Clamp(value, 1, Mathf.Min(MaxBallPower, GameConfig.PlayerTopBallPower)); }
    }
    int ballPower;

    /// <summary>
    /// 道具提升的威力
    /// </summary>
    public int BuffBallPower
    {
        get;
        set;
    }

    /// <summary>
    ///  总共炸弹威力
    /// </summary>
    public int TotalBallPower
    {
        get { return (int)Mathf.Clamp(BallPower + BuffBallPower, 1, Mathf.Min(MaxBallPower, GameConfig.PlayerTopBallPower)); }
    }

    /// <summary>
    /// 道具
    /// </summary>
    public int PropNum
    {
        get { return propNum; }
        set
        {
            // Values outside 0..3 are ignored and the previous count stays.
            if (value >= 0 && value <= 3)//道具最大数量暂定3个
            {
                propNum = value;
            }
        }
    }
    int propNum;

    /// <summary>
    /// 增加速度道具
    /// </summary>
    public int ShoeNum;

    /// <summary>
    /// 增加道具个数
    /// </summary>
    public float BuffShoeNum;

    /// <summary>
    /// 总移动道具数量
    /// </summary>
    public int TotalShoeNum
    {
        // The float sum is clamped to 1..7 and truncated. Example: 2 + 1.5 = 3.5 gives 3.
        get { return (int)Mathf.Clamp(ShoeNum + BuffShoeNum, 1, 7); }
    }

    /// <summary>
    /// 开箱子数量
    /// </summary>
    public int BoxCount;

    /// <summary>
    /// 救助次数
    /// </summary>
    public int HelpCount;

    /// <summary>
    ///道具次数
    /// </summary>    
    public PropSkillType PropSkillType
    {
        get;
        set;
    }

    /// <summary>
    /// 当前移动速度 米/秒
    /// </summary>
    public float Speed
    {
        get { return speed; }
        // Clamped to 1..PlayerTopSpeed; TotalSpeed applies the same range after adding BuffSpeed.
        set { speed = Mathf.Clamp(value, 1, GameConfig.PlayerTopSpeed); }
    }
    float speed;

    /// <summary>
    /// 道具增加的速度
    /// </summary>
    public float BuffSpeed
    {
        get;
        set;
    }

    /// <summary>
    /// 总移动速度，grid/秒
    /// </summary>
    public float TotalSpeed
    {
        get { return Mathf.Clamp(Speed + BuffSpeed, 1, GameConfig.PlayerTopSpeed); }
    }

    /// <summary>
    /// 是否已经进入死亡流程
    /// </summary>
    public bool IsDying
    {
        get { return m_IsDying; }
        set { m_IsDying = value; }
    }
    public bool m_IsDying;

    /// <summary>
    /// 是否已死亡
    /// </summary>
    public bool IsDead
    {
        get;
        set;
    }

    /// <summary>
    /// 是否无敌
    /// </summary>
    public bool IsInvincible
    {
        get;
        set;
    }

    /// <summary>
    /// 是否隐身
    /// </summary>
    public bool IsStealth
    {
        get;
        set;
    }

    /// <summary>
    /// 炸弹是否隐身
    /// </summary>
    public bool IsBallStealth
    {
        get;
        set;
    }

    /// <summary>
    /// 是否在飞行中
    /// </summary>
    public bool IsFlying
    {
        get;
        set;
    }

    /// <summary>
    /// 角色模型名称
    /// </summary>
    public string ModelName
    {
        get;
        private set;
    }

    /// <summary>
    /// 角色配置数据
    /// </summary>
    public RoleConfig Cfg { get; private set; }

    /// <summary>
    /// 炸弹配置数据
    /// </summary>
    public BombConfig BombCfg { get; private set; }

    /// <summary>
    /// 炸弹爆炸特效
    /// </summary>
    public BombFxConfig BombFxCfg { get; private set; }

    /// <summary>
    /// 表现的配置数据
    /// </summary>
    public RoleFxConfig RoleFxCfg { get; private set; }

    /// <summary>
    /// 技能配置
    /// </summary>
    public SkillConfig SkillCfg { get; private set; }

    /// <summary>
    /// 角色初始化时间
    /// </summary>
    public float BirthTime
    {
        get;
        set;
    }

    /// <summary>
    /// 死亡时间
    /// </summary>
    public float DeadTime
    {
        get;
        set;
    }

    /// <summary>
    /// 被击杀的次数
    /// </summary>
    public int BeKillCount { get; set; }

    /// <summary>
    /// 击杀次数
    /// </summary>
    public int KillCount { get; set; }

    /// <summary>
    /// 连续击杀次数
    /// </summary>
    public int ContinuousKillCount
    {
        get { return m_ContinuousKillCount; }
        set
        {
            // Setting the current streak also offers it to MaxContinuousKillCount; resetting to 0
            // leaves the maximum unchanged.
            m_ContinuousKillCount = value;
            MaxContinuousKillCount = m_ContinuousKillCount;
        }
    }
    int m_ContinuousKillCount;

    /// <summary>
    /// 历史最大连续击杀次数
    /// </summary>
    public int MaxContinuousKillCount
    {
        get { return m_MaxContinuousKillCount; }
        set
        {
            // Only raises, never lowers, so it holds the best streak.
            if (value > m_MaxContinuousKillCount)
            {
                m_MaxContinuousKillCount = value;
            }
        }
    }
    int m_MaxContinuousKillCount;

    /// <summary>
    /// 击杀自己的玩家名称
    /// </summary>
    public string KillerName { get; set; }

    /// <summary>
    /// 当前名次
    /// </summary>
    public int CurrentRank { get; set; }

    /// <summary>
    /// 战鼎
    /// </summary>
    public int BattlePoint
    {
        get
        {
            // Recomputed on every read by summing scoreList; m_BattlePoint keeps the last sum.
            int score = 0;
            for (int i = 0; i < scoreList.Count; i++)
            {
                score += scoreList[i];
            }
            m_BattlePoint = score;
            return score;
        }
    }
    int m_BattlePoint;

    List<int> scoreList = new List<int>();

    /// <summary>
    /// With IsReset the list is cleared first, so the total becomes exactly value;
    /// BattlePointChange fires on every call.
    /// </summary>
    public void AddScore(int value, bool IsReset = false)
    { 
        if (IsReset)
        {
            scoreList.Clear();
        }
        scoreList.Add(value);
        Singleton<EventManager>.Instance.FireEvent("BattlePointChange", this, null);
    }

    /// <summary>
    /// 死亡失去的战鼎
    /// </summary>
    public int LostBattlePoint { get; set; }

    /// <summary>
    /// 击杀自己的玩家ID
    /// </summary>
    public int KillerID { get; set; }

    /// <summary>
    /// 拾取道具的个数
    /// </summary>
    public int PickPropCount { get; set; }

    /// <summary>
    /// 技术分数
    /// </summary>
    public int TechScore
    {
        // Sum of four capped parts, floored, 0..30. Example: 4 kills, 2 deaths, 1000 points, 80
        // props gives 6 + 5 + 1 + 2 = 14.
        get
        {
            //range 0-10
            float kill = Mathf.Clamp(KillCount * 1.5f, 0, 10f);
            //range 0-10
            float battlePoint = Mathf.Clamp(BattlePoint / 200f, 0, 10);
            //range 0-5
            float killBasedRatioBeingKill = Mathf.Clamp(KillCount - 1.5f * BeKillCount, 0, 5);
            //range 0-5
            float lootPointPropCount = Mathf.Clamp(PickPropCount / 40f, 0, 5);

            float techScore = kill + battlePoint + killBasedRatioBeingKill + lootPointPropCount;
            return Mathf.FloorToInt(techScore);
        }
    }
    /// <summary>
    /// Reloads role and skill config and resets bombs, power, speed, props and death flags. It
    /// keeps position, bomb and effect configs, kill counters, score and DeadTime.
    /// </summary>
    public void ReLife(int configID)
    {
        Cfg = RoleConfig.Get(configID);
        SkillCfg = SkillConfig.Get(Cfg.Skill);
        ModelName = Cfg.Char;
        MaxBallNum = Cfg.MaxBombNum;
        MaxBallPower = Cfg.MaxBombRange;
        BallNum = Cfg.DefaultBombNum;
        BallPower = Cfg.DefaultBombRange;
        Speed = Cfg.DefaultMoveSpeed;
        BuffSpeed = (0);
        PropNum = (0);
        IsDead = false;
        IsDying = false;
        BirthTime = Time.realtimeSinceStartup;
        PropSkillType = PropSkillType.Needle;
        PropNum = 1;
    }
    /// <summary>
    /// Death state and time are recorded even after game over; score and counters change only
    /// before it. Example: 300 points and lostPoint 100 leave [200]; lostPoint 500 leaves [0].
    /// </summary>
    public void OnDeath(Player killer, int lostPoint)
    {
        IsDying = false;
        IsDead = true;
        DeadTime = Time.realtimeSinceStartup;
        if (Singleton<BattleDataModel>.Instance.IsOver)
        {
            return;
        }
        int tempLostPoint = Mathf.Max(0, this.BattlePoint - lostPoint);
        AddScore(tempLostPoint, true);
        ContinuousKillCount = 0;
        BeKillCount += 1;
        KillerName =killer.PlayerName;
    }
    public void OnKill(Player deadPlayer, int getPoint)
    {
        if (Singleton<BattleDataModel>.Instance.IsOver)
        {
            return;
        }

        ContinuousKillCount += 1;
        KillCount += 1;
        // A reward at or below KillPlayerMinPoint is raised to it. Example: minimum 10, getPoint
        // 4, so 10 is added.
        int tempPoint = getPoint <= GameConfig.KillPlayerMinPoint ? (int)GameConfig.KillPlayerMinPoint : getPoint;
        AddScore(tempPoint);

        // Only the hero fires the collect event, with the dead player's position and the points
        // awarded.
        if (UnitType == UnitType.Hero)
        {
            //显示分值
            Singleton<EventManager>.Instance.FireEvent("ShowGoldCollect", this, 
                new Vector3ResultEventArgs { Pos = deadPlayer.position, Point = tempPoint });
        }
    }
    /// <summary>
    /// Adds points unless the game is over; only the hero shows the collect effect, and only when
    /// isShow is true.
    /// </summary>
    public void AddBattlePoint(int addPoint, Vector3 pos, bool isShow = true)
    {
        if (Singleton<BattleDataModel>.Instance.IsOver)
        {
            return;
        }
        AddScore(addPoint);
        if (UnitType == UnitType.Hero)
        {
            if (isShow)
            { 
                Singleton<EventManager>.Instance.FireEvent("ShowGoldCollect", this,
                    new Vector3ResultEventArgs { Pos = pos, Point = addPoint });
            }
        }
    }
}
