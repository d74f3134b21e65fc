/*
 * A rename dialog that reads a new user name from one input field and sends it to the server over
 * HTTP. Init looks up the buttons and input once. ShowUI attaches the click handlers and CloseUI
 * detaches them. A name that is empty or fails the text check shows a warning and sends nothing.
 * The server callback closes the panel, stores the name locally and fires "UserNameChange" so
 * other views can update.
 */
using UnityEngine;

public class ChangeNamePanel : UIBase
{
    private GameObject closeBtn;
    private GameObject okBtn;
    private UIInput NewNameIpt;

    public ChangeNamePanel()
    {

    }

    public override void Init()
    {

        base.Init();

        closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
        okBtn = _OPLogicBase.GetGameObject("OKBtn");
        NewNameIpt = _OPLogicBase.GetGameObject("NewNameIpt").GetComponent<UIInput>();
    }

    /// <summary>
    /// The handlers are assigned with '=' rather than added, so showing the panel again replaces
    /// the handlers instead of stacking them.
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
        UIManager.Instance.CloseUI(GamePanelResName.ChangeNamePanel);
    }
    void OnOKBtnClick(GameObject go)
    {
        // An empty name is refused before any text check or network call.
        if (string.IsNullOrEmpty(NewNameIpt.value))
        {

            PopMessageItemMgr.Instance.ShowMsg("名称不能为空!", PopType.Warning);
            return;
        }
        if (!UnsafeConfig.CheckTextSafe(NewNameIpt.value))
        {
            PopMessageItemMgr.Instance.ShowMsg("名称包含敏感词汇！", PopType.Warning);
            // Selecting the input puts focus back on the field so the user can edit the rejected
            // name.
            NewNameIpt.isSelected = true;
            return;
        }
        NetworkUpdater.Instance.HttpReqChangeUserName(ChangeUserNameCallBack, LocalDataMgr.UID, NewNameIpt.value);
    }
    /// <summary>
    /// Reads NewNameIpt.value again at callback time, so the stored and broadcast name is whatever
    /// the field holds when the response arrives.
    /// </summary>
    void ChangeUserNameCallBack(LitJson.JsonData data)
    {
        UIManager.Instance.CloseUI(GamePanelResName.ChangeNamePanel);
        LocalDataMgr.UserName = NewNameIpt.value;
        EventManager.Instance.FireEvent("UserNameChange", this, new StringResultEventArgs() { Result = NewNameIpt.value });
    }
}
