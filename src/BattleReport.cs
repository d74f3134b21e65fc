/// <summary>
/// 一局结束后一个玩家的战报：名次、击杀、得分和段位星数的变化。
/// 星数规则：名次达到当前段位的WinRank加1星(最高段位不再加星，记IsTopLimit)，名次不好于LostRank(>0)减1星，
/// 再加上MVP、超神、连杀、杀人各自的奖励星(GameConfig的MVPStar/GodStar/ComboKillStar/KillStar)。
/// 组队模式的规则见TeamBattleReport。
/// </summary>
public class BattleReport
{
    public long PlayerId;
    public int OldStar;
    public int NewStar;
    public int Rank;
    public int KillCount;
    public int ContinuousKill;
    public int DeadCount;
    public int Score;
    public int TechScore;
    public int GoldBean;
    public bool IsTopLimit;
    //房间模式：带入积分，是否为最后一局
    public int enterScore;
    public bool isFinal;

    /// <summary>
    /// The parameterless form makes an offline report; IsOnline can only be set through a
    /// constructor.
    /// </summary>
    public BattleReport() : this(false) { }

    public BattleReport(bool isOnline)
    {
        IsOnline = isOnline;
    }

    public bool IsOnline { get; private set; }

    /// <summary>
    /// 段位升级(新星数所在的段位高于原来的)
    /// </summary>
    public bool IsUpgrade
    {
        get
        {
            // If either star count maps to no level, the result is false rather than an error.
            LevelConfig oldLevel = LevelConfig.GetDataByStar(OldStar);
            LevelConfig newLevel = LevelConfig.GetDataByStar(NewStar);
            return oldLevel != null && newLevel != null && newLevel.Id > oldLevel.Id;
        }
    }

    /// <summary>
    /// Rank和各项数据要先填好。金豆：加星(或达到上限)5个，不变4个，掉星3个
    /// </summary>
    public virtual void UpdateStar()
    {
        LevelConfig info = LevelConfig.GetDataByStar(OldStar);
        // True only for a winning rank at or above the top level, the one case where AddLevelStar
        // gives 0 for a win.
        IsTopLimit = Rank <= info.WinRank && info.Id >= GameConfig.Get<int>("TopLevelId");

        // Example: Rank 1 below the top level gives 1 level star plus MVPStar; with MVPStar at 2
        // and no other honour, NewStar is OldStar + 3.
        int bonus = AddLevelStar + AddMVPStar + AddGodStar + AddComboKillStar + AddKillStar;
        NewStar = OldStar + bonus;

        // IsTopLimit keeps gold at 5 for a top-level win even when its bonus is 0.
        if (bonus > 0 || IsTopLimit)
        {
            GoldBean = 5;
        }
        else if (bonus == 0)
        {
            GoldBean = 4;
        }
        else
        {
            GoldBean = 3;
        }
    }

    public bool HasHonor()
    {
        return IsKiller() || IsContinuousKiller() || IsMvp() || IsSuperGod();
    }

    //杀人王
    public bool IsKiller()
    {
        return KillCount >= CommonValue.ShowMaxKilllCount;
    }

    //连杀
    public bool IsContinuousKiller()
    {
        return ContinuousKill >= CommonValue.ShowContinuousKillCount;
    }

    //最有价值：第一名
    public bool IsMvp()
    {
        return Rank == 1;
    }

    //超神：杀人王且一次没死
    public virtual bool IsSuperGod()
    {
        return IsKiller() && DeadCount <= 0;
    }

    /// <summary>
    /// 名次带来的星数变化
    /// </summary>
    public virtual int AddLevelStar
    {
        get
        {
            LevelConfig info = LevelConfig.GetDataByStar(OldStar);
            // A lower Rank is better, and the win check comes first. With WinRank 3 and LostRank
            // 6, rank 2 gives +1, rank 4 gives 0 and rank 7 gives -1.
            if (Rank <= info.WinRank)
            {
                return info.Id < GameConfig.Get<int>("TopLevelId") ? 1 : 0;
            }
            // A LostRank of 0 or less means this level never loses a star.
            if (info.LostRank > 0 && Rank >= info.LostRank)
            {
                return -1;
            }
            return 0;
        }
    }

    public virtual int AddMVPStar
    {
        // Each reward is read from GameConfig on every access and is 0 when the honour is missing.
        get { return IsMvp() ? GameConfig.Get<int>("MVPStar") : 0; }
    }

    public virtual int AddGodStar
    {
        get { return IsSuperGod() ? GameConfig.Get<int>("GodStar") : 0; }
    }

    public virtual int AddComboKillStar
    {
        get { return IsContinuousKiller() ? GameConfig.Get<int>("ComboKillStar") : 0; }
    }

    public virtual int AddKillStar
    {
        get { return IsKiller() ? GameConfig.Get<int>("KillStar") : 0; }
    }
}
