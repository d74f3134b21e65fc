/*
 * Shows all mail in one grid and handles opening mail, deleting read mail and claiming every
 * reward. Data comes from MailCtrl through LoadMail, with ShowList as the callback; the sorted
 * list that was drawn is kept in mailVOList, and a row click maps to that list by index. Network
 * actions send mail ids, show the OperatingPanel while waiting, and on success change MailCtrl's
 * cache by the ids the server returns before redrawing. Listeners added in Init are removed in
 * OnDispose.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;
using DG.Tweening;

public class MailPanel : Mediator
{
	private UIGridItemList<MailListItem> itemList;
	private GameObject closeBtn;
	private GameObject mask;
	private GameObject deleteReadBtn;
	private GameObject oneKeyGetAward;
	private List<MailListItemVO> mailVOList = new List<MailListItemVO> ();
	private MailListItemVO popMailVO;
	private GameObject noMailTip;
	
	public MailPanel ()
	{
	}
	
	public override void Init ()
	{
		mask = GetChild ("Block");
		GameObject vb = GetChild ("frame");
		closeBtn = GetChild (vb, "closeBtn");
		deleteReadBtn = GetChild (vb, "deleteReaded");
		oneKeyGetAward = GetChild (vb, "getAllReward");
		noMailTip = GetChild (vb, "LabelTip");
		itemList = new UIGridItemList<MailListItem> (GetChild (vb, "frame/allList/Grid"));
		UIEventListener.Get (closeBtn, true).onClick = OnCloseBtnClick;
		UIEventListener.Get (mask, true).onClick = OnCloseBtnClick;
		UIEventListener.Get (deleteReadBtn, true).onClick = OnClickDeleteReadBtn;
		UIEventListener.Get (oneKeyGetAward, true).onClick = OnClickOneKeyGetAward;
		Singleton<EventManager>.Instance.AddEventListener ("ClickMailItemMessage", OnListItemClick);
		Singleton<EventManager>.Instance.AddEventListener ("DelMailItemMessage", OnListItemDel);
	}
	
	/// <summary>
	/// After the first load, LoadMail answers from the cache unless a login forced a refetch, so
	/// this call also redraws the grid after local changes.
	/// </summary>
	private void RefreshAllMail ()
	{
		MailCtrl.Instance.LoadMail (ShowList);
	}
	
	protected override void OnShow ()
	{
		base.OnShow ();
		RefreshAllMail ();
	}
	
	protected override void OnHide ()
	{
		base.OnHide ();
		// Announces that the panel was hidden, after mail status may have changed here.
		Singleton<EventManager>.Instance.FireEvent ("UpdateMailReadCountMessage", this);
	}
	
	protected override void OnDispose ()
	{
		base.OnDispose ();
		UIEventListener.Get (closeBtn, true).onClick = null;
		UIEventListener.Get (mask, true).onClick = null;
		UIEventListener.Get (deleteReadBtn, true).onClick = null;
		UIEventListener.Get (oneKeyGetAward, true).onClick = null;
		Singleton<EventManager>.Instance.RemoveEventListener ("ClickMailItemMessage", OnListItemClick);
		Singleton<EventManager>.Instance.RemoveEventListener ("DelMailItemMessage", OnListItemDel);
	}
	
	private void ShowList ()
	{
		// The grid rows and this list share one order, and row clicks index into it.
		mailVOList = MailCtrl.Instance.GetAllMailList ();
		itemList.SetDataList<MailListItemVO> (mailVOList);
		noMailTip.SetActive (mailVOList.Count == 0);
	}
	
	private void OnListItemClick (object sender, System.EventArgs args)
	{
		Debug.Log (sender);
		if (args is IntResultEventArgs) {
			int index = (args as IntResultEventArgs).Result;
			if (mailVOList == null) {
				return;
			}
			// An index at or beyond the list's length is ignored.
			if (index < mailVOList.Count) {
				popMailVO = mailVOList [index];
				// Only unread mail sends a read request, chosen by mailtype; the popup opens at
				// once without waiting for the reply.
				if (popMailVO.status == (int)MAIL_READ_TYPE.NOT_READ) {
					if (popMailVO.mailtype == 0) {
						NetworkUpdater.Instance.HttpReadPlatformMail (new HttpCallBack (ReadPlatformMailResult), popMailVO.mail_id);
					} else if (popMailVO.mailtype == 1) { //read user
						NetworkUpdater.Instance.HttpReadUserMail (new HttpCallBack (ReadUserMailResult), popMailVO.mail_id);
					}
				}
				Singleton<UIManager>.Instance.ShowUI (GamePanelResName.MailPopPanel, popMailVO);
			}
		}
		
	}
	
	private void OnListItemDel (object sender, System.EventArgs args)
	{
		RefreshAllMail ();
	}
	
	/// <summary>
	/// On success the mail is marked read in the cache and the grid is redrawn; on failure it stays
	/// unread.
	/// </summary>
	private void ReadPlatformMailResult (JsonData json)
	{
		Singleton<UIManager>.Instance.CloseUI (GamePanelResName.OperatingPanel);
		int result = int.Parse (json ["result"].ToString ());
		if (result == 1) {
			int mail_id = int.Parse (json ["mail_id"].ToString ());
			MailCtrl.Instance.ReadPlatfromMail (mail_id);
			RefreshAllMail ();
		}
	}
	
	private void ReadUserMailResult (JsonData json)
	{
		Singleton<UIManager>.Instance.CloseUI (GamePanelResName.OperatingPanel);
		int result = int.Parse (json ["result"].ToString ());
		if (result == 1) {
			int mail_id = int.Parse (json ["mail_id"].ToString ());
			MailCtrl.Instance.ReadUserMail (mail_id);
			RefreshAllMail ();
		}
	}
	
	private void OnClickDeleteReadBtn (GameObject go)
	{
		// Does nothing when the panel shows no mail.
		if (mailVOList.Count == 0) {
			return;
		}
		
		//平台邮件
		List<MailListItemVO> platformlist = MailCtrl.Instance.GetReadPlatformMailList ();
		//个人邮件
		List<MailListItemVO> userlist = MailCtrl.Instance.GetReadUserMailList ();
		// MailCtrl already excludes read mails that hold awards, so only award-free read mail is
		// sent for deletion.
		List<int> platformIdList = new List<int> ();
		for (int i = 0; i < platformlist.Count; i++) {
			platformIdList.Add (platformlist [i].mail_id);	
		}
		
		List<int> userIdList = new List<int> ();
		for (int i = 0; i < userlist.Count; i++) {
			userIdList.Add (userlist [i].mail_id);	
		}
		// When nothing qualifies, neither the request nor the waiting panel is shown.
		if (platformIdList.Count > 0 || userIdList.Count > 0) {
			NetworkUpdater.Instance.HttpDelReadMailList (new HttpCallBack (DelReadMailListResult), platformIdList, userIdList);
			Singleton<UIManager>.Instance.ShowUI (GamePanelResName.OperatingPanel);
		}
	}
	
	private void DelReadMailListResult (JsonData json)
	{
		Singleton<UIManager>.Instance.CloseUI (GamePanelResName.OperatingPanel);
		int result = int.Parse (json ["result"].ToString ());
		// The server's id lists decide what is removed locally, so mails it did not delete stay in
		// the cache.
		if (result == 1) {
			JsonData platform = json ["mail_id_platform_list"];
			for (int i = 0; i < platform.Count; i++) {
				int id = int.Parse (platform [i].ToString ());
				MailCtrl.Instance.DelPlatfromMail (id);
			}
			
			JsonData user = json ["mail_id_user_list"];
			for (int i = 0; i < user.Count; i++) {
				int id = int.Parse (user [i].ToString ());
				MailCtrl.Instance.DelUserMail (id);	
			}
			RefreshAllMail ();
		}
	}
	
	private void OnClickOneKeyGetAward (GameObject go)
	{
		if (mailVOList.Count == 0) {
			return;
		}
		//平台邮件
		List<MailListItemVO> platformlist = MailCtrl.Instance.GetHasAwardPlatformMailList ();
		//个人邮件
		List<MailListItemVO> userlist = MailCtrl.Instance.GetHasAwardUserMailList ();
		
		List<int> platformIdList = new List<int> ();
		for (int i = 0; i < platformlist.Count; i++) {
			platformIdList.Add (platformlist [i].mail_id);	
		}
		
		List<int> userIdList = new List<int> ();
		for (int i = 0; i < userlist.Count; i++) {
			userIdList.Add (userlist [i].mail_id);	
		}
		
		// Unlike deletion, this request is sent even when both id lists are empty.
		NetworkUpdater.Instance.HttpGetAwardMailList (new HttpCallBack (GetAwardMailListResult), platformIdList, userIdList);
		Singleton<UIManager>.Instance.ShowUI (GamePanelResName.OperatingPanel);
	}
	
	private void GetAwardMailListResult (JsonData json)
	{
		Singleton<UIManager>.Instance.CloseUI (GamePanelResName.OperatingPanel);
		
		int result = int.Parse (json ["result"].ToString ());
		if (result == 1) {
			List<MailListItemVO> voList = new List<MailListItemVO> ();
			JsonData platform = json ["mail_id_platform_list"];
			for (int i = 0; i < platform.Count; i++) {
				int id = int.Parse (platform [i].ToString ());
				// Each claimed mail is removed from the cache and kept so its awards can be shown;
				// ids missing from the cache return null and are skipped.
				MailListItemVO vo = MailCtrl.Instance.DelPlatfromMail (id);
				if (vo != null) {
					voList.Add (vo);
				}
			}
			
			JsonData user = json ["mail_id_user_list"];
			for (int i = 0; i < user.Count; i++) {
				int id = int.Parse (user [i].ToString ());
				MailListItemVO vo = MailCtrl.Instance.DelUserMail (id);	
				if (vo != null) {
					voList.Add (vo);
				}
			}
			RefreshAllMail ();
			
			//弹出获得奖励面板
			List<ActivityAwardVO> list = new List<ActivityAwardVO> ();
			// Awards of all claimed mails are joined; e.g. two mails with 2 and 1 awards give 3
			// entries in the popup.
			for (int i = 0; i < voList.Count; i++) {
				if (voList [i].awardList.Count > 0) {
					list.AddRange (voList [i].awardList);
				}
			}
			
			// No popup appears when the claimed mails carried no awards.
			if (list.Count > 0) {
				Singleton<UIManager>.Instance.ShowUI (GamePanelResName.SignGotAwardPopPanel, list);
			}
		}
	}

	private void ClickGoRecharge ()
	{
		OnCloseBtnClick (null);
		Singleton<UIManager>.Instance.ShowUI (GamePanelResName.MagicRoomPanel,1);
	}
	
	private void OnGetRewardClick ()
	{
		NetworkUpdater.Instance.HttpGetVivoFistPay (new HttpCallBack (GetReward));
	}
	
	/// <summary>
	/// Parses the reply's award array into ActivityAwardVOs. With at least one award it shows the
	/// award popup, closes this panel and sets the first-recharge state to Welfare. A success with
	/// no awards does nothing more, and any other result shows a failure message.
	/// </summary>
	private void GetReward (JsonData json)
	{
		Singleton<UIManager>.Instance.CloseUI (GamePanelResName.OperatingPanel);
		int result = int.Parse (json ["result"].ToString ());
		if (result == 1) {
			//弹出获得奖励面板
			List<ActivityAwardVO> list = new List<ActivityAwardVO> ();
			JsonData platform = json ["award"];
			for (int i = 0; i < platform.Count; i++) {
				ActivityAwardVO avo = new ActivityAwardVO ();
				avo.Change (platform [i]);
				list.Add (avo);
			}
			
			if (list.Count > 0) {
				Singleton<UIManager>.Instance.ShowUI (GamePanelResName.SignGotAwardPopPanel, list);
				OnCloseBtnClick (null);
				ActivityCtrl.Instance.SetFirstRechargeState (FirstRechargeStateType.Welfare);
			}
		} else {
			Singleton<PopMessageItemMgr>.Instance.ShowMsg ("领取失败!", PopType.Common);
		}
	}
}
