/*
 * A two-button confirmation dialog driven by a DialogToDo value and a text value taken from a
 * DialogMsg. For code-request types the text is shown as a phone number and sent to the matching
 * HTTP request when the user confirms. QuitBattle shows the text and returns to the login stage on
 * confirm. SendBattleReportAgain relabels the buttons. Both buttons close the dialog first and
 * then call the optional public callbacks.
 */
using UnityEngine;

public class DialogPanel : UIBase
{
    private string defaultOKText = "确认";
    private string defaultCancelText = "取消";

    private GameObject cancelBtn;
    private GameObject yesBtn;
    private UILabel Des1;
    private UILabel phoneNumLbl;
    private UILabel Des2;
    private UILabel okLbl;
    private UILabel cancelLbl;

    /// <summary>
    /// Holds the phone number or message text from the last DialogMsg. It is kept across shows
    /// whose arg is not a DialogMsg.
    /// </summary>
    private string des;

    private DialogToDo openType;

    /// <summary>
    /// Public callbacks set by callers. Neither is cleared on close, so they stay attached for
    /// later shows.
    /// </summary>
    public System.Action<object> OKCallBack;
    public System.Action<object> CanelCallBack;

    public DialogPanel()
    {

    }

    public override void Init()
    {

        base.Init();

        cancelBtn = _OPLogicBase.GetGameObject("cancelBtn");
        yesBtn = _OPLogicBase.GetGameObject("yesBtn");
        Des1 = _OPLogicBase.GetGameObject("Des1").GetComponent<UILabel>();
        phoneNumLbl = _OPLogicBase.GetGameObject("PhoneNum").GetComponent<UILabel>();
        Des2 = _OPLogicBase.GetGameObject("Des2").GetComponent<UILabel>();
        okLbl = _OPLogicBase.GetGameObject("okLbl").GetComponent<UILabel>();
        cancelLbl = _OPLogicBase.GetGameObject("cancelLbl").GetComponent<UILabel>();
    }

    private void AddEvent()
    {

        UIEventListener.Get(cancelBtn).onClick = OnCancelBtnClick;
        UIEventListener.Get(yesBtn).onClick = OnYesBtnClick;

    }

    private void RemoveEvent()
    {
        if (cancelBtn != null)
        {

            UIEventListener.Get(cancelBtn).onClick = null;
        }
        if (yesBtn != null)
        {
            UIEventListener.Get(yesBtn).onClick = null;
        }

    }

    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName);
        // When arg is not a DialogMsg, openType and des keep their values from the previous show.
        if(arg is DialogMsg)
        {
            DialogMsg msg = arg as DialogMsg;
            openType = msg.ToDo;
            des = msg.DialogDes;
        }
        if (openType == DialogToDo.Register || openType == DialogToDo.Bind || openType == DialogToDo.Forget)
        {
            Des1.gameObject.SetActive(true);
            phoneNumLbl.gameObject.SetActive(true);
            Des2.gameObject.SetActive(false);
            // For these three types, des is treated as a phone number and shown with a "+86 "
            // prefix.
            phoneNumLbl.text = "+86 " + des;
        }

        if (openType == DialogToDo.QuitBattle)
        {
            Des1.gameObject.SetActive(false);
            phoneNumLbl.gameObject.SetActive(false);
            Des2.gameObject.SetActive(true);
            Des2.text = des;
        }

        // Only this type changes the button labels. Every other type, including ones that match
        // none of the branches above, resets them to the default confirm and cancel texts.
        if (openType == DialogToDo.SendBattleReportAgain) {
            Des1.gameObject.SetActive(false);
            phoneNumLbl.gameObject.SetActive(true);
            Des2.gameObject.SetActive(true);
            Des2.text = des;
            phoneNumLbl.text = "网络异常可能会导致本局数据丢失";
            okLbl.text = "再试一次";
            cancelLbl.text = "返回";
        } else {
            okLbl.text = defaultOKText;
            cancelLbl.text = defaultCancelText;
        }

        AddEvent();
    }

    public override void CloseUI()
    {

        base.CloseUI();

        RemoveEvent();
    }

    void OnCancelBtnClick(GameObject go)
    {
        UIManager.Instance.CloseUI(GamePanelResName.DialogPanel);
        if (CanelCallBack != null)
        {
            CanelCallBack(null);
        }
    }
    void OnYesBtnClick(GameObject go)
    {
        // The dialog closes before the action runs. Each action reads openType and des, which
        // CloseUI leaves unchanged.
        UIManager.Instance.CloseUI(GamePanelResName.DialogPanel);

        if (openType == DialogToDo.Register)
        {
            // No callback is passed, so these code requests only use the phone number in des and
            // do not report back to this panel.
            NetworkUpdater.Instance.HttpReqGetRegCode(null, des);
        }
        if (openType == DialogToDo.Bind)
        {
            NetworkUpdater.Instance.HttpReqGetBindCode(null, des);
        }

        if (openType == DialogToDo.Forget)
        {
            NetworkUpdater.Instance.HttpReqGetForgetCode(null, des);
        }

        if (openType == DialogToDo.QuitBattle)
        {
            GameStageMachine.Instance.ChangeStage(GameStageMachine.StageType.Login);
            UIManager.Instance.CloseUI(GamePanelResName.EndPanel);
        }

        // Runs after any type-specific action, for every openType.
        if (OKCallBack != null)
        {
            OKCallBack(null);
        }
    }
}
