/*
 * Caches the player's mail in two lists, platform and personal, filled from one HTTP mail-list
 * request and shared through a lazily created singleton. LoadMail either answers from the cache or
 * fetches, then runs the caller's callback once the lists are filled; a login event marks the
 * cache for refetch. The query methods build new filtered lists from the cache, while the delete
 * and read methods change the cached lists and entries in place, so the panel can redraw without
 * another request.
 */
using System.Collections.Generic;
using LitJson;
using System;

public class MailCtrl
{
	private static MailCtrl _instance;
	
	private List<MailListItemVO> platformMailList = new List<MailListItemVO> ();
	private List<MailListItemVO> userMailList = new List<MailListItemVO> ();

	/// <summary>
	/// Created on first access, with Init run so the login listener is attached before the instance
	/// is used.
	/// </summary>
	public static MailCtrl Instance {
		get {
			if (_instance == null) {
				_instance = new MailCtrl ();
				_instance.Init ();
			}
			return _instance;
		}
	}
	
	private void Init ()
	{
		if (!hasInit) {
			hasInit = true;
			Singleton<EventManager>.Instance.AddEventListener ("LoginMessage", OnLoginHandler);
		}
	}
	
	private void OnLoginHandler (object sender, EventArgs e)
	{
		// Set here and never cleared within this class, so after a login every LoadMail call goes
		// back to the server.
		forceRefresh = true;
	}	
	
	private Action getListCB;
	private bool hasLoadList = false;
	private bool hasInit = false;
	private bool forceRefresh = false;
	/// <summary>
	/// Only the latest callback is kept, so a second call before the reply replaces the first,
	/// which then never runs. The callback fires either right away from the cache or later from
	/// OnGetMailListResult.
	/// </summary>
	public void LoadMail (Action cb)
	{
		getListCB = cb;
		if (hasLoadList) {
			if (forceRefresh) {
				NetworkUpdater.Instance.HttpGetMailList (new HttpCallBack (OnGetMailListResult));
			} else {
				if (getListCB != null) {
					getListCB ();
					getListCB = null;
				}
			}
		} else {
			NetworkUpdater.Instance.HttpGetMailList (new HttpCallBack (OnGetMailListResult));			
		}
	}
	
	private void OnGetMailListResult (JsonData json)
	{
		int result = int.Parse (json ["result"].ToString ());
		// On any result other than 1 the cache stays unchanged, hasLoadList keeps its value, and
		// the stored callback is neither run nor cleared.
		if (result == 1) {			
			platformMailList.Clear ();			
			//平台邮件
			JsonData platformlist = json ["mail_sys_platform_list"];
			for (int i = 0; i < platformlist.Count; i++) {
				JsonData data = platformlist [i];
				MailListItemVO vo = new MailListItemVO ();
				vo.Change (data);
				// mailtype records the source list; the panel uses it to choose the platform or
				// personal read request.
				vo.mailtype = 0;
				platformMailList.Add (vo);	
			}
			
			userMailList.Clear ();
			//个人邮件
			JsonData userlist = json ["mail_sys_user_list"];
			for (int i = 0; i < userlist.Count; i++) {
				JsonData data = userlist [i];
				MailListItemVO vo = new MailListItemVO ();
				vo.Change (data);
				vo.mailtype = 1;
				userMailList.Add (vo);
			}

			hasLoadList = true;
			if (getListCB != null) {
				getListCB ();
				getListCB = null;
			}
		}
	}
	
	/// <summary>
	/// Returns the cached list itself, so any change the caller makes alters the cache.
	/// </summary>
	public List<MailListItemVO> GetPlatformMailList ()
	{
		return platformMailList;
	}
	
	public List<MailListItemVO> GetUserMailList ()
	{
		return userMailList;
	}
	
	/// <summary>
	/// Merges both lists into a new list ordered by ascending create_time; e.g. times 300, 100, 200
	/// come out as 100, 200, 300. The panel indexes its rows by this order.
	/// </summary>
	public List<MailListItemVO> GetAllMailList ()
	{
		List<MailListItemVO> list = new List<MailListItemVO> ();
		list.AddRange (platformMailList);
		list.AddRange (userMailList);
		list.Sort (MailListItemVO.SortByTime);	
		return list;
	}
	
