/*
 * First step of a verification-code flow. An 11-character length check gates a code request for
 * the current UID. The response then opens GetCodePanel2 with the target panel name and the typed
 * number.
 */
using UnityEngine;

public class GetCodePanel1 : UIBase 
{
	private GameObject closeBtn;                     //关闭按钮
	private string afterGetCodePanel;
	private GameObject nextBtn;
    private UIInput phoneNumIpt;

    public GetCodePanel1()
	{
	}

	public override void Init()
	{
		base.Init();

		closeBtn = _OPLogicBase.GetGameObject("CloseBtn");
        nextBtn = _OPLogicBase.GetGameObject("NextBtn");
        phoneNumIpt = _OPLogicBase.GetGameObject("phoneNumIpt").GetComponent<UIInput>();
    }

	private void AddEvent()
	{
		UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(nextBtn).onClick = OnNextBtnClick;
	}

	private void RemoveEvent()
	{
		UIEventListener.Get(closeBtn).onClick = null;
        UIEventListener.Get(nextBtn).onClick = null;
	}

    public override void ShowUI(string uiName, object arg = null)
    {
        base.ShowUI(uiName);

		// Name of the panel to open once the code is verified. It is carried through panel 2, so
		// the argument must be non-null.
		afterGetCodePanel = arg.ToString();

        AddEvent();
    }

    public override void CloseUI()
    {
        base.CloseUI();

        RemoveEvent();
    }

    private void OnCloseBtnClick(GameObject go)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.GetCodePanel1);
    }

    private void OnNextBtnClick(GameObject go)
    {
        // Only the length is checked, so any 11 characters pass. The request sends the UID, not
        // the typed number.
        if(phoneNumIpt.value.Length==11)
        {
			NetworkUpdater.Instance.HttpReqGetChangeCode(GetChangeCodeCallBack, LocalDataMgr.UID);
        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("号码不正确!", PopType.Warning);
        }
    }

    /// <summary>
    /// The response contents are not read. The input is cleared before this panel closes.
    /// </summary>
    private void GetChangeCodeCallBack(LitJson.JsonData data)
    {
        string phoneNum = phoneNumIpt.value;
		phoneNumIpt.value = string.Empty;
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.GetCodePanel1);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.GetCodePanel2, new string[]{afterGetCodePanel,phoneNum});
	}
}
