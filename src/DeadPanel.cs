/*
 * A death screen shown during a battle. It shows the remaining battle time, how long the player
 * survived, the kill and death counts and the killer's name. Data is read from PlayerMgrOL in
 * online mode and from PlayerMgr otherwise. A once-per-step TimerHeap countdown starting at 10
 * triggers the continue action automatically when it reaches zero. "BattleTimeLeftChange" events
 * update the clock and close the panel when time runs out. CloseUI removes the listeners and
 * deletes the timer if one is still registered.
 */
using UnityEngine;

public class DeadPanel : UIBase
{
    private GameObject homeBtn;
    private GameObject continueBtn;
    private GameObject switchBtn;

    private UILabel timeLeftLbl;
    private UILabel timeLiveLbl;
    private UILabel killLbl;
    private UILabel deadLbl;
    private UILabel titleLbl;
    private UILabel continueLbl;
    /// <summary>
    /// Holds the TimerHeap ID while the countdown runs. The callback sets it to 0 once it finishes,
    /// which CloseUI checks before deleting.
    /// </summary>
    uint reLifeCountDownTimeID;
    /// <summary>
    /// The number of ticks left before reviving automatically. ShowUI resets it to 10 each time.
    /// </summary>
    int reLifeCountDown = 10;
    public DeadPanel()
    {

    }

    public override void Init()
    {

        base.Init();
        homeBtn = _OPLogicBase.GetGameObject("homeBtn");
        continueBtn = _OPLogicBase.GetGameObject("continueBtn");
        switchBtn = _OPLogicBase.GetGameObject("switchBtn");
        timeLeftLbl = _OPLogicBase.GetGameObject("timeLeft").GetComponent<UILabel>();
        timeLiveLbl = _OPLogicBase.GetGameObject("timeLive").GetComponent<UILabel>();
        killLbl = _OPLogicBase.GetGameObject("kill").GetComponent<UILabel>();
        deadLbl = _OPLogicBase.GetGameObject("dead").GetComponent<UILabel>();
        titleLbl = _OPLogicBase.GetGameObject("title").GetComponent<UILabel>();
        continueLbl = _OPLogicBase.GetGameObject("continueLbl").GetComponent<UILabel>();
    }

    private void AddEvent()
    {
        UIEventListener.Get(homeBtn).onClick = OnHomeBtnClick;
        UIEventListener.Get(continueBtn).onClick = OnContinueBtnClick;
        UIEventListener.Get(switchBtn).onClick = OnSwitchBtnClick;
        EventManager.Instance.AddEventListener("BattleTimeLeftChange", BattleTimeLeftChangeEventHandler);

    }

    private void RemoveEvent()
    {
        UIEventListener.Get(homeBtn).onClick = null;
        UIEventListener.Get(continueBtn).onClick = null;
        UIEventListener.Get(switchBtn).onClick = null;
        EventManager.Instance.RemoveEventListener("BattleTimeLeftChange", BattleTimeLeftChangeEventHandler);
    }

    void OnHomeBtnClick(GameObject go)
    {
        UIManager.Instance.CloseUI(GamePanelResName.DeadPanel);
        GameStageMachine.Instance.ChangeStage(GameStageMachine.StageType.Login);
    }

    void BattleTimeLeftChangeEventHandler(object sender, System.EventArgs e)
    {
        // The null check on timeLeftLbl skips the update if the panel's widgets have not been
        // looked up.
        if (e is IntResultEventArgs && timeLeftLbl != null)
        {
            int timeLeft = (e as IntResultEventArgs).Result;
            ShowLeftTime(timeLeft);
            if (timeLeft <= 0)
            {
                UIManager.Instance.CloseUI(GamePanelResName.DeadPanel);
            }
        }
    }