	/// <summary>
	/// 获取所有已读平台邮件列表，不包含有奖励的
	/// </summary>
	/// <returns>The read platform mail list.</returns>
	public List<MailListItemVO> GetReadPlatformMailList ()
	{
		List<MailListItemVO> list = new List<MailListItemVO> ();
		for (int i = 0; i < platformMailList.Count; i++) {
			// A status of 1 counts as read; read mails that still carry awards are left out.
			if (platformMailList [i].status == 1 && platformMailList [i].awardList.Count == 0) {
				list.Add (platformMailList [i]);
			}
		}
		return list;
	}
	
	/// <summary>
	/// 获取所有已读的个人邮件列表，不包含有奖励的
	/// </summary>
	/// <returns>The read user mail list.</returns>
	public List<MailListItemVO> GetReadUserMailList ()
	{
		List<MailListItemVO> list = new List<MailListItemVO> ();
		for (int i = 0; i < userMailList.Count; i++) {
			if (userMailList [i].status == 1 && userMailList [i].awardList.Count == 0) {
				list.Add (userMailList [i]);
			}
		}
		return list;
	}
	
	/// <summary>
	/// 获取所有奖励平台邮件列表
	/// </summary>
	/// <returns>The has award platform mail list.</returns>
	public List<MailListItemVO> GetHasAwardPlatformMailList ()
	{
		List<MailListItemVO> list = new List<MailListItemVO> ();
		
		for (int i = 0; i < platformMailList.Count; i++) {
			if (platformMailList [i].awardList.Count > 0) {
				list.Add (platformMailList [i]);
			}
		}
		
		return list;
	}
	
	
	/// <summary>
	/// 获取所有奖励个人邮件列表
	/// </summary>
	/// <returns>The has award user mail list.</returns>
	public List<MailListItemVO> GetHasAwardUserMailList ()
	{
		List<MailListItemVO> list = new List<MailListItemVO> ();
		for (int i = 0; i < userMailList.Count; i++) {
			if (userMailList [i].awardList.Count > 0) {
				list.Add (userMailList [i]);
			}
		}
		
		return list;
	}
	
	/// <summary>
	/// 删除邮件
	/// </summary>
	/// <param name="vo">Vo.</param>
	public void DelMail (MailListItemVO vo)
	{
		if (platformMailList.Contains (vo)) {
			platformMailList.Remove (vo);
		}
		if (userMailList.Contains (vo)) {
			userMailList.Remove (vo);
		}
	}

	/// <summary>
	/// 删除平台邮件
	/// </summary>
	/// <returns>The platfrom mail.</returns>
	/// <param name="id">Identifier.</param>
	public MailListItemVO DelPlatfromMail (int id)
	{
		// Removes only the first entry with a matching id and returns it, or returns null when
		// none matches; the panel uses the returned entry to collect its awards.
		MailListItemVO vo = null;
		for (int i = 0; i < platformMailList.Count; i++) {
			if (id == platformMailList [i].mail_id) {
				vo = platformMailList [i];
				platformMailList.RemoveAt (i);
				break;
			}
		}
		return vo;
	}
	
	/// <summary>
	/// 删除个人邮件
	/// </summary>
	/// <returns>The user mail.</returns>
	/// <param name="id">Identifier.</param>
	public MailListItemVO DelUserMail (int id)
	{
		MailListItemVO vo = null;
		for (int i = 0; i < userMailList.Count; i++) {
			if (id == userMailList [i].mail_id) {
				vo = userMailList [i];
				userMailList.RemoveAt (i);
				break;
			}
		}
		return  vo;
	}
	
	/// <summary>
	/// 阅读平台邮件
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void ReadPlatfromMail (int id)
	{
		for (int i = 0; i < platformMailList.Count; i++) {
			if (id == platformMailList [i].mail_id) {
				platformMailList [i].status = 1;
				break;
			}
		}
	}
	
	/// <summary>
	/// 阅读个人邮件
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void ReadUserMail (int id)
	{
		for (int i = 0; i < userMailList.Count; i++) {
			if (id == userMailList [i].mail_id) {
				userMailList [i].status = 1;
				MailListItemVO vo = userMailList [i];
				break;
			}
		}
	}
}
