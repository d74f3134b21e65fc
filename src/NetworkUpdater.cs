/*
 * Wraps the game's HTTP endpoints for login, account changes, profile and social data, shop,
 * sign-in, activities, mail and payments in one Unity component that other code reaches through
 * the static Instance set in Awake. Each request method joins an endpoint path onto httpURL,
 * either directly or through FormatUrl, and takes a request name that is either written out or cut
 * from the path by GetEndUrlName. It then hands HttpClient the caller's callback and a flat list
 * of alternating field names and values. The early account methods add a sig field hashed from
 * appKey and one request value; most later methods instead send LocalDataMgr.UID and whatever the
 * Session property holds at call time. UpdateMoney is the one method that handles its own reply,
 * writing balances into LocalDataMgr and firing an event. HttpReqShortUrl is the one request that
 * bypasses HttpClient and runs as a coroutine.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;

//客户端行为收集
public enum UpdateUserStatus
{
	/// <summary>
	/// Each member has an explicit number because HttpReqUpdatUserStatus sends the cast int as the
	/// status field. BattleEnd goes out as 6, so renumbering a member changes what is sent for it.
	/// </summary>
	Plaza = 1,
	Login = 2,
	Quit = 3,
	LookReplay = 4,
    BattleBegin = 5,
    BattleEnd = 6,
    Teaching = 7,
    Online = 8,
    Offline = 9,
    InGame_Common = 10,
    InGame_Advance = 11,
    InGame_Room = 12,
    InGame_Group = 13
}

/// <summary>
/// It is a MonoBehaviour so that HttpReqShortUrl can call StartCoroutine. Every request method
/// returns void, and results reach the caller only through the callback it passes on.
/// </summary>
public class NetworkUpdater : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it is null until this component's Awake has run. A second NetworkUpdater in
	/// a scene would replace the first as the instance other code reaches.
	/// </summary>
	public static NetworkUpdater Instance
	{
		get;
		private set;
	}

	/// <summary>
	/// Read each time a request is built, so assigning it affects only later calls. Until something
	/// assigns it, requests pass null as the session value.
	/// </summary>
	public string Session { get; set; }

	/// <summary>
	/// Prefix that every endpoint path is appended to. The paths in this class start without a
	/// slash and are joined with plain concatenation, so this prefix must end with the separator.
	/// </summary>
	private string httpURL = "https://account.gamehost.example/";
	/// <summary>
	/// Sent as the appid field of every HttpClient request in this class.
	/// </summary>
	private string appID = "YOUR_APP_ID";
	/// <summary>
	/// Never sent itself. It only prefixes the text hashed into the sig field by the login, code,
	/// registration and profile-change requests, so changing it changes every sig those requests
	/// produce.
	/// </summary>
	private string appKey = "YOUR_APP_KEY";
	public bool GameServerConnected = false;
	public Action ConnectAndLoginGameerverCallBack;

    float pingTime = 10;
    private int sendStack = 0;

	/// <summary>
	/// Unity calls this once when the component loads. Instance is usable from then on.
	/// </summary>
	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The body is empty, so no DebugLog call in this class writes anything. The message strings
	/// passed to it are still built, including the FormatUrl concatenation in each call.
	/// </summary>
	private void DebugLog(string text, params object[] args)
	{
	}

	/// <summary>
	/// A null or empty username takes the device path: it calls imei_reg_login with
	/// LocalDataMgr.deviceUniqueIdentifier and ignores password. Any other username posts username
	/// and password to login/username. In both branches sig is SecretInfo.ToMd5 of appKey followed
	/// by the identifying value, so the password is never part of the hash.
	/// </summary>
	public void HttpReqLogin(HttpCallBack callBack, string username = null, string password = null)
	{
		// Only username is tested. A non-empty username with a null password still takes the
		// account branch.
		if (username == null || string.IsNullOrEmpty(username))
		{
			//快速登录
			HttpClient.New( httpURL + "imei_reg_login", "imei_reg_login", false)
				.Request(callBack,
				         "appid", appID,
				         "imei", LocalDataMgr.deviceUniqueIdentifier,
				         "platform", CommonValue.ChannelName,
				         "version", CommonValue.ClientVersion,
				         "sig", SecretInfo.ToMd5(appKey + LocalDataMgr.deviceUniqueIdentifier));
		}
		else
		{
			//账号登录
			HttpClient.New( httpURL + "login/username", "login-username", true)
				.Request(callBack,
				         "appid", appID,
				         "username", username,
				         "password", password,
				         "platform", CommonValue.ChannelName,
				         "version", CommonValue.ClientVersion,
				         "sig", SecretInfo.ToMd5(appKey + username));
		}
	}

	/// <summary>
	/// The fallback test is wider than in HttpReqLogin: an empty password, as well as a null or
	/// empty uid, sends the device request. Both values are therefore needed to reach login/uid.
	/// Its device branch passes true as the third HttpClient.New argument, where HttpReqLogin
	/// passes false.
	/// </summary>
	public void HttpReqUIDLogin(HttpCallBack callBack, string uid = null, string password = null)
	{
		if (uid == null || string.IsNullOrEmpty(uid) || string.IsNullOrEmpty(password))
		{
			//快速登录
			HttpClient.New( httpURL + "imei_reg_login", "imei_reg_login", true)
				.Request(callBack,
				         "appid", appID,
				         "imei", LocalDataMgr.deviceUniqueIdentifier,
				         "platform", CommonValue.ChannelName,
				         "version", CommonValue.ClientVersion,
				         "sig", SecretInfo.ToMd5(appKey + LocalDataMgr.deviceUniqueIdentifier));
		}
		else
		{
			//账号登录
			HttpClient.New( httpURL + "login/uid", "login-uid", true)
				.Request(callBack,
				         "appid", appID,
				         "uid", uid,
				         "password", password,
				         "platform", CommonValue.ChannelName,
				         "version", CommonValue.ClientVersion,
				         "sig", SecretInfo.ToMd5(appKey + uid));
		}
	}

	/// <summary>
	/// There is no device fallback; phone and password go out as given. A null phone makes sig the
	/// hash of appKey alone, because C# string concatenation treats null as empty.
	/// </summary>
	public void HttpReqPhoneLogin(HttpCallBack callBack, string phone = null, string password = null)
	{
		HttpClient.New(httpURL + "login/phone", "login-phone", false)
			.Request(callBack,
			         "appid", appID,
			         "phone", phone,
			         "password", password,
			         "platform", CommonValue.ChannelName,
			         "version", CommonValue.ClientVersion,
			         "sig", SecretInfo.ToMd5(appKey + phone));
	}

	/// <summary>
	/// Needs only the phone number. sig hashes appKey plus phone, the same pairing used by
	/// HttpReqRegister and the other phone-code requests.
	/// </summary>
	public void HttpReqGetRegCode(HttpCallBack callBack, string phone)
	{
		HttpClient.New(httpURL + "reg_auth_code", "reg_auth_code", false)
			.Request(callBack,
			         "appid", appID,
			         "phone", phone,
			         "sig", SecretInfo.ToMd5(appKey + phone));
	}

	/// <summary>
	/// Sends an existing uid alongside phone, auth_code and password to update/phone_password. sig
	/// covers only the phone; uid, code and password travel unsigned.
	/// </summary>
	public void HttpReqRegister(HttpCallBack callBack, string uid, string phone, string auth_code, string password)
	{
		HttpClient.New(httpURL + "update/phone_password", "update-phone_password", false)
			.Request(callBack,
			         "appid", appID,
			         "uid", uid,
			         "phone", phone,
			         "auth_code", auth_code,
			         "password", password,
			         "sig", SecretInfo.ToMd5(appKey + phone));
	}

	/// <summary>
	/// uid is the only value sent besides appid, and sig hashes appKey plus uid.
	/// </summary>
	public void HttpReqGetChangeCode(HttpCallBack callBack, string uid)
	{
		HttpClient.New(httpURL + "modify_info_auth_code", "modify_info_auth_code", false)
			.Request(callBack,
			         "appid", appID,
			         "uid", uid,
			         "sig", SecretInfo.ToMd5(appKey + uid));
	}

	/// <summary>
	/// sig hashes auth_code rather than uid, so the signature covers the code that is entered. A
	/// null code hashes appKey alone.
	/// </summary>
	public void HttpReqCheckChangeCode(HttpCallBack callBack, string uid, string auth_code)
	{
		HttpClient.New(httpURL + "verify_modify_info_auth_code", "verify_modify_info_auth_code", false)
			.Request(callBack,
			         "appid", appID,
			         "uid", uid,
			         "auth_code", auth_code,
			         "sig", SecretInfo.ToMd5(appKey + auth_code));
	}

	/// <summary>
	/// sig hashes the new username. uid is sent but is not part of the signature.
	/// </summary>
	public void HttpReqChangeUserName(HttpCallBack callBack, string uid, string username)
	{
		HttpClient.New(httpURL + "update/username", "update-username", false)
			.Request(callBack,
			         "appid", appID,
			         "uid", uid,
			         "username", username,
			         "sig", SecretInfo.ToMd5(appKey + username));
	}

	/// <summary>
	/// newPassword is sent twice, as password1 and password2, so the two fields always match. sig
	/// hashes appKey plus the new password, and oldPassword is sent unsigned.
	/// </summary>
	public void HttpReqChangePassword(HttpCallBack callBack, string uid, string oldPassword, string newPassword)
	{
		HttpClient.New(httpURL + "update/password", "update-password", false)
			.Request(callBack,
			         "appid", appID,
			         "uid", uid,
			         "oldpassword", oldPassword,
			         "password1", newPassword,
			         "password2", newPassword,
			         "sig", SecretInfo.ToMd5(appKey + newPassword));
	}

	/// <summary>
	/// age is a string and is hashed exactly as given, so "18" and "018" produce different sig
	/// values for the same number.
	/// </summary>
	public void HttpReqChangeAge(HttpCallBack callBack, string uid, string age)
	{
		HttpClient.New(httpURL + "update/age", "update-age", false)
			.Request(callBack,
			         "appid", appID,
			         "uid", uid,
			         "age", age,
			         "sig", SecretInfo.ToMd5(appKey + age));
	}

	/// <summary>
	/// sex is an int. In sig it is turned into text by concatenation, so sex 2 hashes appKey
	/// followed by "2", while the sex field itself is passed as the int.
	/// </summary>
	public void HttpReqChangeSex(HttpCallBack callBack, string uid, int sex)
	{
		HttpClient.New(httpURL + "update/sex", "update-sex", false)
			.Request(callBack,
			         "appid", appID,
			         "uid", uid,
			         "sex", sex,
			         "sig", SecretInfo.ToMd5(appKey + sex));
	}

	/// <summary>
	/// Takes only a phone number. HttpReqChangePhoneNum later submits an auth_code for the same
	/// phone together with uid.
	/// </summary>
	public void HttpReqGetBindCode(HttpCallBack callBack, string phone)
	{
		HttpClient.New(httpURL + "change_phone_auth_code", "change_phone_auth_code", false)
			.Request(callBack,
			         "appid", appID,
			         "phone", phone,
			         "sig", SecretInfo.ToMd5(appKey + phone));
	}

	/// <summary>
	/// sig covers phone only; uid and auth_code go out unsigned.
	/// </summary>
	public void HttpReqChangePhoneNum(HttpCallBack callBack, string uid, string phone, string auth_code)
	{
		HttpClient.New(httpURL + "update/change_phone", "update-change_phone", false)
			.Request(callBack,
			         "appid", appID,
			         "uid", uid,
			         "phone", phone,
			         "auth_code", auth_code,
			         "sig", SecretInfo.ToMd5(appKey + phone));
	}

	/// <summary>
	/// The account is identified by phone alone, with no uid, and sig hashes appKey plus phone.
	/// </summary>
	public void HttpReqGetForgetCode(HttpCallBack callBack, string phone)
	{
		HttpClient.New(httpURL + "find_password_auth_code", "find_password_auth_code", false)
			.Request(callBack,
			         "appid", appID,
			         "phone", phone,
			         "sig", SecretInfo.ToMd5(appKey + phone));
	}

	/// <summary>
	/// Carries phone, auth_code and the new password with no uid. sig again hashes only the phone.
	/// </summary>
	public void HttpReqSetForgetPassword(HttpCallBack callBack, string phone, string auth_code, string password)
	{
		HttpClient.New(httpURL + "update/find_password", "update-find_password", false)
			.Request(callBack,
			         "appid", appID,
			         "phone", phone,
			         "auth_code", auth_code,
			         "password", password,
			         "sig", SecretInfo.ToMd5(appKey + phone));
	}

	/// <summary>
	/// uid comes from the caller rather than LocalDataMgr.UID, and Session is sent where the
	/// account requests send a sig. is_repeat defaults to 0. This is one of the few calls using the
	/// four-argument HttpClient.New with true, true.
	/// </summary>
	public void HttpReqBattleReport(HttpCallBack callBack, string uid,
		string nickname, int rank, int score, int box_num, int prop_num, int kill_num, int kill_first_num,
		int multi_kill_max, int multi_kill_first_num, int die_num, int is_die_min, int help_num,
		int is_repeat = 0)
    {
        HttpClient.New(httpURL + "single/free_combat", "single-free_combat", true, true)
            .Request(callBack,
                     "appid", appID,
                     "uid", uid,
                     "session",Session,
                     "nickname", nickname,
                     "rank", rank,
                     "score", score,
                     "box_num", box_num,
                     "prop_num", prop_num,
                     "kill_num", kill_num,
                     "kill_first_num", kill_first_num,
                     "multi_kill_max", multi_kill_max,
                     "multi_kill_first_num", multi_kill_first_num,
                     "die_num", die_num,
                     "is_die_min", is_die_min,
                     "help_num", help_num,
				     "is_repeat", is_repeat);
    }
	//===========================================  go begin  ========================
	/// <summary>
	/// 获取假按钮状态
	/// </summary>
	public void HttpReqGetFakeServerList(HttpCallBack callBack, string uid)
	{
		// Sends the caller's uid and Session, plus CommonValue.ChannelName as platform.
		HttpClient.New(httpURL + "single/get_server_list", "single-get_server_list", false).
				Request(callBack,
				        "appid", appID,
				        "uid", uid,
				        "session", Session,
						"platform",CommonValue.ChannelName);
	}
	//===========================================  go end  ========================

	/// <summary>
	/// 今日最佳
	/// </summary>
	public void HttpReqGetTodayBest(HttpCallBack callBack, string uid,int type=1)
	{
		// Builds the address with FormatUrl and the request name with GetEndUrlName, giving
		// get_today_best. type defaults to 1 when the caller omits it.
		string url="single/get_today_best";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", uid,
			"session", Session,
			"type",type);
	}

	/// <summary>
	/// 获取皮肤
	/// </summary>
	public void HttpReqGetSkin (HttpCallBack callBack, string uid){
		// The request name single_skin_effect is written out by hand; GetEndUrlName on this path
		// would give skin_effect instead.
		HttpClient.New(httpURL + "single/skin_effect", "single_skin_effect", false).
		Request(callBack,
			"appid", appID,
			"uid", uid,
			"session",Session);
	}
    
	/// <summary>
	/// 获取客户端版本
	/// </summary>
	public void HttpReqGetClientVersion(HttpCallBack callBack, string uid, string version)
	{
		// Sends the version string the caller passes, not CommonValue.ClientVersion.
		HttpClient.New(httpURL + "single/get_client_version", "single_get_client_version", false).
				Request(callBack,
				        "appid", appID,
				        "uid", uid,
				        "session",Session,
                        "version", version);
	}

    /// <summary>
    /// 获取客户端版本
    /// </summary>
    public void HttpReqGetClientVersion_New(HttpCallBack callBack, string uid, string version)
    {
        // Same fields as HttpReqGetClientVersion plus platform, sent to check_platform_version.
        HttpClient.New(httpURL + "single/check_platform_version", "single_check_platform_version", false).
                Request(callBack,
                        "appid", appID,
                        "uid", uid,
                        "session", Session,
                        "platform", CommonValue.ChannelName,
                        "version", version);
    }

	/// <summary>
	/// 获取服务器当前时间
	/// </summary>
	public void HttpReqGetServerTimestamp(HttpCallBack callBack, string uid)
	{
		// Sends an empty string in the session field instead of the Session property, along with
		// the caller's uid.
		HttpClient.New(httpURL + "single/get_timestamp", "single_get_timestamp", false).
			Request(callBack,
				"appid", appID,
				"uid", uid,
				"session", string.Empty);
	}

	/// <summary>
	/// Plain concatenation with no separator, so a path passed in must not start with a slash.
	/// "social/get_notify_list" becomes httpURL followed directly by that text.
	/// </summary>
	private string FormatUrl(string url)
	{
		return httpURL+url;
	}

	/// <summary>
	/// Returns the part after the last slash. For "social/get_notify_list", LastIndexOf gives 6, so
	/// Substring(7) returns "get_notify_list".
	/// </summary>
	private string GetEndUrlName(string url)
	{
		// With no slash, LastIndexOf returns -1 and Substring(0) returns the whole string, so a
		// flat path is its own name.
		int index = url.LastIndexOf('/');
		return url.Substring(index + 1);
	}

	//===========================================  social begin  ========================
	/// <summary>
	/// 获取社区通知
	/// </summary>
	public void HttpReqGetNotifyList (HttpCallBack callBack)
	{
		// From here on most requests take uid from LocalDataMgr.UID rather than a parameter. They
		// send the other user's id as fid when the call concerns someone else.
		string url="social/get_notify_list";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"session",Session);
	}

	/// <summary>
	/// 已读系统通知
	/// </summary>
	public void HttpReqReadNotifyById (HttpCallBack callBack,params int[] ids)
	{
		string url="social/read_notify_list";
		DebugLog(">>>http req "+FormatUrl(url));
		// At least one id is required; calling with none throws IndexOutOfRangeException at
		// ids[0]. ids 3, 7, 9 build "3,7,9".
		string idArr=ids[0].ToString();
		// Starting at index 1 puts a comma before each id after the first, so the list never gains
		// a leading or trailing comma.
		for (int i = 1; i < ids.Length; i++) {
			idArr+=","+ids[i];
		}
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,"appid", appID,
			"uid", LocalDataMgr.UID,
			"ids",idArr,
			"session",Session);
	}

	/// <summary>
	/// 玩法基础数据
	/// </summary>
	public void HttpReqGetPlayBaseData (HttpCallBack callBack)
	{
		// Uses the four-argument HttpClient.New with true, true, like the two battle-report
		// uploads and HttpReqUpdatUserStatus.
		string url="single/get_single_combat_base";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),true,true).
		Request(callBack,"appid", appID,
			"uid", LocalDataMgr.UID,
			"session",Session);
	}

	/// <summary>
	/// 战报上传
	/// </summary>
	public void HttpReqSendBattleReport (HttpCallBack callBack,string nickname
	                                     ,string start_time,string end_time,string play_secret,string rank,string score
	                                     ,string box_num,string prop_num,string kill_num,string is_kill_first,string multi_kill_max
	                                     ,string is_multi_kill_first,string die_num,string is_die_min,string help_num,int is_normal=0)
	{
		// Every statistic arrives as a string and is forwarded unparsed. play_secret goes out
		// under the field name single_combat_sig, and is_normal defaults to 0. GetEndUrlName turns
		// this path into the request name single_combat251.
		string url="single/single_combat251";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),true,true).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"start_time",start_time,
			"end_time",end_time,
			"single_combat_sig",play_secret,
			"session",Session,
			"nickname",nickname,
			"rank",rank,
			"score",score,
			"box_num",box_num,
			"prop_num",prop_num,
			"kill_num",kill_num,
			"is_kill_first",is_kill_first,
			"multi_kill_max",multi_kill_max,
			"is_multi_kill_first",is_multi_kill_first,
			"die_num",die_num,
			"is_die_min",is_die_min,
			"help_num",help_num,
            "is_normal", is_normal);
	}

	/// <summary>
	/// 注册提醒
	/// </summary>
	public void HttpReqRegRemind (HttpCallBack callBack)
	{
		// Adds platform to the usual uid and session fields.
		string url="social/get_warn_reg_config";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"session",Session,
			"platform",CommonValue.ChannelName);
	}

	/// <summary>
	/// 上传语音长度
	/// </summary>
	public void HttpReqUploadVoiceTime (HttpCallBack callBack,int ms)
	{
		// ms is sent as intro_voice. HttpReqUploadVoice sends the same field together with the
		// file URL.
		string url="social/change_intro_voice";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"intro_voice",ms,
			"session",Session);
	}

	/// <summary>
	/// 主页 uid begin
	/// </summary>
	public void HttpReqUserInfoByUID (HttpCallBack callBack,string uid=null)
	{
		// A null or empty uid means the local player: it is replaced by LocalDataMgr.UID before
		// being sent as fid. The uid field is LocalDataMgr.UID either way.
		string url="social/get_homepage_info_by_uid";
		DebugLog(">>>http req "+FormatUrl(url));
		if (string.IsNullOrEmpty (uid)) {
			uid=LocalDataMgr.UID;
		}
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,
			"session",Session);
	}

	/// <summary>
	/// 主页 username begin
	/// </summary>
	public void HttpReqUserInfoByName (HttpCallBack callBack,string username=null)
	{
		// An empty or null username falls back to LocalDataMgr.UserName and is sent as fusername.
		string url="social/get_homepage_info_by_username";
		DebugLog(">>>http req "+FormatUrl(url));
		if (string.IsNullOrEmpty (username)) {
			username=LocalDataMgr.UserName;
		}
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fusername",username,
			"session",Session);
	}

	/// <summary>
	/// 主页 ppid begin
	/// </summary>
	public void HttpReqUserInfoByPPID (HttpCallBack callBack,int ppid=0)
	{
		// ppid 0 is the sentinel for the local player and is replaced by LocalDataMgr.PPID, so no
		// other user with ppid 0 can be requested through this method.
		string url="social/get_homepage_info_by_number";
		DebugLog(">>>http req "+FormatUrl(url));
		if (ppid==0) {
			ppid=LocalDataMgr.PPID;
		}
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fppid",ppid,
			"session",Session);
	}

	/// <summary>
	/// 主页 qrcode begin
	/// </summary>
	public void HttpReqUserInfoByQRCode (HttpCallBack callBack,string qrcode=null)
	{
		// An empty or null qrcode falls back to LocalDataMgr.QRCode before being sent.
		string url="social/get_homepage_info_by_qrcode";
		DebugLog(">>>http req "+FormatUrl(url));
		if (string.IsNullOrEmpty (qrcode)) {
			qrcode=LocalDataMgr.QRCode;
		}
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"qrcode",qrcode,
			"session",Session);
	}

	/// <summary>
	/// 获取点赞列表
	/// </summary>
	public void HttpReqGetLikeList (HttpCallBack callBack,string uid,int page=1)
	{
		// page defaults to 1. The uid argument names the user whose likes are listed and goes out
		// as fid.
		string url="social/get_like_list_for_all";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,
			"page",page,
			"session",Session);
	}

	/// <summary>
	/// 获取周榜
	/// </summary>
	public void HttpReqGetWeekLikeList (HttpCallBack callBack,string uid,int page=1)
	{
		// Same fields as HttpReqGetLikeList, sent to the weekly endpoint.
		string url="social/get_like_list_for_week";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,
			"page",page,
			"session",Session);
	}

	/// <summary>
	/// 点赞
	/// </summary>
	public void HttpReqLikeAdd (HttpCallBack callBack,string uid,int type)
	{
		// uid is passed to DebugLog as a format argument, which has no effect because DebugLog's
		// body is empty. type is forwarded unchanged.
		string url="social/like_add";
		DebugLog(">>>http req "+FormatUrl(url),uid);
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,
			"type",type,
			"session",Session);
	}

	/// <summary>
	/// 获取点赞一次的次数
	/// </summary>
	public void HttpReqGetFreeLikeNum (HttpCallBack callBack,string uid)
	{
		// The target uid goes out as fid next to the local uid.
		string url="social/like_day_free_times";
		DebugLog(">>>http req "+FormatUrl(url),uid);
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,
			"session",Session);
	}

	/// <summary>
	/// 获取关注
	/// sort_type时间排序1，战力排序2，在线状态排序3     
	/// </summary>
	public void HttpReqGetFollowList (HttpCallBack callBack,int sort_type)
	{
		string url="social/get_follow_list";
		DebugLog(">>>http req "+FormatUrl(url));
		// The default is "time". sort_type 1 maps to "star", 2 maps to "status", and any other
		// value, 0 or 3 included, stays "time".
		string type="time";
		if (sort_type == 1) {
			type="star";
		} else if (sort_type == 2) {
			type="status";
		}
		// This overload always requests page 1 and sends is_both as the string "false". The paged
		// overload sends sort_type as a number and is_both as 1 or 0.
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,"uid", LocalDataMgr.UID,
			"sort_type",type,"is_both","false"
			,"page",1,"session",Session);
	}

	/// <summary>
	/// 搜索关注
	/// </summary>
	public void HttpReqSearchFollowList (HttpCallBack callBack,string str)
	{
		// The search text is sent in the username field.
		string url="social/follow_search_list";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,"uid", LocalDataMgr.UID,
			"username",str,
			"session",Session);
	}

	/// <summary>
	/// 修改头像
	/// </summary>
	public void HttpReqChangeHeadIcon (HttpCallBack callBack,int headIcon)
	{
		// The icon number is sent in the field named head.
		string url="social/change_head";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"head",headIcon,
			"session",Session);
	}

	/// <summary>
	/// 修改头像
	/// </summary>
	public void HttpReqChangeHeadImage (HttpCallBack callBack,int headImage)
	{
		// Sends headImage in the same head field as HttpReqChangeHeadIcon; only the endpoint
		// differs.
		string url="social/change_head_image";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"head",headImage,
			"session",Session);
	}

	/// <summary>
	/// 修改个性签名
	/// </summary>
	public void HttpReqModifyIntro (HttpCallBack callBack,string intro)
	{
		// The signature text goes out unchanged as intro.
		string url="social/change_intro";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"intro",intro,
			"session",Session);
	}

	/// <summary>
	/// 获取留言列表
	/// </summary>
	public void HttpReqGetMessageList (HttpCallBack callBack,string uid,int page)
	{
		// uid names whose message board is read and is sent as fid, with the page number.
		string url="social/get_message_list";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,"page",page,
			"session",Session);
	}

	/// <summary>
	/// 留言
	/// </summary>
	public void HttpReqMessageAdd (HttpCallBack callBack,string uid,string content,int toMsgId=0)
	{
		// toMsgId defaults to 0 and is always sent as to_message_id. A nonzero id is passed
		// through unchanged.
		string url="social/message_add";
		DebugLog(">>>http req "+FormatUrl(url)+",fid:"+uid+",msgId:"+toMsgId);
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,
			"content",content,
			"to_message_id",toMsgId,
			"session",Session);
	}

	/// <summary>
	/// 删除留言
	/// </summary>
	public void HttpReqMessageDel (HttpCallBack callBack,int msgId)
	{
		// Message requests identify the message by msgId alone, with the local uid and Session.
		string url="social/message_del";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"message_id",msgId,
			"session",Session);
	}

	/// <summary>
	/// 留言点赞
	/// </summary>
	public void HttpReqMessageLike (HttpCallBack callBack,int msgId)
	{
		// Uses the same fields as message_del and message_unlike; only the endpoint changes.
		string url="social/message_like";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"message_id",msgId,
			"session",Session);
	}

	/// <summary>
	/// 留言取消赞
	/// </summary>
	public void HttpReqMessageUnlike (HttpCallBack callBack,int msgId)
	{
		string url="social/message_unlike";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"message_id",msgId,
			"session",Session);
	}

	/// <summary>
	/// 留言举报
	/// </summary>
	public void HttpReqMessageReport (HttpCallBack callBack,int msgId,string content)
	{
		// The report text is sent as content alongside the message id.
		string url="social/message_report";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"message_id",msgId,
			"content",content,
			"session",Session);
	}

	/// <summary>
	/// 获取留言举报状态
	/// </summary>
	public void HttpReqGetMessageReportStatus (HttpCallBack callBack,int msgId)
	{
		// Queries by message id only, with no report text.
		string url="social/message_report_status";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"message_id",msgId,
			"session",Session);
	}

	/// <summary>
	/// 获取留言评论
	/// </summary>
	public void HttpReqGetBeReplyMessageList (HttpCallBack callBack,int page)
	{
		// Lists replies to the local player's messages by page. No fid is sent.
		string url="social/message_reply_list";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"page",page,
			"session",Session);
	}

	/// <summary>
	/// 获取战斗评价
	/// </summary>
	public void HttpReqGetGameTechnique (HttpCallBack callBack, string uid)
	{
		// The target user goes out as fid, and the requester is always LocalDataMgr.UID.
		string url="social/game_technique_report";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid" , uid,
			"session",Session);
	}

	/// <summary>
	/// 获取星级
	/// </summary>
	public void HttpReqGetGameStar (HttpCallBack callBack, string uid)
	{
		// Same field layout as HttpReqGetGameTechnique.
		string url="social/game_star";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,
			"session",Session);
	}

	/// <summary>
	/// 游戏记录列表
	/// </summary>
	public void HttpReqGetGameLogList (HttpCallBack callBack,string uid)
	{
		// The target user goes out as fid.
		string url="social/get_game_log_list";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid" , uid,
			"session",Session);
	}

	/// <summary>
	/// 房间记录列表
	/// </summary>
	public void HttpReqGetPlayRoomLogList (HttpCallBack callBack,string uid)
	{
		// Same fields as HttpReqGetGameLogList, sent to the room-log endpoint.
		string url="social/get_game_room_log_list";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid" , uid,
			"session",Session);
	}

	/// <summary>
	/// 房间记录详情列表
	/// </summary>
	public void HttpReqGetPlayRoomItemDataLogList (HttpCallBack callBack,string game_key)
	{
		// A round is selected by game_key rather than a user id.
		string url="social/get_game_room_log_list_for_round";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,"game_key",game_key,
			"session",Session);
	}

	/// <summary>
	/// 获取基础数据
	/// session
	/// appid
	/// fid
	/// uid
	/// </summary>
	public void HttpReqGetGameBaseData (HttpCallBack callBack,string uid)
	{
		// Sends the four fields listed in the summary, with uid as fid.
		string url="social/game_single_data";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,"fid",uid,
			"session",Session);
	}
	/// <summary>
	/// 获取进阶数据
	/// session
	/// appid
	/// fid
	/// uid
	/// </summary>
	public void HttpReqGetGameAdvancedData (HttpCallBack callBack,string uid)
	{
		// Identical fields to HttpReqGetGameBaseData, sent to game_melee_data.
		string url="social/game_melee_data";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,"fid",uid,
			"session",Session);
	}

	/// <summary>
	/// 获取组队数据
	/// session
	/// appid
	/// fid
	/// uid
	/// </summary>
	public void HttpReqGetGameTeamData (HttpCallBack callBack,string uid)
	{
		// Identical fields, sent to game_team_data.
		string url="social/game_team_data";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,"fid",uid,
			"session",Session);
	}


	/// <summary>
	/// 获取组队混战战报
	/// session
	/// appid
	/// fid
	/// uid
	/// </summary>
	public void HttpReqGetTeamFightReport (HttpCallBack callBack,string uid)
	{
		// The uid parameter is sent as fid, and the local uid fills the uid field.
		string url="social/game_team_fight_report";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,"fid",uid,
			"session",Session);
	}


	/// <summary>
	/// 获取自由混战战报
	/// session
	/// appid
	/// fid
	/// uid
	/// </summary>
	public void HttpReqGetFreeFightReport (HttpCallBack callBack,string uid)
	{
		// Same field layout as the team report, sent to game_free_fight_report.
		string url="social/game_free_fight_report";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,"fid",uid,
			"session",Session);
	}

	/// <summary>
	/// 自由混战战报详情数据获取
	/// session
	/// appid
	/// uid
	/// game_key
	/// </summary>
	public void HttpReqGetMyLogList (HttpCallBack callBack,string gameKey)
	{
		// Looks up by gameKey, sent as game_key.
		string url="social/get_game_log_list_for_round";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"game_key",gameKey,
			"session",Session);
	}

	/// <summary>
	/// 第Page页关注列表
	/// sort_type:排序类型 time排序1，star排序2，status排序3
	/// type:列表类型 默认单向关注，双向关注为1
	/// page: 第几页
	/// uid
	/// appid
	/// </summary>
	public void HttpReqGetFollowList (HttpCallBack callBack,int page,int sort_type,bool isBoth=false)
	{
		// isBoth false sends 0 and true sends 1. sort_type goes out as the int passed, with none
		// of the name mapping done by the other overload.
		string url="social/get_follow_list";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"sort_type",sort_type,
			"is_both",isBoth?1:0,
			"page",page,
			"session",Session);
	}

	/// <summary>
	/// The followed user goes out as fid.
	/// </summary>
	public void HttpReqGetFollowAdd (HttpCallBack callBack,string uid)
	{
		string url="social/follow_add";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,
			"session",Session);
	}

	/// <summary>
	/// Same fields as HttpReqGetFollowAdd, sent to follow_add_for_game.
	/// </summary>
	public void HttpReqGetFollowAddGame (HttpCallBack callBack,string uid)
	{
		string url="social/follow_add_for_game";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,
			"session",Session);
	}

	/// <summary>
	/// Reverses HttpReqGetFollowAdd for the same fid.
	/// </summary>
	public void HttpReqGetFollowDel (HttpCallBack callBack,string uid)
	{
		string url="social/follow_del";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,
			"session",Session);
	}

	/// <summary>
	/// 修改备注
	/// </summary>
	public void HttpReqChangeRemark (HttpCallBack callBack,string uid,string remark)
	{
		// remark is sent unchanged for the user given as fid.
		string url="social/follow_change_remark";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,
			"remark",remark,
			"session",Session);
	}

	/// <summary>
	/// 获取备注
	/// </summary>
	public void HttpReqGetRemark (HttpCallBack callBack,string uid)
	{
		// Reads the remark stored for one fid.
		string url="social/get_remark";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,
			"session",Session);
	}

	/// <summary>
	/// 获取备注列表
	/// </summary>
	public void HttpReqGetRemarkList (HttpCallBack callBack)
	{
		// Takes no target and lists remarks for all followed users.
		string url="social/get_all_follow_remark";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"session",Session);
	}

	/// <summary>
	/// Counts follows, fans and enemies for the user given as fid.
	/// </summary>
	public void HttpReqGetRelationNums (HttpCallBack callBack,string uid)
	{
		string url="social/follow_fans_enemy_num";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,
			"session",Session);
	}

	/// <summary>
	/// page and sort_type are both forwarded as ints.
	/// </summary>
	public void HttpReqGetFansList (HttpCallBack callBack,int page,int sort_type)
	{
		string url="social/get_fans_list";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"sort_type",sort_type,
			"page",page,
			"session",Session);
	}

	/// <summary>
	/// Same fields as HttpReqGetFansList, sent to get_enemy_list.
	/// </summary>
	public void HttpReqGetEnemyList (HttpCallBack callBack,int page,int sort_type)
	{
		string url="social/get_enemy_list";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"sort_type",sort_type,
			"page",page,
			"session",Session);
	}

	public void HttpReqGetBlackList (HttpCallBack callBack,int page,int sort_type)
	{
		string url="social/get_blacklist";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"page",page,
			"session",Session);
	}

	/// <summary>
	/// Asks about one fid.
	/// </summary>
	public void HttpReqGetBlackStatus (HttpCallBack callBack,string uid)
	{
		string url="social/blacklist_status";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,
			"session",Session);
	}

	/// <summary>
	/// The blocked user goes out as fid.
	/// </summary>
	public void HttpReqGetBlackListAdd (HttpCallBack callBack,string uid)
	{
		string url="social/blacklist_add";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,
			"session",Session);
	}

	/// <summary>
	/// Reverses HttpReqGetBlackListAdd for the same fid.
	/// </summary>
	public void HttpReqGetBlackListDel (HttpCallBack callBack,string uid)
	{
		string url="social/blacklist_del";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,
			"session",Session);
	}

	/// <summary>
	/// 获取是否已关注邀请函
	/// </summary>
	public void HttpReqSubscribeStatus (HttpCallBack callBack,string uid)
	{
		// Checks the subscription for one fid.
		string url="social/get_subscribe_status";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,
			"session",Session);
	}

	/// <summary>
	/// 添加邀请函
	/// </summary>
	public void HttpReqSubscribeAdd (HttpCallBack callBack,string uid)
	{
		// Adds the subscription for the user given as fid.
		string url="social/add_subscribe";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,
			"session",Session);
	}

	/// <summary>
	/// 删除邀请函
	/// </summary>
	public void HttpReqSubscribeDel (HttpCallBack callBack,string uid)
	{
		// Removes the subscription for the user given as fid.
		string url="social/del_subscribe";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,
			"session",Session);
	}

	/// <summary>
	/// 手机通讯录id列表 -> 用户信息列表
	/// </summary>
	/// <param name="phoneNumbers">手机号codes</param>
	public void HttpReqAddressAllList (HttpCallBack callBack,string phoneNumbers)
	{
		// phoneNumbers is one string sent as phone_list, so the caller does any joining.
		// HttpReqReadNotifyById, by contrast, joins its own ids.
		string url="social/get_pim_all_list";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"phone_list",phoneNumbers,
			"session",Session);
	}

	/// <summary>
	/// 手机通讯录id列表 -> 用户信息列表
	/// </summary>
	/// <param name="phoneNumbers">手机号codes</param>
	public void HttpReqAddressInvitedList (HttpCallBack callBack,string phoneNumbers)
	{
		// Same single phone_list string as HttpReqAddressAllList, sent to the invite-list
		// endpoint.
		string url="social/get_pim_invite_list";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"phone_list",phoneNumbers,
			"session",Session);
	}

	/// <summary>
	/// 获取手机好友邀请奖励
	/// </summary>
	public void HttpReqGetPhoneInvitedAward (HttpCallBack callBack,string phoneNumber,string username)
	{
		// Sends both the invited phone number and username.
		string url="social/get_phone_invite_award";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"phone",phoneNumber,
			"username",username,
			"session",Session);
	}

	/// <summary>
	/// 获取关注的id列表
	/// </summary>
	public void HttpReqGetFollowIdList (HttpCallBack callBack)
	{
		// Takes no arguments beyond the callback; identity comes from LocalDataMgr.UID and
		// Session.
		string url="social/get_all_follow_uid_list";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"session",Session);
	}

	/// <summary>
	/// 商品列表
	/// </summary>
	public void HttpReqGetGoodsList(HttpCallBack callBack, int type = 0)
	{
		// type defaults to 0 when omitted.
		string url = "social/get_goods_list_by_type";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
			        "appid", appID,
					"uid", LocalDataMgr.UID,
					"type", type,
					"session", Session);
	}

	/// <summary>
	/// 购买物品
	/// </summary>
	public void HttpReqBuyGoods(HttpCallBack callBack, int goodsId)
	{
		// Adds platform, so the channel name goes out with the goods id.
		string url = "social/buy_goods";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"goods_id", goodsId,
					"platform", CommonValue.ChannelName,
					"session", Session);
	}

	/// <summary>
	/// 使用物品
	/// </summary>
	/// <param name="type">1表情, 2头像框, 3泡泡</param>
	/// <param name="goodsId">Goods identifier.</param>
	public void HttpReqUseGoods(HttpCallBack callBack, int goodsId, int type)
	{
		// type selects the slot per the summary. goods_id and type are both forwarded as ints.
		string url = "social/use_goods";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"type", type,
					"goods_id", goodsId,
					"session", Session);
	}

	/// <summary>
	/// 取消使用物品
	/// </summary>
	/// <param name="type">1表情, 2头像框, 3泡泡</param>
	public void HttpReqUnuseGoods(HttpCallBack callBack, int goodsId, int type)
	{
		// Same fields as HttpReqUseGoods, sent to unuse_goods.
		string url = "social/unuse_goods";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"type", type,
					"goods_id", goodsId,
					"session", Session);
	}

	/// <summary>
	/// Used by UpdateMoney with OnMoneyResult as the callback.
	/// </summary>
	public void HttpReqGetMoney(HttpCallBack callBack)
	{
		string url = "social/get_money";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session);
	}

	/// <summary>
	/// Ties the request to OnMoneyResult, so callers refresh balances without handling the reply
	/// themselves.
	/// </summary>
	public void UpdateMoney()
	{
		HttpReqGetMoney(OnMoneyResult);
	}

	/// <summary>
	/// Runs as the HttpCallBack of HttpReqGetMoney and receives the parsed JsonData reply.
	/// </summary>
	private void OnMoneyResult(JsonData json)
	{
		// result is turned to text and parsed. A non-numeric value throws before any balance
		// changes, and any result other than 1 leaves all balances untouched.
		int result = int.Parse(json["result"].ToString());
		if (result == 1)
		{
			// The assignments run in order. If gold fails to parse, Bean and Sweet already hold
			// new values and OnMoneyChanged is not fired.
			LocalDataMgr.Bean = int.Parse(json["bean"].ToString());
			LocalDataMgr.Sweet = int.Parse(json["sweet"].ToString());
			LocalDataMgr.Gold = int.Parse(json["gold"].ToString());
			LocalDataMgr.BGold = int.Parse(json["bgold"].ToString());
            // Fired only after all four balances are written, so listeners read the complete new
            // set.
            Singleton<EventManager>.Instance.FireEvent("OnMoneyChanged", null, null);
		}
	}

	/// <summary>
	/// 获取有活动的储值物品列表
	/// </summary>
	public void HttpReqGetActivityGoodsList(HttpCallBack callBack)
	{
		// Adds platform to the usual fields.
		string url = "social/get_activity_goods_time";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session,
					"platform",CommonValue.ChannelName);
	}

	/// <summary>
	/// 签到
	/// </summary>
	public void HttpReqSign(HttpCallBack callBack, int day)
	{
		// day is forwarded as given.
		string url = "social/sign_for_month";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"day", day,
					"session", Session);
	}

	/// <summary>
	/// 获取签到信息
	/// </summary>
	public void HttpReqGetSignInfo(HttpCallBack callBack)
	{
		// Takes no arguments beyond the callback.
		string url = "social/get_sign_info";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session);
	}

	/// <summary>
	/// 获取累计签到奖励
	/// </summary>
	/// <param name="callBack">Call back.</param>
	/// <param name="awardId">Award identifier.</param>
	public void HttpReqGetSignAccumulativeAward(HttpCallBack callBack, int awardId)
	{
		// awardId is sent as award_id.
		string url = "social/get_sign_accumulative_award";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"award_id", awardId,
					"session", Session);
	}

	/// <summary>
	/// 领取签到奖励
	/// </summary>
	public void HttpReqActivitySign(HttpCallBack callBack, int type, int day)
	{
		// Sends both type and day, plus platform.
		string url = "social/sign_award_apply";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
			        "appid", appID,
					"uid", LocalDataMgr.UID,
			        "session", Session,
			        "day", day,
			        "platform", CommonValue.ChannelName,
			        "type", type);
	}

	/// <summary>
	/// 分享数据
	/// </summary>
	public void HttpReqGetMyShareInfo(HttpCallBack callBack)
	{
		// Identity fields only.
		string url = "social/get_share_sweet";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session);
	}

	//分享url
	public void HttpReqGetMyShareURL(HttpCallBack callBack)
	{
		// Identity fields only; the link comes back in the reply.
		string url = "social/get_share_url";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session);
	}

	/// <summary>
	/// 获取照片墙状态
	/// </summary>
	/// <param name="uid">Uid.</param>
	public void HttpReqGetPictureListStatus(HttpCallBack callBack, string uid)
	{
		// The target user goes out as fid.
		string url = "social/get_picture_list_status";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"fid", uid,
					"session", Session);
	}

	/// <summary>
	/// 照片上传
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="url">URL.</param>
	public void HttpReqPictureUpload(HttpCallBack callBack, int index, string url)
	{
		// The local is named u_rl because the parameter url already holds the picture address.
		// That parameter is sent as the url field.
		string u_rl = "social/picture_upload";
		DebugLog(">>>http req " + FormatUrl(u_rl));
		HttpClient.New(FormatUrl(u_rl), GetEndUrlName(u_rl), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"index", index,
					"url", url,
					"session", Session);
	}

	/// <summary>
	/// 照片删除
	/// </summary>
	/// <param name="picture_id">Picture identifier.</param>
	public void HttpReqPictureDel(HttpCallBack callBack, int picture_id)
	{
		// Identifies the picture by picture_id only.
		string url = "social/picture_del";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"picture_id", picture_id,
					"session", Session);
	}

	/// <summary>
	/// 照片阅览次数
	/// </summary>
	/// <param name="pictureId">Picture identifier.</param>
	public void HttpReqPictureLook(HttpCallBack callBack, int pictureId)
	{
		// Same fields as HttpReqPictureDel, sent to picture_look.
		string url = "social/picture_look";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"picture_id", pictureId,
					"session", Session);
	}

	/// <summary>
	/// 照片点赞
	/// </summary>
	public void HttpReqPictureLike(HttpCallBack callBack, int pictureId)
	{
		// Same fields, sent to picture_like.
		string url = "social/picture_like";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"picture_id", pictureId,
					"session", Session);
	}

	/// <summary>
	/// 照片取消赞
	/// </summary>
	public void HttpReqPictureUnlike(HttpCallBack callBack, int pictureId)
	{
		// Reverses HttpReqPictureLike for the same picture_id.
		string url = "social/picture_unlike";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"picture_id", pictureId,
					"session", Session);
	}

	/// <summary>
	/// 照片举报
	/// </summary>
	public void HttpReqPictureReport(HttpCallBack callBack, int pictureId, string content)
	{
		// The report text goes out as content alongside picture_id.
		string url = "social/picture_report";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"picture_id", pictureId,
					"content", content,
					"session", Session);
	}

	/// <summary>
	/// 照片举报状态
	/// </summary>
	public void HttpReqPictureReportStatus(HttpCallBack callBack, int pictureId)
	{
		// Queries by picture_id only.
		string url = "social/picture_report_status";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"picture_id", pictureId,
					"session", Session);
	}

	/// <summary>
	/// 获取语音信息
	/// </summary>
	public void HttpReqPlayIntroVoice(HttpCallBack callBack, string uid)
	{
		// The target user goes out as fid.
		string url = "social/play_intro_voice";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"fid", uid,
					"session", Session);
	}

	//账户星级排行
	public void HttpReqGetLevelRankList(HttpCallBack callBack)
	{
		// The ranking requests that follow send the same three identity fields and differ only in
		// endpoint path.
		string url = "social/get_star_top";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session);
	}

	//粉丝总排行
	public void HttpReqGetFansRankList(HttpCallBack callBack)
	{
		// The total-fans ranking path.
		string url = "social/get_fans_sum_top";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session);
	}

	//粉丝每周排行
	public void HttpReqGetFansWeekRankList(HttpCallBack callBack)
	{
		string url = "social/get_fans_week_top";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session);
	}

	//粉丝每天排行
	public void HttpReqGetFansDayRankList(HttpCallBack callBack)
	{
		string url = "social/get_fans_day_top";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session);
	}

	//点赞总排行
	public void HttpReqGetLikeRankList(HttpCallBack callBack)
	{
		// The total-likes ranking path.
		string url = "social/get_like_sum_top";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session);
	}

	//点赞每周排行
	public void HttpReqGetLikeWeekRankList(HttpCallBack callBack)
	{
		string url = "social/get_like_week_top";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session);
	}

	//点赞每天排行
	public void HttpReqGetLikeDayRankList(HttpCallBack callBack)
	{
		string url = "social/get_like_day_top";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session);
	}

	//猎杀总排行
	public void HttpReqGetKillRankList(HttpCallBack callBack)
	{
		// The total-kills ranking path.
		string url = "social/get_kill_sum_top";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session);
	}

	//猎杀每周排行
	public void HttpReqGetKillWeekRankList(HttpCallBack callBack)
	{
		string url = "social/get_kill_week_top";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session);
	}

	//猎杀每天排行
	public void HttpReqGetKillDayRankList(HttpCallBack callBack)
	{
		string url = "social/get_kill_day_top";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session);
	}

	//mvp总排行
	public void HttpReqGetMvpRankList(HttpCallBack callBack)
	{
		// The total-MVP ranking path.
		string url = "social/get_mvp_sum_top";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session);
	}

	//mvp每周排行
	public void HttpReqGetMvpWeekRankList(HttpCallBack callBack)
	{
		string url = "social/get_mvp_week_top";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session);
	}

	//mvp每天排行
	public void HttpReqGetMvpDayRankList(HttpCallBack callBack)
	{
		string url = "social/get_mvp_day_top";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session);
	}

	//活动列表
	public void HttpReqActivityList(HttpCallBack callBack)
	{
		string url = "social/activity_list";
		DebugLog(">>>http req " + FormatUrl(url));
		// The activity requests pass true as the third HttpClient.New argument, where most social
		// requests pass false.
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), true).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session,
					"platform",CommonValue.ChannelName);
	}

	//报名活动
	public void HttpReqActivityInfo(HttpCallBack callBack, int id)
	{
		// The activity is chosen by id, sent under the field name id.
		string url = "social/activity_apply";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), true).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session,
					"platform",CommonValue.ChannelName,
					"id",id);
	}

	//领取活动奖励
	public void HttpReqActivityReward(HttpCallBack callBack, int id)
	{
		// Same fields as HttpReqActivityInfo, sent to activity_award.
		string url = "social/activity_award";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), true).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session,
					"platform",CommonValue.ChannelName,
					"id",id);
	}

	/// <summary>
	/// type is forwarded with platform.
	/// </summary>
	public void HttpReqSignActivityList(HttpCallBack callBack, int type)
	{
		string url = "social/sign_award_list";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), true).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session,
					"platform", CommonValue.ChannelName,
					"type", type);
	}

	/// <summary>
	/// The id goes out as activity_id here, while the activity endpoints above name it id.
	/// </summary>
	public void HttpReqSignActivityReward(HttpCallBack callBack, int type, int id)
	{
		string url = "social/sign_award";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), true).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session,
					"platform", CommonValue.ChannelName,
					"type", type,
					"activity_id", id);
	}

	//获取分享短链配置
	public void HttpReqShortUrlConfig(HttpCallBack callBack)
	{
		// Adds platform to the identity fields.
		string url = "social/get_common_config";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session,
					"platform",CommonValue.ChannelName);
	}

	//登录奖励领取
	public void HttpReqLoginAward(HttpCallBack callBack)
	{
		// Sends platform with the identity fields.
		string url = "social/login_award";
		DebugLog(">>>http req " + FormatUrl(url));
		HttpClient.New(FormatUrl(url), GetEndUrlName(url), false).
			Request(callBack,
					"appid", appID,
					"uid", LocalDataMgr.UID,
					"session", Session,
					"platform", CommonValue.ChannelName);
	}

	/// <summary>
	/// 头像上传
	/// </summary>
	public void HttpReqUploadHeadImage(HttpCallBack callBack,string url)
	{
		// The local is named u_rl because the parameter url holds the image address, which is sent
		// as head_image_url.
		string u_rl = "social/head_image_upload";
		DebugLog(">>>http req " + FormatUrl(u_rl));
		HttpClient.New(FormatUrl(u_rl), GetEndUrlName(u_rl), false).
			Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"head_image_url",url,
			"session", Session);
	}

	/// <summary>
	/// 获取头像上传信息
	/// </summary>
	public void HttpReqGetHeadImageInfo (HttpCallBack callBack,string uid)
	{
		// The target user goes out as fid.
		string url="social/head_image_info";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,
			"session",Session);
	}

	/// <summary>
	/// 举报头像
	/// </summary>
	public void HttpReqReportHeadImage (HttpCallBack callBack,string uid,string content)
	{
		// The report text goes out as content for the user given as fid.
		string url="social/head_image_report";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,
			"content",content,
			"session",Session);
	}

	/// <summary>
	/// 获取被举报头像状态
	/// </summary>
	public void HttpReqReportHeadImageStatus (HttpCallBack callBack,string uid)
	{
		string url="social/head_image_report_status";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",uid,
			"session",Session);
	}

	/// <summary>
	/// 点击使用头像
	/// </summary>
	public void HttpReqUseHeadImage (HttpCallBack callBack)
	{
		// Takes no arguments beyond the callback.
		string url="social/use_head_image";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"session",Session);
	}

	/// <summary>
	/// 获取sina短连接转换
	/// </summary>
	public void HttpReqShortUrl (Action<string> callBack,string url)
	{
		string header ="http://api.t.sina.com.cn/short_url/shorten.json?source=YOUR_SINA_APP_KEY&url_long=";
		StartCoroutine (GetShortUrl (callBack,header+WWW.EscapeURL(url)));
	}

	/// <summary>
	/// Performs the request with Unity's WWW rather than HttpClient, and returns the reply as raw
	/// text instead of JsonData.
	/// </summary>
	IEnumerator GetShortUrl(Action<string> callBack,string url)
	{
		WWW www = new WWW(url);
		// Yielding the WWW suspends the coroutine until the download finishes or fails.
		yield return www;
		// On error only a log line is written, and callBack runs only when there is no error.
		if (www.error != null)
		{
			Debug.LogError("GetShortUrl error;"+www.error+",url:"+url);
		} else if (www.isDone) {
			callBack.Invoke (www.text);
		}
	}

	/// <summary>
	/// 兑换礼品码
	/// </summary>
	public void HttpReqExchangeGiftCode (HttpCallBack callBack,string code)
	{
		// The code is sent as card_code along with platform.
		string url="social/exchange_gift_card";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"session",Session,
			"platform",CommonValue.ChannelName,
			"card_code",code);
	}

	/// <summary>
	/// 客户端状态更新
	/// </summary>
	/// <param name="callBack">Call back.</param>
	/// <param name="code">Code.</param>
    public void HttpReqUpdatUserStatus(HttpCallBack callBack,UpdateUserStatus code)
	{
        // The enum is cast to its number, so UpdateUserStatus.Online is sent as 8.
        string url = "single/update_game_status";
		DebugLog(">>>http req "+FormatUrl(url));
        HttpClient.New(FormatUrl(url), GetEndUrlName(url), true, true).
		Request(callBack,
		        "appid", appID,
		        "uid", LocalDataMgr.UID,
		        "session",Session,
                "status",(int)code);
	}

	/// <summary>
	/// 上传语音
	/// </summary>
	public void HttpReqUploadVoice (HttpCallBack callBack,string url,int len)
	{
		// The local is named u_rl because url holds the voice file address. len and url go out as
		// intro_voice and intro_voice_url.
		string u_rl="social/intro_voice_upload";
		DebugLog(">>>http req "+FormatUrl(u_rl));
		HttpClient.New(FormatUrl(u_rl),GetEndUrlName(u_rl),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"intro_voice",len,
			"intro_voice_url",url,
			"session",Session);
	}

	/// <summary>
	/// The target user goes out as fid.
	/// </summary>
	public void HttpReqVoiceInfo (HttpCallBack callBack,string targetUid)
	{
		string url="social/intro_voice_info";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",targetUid,
			"session",Session);
	}

	/// <summary>
	/// Passes true as the third HttpClient.New argument, unlike the neighbouring voice requests.
	/// </summary>
	public void HttpReqPlayVoice (HttpCallBack callBack,string targetUid)
	{
		string url="social/intro_voice_play";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),true).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",targetUid,
			"session",Session);
	}

	/// <summary>
	/// Queries the report status for one fid.
	/// </summary>
	public void HttpReqVoiceReportStatus (HttpCallBack callBack,string targetUid)
	{
		string url="social/intro_voice_report_status";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",targetUid,
			"session",Session);
	}

	/// <summary>
	/// The report text goes out as content for the user given as fid.
	/// </summary>
	public void HttpReqReportVoice (HttpCallBack callBack,string targetUid,string content)
	{
		string url="social/intro_voice_report";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"fid",targetUid,
			"content",content,
			"session",Session);
	}

	//============  组队沟通功能协议  =========
	/// <summary>
	/// 开启组队
	/// </summary>
	/// <param name="callBack">Call back.</param>
	/// <param name="mapId">Map identifier.</param>
	/// <param name="roundCount">Round count.</param>
	/// <param name="enterScore">Enter score.</param>
	/// <param name="roundTime">Round time.</param>
	public void HttpReqOpenRoom (HttpCallBack callBack,int mapId,int roundCount,int enterScore,int roundTime)
	{
		// Parameters are renamed on the way out: mapId to scene_id, roundCount to round_sum,
		// enterScore to round_add_score and roundTime to round_time_len.
		string url="single/game_room_create";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"session",Session,
			"scene_id",mapId,
			"round_sum",roundCount,
			"round_add_score",enterScore,
			"round_time_len",roundTime);
	}

	/// <summary>
	/// 普通房间邀请链接
	/// </summary>
	public void HttpReqRoomInviteLink (HttpCallBack callBack)
	{
		// Identity fields only.
		string url="single/game_room_link_invite";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"session",Session);
	}

	/// <summary>
	/// 组队房间邀请链接
	/// </summary>
	public void HttpReqTeamInviteLink (HttpCallBack callBack)
	{
		// Identity fields only; differs from the room link only in endpoint.
		string url="single/game_team_link_invite";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"session",Session);
	}

	/// <summary>
	/// 普通房间点击邀请链接
	/// </summary>
	public void HttpReqRoomClickInviteLink (HttpCallBack callBack)
	{
		// Identity fields only.
		string url="single/game_room_link_join";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"session",Session);
	}

	/// <summary>
	/// 组队房间点击邀请链接
	/// </summary>
	public void HttpReqTeamClickInviteLink (HttpCallBack callBack)
	{
		// Identity fields only.
		string url="single/game_team_link_join";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"session",Session);
	}

	/// <summary>
	/// 双向关注不区分服务器
	/// </summary>
	/// <param name="page">页码，从1开始.</param>
	public void HttpReqTeamFriendList (HttpCallBack callBack,int page)
	{
		// page is forwarded unchanged and starts at 1, per the summary.
		string url="social/get_both_follow_list_by_team";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"page",page,
			"session",Session);
	}

	/// <summary>
	/// 双向关注某一服务器
	/// </summary>
	/// <param name="page">页码，从1开始.</param>
	public void HttpReqTeamOnlineFriendList (HttpCallBack callBack,int page)
	{
		// Same fields as HttpReqTeamFriendList, sent to the online variant.
		string url="social/get_both_follow_list_by_team_online";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"page",page,
			"session",Session);
	}

	//=========== vivo支付相关  ============

	/// <summary>
	/// 获取vivo支付号
	/// </summary>
	public void HttpGetVivoOrder (HttpCallBack callBack,int pay_id)
	{
		// pay_id is sent with platform to request a payment order.
		string url="pay/apply_vivo_order";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"pay_id",pay_id,
			"platform",CommonValue.ChannelName,
			"session",Session);
	}

	/// <summary>
	/// 购买成功通知服务器
	/// string store_order,string vivo_order,string money
	/// </summary>
	public void HttpPayVivoSucc (HttpCallBack callBack,string store_order,string vivo_order,string money)
	{
		// The three order values are strings forwarded unchanged, with platform.
		string url="pay/query_vivo_order";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"store_order",store_order,
			"vivo_order",vivo_order,
			"money",money,
			"platform",CommonValue.ChannelName,
			"session",Session);
	}

	/// <summary>
	/// vivo充值总额获取列表
	/// </summary>
	public void HttpGetVivoBuySum (HttpCallBack callBack)
	{
		// This is the one DebugLog call that adds LocalDataMgr.UID to the message.
		string url="pay/get_pay_sum_list";
		DebugLog(">>>http req "+FormatUrl(url)+",uid:"+LocalDataMgr.UID);
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"session",Session);
	}

	/// <summary>
	/// 获取充值首冲礼包领取状态
	/// </summary>
	public void HttpGetVivoFistPayState (HttpCallBack callBack)
	{
		// Identity fields only.
		string url="pay/pay_first_status";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"session",Session);
	}

	/// <summary>
	/// 领取首冲礼包
	/// </summary>
	public void HttpGetVivoFistPay (HttpCallBack callBack)
	{
		// Identity fields only.
		string url="pay/pay_first_award";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"session",Session);
	}

	/// <summary>
	/// 获取房间挂机状态
	/// </summary>
	public void HttpGetHangUpStatus (HttpCallBack callBack,int room_id)
	{
		// room_id is forwarded as an int.
		string url="social/get_hang_up_status_for_room";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"room_id",room_id,
			"session",Session);
	}

	/// <summary>
	/// 设置房间挂机状态
	/// bool isHangUp
	/// </summary>
	public void HttpSetHangUpStatus (HttpCallBack callBack,int room_id,bool isHangUp)
	{
		string url="social/update_hang_up_status_for_room";
		DebugLog(">>>http req "+FormatUrl(url));
		// The bool becomes 1 for true and 0 for false before being sent as status.
		int status=isHangUp?1:0;
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"room_id",room_id,
			"status",status,
			"session",Session);
	}

	/// <summary>
	/// 领取房间奖励
	/// </summary>
	public void HttpGetRoomAwardStatus (HttpCallBack callBack)
	{
		// Identity fields only.
		string url="social/game_award_for_room";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"session",Session);
	}

	/// <summary>
	/// 系统邮件列表获取
	/// </summary>
	public void HttpGetMailList (HttpCallBack callBack)
	{
		// Adds platform and CommonValue.ClientVersion, as every mail request in this class does.
		string url="social/get_mail_sys_list";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"platform", CommonValue.ChannelName,
			"version", CommonValue.ClientVersion,
			"session",Session);
	}

	/// <summary>
	/// 删除全局通用已读邮件
	/// </summary>
	public void HttpDelReadMailList (HttpCallBack callBack,System.Collections.Generic.List<int> platformList,System.Collections.Generic.List<int> userList)
	{
		string url="social/del_mail_sys_list";
		DebugLog(">>>http req "+FormatUrl(url));
		System.Text.StringBuilder platformBuilder=new System.Text.StringBuilder();
		// Joins the ids with commas: [4, 9] becomes "4,9". An empty list sends an empty string,
		// and a null list throws NullReferenceException at Count.
		for (int i = 0; i < platformList.Count; i++) {
			if (i != 0) {
				platformBuilder.Append(",");
			}
			platformBuilder.Append(platformList[i]);
		}
		// The user mail ids are joined the same way and sent as their own field.
		System.Text.StringBuilder userBuilder=new System.Text.StringBuilder();
		for (int i = 0; i < userList.Count; i++) {
			if (i != 0) {
				userBuilder.Append(",");
			}
			userBuilder.Append(userList[i]);
		}
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"platform", CommonValue.ChannelName,
			"version", CommonValue.ClientVersion,
			"mail_id_platform_list",platformBuilder.ToString(),
			"mail_id_user_list",userBuilder.ToString(),
			"session",Session);
	}

	/// <summary>
	/// 领取全局未读未领取邮件
	/// </summary>
	public void HttpGetAwardMailList (HttpCallBack callBack,System.Collections.Generic.List<int> platformList,System.Collections.Generic.List<int> userList)
	{
		// Builds both id strings exactly as HttpDelReadMailList does, sent to award_mail_sys_list.
		string url="social/award_mail_sys_list";
		DebugLog(">>>http req "+FormatUrl(url));
		System.Text.StringBuilder platformBuilder=new System.Text.StringBuilder();
		for (int i = 0; i < platformList.Count; i++) {
			if (i != 0) {
				platformBuilder.Append(",");
			}
			platformBuilder.Append(platformList[i]);
		}
		System.Text.StringBuilder userBuilder=new System.Text.StringBuilder();
		for (int i = 0; i < userList.Count; i++) {
			if (i != 0) {
				userBuilder.Append(",");
			}
			userBuilder.Append(userList[i]);
		}
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"platform", CommonValue.ChannelName,
			"version", CommonValue.ClientVersion,
			"mail_id_platform_list",platformBuilder.ToString(),
			"mail_id_user_list",userBuilder.ToString(),
			"session",Session);
	}

	/// <summary>
	/// 阅读平台邮件
	/// </summary>
	public void HttpReadPlatformMail (HttpCallBack callBack,int id)
	{
		// A single mail is chosen by mail_id.
		string url="social/read_mail_sys_platform";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"platform", CommonValue.ChannelName,
			"version", CommonValue.ClientVersion,
			"mail_id",id,
			"session",Session);
	}

	/// <summary>
	/// 阅读用户邮件
	/// </summary>
	public void HttpReadUserMail (HttpCallBack callBack,int id)
	{
		// Same fields as HttpReadPlatformMail, sent to the user-mail endpoint.
		string url="social/read_mail_sys_user";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"platform", CommonValue.ChannelName,
			"version", CommonValue.ClientVersion,
			"mail_id",id,
			"session",Session);
	}

	/// <summary>
	/// 删除平台邮件
	/// </summary>
	public void HttpDelPlatformMail (HttpCallBack callBack,int id)
	{
		// Deletes one mail by mail_id.
		string url="social/del_mail_sys_platform";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"platform", CommonValue.ChannelName,
			"version", CommonValue.ClientVersion,
			"mail_id",id,
			"session",Session);
	}

	/// <summary>
	/// 删除用户邮件
	/// </summary>
	public void HttpDelUserMail (HttpCallBack callBack,int id)
	{
		// Same fields as HttpDelPlatformMail, sent to the user-mail endpoint.
		string url="social/del_mail_sys_user";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"platform", CommonValue.ChannelName,
			"version", CommonValue.ClientVersion,
			"mail_id",id,
			"session",Session);
	}

	/// <summary>
	/// 领取平台邮件
	/// </summary>
	public void HttpGetAwardPlatformMail (HttpCallBack callBack,int id)
	{
		// Claims one mail by mail_id.
		string url="social/award_mail_sys_platform";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"platform", CommonValue.ChannelName,
			"version", CommonValue.ClientVersion,
			"mail_id",id,
			"session",Session);
	}

	/// <summary>
	/// 领取用户邮件
	/// </summary>
	public void HttpGetAwardUserMail (HttpCallBack callBack,int id)
	{
		// Same fields as HttpGetAwardPlatformMail, sent to the user-mail endpoint.
		string url="social/award_mail_sys_user";
		DebugLog(">>>http req "+FormatUrl(url));
		HttpClient.New(FormatUrl(url),GetEndUrlName(url),false).
		Request(callBack,
			"appid", appID,
			"uid", LocalDataMgr.UID,
			"platform", CommonValue.ChannelName,
			"version", CommonValue.ClientVersion,
			"mail_id",id,
			"session",Session);
	}
}
