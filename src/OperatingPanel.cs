/*
 * Busy panel with a timeout. Each ShowUI starts a ten-second one-shot timer that replaces any
 * earlier one, and CloseUI cancels it.
 */
using UnityEngine;

public class OperatingPanel : UIBase
{
    private UIProgressBar progressBar;

    uint timeOutTimeID;
    /// <summary>
    /// Called with null on timeout and cleared by CloseUI, so callers set it again for each
    /// showing.
    /// </summary>
    public System.Action<object> TimeOutCallBack;

    public OperatingPanel()
    {
    }

    public override void Init()
    {
        base.Init();
    }

    void AddEvent()
    {
    }

    void RemoveEvent()
    {
    }

    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName, null);
        AddEvent();

        if (timeOutTimeID > 0)
        {
            TimerHeap.DelTimer(timeOutTimeID);
        }
        timeOutTimeID = TimerHeap.AddTimer(10000, 0, OnTimeOut);
    }

    void OnTimeOut(){
        TimerHeap.DelTimer(timeOutTimeID);
        timeOutTimeID = 0;

        // Runs before the close below, because CloseUI sets the callback to null.
        if (TimeOutCallBack != null)
        {
            TimeOutCallBack(null);
        }
        Singleton<PopMessageItemMgr>.Instance.ShowMsg("操作超时!请检查网络是否正常。", PopType.Warning);
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
    }

    public override void CloseUI()
    {
        if(timeOutTimeID != 0)
        {
            TimerHeap.DelTimer(timeOutTimeID);
            timeOutTimeID = 0;
        }

        TimeOutCallBack = null;
        base.CloseUI();
        RemoveEvent();
    }

}
