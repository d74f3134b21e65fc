/*
 * Counts down to a play room's end time, passed in m_data as an int server timestamp, and offers
 * to re-enter the room. OnShow checks the data, wires the buttons and starts a repeating OnTimer
 * tick. OnTimer splits the time before the end into rounds, using a count and length stored in
 * PlayerPrefs, and shows the current round and the time left. Start sends ENTER_ROOM and opens the
 * loading panel, while reaching the end, clicking the backdrop or bad data closes the panel.
 */
using UnityEngine;
using galrera.mvc;

public class PlayRoomContinuePanel : Mediator
{
    private GameObject closeBtn;
    private GameObject blockBtn;
    private GameObject startBtn;
    private UILabel contentLb;
    private UILabel roundLb;

    private GameCtrlBase mvc;
    private int endTime;

    /// <summary>
    /// 继续游戏计时器
    /// </summary>
    private uint timerId;
    /// <summary>
    /// 总局数
    /// </summary>
    private int roundCount;
    /// <summary>
    /// 每局时间
    /// </summary>
    private int timeLong;

    public override void Init()
    {
        showMode = UIShowMode.destroy;
        closeBtn = GetChild("frame/closeBtn");
        blockBtn = GetChild("Block");
        startBtn = GetChild("frame/startBtn");
        contentLb = GetChild("frame/contentLb").GetComponent<UILabel>();
        roundLb = GetChild("frame/Label").GetComponent< UILabel>();
        closeBtn.SetActive(false);
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        closeBtn = null;
        blockBtn = null;
        startBtn = null;
        contentLb = null;
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Any other payload closes the panel at once, before any handler or timer is set up.
        if (m_data is int)
        {
            endTime = (int)m_data;
        }
        else
        {
            OnCloseBtnClick(null);
            return;
        }
        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(blockBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(startBtn).onClick = OnStartBtnClick;
        if (mvc == null)
        {
            mvc = new GameCtrlBase();
        }
        // Paints the labels immediately rather than waiting for the first tick.
        OnTimer();
        StartTimer();
        mvc.AddListener(GameEvent.ON_APPLICATION_FOCUS, this.OnAppFocusHandler);
    }

    protected override void OnHide()
    {
        base.OnHide();
        UIEventListener.Get(closeBtn).onClick = null;
        UIEventListener.Get(blockBtn).onClick = null;
        UIEventListener.Get(startBtn).onClick = null;
        StopTimer();
        mvc.RemoveListener(GameEvent.ON_APPLICATION_FOCUS, this.OnAppFocusHandler);
    }

    private void OnAppFocusHandler(object e)
    {
        if (e is bool)
        {
            var focus = (bool)e;
            // Losing focus does nothing here; regaining it reloads the round settings and restarts
            // the tick.
            if (focus)
            {
                StartTimer();
            }
        }
    }

    private void OnStartBtnClick(GameObject go)
    {
        OnCloseBtnClick(null);
        mvc.SendMessage(GameEvent.ENTER_ROOM, LocalRoomType.PLAYROOM);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoadingPanel);
        
    }

    private void StartTimer()
    {
        var nowTime = MathUtil.GetServerTimestamp();
        // Round settings are re-read on every start and keyed per player; a missing key gives 0,
        // which leaves OnTimer with no rounds to walk.
        roundCount = PlayerPrefs.GetInt("PlayRoomRoundCount" + LocalDataMgr.PlayerId, 0);
        timeLong = PlayerPrefs.GetInt("PlayRoomTimeCount" + LocalDataMgr.PlayerId, 0);
        // Clears any running timer first, so a repeated call such as a focus regain leaves only
        // one.
        StopTimer();
        if (timerId == 0)
        {
            timerId = TimerHeap.AddTimer(0, 1000, OnTimer);
        }
    }

    private void StopTimer()
    {
        if (timerId > 0)
        {
            TimerHeap.DelTimer(timerId);
            timerId = 0;
        }
    }

    private void OnTimer()
    {
        var now = MathUtil.GetServerTimestamp();
        // Seconds left until the whole room ends; once this is under 1 the panel closes, but the
        // labels are still written below.
        var shi = endTime - now;
        if (shi < 1)
        {
            StopTimer();
            shi = 0;
            OnCloseBtnClick(null);
        }
        var index = 1;
        for (int i = 0; i < roundCount; i++)
        {
            // Rounds are laid back from endTime with a 10-second gap before each later round: with
            // 3 rounds of 5 minutes and end E, i=0 spans E-300..E, i=1 spans E-610..E-310 and i=2
            // spans E-920..E-620. The first started round found, counting from the last, is the
            // current one: at E-400 that is i=1, shown as round 2/3 with 90 seconds left.
            var round_start = endTime - ((i + 1) * timeLong * 60 + i * 10);
            var round_end = round_start + timeLong * 60;
            if (now >= round_start)
            {
                index = roundCount - i;
                if (now < round_end)
                {
                    shi = round_end - now;
                }
                else
                {
                    // Between rounds this counts down to the end of the 10-second gap, for example
                    // 5 seconds at E-305.
                    shi = round_end + 10 - now;
                }
                break;
            }
        }
        if (roundLb != null)
        {
            roundLb.text = string.Format("第{0}/{1}局", index, roundCount);
        }
        if (contentLb != null)
        {
            contentLb.text = string.Format("{0:D2}:{1:D2}", Mathf.FloorToInt(shi / 60),shi % 60);
        }
    }
}
