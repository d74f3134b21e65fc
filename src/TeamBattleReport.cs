/*
 * Computes one player's star change and gold bean reward after a team match. UpdateStar takes one
 * of two paths. Online reports use the TeamLevelConfig win and loss stars found by OldStar, for
 * rank 1 or 3. Offline reports use the LevelConfig WinRank and LostRank thresholds for a one-star
 * step. Both paths then add the MVP, god, combo-kill and first-kill bonuses from GameConfig, each
 * passed through AddStar, which turns it into zero when IsWithoutControl holds. Rank has to be set
 * before UpdateStar runs.
 */
using grouproom;

public class TeamBattleReport : BattleReport
{
    /// <summary>
    /// Apart from logging, the end panel reads GroupId from this field to group players into teams.
    /// </summary>
    public AccountsInfo accountInfo;
    /// <summary>
    /// A boxNum or propNum of zero makes IsWithoutControl true, and that removes every bonus star.
    /// </summary>
    public int boxNum;
    public int propNum;

    public TeamBattleReport(bool isOnline) : base(isOnline) { }
    public override void UpdateStar()
    {
        if (IsOnline)
        {
            int bonus = 0;

            //以下根据表格数据为准，不再增加公式，只需要表格中修改即可
            TeamLevelConfig config = TeamLevelConfig.GetConfigByStarNum(OldStar);
            //配置表异常
            if (config == null)
            {
                UnityEngine.Debug.LogError("accountinfo" + accountInfo.PlayerId + ":" + OldStar);
            }

            // Online, only ranks 1 and 3 change the base stars, so rank 2 gets neither win nor
            // loss stars. The win stars go through AddStar, but the loss on rank 3 is always
            // applied.
            if (Rank == 1)
            {
                bonus += AddStar(config.winStar);
            }
            else if (Rank == 3)
            {
                bonus -= config.lostStar;
            }
         
            //最有价值
            if (IsMvp())
            {
                bonus += AddStar(GameConfig.Get<int>("MVPStar"));
            }

            //超神之路
            if (IsSuperGod())
            {
                bonus += AddStar(GameConfig.Get<int>("GodStar"));
            }
            //连杀状态
            if (IsContinuousKiller())
            {
                bonus += AddStar(GameConfig.Get<int>("ComboKillStar"));
            }

            //一血状态
            if (IsKiller())
            {
                bonus += AddStar(GameConfig.Get<int>("KillStar"));
            }

            // Example: OldStar 10, rank 1 with winStar 2, and an MVP bonus of 1 give bonus 3,
            // NewStar 13 and GoldBean 5.
            NewStar = OldStar + bonus;
            // GoldBean follows the sign of the net change: 5 for a gain, 4 for no change, 3 for a
            // loss.
            if (bonus > 0)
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
        else
        {
            LevelConfig info = LevelConfig.GetDataByStar(OldStar);

            int bonus = 0;
            // Offline, a rank at or better than WinRank gains one star unless the level id has
            // reached TopLevelId; in that case IsTopLimit is set instead. This star does not pass
            // through AddStar.
            if (Rank <= info.WinRank)
            {
                if (info.Id < GameConfig.Get<int>("TopLevelId"))
                {
                    bonus += 1;
                }
                else
                {
                    IsTopLimit = true;
                }
            }
            else if (Rank >= info.LostRank)
            {
                // A LostRank of zero or less means this level never loses a star, whatever the
                // rank.
                if (info.LostRank > 0)
                {
                    bonus -= 1;
                }
            }
            //最有价值
            if (IsMvp())
            {
                bonus += AddStar(GameConfig.Get<int>("MVPStar"));
            }

            //超神之路
            if (IsSuperGod())
            {
                bonus += AddStar(GameConfig.Get<int>("GodStar"));

            }

            //连杀状态
            if (IsContinuousKiller())
            {
                bonus += AddStar(GameConfig.Get<int>("ComboKillStar"));
            }

            //一血状态
            if (IsKiller())
            {
                bonus += AddStar(GameConfig.Get<int>("KillStar"));
            }

            NewStar = OldStar + bonus;

            // IsTopLimit lets a capped winner still earn the 5-bean gain reward even when bonus is
            // 0.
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
    }
    /// <summary>
    /// Every bonus in UpdateStar and the online win stars go through this gate.
    /// </summary>
    private int AddStar(int addNum)
    {
        if (IsWithoutControl())
        {
            return 0;
        }
        return addNum;
    }
    /// <summary>
    /// 无节操通用判断（无节操只用三个条件）
    /// </summary>
    public bool IsWithoutControl()
    {
        bool returnValue = false;
        // Any one of the three conditions is enough. Example: Score 35 with boxNum 0 still returns
        // true.
        if (boxNum == 0 ||
            propNum == 0 ||
            Score < 20)
        {
            returnValue = true;
        }
        return returnValue;
    }

    /// <summary>
    /// Offline reports log an error and always return false.
    /// </summary>
    public override bool IsSuperGod()
    {
        if (IsOnline)
        {
            // Requires at least the "Legendary" kill count from the client config, no deaths, and
            // rank 1.
            return KillCount >= GameClientConfig.Get<int>("Legendary") &&
            DeadCount <= 0 && Rank == 1;
        }
        UnityEngine.Debug.LogError("team report err" + IsOnline);
        return false;
    }
    /// <summary>
    /// These Add*Star overrides apply the same IsWithoutControl gate to the base class values.
    /// </summary>
    public override int AddComboKillStar
    {
        get
        {
            if (IsWithoutControl())
            {
                return 0;
            }
            return base.AddComboKillStar;
        }
    }

    public override int AddGodStar
    {
        get
        {
            if (IsWithoutControl())
            {
                return 0;
            }
            return base.AddGodStar;
        }
    }
    public override int AddKillStar
    {
        get
        {
            if (IsWithoutControl())
            {
                return 0;
            }
            return base.AddKillStar;
        }
    }

    public override int AddMVPStar
    {
        get
        {
            if (IsWithoutControl())
            {
                return 0;
            }
            return base.AddMVPStar;
        }
    }

    /// <summary>
    /// Matches the online base-star step of UpdateStar: winStar for rank 1, minus lostStar for rank
    /// 3, and 0 otherwise. Offline reports always give 0. Unlike UpdateStar, the win stars here do
    /// not pass through AddStar.
    /// </summary>
    public override int AddLevelStar
    {
        get
        {
            if (IsOnline)
            {
                TeamLevelConfig config = TeamLevelConfig.GetConfigByStarNum(OldStar);
                if (Rank == 1)
                {
                    return config.winStar;
                }
                else if (Rank == 3)
                {
                    return -config.lostStar;
                }
            }
            return 0;
        }
    }
}