    void ShowLeftTime(int timeLeft)
    {
        // Formats seconds as minutes and seconds by dropping the leading "hh:" from the TimeSpan
        // text. For example, 125 gives "00:02:05", which becomes "02:05".
        System.TimeSpan t = new System.TimeSpan(0, 0, timeLeft);
        string str = t.ToString();
        timeLeftLbl.text = str.Substring(3, str.Length - 3);
    }

    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName);
        ShowLeftTime(LocalDataMgr.LeftTime);

        // The home button is shown only when isOnlineMode is 0 or less.
        homeBtn.SetActive(LocalDataMgr.isOnlineMode <= 0);

        if (arg != null && timeLiveLbl != null)
        {
            // arg is unboxed as an int number of seconds survived. It is formatted the same way as
            // the remaining time.
            System.TimeSpan t = new System.TimeSpan(0, 0, (int)arg);
            string str = t.ToString();
            timeLiveLbl.text = "存活时间：" + str.Substring(3, str.Length - 3);

        }
        if (LocalDataMgr.isOnlineMode > 0)
        {
            if (killLbl != null)
            {

                killLbl.text = "击杀数：" + Singleton<PlayerMgrOL>.Instance.CurHero.DataModel.KillCount;
            }
            if (deadLbl != null)
            {

                deadLbl.text = "死亡数：" + Singleton<PlayerMgrOL>.Instance.CurHero.DataModel.BeKillCount;
            }
            if (titleLbl != null)
            {

                titleLbl.text = string.Format("[439B9E]你被 [u][F0384A]{0}[-][/u] 击败了[-]", Singleton<PlayerMgrOL>.Instance.CurHero.DataModel.KillerName);
            }
        }
        else
        {
            if (killLbl != null)
            {

                killLbl.text = "击杀数：" + Singleton<PlayerMgr>.Instance.CurHero.DataModel.KillCount;
            }
            if (deadLbl != null)
            {

                deadLbl.text = "死亡数：" + Singleton<PlayerMgr>.Instance.CurHero.DataModel.BeKillCount;
            }
            if (titleLbl != null)
            {

                titleLbl.text = string.Format("[439B9E]你被 [u][F0384A]{0}[-][/u] 击败了[-]", Singleton<PlayerMgr>.Instance.CurHero.DataModel.KillerName);
            }
        }

        // The countdown starts on every show. Each tick lowers the value shown in the continue
        // label by one.
        reLifeCountDownTimeID = TimerHeap.AddTimer(1000, 1000, ReLifeCountDownCallBack);
        reLifeCountDown = 10;
        continueLbl.text = string.Format("继续比赛({0})", reLifeCountDown);

        AddEvent();
    }

    public override void CloseUI()
    {
        base.CloseUI();

        RemoveEvent();

        if (reLifeCountDownTimeID > 0)
        {
            TimerHeap.DelTimer(reLifeCountDownTimeID);
        }
    }

    void OnContinueBtnClick(GameObject go)
    {

        // Online mode asks the server to revive the player. Offline mode revives the local hero
        // directly with the stored role ID.
        if (LocalDataMgr.isOnlineMode > 0)
        {
            NetworkMgr.Instance.SendPlayerReviveReq();
        }
        else
        {
            Singleton<PlayerMgr>.Instance.CurHero.OnRelife(LocalDataMgr.RoleID);
        }

        UIManager.Instance.CloseUI(GamePanelResName.DeadPanel);
    }

    void OnSwitchBtnClick(GameObject go)
    {
        UIManager.Instance.CloseUI(GamePanelResName.DeadPanel);
    }

    void ReLifeCountDownCallBack()
    {
        // Counting down from 10 reaches 0 on the tenth tick. That tick presses continue, which
        // closes the panel, and then removes the timer and clears its ID.
        reLifeCountDown--;
        continueLbl.text = string.Format("继续比赛({0})", reLifeCountDown);
        if (reLifeCountDown <= 0)
        {
            OnContinueBtnClick(null);
            TimerHeap.DelTimer(reLifeCountDownTimeID);
            reLifeCountDownTimeID = 0;
        }
    }
}
