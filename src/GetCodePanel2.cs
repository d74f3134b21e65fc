/*
 * Second step of the code flow. It shows the phone number from panel 1, enables the next button
 * only for a six-character code, and on the check response opens the panel named in the first
 * array element. A per-second timer counts down 60 ticks before the resend button is enabled.
 * ShowUI and the resend button each start the timer, and the last tick or CloseUI deletes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetCodePanel2 : UIBase 
{
	private GameObject closeBtn;                     //关闭按钮
	private string afterGetCodePanel;
	private GameObject backBtn;
    private UIButton  nextBtn;
    private UIInput codeIpt;
    private UIButton getCodeBtn;
    private UILabel phoneNumlbl;
    private UISprite nextBtnSp;

    private uint reGetCountDownTimeID;
    private UILabel getCodeLabel;
    /// <summary>
    /// Reset to 60 each time a countdown starts.
    /// </summary>
    private int reGetCountDown = 60;

    public GetCodePanel2()
	{
	}

	public override void Init()
	{
		base.Init();

		closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
        backBtn = _OPLogicBase.GetGameObject("BackBtn");
		nextBtn = _OPLogicBase.GetGameObject("NextBtn").GetComponent<UIButton>();
        codeIpt = _OPLogicBase.GetGameObject("codeIpt").GetComponent<UIInput>();
        getCodeBtn = _OPLogicBase.GetGameObject("getCodeBtn").GetComponent<UIButton>();
        phoneNumlbl = _OPLogicBase.GetGameObject("phoneNumlbl").GetComponent<UILabel>();
        nextBtnSp = _OPLogicBase.GetGameObject("NextBtn").GetComponent<UISprite>();
        getCodeLabel = _OPLogicBase.GetGameObject("getCodeLabel").GetComponent<UILabel>();
    }

	private void AddEvent()
	{
		UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(backBtn).onClick = OnBackBtnClick;
        UIEventListener.Get(nextBtn.gameObject).onClick = OnNextBtnClick;
        UIEventListener.Get(getCodeBtn.gameObject).onClick = OnGetCodeBtnClick;
        // The next button starts disabled on each showing, and OnCodeChangeCallback turns it on.
        nextBtn.isEnabled = false;
        codeIpt.onChange = new List<EventDelegate>() { new EventDelegate(OnCodeChangeCallback) };
    }

	private void RemoveEvent()
	{
		UIEventListener.Get(closeBtn).onClick = null;
        UIEventListener.Get(backBtn).onClick = null;
        UIEventListener.Get(nextBtn.gameObject).onClick = null;
        UIEventListener.Get(getCodeBtn.gameObject).onClick = null;
        codeIpt.onChange = null;
    }

    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName);

		// The argument must be a string array with at least two elements: [0] is the panel to open
		// after success and [1] is the number shown.
		afterGetCodePanel = (string)((string[])arg)[0];
        phoneNumlbl.text = (string)((string[])arg)[1];

        reGetCountDown = 60;
        // Counting from 60, ticks 1 through 60 show 59 down to 0, and at 0 the resend button is
        // enabled.
        reGetCountDownTimeID = TimerHeap.AddTimer(1000, 1000, ReGetCountDownCallBack);

        getCodeLabel.text = string.Format("{0}s后重新获取", reGetCountDown);
        getCodeBtn.isEnabled = false;

        AddEvent();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();

        if (reGetCountDownTimeID != 0)
        {
            TimerHeap.DelTimer(reGetCountDownTimeID);
            reGetCountDownTimeID = 0;
        }
    }

    public void OnCodeChangeCallback()
    {
        // Only the exact length is checked, not the characters.
        if (codeIpt.value.Length == 6)
        {
            nextBtn.isEnabled = true;
        }
        else
        {
            nextBtn.isEnabled = false;
        }
    }

    private void OnCloseBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.GetCodePanel2);
    }

    private void OnBackBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.GetCodePanel2);
        // Passes the target name back so that panel 1 can forward it again.
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.GetCodePanel1, afterGetCodePanel);
    }

    private void OnNextBtnClick(GameObject go)
    {
        if (codeIpt.value.Length != 6)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("验证码不正确!", PopType.Warning);
            return;
        }

        NetworkUpdater.Instance.HttpReqCheckChangeCode(CheckChangeCodeCallBack, LocalDataMgr.UID, codeIpt.value);
    }

    private void CheckChangeCodeCallBack(LitJson.JsonData data)
    {
        // The response data is not inspected. The code field is cleared after the next panel
        // opens.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.GetCodePanel2);
        Singleton<UIManager>.Instance.ShowUI(afterGetCodePanel);
        codeIpt.value = string.Empty;
    }

    private void OnGetCodeBtnClick(GameObject go)
    {
        // Requests a new code with no callback, then restarts the 60-tick countdown and disables
        // the button.
        NetworkUpdater.Instance.HttpReqGetChangeCode(null, LocalDataMgr.UID);
        reGetCountDown = 60;
        reGetCountDownTimeID = TimerHeap.AddTimer(1000, 1000, ReGetCountDownCallBack);

        getCodeLabel.text = string.Format("{0}s后重新获取", reGetCountDown);
        getCodeBtn.isEnabled = false;
    }

    private void ReGetCountDownCallBack()
    {
        reGetCountDown--;
        getCodeLabel.text = string.Format("{0}s后重新获取", reGetCountDown);

        // On the final tick the label shows the plain retry text and the timer id is cleared.
        if (reGetCountDown <= 0)
        {
            getCodeBtn.isEnabled = true;
            getCodeLabel.text = string.Format("重新获取", reGetCountDown);
            TimerHeap.DelTimer(reGetCountDownTimeID);
            reGetCountDownTimeID = 0;
        }
    }
}
