/*
 * A password-change dialog built the same way as the rename dialog. It validates the new password
 * locally, then sends the user ID, the currently stored password and an MD5 of the new password
 * over HTTP. On the callback it closes the panel and replaces LocalDataMgr.Password with the same
 * MD5, so the stored value stays in hashed form.
 */
using UnityEngine;
public class ChangePasswordPanel : UIBase
{
    private GameObject closeBtn;
    private GameObject okBtn;
    private UIInput NewPasswordIpt;

    public ChangePasswordPanel()
    {

    }

    public override void Init()
    {

        base.Init();

        closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
        okBtn = _OPLogicBase.GetGameObject("OKBtn");
        NewPasswordIpt = _OPLogicBase.GetGameObject("NewPasswordIpt").GetComponent<UIInput>();
    }

    /// <summary>
    /// Uses '=' assignment, so repeated shows replace the click handlers rather than adding more.
    /// </summary>
    private void AddEvent()
    {

        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(okBtn).onClick = OnOKBtnClick;

    }

    private void RemoveEvent()
    {

        UIEventListener.Get(closeBtn).onClick = null;
        UIEventListener.Get(okBtn).onClick = null;

    }

    public override void ShowUI(string uiName, object arg = null)
    {

        base.ShowUI(uiName);
        AddEvent();
    }

    public override void CloseUI()
    {

        base.CloseUI();

        RemoveEvent();
    }

    void OnCloseBtnClick(GameObject go)
    {
        UIManager.Instance.CloseUI(GamePanelResName.ChangePasswordPanel);
    }
    void OnOKBtnClick(GameObject go)
    {

        if (string.IsNullOrEmpty(NewPasswordIpt.value))
        {

            PopMessageItemMgr.Instance.ShowMsg("密码不能为空!", PopType.Warning);
            return;
        }
        // The accepted length is 8 to 14 characters inclusive. For example, 7 or 15 characters are
        // rejected and 8 is accepted.
        if (NewPasswordIpt.value.Length < 8 || NewPasswordIpt.value.Length > 14)
        {

            PopMessageItemMgr.Instance.ShowMsg("密码长度不对!", PopType.Warning);
            return;
        }
        // Sends LocalDataMgr.Password as held, which is the MD5 value stored by an earlier
        // callback, along with the hash of the new text. The raw new password is not sent.
        NetworkUpdater.Instance.HttpReqChangePassword(ChangePasswordCallBack, LocalDataMgr.UID, LocalDataMgr.Password, SecretInfo.ToMd5(NewPasswordIpt.value));
    }
    void ChangePasswordCallBack(LitJson.JsonData data)
    {
        UIManager.Instance.CloseUI(GamePanelResName.ChangePasswordPanel);

        // Hashes the field's current text again, so a later change must keep this hash and the one
        // sent in the request the same.
        LocalDataMgr.Password = SecretInfo.ToMd5(NewPasswordIpt.value);
    }

}
