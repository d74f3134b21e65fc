/*
 * A form panel that collects a user name and a phone number and submits them through
 * HttpReqGetPhoneInvitedAward, showing a toast when the server reports success. Click handlers are
 * assigned in OnShow and cleared in OnHide. Both the close button and the background block call
 * OnCloseBtnClick.
 */
using LitJson;
using UnityEngine;

public class InvitePhoneUserPanel : Mediator
{
	GameObject blockBtn;
	GameObject closeBtn;
	GameObject submitBtn;
	UIInputAutoSubmit phoneInput;
	UIInputAutoSubmit nameInput;
	
	public InvitePhoneUserPanel ()
	{

	}

	public override void Init ()
	{
		showMode = UIShowMode.destroy;

		blockBtn = GetChild ("Block");
		closeBtn = GetChild ("frame/closeBtn");
		submitBtn = GetChild ("frame/frame/saveBtn");
		
		nameInput = new UIInputAutoSubmit (GetChild ("frame/frame/userName"));
		phoneInput = new UIInputAutoSubmit (GetChild ("frame/frame/phoneNumber"));
	}
	
	protected override void OnDispose ()
	{
		base.OnDispose ();
		
		closeBtn = null;
		blockBtn = null;
		submitBtn = null;
		nameInput = null;
		phoneInput = null;
	}
	
	protected override void OnShow ()
	{		
		base.OnShow ();
		
		UIEventListener.Get (closeBtn).onClick = OnCloseBtnClick;
		UIEventListener.Get (blockBtn).onClick = OnCloseBtnClick;
		UIEventListener.Get (submitBtn).onClick = OnSubmitBtnClick;
	}
	
	protected override void OnHide ()
	{
		base.OnHide ();
		
		UIEventListener.Get (closeBtn).onClick = null;
		UIEventListener.Get (blockBtn).onClick = null;
		UIEventListener.Get (submitBtn).onClick = null;
	}
	
	void OnSubmitBtnClick (GameObject go)
	{
		// The analytics event is logged on every press, before any validation. The name is checked
		// before the phone, so with both fields empty only the user-name prompt appears.
		Umeng.Analytics.Event ("share_04");
		string name = nameInput.value;
		if (string.IsNullOrEmpty (name))
		{
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("请输入用户名", PopType.Common);
			return;
		}
		if (string.IsNullOrEmpty (phoneInput.value))
		{
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("请输入绑定的手机号码", PopType.Common);
			return;
		}
		
		// The phone value is passed before the name, matching the request's parameter order.
		NetworkUpdater.Instance.HttpReqGetPhoneInvitedAward (new HttpCallBack (HttpResult), phoneInput.value, name);
	}
	
	void HttpResult (JsonData json)
	{
		// Only result 1 gives feedback; any other value is silent. The field is read as text and
		// parsed, so a non-numeric value throws a FormatException.
		int result = int.Parse(json["result"].ToString());
		if (result == 1)
		{
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("领取成功!", PopType.Common);
		}
	}
}
