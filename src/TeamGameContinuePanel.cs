/*
 * Shows a countdown to an end time and lets the player either start another team game or dismiss
 * the panel. OnShow expects m_data to be an int timestamp, measured against
 * MathUtil.GetServerTimestamp; any other value closes the panel at once. A repeating one-second
 * timer refreshes the mm:ss label and closes the panel when less than one second is left. OnHide
 * unbinds the buttons and stops the timer.
 */
using UnityEngine;

public class TeamGameContinuePanel : Mediator
{
	private GameObject closeBtn;
	private GameObject blockBtn;
	private GameObject startBtn;
    private UILabel contentLb;
    GameCtrlBase mvc;
    private int endTime;
    private uint timerId;

    public override void Init()
    {
        showMode = UIShowMode.destroy;
		closeBtn = GetChild("frame/closeBtn");
		blockBtn = GetChild("Block");
		startBtn = GetChild("frame/startBtn");
        contentLb = GetChild("frame/contentLb").GetComponent<UILabel>();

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
        if (m_data is int)
        {
            this.endTime = (int)m_data;
        }
        else
        {
            OnCloseBtnClick(null);
            return;
        }
		UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
		UIEventListener.Get (blockBtn).onClick = OnCloseBtnClick;
		UIEventListener.Get (startBtn).onClick = OnStartBtnClick;

        if (mvc == null)
        {
            mvc = new GameCtrlBase();

        }
        // OnTimer runs once here so the label is filled before the first tick.
        OnTimer();
        StartTimer();
    }

    protected override void OnHide()
    {
        base.OnHide();
		UIEventListener.Get(closeBtn).onClick = null;
		UIEventListener.Get (blockBtn).onClick = null;
		UIEventListener.Get (startBtn).onClick = null;
        StopTimer();
    }

    private void OnStartBtnClick(GameObject go)
    {
        OnCloseBtnClick(null);
        // The panel is closed before the enter-room message is sent.
        mvc.SendMessage(GameEvent.ENTER_ROOM, LocalRoomType.TEAM);
    }

    private void StartTimer()
    {
        // A timerId of 0 means no timer is running, and this check stops a second repeating timer
        // from being added.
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
        // Example: 125 seconds left shows "02:05". A span under 1 stops the timer, closes the
        // panel and shows "00:00".
        int span = endTime - MathUtil.GetServerTimestamp();
        if (span < 1)
        {
            StopTimer();
            span = 0;
            OnCloseBtnClick(null);
        }
        if (contentLb != null)
        {
            contentLb.text = string.Format("{0:D2}:{1:D2}", Mathf.FloorToInt(span / 60), span % 60);
        }
	}
}
