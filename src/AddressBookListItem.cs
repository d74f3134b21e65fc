/*
 * A list row for one phone contact. SetData fills the avatar, name and username label from a
 * PcPhoneAddressVo, and shows the invite button only when the contact is not registered.
 * Activating the row hooks the button. A click sends a randomly chosen SMS text through ImplUtil
 * and listens for an asynchronous "SendSMS" result on an ImplResult. Either path marks the contact
 * invited in the data and in PlayerPrefs when it succeeds. Deactivating the row drops the pending
 * result callback and the click handler.
 */
using System;
using UnityEngine;

public class AddressBookListItem : UIBaseItem
{
	string uid;
	HeadIconBox headIconBox;
	UILabel nameLb;
	UILabel stateLb;
	UIButton inviteBtn;
	EasyToggle toggle;
	UILabel buttonLb;
	ImplResult implResult;

	/// <summary>
	/// In each template, {0} receives LocalDataMgr.MyURL and {1} receives the contact's name,
	/// following the string.Format call in InvitedFriend.
	/// </summary>
	public static string[] msgList = new string[]{
		"{1}，快点下一个泡泡人大作战，助我升段~{0}",
		"{1}，泡泡人这个游戏突然火起来了，下载一个组队一起玩呗~{0}",
		"哎哟，我好无聊呀，{1}，来泡泡人大战一场呀{0}",
		"{1}，我需要你的帮助，快来泡泡人大作战{0}"
	};

	public AddressBookListItem ()
	{
	}

	public AddressBookListItem (GameObject obj) : base (obj)
	{
	}

	protected override void OnConfig ()
	{
		base.OnConfig ();
		
		UISprite headIcon = GetChild ("headIconBox/headIcon").GetComponent<UISprite> ();
		UITexture headImage = GetChild ("headIconBox/headImage").GetComponent<UITexture> ();
		headIconBox = new HeadIconBox (headIcon, headImage);
		nameLb = GetChild ("nameLb").GetComponent<UILabel> ();
		stateLb = GetChild ("stateLb").GetComponent<UILabel> ();
		inviteBtn = GetChild ("inviteBtn").GetComponent<UIButton> ();
		
		// The two labels are added in order, so SetData's index 0 refers to Label and index 1 to
		// Label2.
		toggle = new EasyToggle (new GameObject[0]);
		toggle.Add (GetChild ("inviteBtn/Label"));
		toggle.Add (GetChild ("inviteBtn/Label2"));
		buttonLb = GetChild ("inviteBtn/Label").GetComponent<UILabel> ();
	}

	protected override void OnDispose ()
	{
		base.OnDispose ();
		
		headIconBox.Dispose ();
		toggle.Dispose ();
		
		headIconBox = null;
		nameLb = null;
		stateLb = null;
		inviteBtn = null;
		toggle = null;
		buttonLb = null;
	}

	public override void SetData (object data)
	{
		base.SetData (data);
		
		if (data is PcPhoneAddressVo)
		{
			PcPhoneAddressVo vo = data as PcPhoneAddressVo;
			uid = vo.uid;
			int headIcon = vo.headIcon;
			int headImage = vo.headImage;
			headIconBox.SetHeadId (uid, headIcon, headImage, vo.imageVersion);
			nameLb.text = vo.name;
			bool canInvite = !vo.IsRegistered ();
			
			if (string.IsNullOrEmpty (vo.username))
			{
				stateLb.text = string.Empty;
			}
			else
			{
				stateLb.text = "用户名：" + vo.username;
			}
			
			// The label choice depends only on whether a uid is present; whether the button shows
			// at all is decided separately by IsRegistered.
			toggle.selectedIndex = !string.IsNullOrEmpty (vo.uid) ? 0 : 1;
			inviteBtn.gameObject.SetActive (canInvite);
		}
		else if (isActived)
		{
			SetActive (false);
		}
	}

	protected override void OnActive (bool value)
	{
		base.OnActive (value);
		
		if (value)
		{
			EventDelegate.Add (inviteBtn.onClick, OnInvitedBtnClick);
		}
		else
		{
			// The pending SMS callback is removed on deactivation, so a late result cannot update
			// a hidden row.
			RemoveImplResult ();
			EventDelegate.Remove (inviteBtn.onClick, OnInvitedBtnClick);
		}
	}

	void OnInvitedBtnClick ()
	{
		Umeng.Analytics.Event ("findfriends_03");
		InvitedFriend (DialogViewData.YES);
	}

	void InvitedFriend (int flag)
	{
		if (flag != DialogViewData.YES)
		{
			return;
		}
		
		// The callback is registered once and kept until RemoveImplResult clears it, so repeated
		// clicks do not stack handlers.
		if (implResult == null)
		{
			implResult = ImplResult.GetInstance ();
			implResult.AddCall ("SendSMS", OnSmsResult);
		}
		
		// The integer overload of Random.Range excludes its upper bound, so msgIndex falls in 0..3
		// for the four templates.
		int msgIndex = UnityEngine.Random.Range (0, msgList.Length);
		PcPhoneAddressVo vo = data as PcPhoneAddressVo;
		string msg = string.Format (msgList[msgIndex], LocalDataMgr.MyURL, vo.name);
		// Return code 1 (no SMS support) and 0 (sent) are handled right here; any other value
		// leaves the outcome to OnSmsResult.
		int code = ImplUtil.SendSMS (implResult.name, vo.phoneNumber, msg);
		
		if (code == 1)
		{
			Singleton<PopMessageItemMgr>.Instance.ShowMsg ("设备没有短信功能", PopType.Common);
		}
		else if (code == 0)
		{
			vo.isInvited = true;
			// The phone number itself is the PlayerPrefs key, and 1 is stored as the invited flag.
			PlayerPrefs.SetInt (vo.phoneNumber, 1);
			Refresh ();
			Singleton<PopMessageItemMgr>.Instance.ShowMsg ("邀请成功", PopType.Common);
		}
	}

	void RemoveImplResult ()
	{
		if (implResult != null)
		{
			implResult.RemoveCall ("SendSMS", OnSmsResult);
			implResult = null;
		}
	}

	void OnSmsResult (int code)
	{
		// The callback is one-shot: it unregisters before handling, so the next click registers it
		// again.
		RemoveImplResult ();
		
		// Code 0 marks the contact invited as the synchronous path does, but shows no toast; codes
		// 2 and 3 only show a message.
		if (code == 0)
		{
			PcPhoneAddressVo vo = data as PcPhoneAddressVo;
			vo.isInvited = true;
			PlayerPrefs.SetInt (vo.phoneNumber, 1);
			Refresh ();
		}
		else if (code == 2)
		{
			Singleton<PopMessageItemMgr>.Instance.ShowMsg ("取消邀请", PopType.Common);
		}
		else if (code == 3)
		{
			Singleton<PopMessageItemMgr>.Instance.ShowMsg ("邀请失败", PopType.Common);
		}
	}
}
