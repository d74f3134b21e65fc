/*
 * Logs in as another account by name or phone number and password, then moves the whole local
 * session over to it. OnLoginBtnClick checks the inputs, hashes the password and picks the phone
 * or name request. It keeps the hash and the phone in fields because OnLoginResult needs them when
 * the reply arrives. On success the old account goes offline and its local data is cleared before
 * the new data is parsed, then the new account goes online and the login panels are closed and
 * LoginPanel reopened.
 */
using UnityEngine;
using Umeng;
using LitJson;

/// <summary>
/// class   NewLoginPanel
/// brief	切换用户：用用户名或手机号加密码登录，成功后换成该账号(同 UserPanel 退出到游客账号的流程)；
///         “忘记密码”打开找回密码界面。
/// </summary>
public class NewLoginPanel : Mediator
{
	private GameObject	closeBtn;
	private GameObject	loginBtn;
	private GameObject	forgetBtn;
	private UIInput		accountIpt;		//用户名或手机号
	private UIInput		passwordIpt;
	private string		password;		//本次登录用的密码(MD5)
	private string		phone;			//用手机号登录时的号码

	public NewLoginPanel() { }

	public override void Init()
	{
		showMode = UIShowMode.destroy;
		closeBtn = GetChild("frame/closeBtn");
		loginBtn = GetChild("frame/loginBtn");
		forgetBtn = GetChild("frame/forgetBtn");
		accountIpt = GetChild("frame/accountIpt").GetComponent<UIInput>();
		passwordIpt = GetChild("frame/passwordIpt").GetComponent<UIInput>();
	}

	protected override void OnShow()
	{
		base.OnShow();
		UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
		UIEventListener.Get(loginBtn).onClick = OnLoginBtnClick;
		UIEventListener.Get(forgetBtn).onClick = OnForgetBtnClick;
	}

	protected override void OnHide()
	{
		base.OnHide();
		UIEventListener.Get(closeBtn).onClick = null;
		UIEventListener.Get(loginBtn).onClick = null;
		UIEventListener.Get(forgetBtn).onClick = null;
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		closeBtn = null;
		loginBtn = null;
		forgetBtn = null;
		accountIpt = null;
		passwordIpt = null;
	}

	/// <summary>
	/// 11 位数字按手机号登录，其它按用户名登录
	/// </summary>
	private void OnLoginBtnClick(GameObject go)
	{
		string account = accountIpt.value.Trim();
		if (string.IsNullOrEmpty(account))
		{
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("用户名不能为空!", PopType.Warning);
			return;
		}
		if (string.IsNullOrEmpty(passwordIpt.value))
		{
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("密码为空!", PopType.Warning);
			return;
		}
		// The hash, not the typed text, is sent and later saved as LocalDataMgr.Password.
		password = SecretInfo.ToMd5(passwordIpt.value);
		// Length is checked first, so a 10-character number, for example, goes to the name login.
		if (account.Length == 11 && MathUtil.IsNumber(account))
		{
			phone = account;
			NetworkUpdater.Instance.HttpReqPhoneLogin(OnLoginResult, account, password);
		}
		else
		{
			// Cleared so a phone kept from an earlier attempt is not saved after a name login.
			phone = string.Empty;
			NetworkUpdater.Instance.HttpReqLogin(OnLoginResult, account, password);
		}
	}

	private void OnForgetBtnClick(GameObject go)
	{
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RegisterPanel, "forget");
	}

	/// <summary>
	/// 旧账号先下线再清掉本地数据，新账号数据载入后再上线
	/// </summary>
	private void OnLoginResult(JsonData data)
	{
		// Any result other than 1 is shown as a wrong name or password, and nothing local changes.
		int result = int.Parse(data["result"].ToString());
		if (result != 1)
		{
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("用户名或密码错误!", PopType.Warning);
			return;
		}
		Singleton<EventManager>.Instance.FireEvent("LogoutMessage", this, null);
		NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.Offline);
		LocalDataMgr.UserLoginOut();
		LocalDataMgr.ParseJson(data);
		LocalDataMgr.Password = password;
		// The phone in the reply wins; otherwise it is the number typed for a phone login, or
		// empty after a name login.
		LocalDataMgr.Phone = data.Keys.Contains("phone") ? data["phone"].ToString() : phone;
		LocalDataMgr.ReLoadSetting();
		UserInfoVo.UpdateMe();
		GA.ProfileSignIn(LocalDataMgr.UID);
		NetworkUpdater.Instance.HttpReqUpdatUserStatus(null, UpdateUserStatus.Online);
		Singleton<UIManager>.Instance.CloseUI(GamePanelResName.NewLoginPanel);
		Singleton<UIManager>.Instance.CloseUI(GamePanelResName.UserPanel);
		// LoginPanel is closed and then shown again, now with the new account loaded.
		Singleton<UIManager>.Instance.CloseUI(GamePanelResName.LoginPanel);
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LoginPanel, null);
		ShorUrlDownloadCtrl.Instance.GetShortUrl(null);
		Singleton<EventManager>.Instance.FireEvent("LoginMessage", this, null);
	}
}
