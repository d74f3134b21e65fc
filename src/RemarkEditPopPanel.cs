using UnityEngine;
using LitJson;

/// <summary>
/// class   RemarkEditPopPanel
/// brief	修改备注弹窗；m_data 为对方 uid
/// </summary>
public class RemarkEditPopPanel : Mediator
{
	private GameObject	blockBtn;
	private GameObject	closeBtn;			//关闭按钮
	private GameObject	okBtn;				//确定按钮
	private UILabel		nameLb;
	private UIInput		input;
	private string		uid;
	private string		newRemark;
	public RemarkEditPopPanel() { }
	//--------------------override--------------------
	public override void Init()
	{
		showMode = UIShowMode.destroy;
		blockBtn = GetChild("Block");
		closeBtn = GetChild("frame/closeBtn");
		okBtn    = GetChild("frame/okBtn");
		nameLb   = GetChild("frame/nameLb").GetComponent<UILabel>();
		input    = GetChild("frame/inputBox").GetComponent<UIInput>();
	}

	protected override void OnShow()
	{
		base.OnShow();
		uid = m_data.ToString();
		// The remark shown is the one cached with the player's info (loaded with the remark list).
		UserInfoVo vo = UserInfoVo.GetData(uid);
		nameLb.text = vo.userName;
		input.value = vo.remark ?? string.Empty;
		UIEventListener.Get(blockBtn, true).onClick = OnCloseBtnClick;
		UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
		UIEventListener.Get(okBtn, true).onClick = OnOkBtnClick;
	}

	protected override void OnHide()
	{
		base.OnHide();
		UIEventListener.Get(blockBtn, true).onClick = null;
		UIEventListener.Get(closeBtn, true).onClick = null;
		UIEventListener.Get(okBtn, true).onClick = null;
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		blockBtn = null;
		closeBtn = null;
		okBtn    = null;
		nameLb   = null;
		input    = null;
	}
	//--------------------Handler--------------------
	private void OnOkBtnClick(GameObject go)
	{
		string text = input.value.Trim();
		// Refused text stays in the input for editing and is not sent.
		if (!UnsafeConfig.CheckTextSafe(text))
		{
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("备注包含敏感词汇！", PopType.Warning);
			input.isSelected = true;
			return;
		}
		newRemark = text;
		NetworkUpdater.Instance.HttpReqChangeRemark(new HttpCallBack(OnChangeRemarkResult), uid, text);
	}

	private void OnChangeRemarkResult(JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		if (result == 1)
		{
			// Fires INFO_CHANGED, so the rows and the home page showing this player redraw.
			UserInfoVo.GetData(uid).remark = newRemark;
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("备注修改成功！", PopType.Common);
			OnCloseBtnClick(null);
		}
	}
}
