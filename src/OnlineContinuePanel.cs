using UnityEngine;

/// <summary>
/// 快速匹配比赛继续面板：倒计时到保存的结束时间（服务器时间戳），开始按钮重新进入该房间
/// </summary>
public class OnlineContinuePanel : Mediator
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
		UIEventListener.Get(blockBtn).onClick = OnCloseBtnClick;
		UIEventListener.Get(startBtn).onClick = OnStartBtnClick;

        if (mvc == null)
        {
            mvc = new GameCtrlBase();
        }
        OnTimer();
        StartTimer();
    }

    protected override void OnHide()
    {
        base.OnHide();
		UIEventListener.Get(closeBtn).onClick = null;
		UIEventListener.Get(blockBtn).onClick = null;
		UIEventListener.Get(startBtn).onClick = null;
        StopTimer();
    }

    private void OnStartBtnClick(GameObject go)
    {
        OnCloseBtnClick(null);
        mvc.SendMessage(GameEvent.ENTER_ROOM, LocalRoomType.CHAOS);
    }

    private void StartTimer()
    {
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

    /// <summary>
    /// Shows the time left as mm:ss; once the end time has passed the panel closes.
    /// </summary>
    private void OnTimer()
    {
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
