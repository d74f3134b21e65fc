/*
 * Holds the battle's runtime state as a singleton. Init loads the map config and minimap and
 * starts the countdown. Update, called each frame, checks the countdown every half second; when
 * the whole seconds left change, it publishes them, and at zero it calls EndGame. EndGame stops
 * the hero, makes the other players invincible, compares the hero's stats with theirs and sends a
 * signed battle report. If the server does not accept it, ReqBattleReportCallBack stores the
 * report with an MD5 check string in PlayerPrefs. HasReport, SendReport and ReqBattleReportSilent
 * later verify and resend that entry, and delete it once the server accepts it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using galrera;

/// <summary>
/// 游戏运行 逻辑数据
/// </summary>
public class BattleDataModel : Singleton<BattleDataModel>
{
    public TimerItem timer = new TimerItem();//游戏倒计时
    /// <summary>
    /// Paces the countdown checks in Update; Init gives it 0.5 seconds, so the time-left logic runs
    /// about twice a second rather than every frame.
    /// </summary>
    private TimerItem stepTimer = new TimerItem();
    /// <summary>
    /// Last whole-second value published by Update; a new value is only published when it differs
    /// from this one.
    /// </summary>
    private int lastTimeCount = 0;

    /// <summary>
    /// 地图id
    /// </summary>
    public static uint currentMapId = 0;

    /// <summary>
    /// 队伍服务器有肯能短线，
    /// 玩家开始游戏那一刻，时间戳会有偏移
    /// </summary>
    public int StartTime = 0;

    /// <summary>
    /// The fourteen report fields in the order EndGame adds them. SendReport also refills it from
    /// the stored string, and ReqBattleReportCallBack joins it with commas for storage.
    /// </summary>
    private List<string> reportList = null;
    private GameCtrlBase mvc = null;
    /// <summary>
    /// Set by SendReport while a resend is in flight and cleared by ReqBattleReportSilent after it
    /// is called; while it is set, HasReport returns false, so no second resend starts.
    /// </summary>
    private Action reportCallBack = null;

    #region GameLogic
    /// <summary>
    /// 游戏是否结束
    /// </summary>
    public bool IsOver { get; private set; }

    /// <summary>
    /// 我杀了多少人
    /// </summary>
    public uint KillCount { get; set; }

    /// <summary>
    /// 小地图
    /// </summary>
    public Texture MiniMap { get; private set; }

    /// <summary>
    /// 地图配置
    /// </summary>
    public MapConfig MapConfig { get; private set; }
    #endregion

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(uint mapID, int time)
    {
        // Sets both the timer and LocalDataMgr.LeftTime, so the full time is visible before the
        // first half-second tick.
        SetTime(time);
        stepTimer.totalTime = 0.5f;
        stepTimer.Reset();
        // Reset so the first tick after Init always differs from the previous battle's last value
        // and gets published.
        lastTimeCount = 0;

        IsOver = false;

        // 根据地图 配置表 读取相关配置
        MapConfig = MapConfigMgr.Instance.GetMap(mapID);
        // Reads MapConfig.MiniMap, so GetMap must have returned a config for mapID.
        MiniMap = GameResMgr.Instance.GetTextureByName(MapConfig.MiniMap, "MiniMap");
        // The controller is created only once and kept across later Init calls.
        if (mvc == null)
        {
            mvc = new GameCtrlBase();
        }
    }

    public void SetTime(int time)
    {
        LocalDataMgr.LeftTime = time;
        timer.Reset();
        timer.totalTime = time;
    }

    /// <summary>
    /// 每帧
    /// </summary>
    public void Update()
    {
        // Runs only when the half-second step timer completes; it is reset at once so the next
        // check comes another 0.5 s later.
        if (stepTimer.isComplete)
        {
            stepTimer.Reset();
            // A finished timer counts as 0 even when leftTime rounds to a hair above 0, or IsOver below would be set
            // without EndGame.
            int curTimer = timer.isComplete ? 0 : Mathf.CeilToInt(timer.leftTime);
            //判断游戏结束
            if (!IsOver && lastTimeCount != curTimer)
            {
                // Clamps a negative count to 0, so the published value never goes below zero.
                // Example: leftTime 12.3 gives CeilToInt 13; if lastTimeCount was 14, the value 13
                // is stored and published.
                if (curTimer < 0)
                {
                    curTimer = 0;
                }
                lastTimeCount = curTimer;
                LocalDataMgr.LeftTime = curTimer;
                // Listeners get the whole seconds left in IntResultEventArgs.Result.
                Singleton<EventManager>.Instance.FireEvent("BattleTimeLeftChange", this, new IntResultEventArgs { Result = curTimer });
                if (curTimer == 0)
                {
                    // Reached only once, because IsOver becomes true on the same tick (the timer
                    // is complete) and the !IsOver check then blocks this branch.
                    EndGame();
                }
            }
            // IsOver tracks timer completion on every tick. It is assigned after EndGame, so
            // EndGame and the kill and score methods that check IsOver still see false during the
            // final tick.
            IsOver = timer.isComplete;
        }
    }

    /// <summary>
    /// 游戏结束逻辑
    /// </summary>
    void EndGame()
    {
        // Each flag starts at 1 and drops to 0 as soon as any other player beats the hero in that
        // stat; ties keep 1. Example: hero 5 kills, best rival 5 kills, so the flag stays 1.
        int isMaxKillPlayer = 1;
        int isMaxMaxContinuousKillCount = 1;
        int isMaxBeKillCount = 1;
        Hero myHero = PlayerMgr.Instance.CurHero;
        myHero.BHTreeData.StopMove();
        // Called before CurrentRank is read into the report below.
        PlayerMgr.Instance.ToRankList();
        List<Player> otherPlayerList = PlayerMgr.Instance.OtherPlayers;

        for (int i = 0; i < otherPlayerList.Count; i++)
        {
            Player o_player = otherPlayerList[i]; 
            // Every player in the list is made invincible, including any the IsHero check below
            // skips for comparison.
            o_player.DataModel.IsInvincible = true;

            if (!LocalDataMgr.IsHero(o_player.ID))
            {
                //判断是否最后击杀最多
                if (myHero.DataModel.KillCount < o_player.DataModel.KillCount)
                {
                    isMaxKillPlayer = 0;
                }
                //判断是否最高连杀
                if (myHero.DataModel.MaxContinuousKillCount < o_player.DataModel.MaxContinuousKillCount)
                {
                    isMaxMaxContinuousKillCount = 0;
                }
                //判断是否最少被杀
                if (myHero.DataModel.BeKillCount > o_player.DataModel.BeKillCount)
                {
                    isMaxBeKillCount = 0;
                }
            }
        }

        Singleton<EventManager>.Instance.FireEvent("GameOver", this, null);

        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);

        // The field order is fixed: it maps positionally onto HttpReqSendBattleReport's arguments,
        // and the same order is stored for a later resend by SendReport.
        reportList = new List<string>();
        // The player name is URL-escaped; the other fields are numbers converted to strings.
        reportList.Add(WWW.EscapeURL(LocalDataMgr.PlayerName));
        reportList.Add(LocalDataMgr.PlayTimestamp.ToString());
        reportList.Add(MathUtil.GetServerTimestamp().ToString());
        reportList.Add(myHero.DataModel.CurrentRank.ToString());
        reportList.Add(myHero.DataModel.BattlePoint.ToString());
        reportList.Add(myHero.DataModel.BoxCount.ToString());
        reportList.Add(myHero.DataModel.PickPropCount.ToString());
        reportList.Add(myHero.DataModel.KillCount.ToString());
        reportList.Add(isMaxKillPlayer.ToString());
        reportList.Add(myHero.DataModel.MaxContinuousKillCount.ToString());
        reportList.Add(isMaxMaxContinuousKillCount.ToString());
        reportList.Add(myHero.DataModel.BeKillCount.ToString());
        reportList.Add(isMaxBeKillCount.ToString());
        reportList.Add(myHero.DataModel.HelpCount.ToString());
        // C# evaluates arguments left to right, so i2 passes fields 0–2, then the signature, then
        // fields 3–13. The final argument is 1 here and 0 in SendReport.
        int i2 = 0;
        NetworkUpdater.Instance.HttpReqSendBattleReport(new HttpCallBack(ReqBattleReportCallBack),
            reportList[i2++],reportList[i2++],reportList[i2++], 
            GetReportSig(reportList, LocalDataMgr.PlayKey), 
            reportList[i2++],reportList[i2++],reportList[i2++],
            reportList[i2++],reportList[i2++],reportList[i2++],
            reportList[i2++],reportList[i2++],reportList[i2++],
            reportList[i2++],reportList[i2++],1);
    }

    /// <summary>
    /// The signature is MD5 of the hex form of the lowercased ReportKey plus the decoded play key,
    /// lowercased again before hashing.
    /// </summary>
    string GetReportSig(List<string> list, string playKey)
    {
        string sigStr = CommonValue.ReportKey + SecretInfo.DecodeSecretKey(playKey);
        sigStr = SecretInfo.StringToHexString(sigStr.ToLower());
        return SecretInfo.ToMd5(sigStr.ToLower());
    }

    void ReqBattleReportCallBack(LitJson.JsonData json)
    {
        CameraMgr.main.enabled = false;

        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);

        BattleReport report = new BattleReport();
        Hero myHero = PlayerMgr.Instance.CurHero;
        // A null reply counts as failure. A reply without a "result" key counts as success;
        // otherwise only result 1 succeeds.
        bool newResult = true;

        if (json == null)
        {
            newResult = false;
        }
        else
        {
            if (json.Keys.Contains("result"))
            {
                // int.Parse throws if "result" is not numeric.
                int result = int.Parse(json["result"].ToString());
                newResult = result == 1;
            }
        }

        report.OldStar = LocalDataMgr.Star;
        report.Rank = myHero.DataModel.CurrentRank;
        report.PlayerId = myHero.ID;
        report.KillCount = myHero.DataModel.KillCount;
        report.ContinuousKill = myHero.DataModel.ContinuousKillCount;
        report.DeadCount = myHero.DataModel.BeKillCount;
        report.Score = myHero.DataModel.BattlePoint;
        report.TechScore = myHero.DataModel.TechScore;

        if (newResult)
        {
            // On success the server supplies the new star, beans, tech score and top-limit flag;
            // the tech score overwrites the locally computed one set above.
            report.NewStar = int.Parse(json["star"].ToString());
            report.GoldBean = int.Parse(json["bean"].ToString());
            report.TechScore = int.Parse(json["technique_score"].ToString());
            report.IsTopLimit = int.Parse(json["is_over"].ToString()) == 1;

            // The report has been accepted, so any stored copy for this UID is removed and will
            // not be resent.
            PlayerPrefs.DeleteKey(getReportKey());
        }
        else
        {
            // Without a server answer, the star change comes from UpdateStar rather than from
            // reply fields.
            report.UpdateStar();

            // Joins the fields with commas, e.g. "name,ts,ts,rank,..."; SendReport splits them
            // back on ','.
            string sendStr = string.Empty;
            for (int i = 0; i < reportList.Count; i++)
            {
                if (i > 0)
                {
                    sendStr += ",";
                }

                sendStr += reportList[i];
            }

            sendStr = sendStr + "|" + LocalDataMgr.PlayKey;
            // Stored format is "fields|PlayKey|hash", where hash is MD5 of the lowercased
            // "fields|PlayKey"; SendReport recomputes it to detect edits.
            sendStr = sendStr + "|" + SecretInfo.ToMd5(sendStr.ToLower());

            // Same key that getReportKey builds, so HasReport, SendReport and the delete calls
            // find this entry.
            PlayerPrefs.SetString("report" + LocalDataMgr.UID, sendStr);
            PlayerPrefs.Save();
        }

        // The star and the analytics user level are updated only when the star actually changed.
        if (report.OldStar != report.NewStar)
        {
            LocalDataMgr.Star = report.NewStar;

            Umeng.GA.SetUserLevel(report.NewStar);
        }
        LocalDataMgr.IsUpgrade = report.IsUpgrade;

        // A report with honors opens the achievement panel; otherwise it opens the level tips
        // panel.
        if (report.HasHonor())
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.AchievementPanel, report);
        }
        else
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LevelTipsPanel, report);
        }
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.DialogPanel);
    }

    string getReportKey()
    {
        return "report" + LocalDataMgr.UID;
    }

    /// <summary>
    /// True only when a stored report exists for this UID and no resend is already waiting for its
    /// callback.
    /// </summary>
    public bool HasReport()
    {
        var str = PlayerPrefs.GetString(getReportKey(), string.Empty);
        return reportCallBack == null && !string.IsNullOrEmpty(str);
    }

    /// <summary>
    /// Splits the stored string on '|' into fields, play key and hash, and resends only if MD5 of
    /// the lowercased "fields|key" matches the stored hash. The signature is rebuilt from the
    /// stored play key. With no entry or a mismatch, callBack runs at once and nothing is sent.
    /// </summary>
    public void SendReport(Action callBack)
    {
        var str = PlayerPrefs.GetString(getReportKey(), string.Empty);
        if (!string.IsNullOrEmpty(str))
        {
            var strs = StrUtil.ParseTextToList<string>(str, '|');
            // Replaces reportList with the stored fields, so the resend uses the saved values, not
            // the current battle's.
            reportList = StrUtil.ParseTextToList<string>(strs[0], ',');
            str = strs[0] + "|" + strs[1];
            if (SecretInfo.ToMd5(str.ToLower()) == strs[2])
            {
                reportCallBack = callBack;
                int i = 0;
                NetworkUpdater.Instance.HttpReqSendBattleReport(new HttpCallBack(ReqBattleReportSilent),
                    reportList[i++],reportList[i++],reportList[i++],
                    GetReportSig(reportList, strs[1]),
                    reportList[i++],reportList[i++],reportList[i++],
                    reportList[i++],reportList[i++],reportList[i++],
                    reportList[i++],reportList[i++],reportList[i++],
                    reportList[i++],reportList[i++],0);
            }
            else if (callBack != null)
            {
                callBack();
            }
        }
        else if (callBack != null)
        {
            callBack();
        }
    }

    /// <summary>
    /// On success it updates Star and deletes the stored entry; on failure the entry stays for a
    /// later SendReport. The pending callback is called once either way and then cleared.
    /// </summary>
    public void ReqBattleReportSilent(LitJson.JsonData json)
    {
        bool newResult = true;

        if (json == null)
        {
            newResult = false;
        }
        else
        {
            if (json.Keys.Contains("result"))
            {
                int result = int.Parse(json["result"].ToString());
                newResult = result == 1;
            }
        }

        if (newResult)
        {
            LocalDataMgr.Star = int.Parse(json["star"].ToString());

            PlayerPrefs.DeleteKey(getReportKey());
        }

        if (reportCallBack != null)
        {
            reportCallBack();
            reportCallBack = null;
        }
    }

    /// <summary>
    /// Resets only the game-over flag, the kill count and the minimap; timers and MapConfig stay
    /// until the next Init.
    /// </summary>
    public void Clear()
    {
        IsOver = false;
        KillCount = 0;
        MiniMap = null;
    }
}
