/*
 * Phone-number rebinding panel. The get-code button checks the number and opens DialogPanel with
 * it. Confirming the dialog starts a 60-second countdown on the button. The commit button checks
 * the number and code lengths and sends an HTTP change request. The success callback stores the
 * new phone, broadcasts "PhoneChange" and swaps this panel for a confirmation panel. Click
 * handlers are attached in ShowUI and detached in CloseUI, so the two must stay paired.
 */
using UnityEngine;
using LitJson;

public class ChangeBindPanel : UIBase
{
    GameObject closeBtn;
    UIButton getCodeBtn;
    UIInput phoneNumIpt;
    GameObject CommitBtn;

    UIInput codeIpt;
    UILabel getCodeBtnLabel;

    /// <summary>
    /// Id of the running TimerHeap countdown, or 0 when none is running; ShowUI and the countdown
    /// callback both rely on 0 meaning idle.
    /// </summary>
    uint reGetCountDownTimeID;
    int reGetCountDown = 60;

    public ChangeBindPanel()
    {
    }
    public override void Init()
    {
        base.Init();
        closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
        getCodeBtn = _OPLogicBase.GetGameObject("getCodeBtn").GetComponent<UIButton>();
        phoneNumIpt = _OPLogicBase.GetGameObject("phoneNumIpt").GetComponent<UIInput>();
        CommitBtn = _OPLogicBase.GetGameObject("CommitBtn");

        codeIpt = _OPLogicBase.GetGameObject("codeIpt").GetComponent<UIInput>();
        getCodeBtnLabel = _OPLogicBase.GetGameObject("getCodeBtnLabel").GetComponent<UILabel>();

    }

    void AddEvent()
    {
        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(getCodeBtn.gameObject).onClick = OnGetCodeBtnClick;
        UIEventListener.Get(CommitBtn).onClick = OnCommitBtnClick;
    }

    void RemoveEvent()
    {
        UIEventListener.Get(closeBtn).onClick = null;
        UIEventListener.Get(getCodeBtn.gameObject).onClick = null;
    }

    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName);

        // Only reset the button text when no countdown is active, so reopening the panel
        // mid-countdown keeps showing the remaining seconds.
        if (reGetCountDownTimeID == 0)
        {
            getCodeBtnLabel.text = "获取验证码";
        }

        AddEvent();
    }

    public override void CloseUI()
    {
        base.CloseUI();
        RemoveEvent();

    }

    //关闭按钮
    private void OnCloseBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.ChangeBindPanel);
    }

    //获取验证码
    private void OnGetCodeBtnClick(GameObject go)
    {
        // The number must be exactly 11 characters; its content is not checked, so "abcdefghijk"
        // also passes this branch.
        if (phoneNumIpt.value.Length == 11)
        {
            DialogMsg m = new DialogMsg();
            m.DialogDes = phoneNumIpt.value;
            m.ToDo = DialogToDo.Bind;
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.DialogPanel, m);

            UIBase panel;
            // The dialog is looked up in UIDict after ShowUI, so this relies on ShowUI having
            // registered the DialogPanel instance there; otherwise no OK callback is attached.
            if (Singleton<UIManager>.Instance.UIDict.TryGetValue(GamePanelResName.DialogPanel, out panel))
            {
                DialogPanel dialogPanel = panel as DialogPanel;
                dialogPanel.OKCallBack = OnOKCallBack;
            }
        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("号码不正确!", PopType.Warning);
        }
    }

    void OnOKCallBack(object arg)
    {
        // Detach this callback from the shared DialogPanel first, so a later dialog opened by
        // other code does not restart this countdown.
        UIBase panel = null;
        if (Singleton<UIManager>.Instance.UIDict.TryGetValue(GamePanelResName.DialogPanel, out panel))
        {
            DialogPanel dialogPanel = panel as DialogPanel;
            dialogPanel.OKCallBack = null;
        }

        getCodeBtn.isEnabled = false;
        reGetCountDown = 60;
        // Repeats every 1000 ms after a first 1000 ms delay; the first tick shows 59.
        reGetCountDownTimeID = TimerHeap.AddTimer(1000, 1000, ReGetCountDownCallBack);
    }

    void ReGetCountDownCallBack()
    {
        // Trace: the counter starts at 60 and drops by one per tick, so after 60 ticks it reaches
        // 0, the button is re-enabled, the timer is deleted and the id returns to 0.
        reGetCountDown--;
        getCodeBtnLabel.text = string.Format("{0}s后重新获取", reGetCountDown);

        if (reGetCountDown <= 0)
        {
            getCodeBtn.isEnabled = true;
            getCodeBtnLabel.text = string.Format("重新获取", reGetCountDown);
            TimerHeap.DelTimer(reGetCountDownTimeID);
            reGetCountDownTimeID = 0;
        }
    }

    //提交按钮
    private void OnCommitBtnClick(GameObject go)
    {
        if (phoneNumIpt.value.Length != 11)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("号码不正确!", PopType.Warning);
            return;
        }

        // The code must be exactly 6 characters long; as with the phone number, only length is
        // checked.
        if (codeIpt.value.Length != 6)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("验证码不正确!", PopType.Warning);
            return;
        }

        NetworkUpdater.Instance.HttpReqChangePhoneNum(ChangePhoneNumCallBack, LocalDataMgr.UID, phoneNumIpt.value, codeIpt.value);
    }

    void ChangePhoneNumCallBack(JsonData data) {
        // Order matters: the phone is copied to LocalDataMgr before the input is cleared, and the
        // event then reads it from LocalDataMgr rather than from the now-empty input.
        LocalDataMgr.Phone = phoneNumIpt.value;
        phoneNumIpt.value = string.Empty;
        Singleton<EventManager>.Instance.FireEvent("PhoneChange", this, new StringResultEventArgs() { Result= LocalDataMgr.Phone });
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.ChangeBindPanel);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ConfirmPanel, "恭喜你，绑定成功！");
    }
}
