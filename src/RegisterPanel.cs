/*
 * Handles both phone registration and password reset. ShowUI chooses the mode from the "reg" or
 * "forget" argument. Requesting a code opens the dialog panel and attaches OnOKCallBack.
 * Confirming disables the code button and starts a repeating timer that counts 60 calls down
 * before enabling it again. Commit validates the inputs, sends the request with the password
 * passed through SecretInfo.ToMd5, and closes the panel right away. The replies then show a popup,
 * and a successful registration also stores the credentials and fires change events.
 */
using System;
using UnityEngine;
using DG.Tweening;
using LitJson;



public class RegisterPanel : UIBase
{
    GameObject closeBtn;
    UIButton getCodeBtn;
    UIInput phoneNumIpt;
    UIInput codeIpt;
    UIInput passwordIpt;
    GameObject CommitBtn;
    string panelType;
    UILabel title;
    UILabel getCodeBtnLabel;

    /// <summary>
    /// 0 means no countdown is running. The id stays set across close and reopen while a countdown
    /// runs.
    /// </summary>
    uint reGetCountDownTimeID = 0;
    int reGetCountDown = 60;

    public override void Init()
    {
        //表现层绑定脚本对象
        base.Init();
        closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
        getCodeBtn = _OPLogicBase.GetGameObject("getCodeBtn").GetComponent<UIButton>();
        phoneNumIpt = _OPLogicBase.GetGameObject("phoneNumIpt").GetComponent<UIInput>();
        codeIpt = _OPLogicBase.GetGameObject("codeIpt").GetComponent<UIInput>();
        passwordIpt = _OPLogicBase.GetGameObject("passwordIpt").GetComponent<UIInput>();
        CommitBtn = _OPLogicBase.GetGameObject("CommitBtn");
        title = _OPLogicBase.GetGameObject("Title").GetComponent<UILabel>();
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
        UIEventListener.Get(CommitBtn).onClick = null;
    }
    public override void ShowUI(string uiName, object arg = null)
    {
        //传进来的区分字段是reg 还是 forget
        //修改标题
        base.ShowUI(uiName, null);
        // arg must not be null. Any value other than "reg" or "forget" leaves the title unchanged.
        panelType = arg.ToString();
        if (panelType == "reg")
        {
            title.text = "注册账号";
        }
        else if (panelType == "forget")
        {
            title.text = "忘记用户名或密码";
        }

        // While a countdown runs, the label is left alone so it keeps showing the remaining count.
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
    private void OnCloseBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.RegisterPanel);
    }

    void OnGetCodeBtnClick(GameObject go)
    {
        // Only the length is checked, so any 11 characters pass.
        if (phoneNumIpt.value.Length == 11)
        {
            if (panelType == "reg")
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.DialogPanel, new DialogMsg { DialogDes = phoneNumIpt.value, ToDo = DialogToDo.Register });
            else if (panelType == "forget")
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.DialogPanel, new DialogMsg { DialogDes = phoneNumIpt.value, ToDo = DialogToDo.Forget });

            UIBase UI = null;
            // The dialog is looked up after ShowUI, so the callback is attached to the panel just
            // shown. If no dialog is found, no countdown can start.
            if (Singleton<UIManager>.Instance.UIDict.TryGetValue(GamePanelResName.DialogPanel, out UI))
            {
                DialogPanel dialog = UI as DialogPanel;

                dialog.OKCallBack = new Action<object>(OnOKCallBack);
            }
        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("号码不正确!", PopType.Warning);
        }
    }

    void OnOKCallBack(object arg)
    {
        UIBase UI = null;
        if (Singleton<UIManager>.Instance.UIDict.TryGetValue(GamePanelResName.DialogPanel, out UI))
        {
            DialogPanel dialog = UI as DialogPanel;
            // The callback is detached so a later, unrelated use of the shared dialog cannot
            // restart this countdown.
            dialog.OKCallBack = null;
        }

        getCodeBtn.isEnabled = false;
        reGetCountDown = 60;
        // Resets the count to 60 before adding the timer, so each confirmation starts a full
        // countdown.
        reGetCountDownTimeID = TimerHeap.AddTimer(1000, 1000, ReGetCountDownCallBack);
    }

    void ReGetCountDownCallBack()
    {
        // The first call shows 59. The 60th call reaches 0, enables the button, shows the retry
        // text and deletes the timer.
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

    private void OnCommitBtnClick(GameObject go)
    {
        // Checks run in order: an 11-character phone number, a 6-character code, then a non-empty
        // password. The first failure shows a warning and stops.
        if (phoneNumIpt.value.Length != 11)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("号码不正确!", PopType.Warning);
            return;
        }
        if (codeIpt.value.Length != 6)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("验证码不正确!", PopType.Warning);
            return;
        }
        if (string.IsNullOrEmpty(passwordIpt.value))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("密码为空!", PopType.Warning);
            return;
        }
        if (panelType == "reg")
        {
            // The registration request also sends LocalDataMgr.UID, and the stored password later
            // uses the same ToMd5 transform.
            NetworkUpdater.Instance.HttpReqRegister(RegisterCallBack, LocalDataMgr.UID, phoneNumIpt.value, codeIpt.value, SecretInfo.ToMd5(passwordIpt.value));
        }
        else if (panelType == "forget")
        {
            NetworkUpdater.Instance.HttpReqSetForgetPassword(SetForgetPasswordCallBack, phoneNumIpt.value, codeIpt.value, SecretInfo.ToMd5(passwordIpt.value));
                
        }
        //关掉自己
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.RegisterPanel);
    }

    /// <summary>
    /// Defaults to type 2, number 10. Each is replaced by "const_type" or "const_value" when the
    /// reply contains that key.
    /// </summary>
    void RegisterCallBack(JsonData data)
    {
        int result = int.Parse(data["result"].ToString());
        if (result == 1)
        {
            SinginAwardVo singinVo = new SinginAwardVo();
            singinVo.type = 2;
            singinVo.number = 10;
            singinVo.tipText = "注册成功";
            if (data.Keys.Contains("const_type"))
                singinVo.type = int.Parse(data["const_type"].ToString());
            if (data.Keys.Contains("const_value"))
                singinVo.number = int.Parse(data["const_value"].ToString());
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignGotAwardPopPanel, singinVo);
            LocalDataMgr.Phone = phoneNumIpt.value;
            LocalDataMgr.Password = SecretInfo.ToMd5(passwordIpt.value);
            // The success events are fired only after the phone and password have been stored
            // locally.
            Singleton<EventManager>.Instance.FireEvent("RegisterChange", this, new BoolResultEventArgs() { Result = true });
            Singleton<EventManager>.Instance.FireEvent("PhoneChange", this, new StringResultEventArgs() { Result = phoneNumIpt.value });
        }
    }

    void SetForgetPasswordCallBack(JsonData data)
    {
        // This callback does not read the reply. It shows the confirmation panel for every reply
        // it receives.
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.ConfirmPanel, "恭喜你，修改成功！");
    }

}
