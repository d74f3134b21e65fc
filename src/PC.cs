/*
 * List rows for a personal-center UI: message-board entries and their replies, replies addressed
 * to the user, album photos, and play-room game logs and per-player results. Each class looks up
 * its child widgets once in OnConfig, fills them in SetData from a value object or a JsonData row,
 * and drops references in OnDispose. The message rows hook their click listeners in OnActive and
 * clear them again on deactivation. PcMessageListItem holds three sub-rows and shows the one that
 * matches the data it gets, then copies that sub-row's size to its own widget. Like, delete and
 * report go through NetworkUpdater HTTP requests whose callbacks write back into the shared
 * MessageBoardVo, while other clicks are sent as named EventManager events. The other rows reuse
 * PcMessageOneItem.FormatTime for relative times.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;


/// <summary>
/// PC 单一留言
/// </summary>
class PcMessageOneItem : PcMessageBaseItem
{
	/// <summary>
	/// Copied from vo in SetData. Used as the request id for like, unlike, delete and report-status
	/// calls, and compared with LocalDataMgr.UID to decide whether the menu offers delete or
	/// report.
	/// </summary>
	string uid;
	int msgId;
	/// <summary>
	/// Protected so PcMessageReplyItem can read vo.json. likeStatus, likeNum, reportStatus and
	/// isDeleted are written straight onto this object, so the owning PcMessageListItem sees
	/// isDeleted the next time it is given the same vo.
	/// </summary>
	protected MessageBoardVo vo;
	
	HeadIconBox headIconBox;
	UISprite sexIcon;
	UILabel nameLb;
	UILabel messageLb;
	UILabel timeLb;
	UILabel likeLb;
	UILabel menuBtnLb;
	UIButton likeBg;
	UIPopMenuBase menuBox;
	GameObject likeBtn;
	GameObject moreBtn;
	GameObject deleteBtn;
	GameObject hotIcon;
	UISprite bg;
	
	public PcMessageOneItem(GameObject obj):base(obj)
	{
	}
	
	//--------------------------------------------------
	protected override void OnConfig()
	{
		base.OnConfig();
		
		var headIcon = GetChild("headIcon").GetComponent<UISprite>();
		var headImage = GetChild("headImage").GetComponent<UITexture>();
		headIconBox = new HeadIconBox(headIcon, headImage);
		sexIcon = GetChild("sexIcon").GetComponent<UISprite>();
		nameLb = GetChild("nameLb").GetComponent<UILabel>();
		messageLb = GetChild("messageLb").GetComponent<UILabel>();
		timeLb = GetChild("timeLb").GetComponent<UILabel>();
		likeLb = GetChild("likeBtn/Label").GetComponent<UILabel>();
		// Label of the single button inside the popup menu. OnMoreBtnClick sets it to the delete
		// or report text before the menu opens.
		menuBtnLb = GetChild("menuBox/deleteBtn/Label").GetComponent<UILabel>();
		likeBg = GetChild("likeBtn").GetComponent<UIButton>();
		likeBtn = GetChild("likeBtn");
		// Popup wrapper. SetData hides it so a reused row never shows the previous message's menu.
		menuBox = new UIPopMenuBase(GetChild("menuBox"));
		moreBtn = GetChild("moreBtn");
		deleteBtn = GetChild("menuBox/deleteBtn");
		hotIcon = GetChild("hotIcon");
		// Background sprite of the row itself, swapped between the hot frame and the normal frame
		// in SetData.
		bg = gameObject.GetComponent<UISprite>();
	}
	
	protected override void OnDispose()
	{
		base.OnDispose();
		
		headIconBox.Dispose();
		menuBox.Dispose();
		
		headIconBox = null;
		sexIcon = null;
		nameLb = null;
		messageLb = null;
		timeLb = null;
		likeLb = null;
		menuBox = null;
		moreBtn = null;
		deleteBtn = null;
		hotIcon = null;
		bg = null;
	}
	
	//--------------------------------------------------
	public static string FormatTime(int time)
	{
		// Turns an absolute timestamp into seconds elapsed since then. A timestamp in the future
		// gives a negative value, which falls into the first branch.
		time = MathUtil.GetTimestamp() - time;
		if (time < 60)
		{
			return "1分钟内";
		}
		else if (time < 3600)
		{
			// time / 60 is integer division, so the value is already truncated before Mathf.Round.
			// For example, 150 s gives 2 and shows "2分钟前".
			return Mathf.Round(time / 60) + "分钟前";
		}
		else if (time < 3600 * 24)
		{
			return Mathf.Round(time / 3600) + "小时前";
		}
		else if (time < 3600 * 24 * 7)
		{
			return Mathf.Round(time / (3600 * 24)) + "天前";
		}
		else if (time < 3600 * 24 * 30)
		{
			// The week bucket covers days 7 to 29. For example, 20 days gives 1728000 / 604800 =
			// 2, which shows "2周前".
			return Mathf.Round(time / (3600 * 24 * 7)) + "周前";
		}
		else if (time < 3600 * 24 * 365)
		{
			return Mathf.Round(time / (3600 * 24 * 30)) + "月前";
		}
		else
		{
			return Mathf.Round(time / (3600 * 24 * 365)) + "年前";
		}
	}
	
	/// <summary>
	/// Takes a length in seconds, not a timestamp. Under a minute it shows the raw seconds. Under
	/// an hour it shows truncated minutes, so 125 gives "2分钟". From 3600 up it shows a fixed
	/// unknown-time text.
	/// </summary>
	public static string FormatDurationTime(int time)
	{
		if (time < 60)
		{
			return time + "秒";
		}
		else if (time < 3600)
		{
			return Mathf.Round(time / 60) + "分钟";
		}
		else
		{
			return "未知时间";
		}
	}
	
	public override void SetData(object data)
	{
		base.SetData(data);
		menuBox.SetActive(false);
		// Data that is not a MessageBoardVo leaves vo, uid and the labels as they were and only
		// closes the menu.
		if (data is MessageBoardVo)
		{
			vo = (MessageBoardVo)data;
			uid = vo.uid;
			msgId = vo.msgId;
			
			headIconBox.SetHeadId(uid, vo.iconId, vo.imageId, vo.imageVersion);
			sexIcon.spriteName = vo.sex == 1 ? "g-nan" : "g-nv";
			nameLb.text = vo.userName;
			timeLb.text = FormatTime(vo.time);
			likeLb.text = vo.likeNum.ToString();
			messageLb.text = vo.content;
			// Hot only for the first three entries (index 0 to 2) with at least 5 likes. Index 2
			// with 5 likes is hot; index 3 never is.
			var ishot = vo.index < 3 && vo.likeNum >= 5;
			hotIcon.SetActive(ishot);
			if (ishot)
			{
				bg.spriteName = "g-hotkuang";
			}
			else
			{
				bg.spriteName = "g-bjkuang";
			}
			
			// likeStatus 0 shows the not-liked sprite; any other value shows the liked sprite.
			if(vo.likeStatus==0)
			{
				likeBg.normalSprite = "g-zan";
			}
			else
			{
				likeBg.normalSprite = "g-zan2";
			}
			// Re-enabled here because a like request on the previous data may have left the button
			// disabled.
			likeBg.isEnabled = true;
		}
	}
	
	
	//--------------------------------------------------
	protected override void OnActive(bool value)
	{
		base.OnActive(value);
		// Listeners are attached only while the row is active and cleared when it is hidden.
		if(value)
		{
			UIEventListener.Get(likeBtn).onClick = OnLikeBtnClick;
			UIEventListener.Get(moreBtn).onClick = OnMoreBtnClick;
			UIEventListener.Get(deleteBtn).onClick = OnDeleteBtnClick;
		}
		else
		{
			UIEventListener.Get(likeBtn).onClick = null;
			UIEventListener.Get(moreBtn).onClick = null;
			UIEventListener.Get(deleteBtn).onClick = null;
		}
	}
	
	//--------------------------------------------------
	void OnLikeBtnClick(GameObject go)
	{
		Umeng.Analytics.Event("personalcenter_04_02");
		// Disabling blocks a second request until OnLikeResult re-enables the button. The status
		// and sprite flip locally before the reply arrives, and only a result of 1 replaces them
		// with the server's values.
		likeBg.isEnabled = false;
		if (vo.likeStatus == 0)
		{
			vo.likeStatus = 1;
			NetworkUpdater.Instance.HttpReqMessageLike(OnLikeResult, msgId);
			likeBg.normalSprite = "g-zan2";
		}
		else
		{
			vo.likeStatus = 0;
			NetworkUpdater.Instance.HttpReqMessageUnlike(OnLikeResult, msgId);
			likeBg.normalSprite = "g-zan";
		}
	}
	
	void OnMoreBtnClick(GameObject go)
	{
		// The page owner, and the author of the message, both get the delete entry. Everyone else
		// gets the report entry.
		if (MessageBoardPage.isSelf)
		{
			menuBox.SetActive(true);
			menuBtnLb.text = "删除";
		}
		else if (uid == LocalDataMgr.UID)
		{
			menuBox.SetActive(true);
			menuBtnLb.text = "删除";
		}
		else
		{
			// A negative reportStatus means it is not known yet, so it is fetched first.
			// OnReportStatusResult caches it in vo, so later clicks open the menu without a
			// request.
			if (vo.reportStatus < 0)
			{
				NetworkUpdater.Instance.HttpReqGetMessageReportStatus(OnReportStatusResult, msgId);
			}
			else
			{
				UpdateReportStatus();
			}
		}
	}
	
	void UpdateReportStatus()
	{
		menuBox.SetActive(true);
		// Status 1 shows the reported label; any other value shows the report label.
		if (vo.reportStatus == 1)
		{
			menuBtnLb.text = "已举报";
		}
		else
		{
			menuBtnLb.text = "举报";
		}
	}
	
	void OnDeleteBtnClick(GameObject go)
	{
		Umeng.Analytics.Event("personalcenter_04_03");
		menuBox.SetActive(false);
		// Uses the same ownership test as OnMoreBtnClick, so the button does what its label said.
		if (MessageBoardPage.isSelf)
		{
			NetworkUpdater.Instance.HttpReqMessageDel(OnDeleteResult, msgId);
		}
		else if (uid == LocalDataMgr.UID)
		{
			NetworkUpdater.Instance.HttpReqMessageDel(OnDeleteResult, msgId);
		}
		else
		{
			// Only status 0 opens the report panel with this vo. Any other value shows the
			// already-reported notice.
			if (vo.reportStatus == 0)
			{
				Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MessageReportPopPanel, vo);
			}
			else
			{
				Singleton<PopMessageItemMgr>.Instance.ShowMsg("你已经举报过了！", PopType.Common);
			}
		}
	}
	
	//--------------------------------------------------
	void OnReportStatusResult(JsonData json)
	{
		// int.Parse throws if "status" is not an integer string.
		vo.reportStatus = int.Parse(json["status"].ToString());
		menuBox.SetActive(true);
		UpdateReportStatus();
	}
	
	void OnDeleteResult(JsonData json)
	{
		var result = int.Parse(json["result"].ToString());
		// On result 1 the vo is marked deleted, parent is hidden and "msg_update_ui_list" is
		// fired. When the list is refreshed, PcMessageListItem.SetData sees isDeleted and keeps
		// that row hidden. Other results change nothing.
		if (result == 1)
		{
			vo.isDeleted = true;
			parent.SetActive(false);
			Singleton<EventManager>.Instance.FireEvent("msg_update_ui_list", null, null);
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("留言删除成功！", PopType.Common);
		}
	}
	
	void OnLikeResult(JsonData json)
	{
		// On result 1 the server's like_status and like_num overwrite the local flip. The button
		// is re-enabled whatever the result.
		var result = int.Parse(json["result"].ToString());
		if (result == 1)
		{
			vo.likeStatus = int.Parse(json["like_status"].ToString());
			vo.likeNum = int.Parse(json["like_num"].ToString());
			likeLb.text = vo.likeNum.ToString();
		}
		
		likeBg.isEnabled = true;
	}
}


/// <summary>
/// PC 显示回复留言
/// </summary>
class PcMessageReplyItem : PcMessageOneItem
{
	UILabel replyLb;
	
	public PcMessageReplyItem(GameObject obj):base(obj)
	{
	}

	//--------------------------------------------------
	protected override void OnConfig()
	{
		base.OnConfig();
		
		replyLb = GetChild("replyLb").GetComponent<UILabel>();
	}
	
	protected override void OnDispose()
	{
		base.OnDispose();
		
		replyLb = null;
	}
	
	//--------------------------------------------------
	public override int height
	{
		get
		{
			// Fixed height for reply rows. PcMessageListItem.UpdateSize copies it to the list
			// widget.
			return 152;
		}
	}
	
	public override void SetData(object data)
	{
		base.SetData(data);
		
		// vo stays null only if this row has never been given a MessageBoardVo.
		if (vo != null)
		{
			// "to_content" in the raw json is the text being replied to. PcMessageListItem picks
			// this row only when it is non-empty.
			replyLb.text = vo.json["to_content"].ToString();
		}
	}
}


/// <summary>
/// PC 显示留言
/// </summary>
public class PcMessageListItem : UIBaseItem
{
	/// <summary>
	/// Index 0 is the more/no-more row, 1 a single message, 2 a reply, matching the order of
	/// itemList.
	/// </summary>
	EasyToggle easyToggle; //显示留言或回复
	List<PcMessageBaseItem> itemList;
	UIWidget widget;
	
	int clickType;   //0无意义，1点击更多，2点击留言看回复
	MessageBoardVo vo;
	
	//--------------------------------------------------
	public PcMessageListItem()
	{
	}

	public PcMessageListItem(GameObject obj):base(obj)
	{
	}

	//--------------------------------------------------
	protected override void OnConfig()
	{
		base.OnConfig();
		
		// The order of these Add calls defines the selectedIndex values used in SetData.
		itemList = new List<PcMessageBaseItem>();
		itemList.Add(new PcMessageMoreItem(GetChild("noMoreBox")));
		itemList.Add(new PcMessageOneItem(GetChild("messageBox")));
		itemList.Add(new PcMessageReplyItem(GetChild("replyBox")));
		
		easyToggle = new EasyToggle();
		for (var i=0; i<itemList.Count; i++)
		{
			easyToggle.Add(itemList[i].gameObject);
		}
		
		widget = gameObject.GetComponent<UIWidget>();
	}
	
	protected override void OnDispose()
	{
		base.OnDispose();
		
		easyToggle.Dispose();
		for (var i=0; i<itemList.Count; i++)
		{
			itemList[i].Dispose();
		}
		itemList = null;
		
		easyToggle = null;
		widget = null;
	}
	
	//--------------------------------------------------
	public override void SetData(object data)
	{
		base.SetData(data);
		// Cleared first so a more/no-more row never sends an older message with its click event.
		vo = null;
		if (data is MessageBoardVo)
		{
			vo = (MessageBoardVo)data;
			// A deleted message hides the whole row and returns before any sub-row is touched.
			if (vo.isDeleted)
			{
				SetActive(false);
				return;
			}
			if (string.IsNullOrEmpty(vo.json["to_content"].ToString()))
			{
				easyToggle.selectedIndex = 1;
			}
			else
			{
				easyToggle.selectedIndex = 2;
			}
			clickType = 2;
		}
		else
		{
			// Non-message data goes to sub-row 0. Null marks the end of the list and makes clicks
			// do nothing; any other value marks "load more".
			easyToggle.selectedIndex = 0;
			if (data == null)
			{
				clickType = 0;
			}
			else
			{
				clickType = 1;
			}
		}
		var current = itemList[easyToggle.selectedIndex];
		// The chosen sub-row is activated before SetData so its listeners are hooked while it
		// shows.
		if (!current.isActived)
		{
			current.SetActive(true);
		}
		current.SetData(data);
		
		// Copies the sub-row's width and height, so a reply row reserves 152 in the list layout.
		UpdateSize(current);
	}

	void UpdateSize(PcMessageBaseItem item)
	{
		widget.width = item.width;
		widget.height = item.height;
	}
	
	//--------------------------------------------------
	protected override void OnActive(bool value)
	{
		base.OnActive(value);
		
		if(value)
		{
			UIEventListener.Get(gameObject).onClick = OnItemClick;
		}
		else
		{
			UIEventListener.Get(gameObject).onClick = null;
		}
	}
	
	void OnItemClick(GameObject go)
	{
		// Type 2 sends "msg_reply_to_message" with the vo, type 1 asks for more messages, and type
		// 0 does nothing.
		if (clickType == 2)
		{
			Singleton<EventManager>.Instance.FireEvent("msg_reply_to_message", vo, null);
		}
		else if (clickType == 1)
		{
			Singleton<EventManager>.Instance.FireEvent("msg_download_more_message", null, null);
		}
	}
}


/// <summary>
/// 显示回复的留言
/// </summary>
public class ReplyMessageListItem : UIBaseItem
{
	/// <summary>
	/// Set in SetData: 0 for reply rows and the no-more row, 1 for the "加载更多" row.
	/// </summary>
	int clickType;  //0无意义，1点击查看更多
	
	GameObject noMoreBox;
	UILabel noMoreLabel;
	
	GameObject replyBox;
	GameObject goBtn;
	UISprite headIcon;
	UITexture headImage;
	UISprite sexIcon;
	UILabel name;
	UILabel message;
	UILabel replyMessage; //留言的回复
	UILabel time;
	HeadIconBox headIconBox;
	string uid;
	
	//--------------------------------------------------
	public ReplyMessageListItem()
	{
	}
	
	public ReplyMessageListItem(GameObject obj):base(obj)
	{
	}

	//--------------------------------------------------
	protected override void OnConfig()
	{
		base.OnConfig();
		
		noMoreBox = GetChild("noMoreBox");
		// The label is looked up under noMoreBox by the child name "nameLb".
		noMoreLabel = GetChild(noMoreBox, "nameLb").GetComponent<UILabel>();
		
		replyBox = GetChild("replyBox");
		goBtn = GetChild(replyBox, "goBtn");
		headIcon = GetChild(replyBox, "headIcon").GetComponent<UISprite>();
		headImage = GetChild(replyBox, "headImage").GetComponent<UITexture>();
		headIconBox = new HeadIconBox(headIcon, headImage);
		sexIcon = GetChild(replyBox, "sexIcon").GetComponent<UISprite>();
		name = GetChild(replyBox, "nameLb").GetComponent<UILabel>();
		message = GetChild(replyBox, "messageLb").GetComponent<UILabel>();
		replyMessage = GetChild(replyBox, "replyLb").GetComponent<UILabel>();
		time = GetChild(replyBox, "timeLb").GetComponent<UILabel>();
	}
	
	protected override void OnDispose()
	{
		base.OnDispose();
		noMoreBox = null;
		noMoreLabel = null;
		
		replyBox = null;
		goBtn = null;
		headIcon = null;
		headImage = null;
		headIconBox.Dispose();
		sexIcon = null;
		name = null;
		message = null;
		replyMessage = null;
		time = null;
	}
	
	//--------------------------------------------------
	protected override void OnActive(bool value)
	{
		base.OnActive(value);
		
		if(value)
		{
			UIEventListener.Get(gameObject).onClick = OnItemClick;
			UIEventListener.Get(goBtn).onClick = OnGoBtnClick;
		}
		else
		{
			UIEventListener.Get(gameObject).onClick = null;
			UIEventListener.Get(goBtn).onClick = null;
		}
	}
	void OnItemClick(GameObject go)
	{
		if (clickType == 1)
		{
			Singleton<EventManager>.Instance.FireEvent("replymsg_download_more_message", null, null);
		}
	}
	
	void OnGoBtnClick(GameObject go)
	{
		// The static flag is set before the event is fired with the uid saved by SetData.
		PersonalCenterPanel.jumpToWhich = 1;
		
		Singleton<EventManager>.Instance.FireEvent(GamePanelResName.UserInfoPopPanel, uid, null);
	}
	
	public override void SetData(object data)
	{
		base.SetData(data);
		// A ReplyMessageVO shows the reply box and sets clickType to 0, so only goBtn reacts to
		// clicks.
		if (data is ReplyMessageVO)
		{
			noMoreBox.SetActive(false);
			replyBox.SetActive(true);
			clickType = 0;
			
			ReplyMessageVO replyMessageData = (ReplyMessageVO)data;
			name.text = replyMessageData.username;
			time.text = PcMessageOneItem.FormatTime(replyMessageData.time);
			sexIcon.spriteName = replyMessageData.sex == 1 ? "g-nan" : "g-nv";
			headIconBox.SetHeadId(replyMessageData.uid, replyMessageData.head, replyMessageData.head_image, replyMessageData.head_image_version);
			// to_content is the user's original message and content is the reply to it.
			message.text = replyMessageData.to_content;
			replyMessage.text = replyMessageData.content;
			
			uid = replyMessageData.uid;
		}
		else
		{
			noMoreBox.SetActive(true);
			replyBox.SetActive(false);
			// Null shows the no-more text and ignores clicks. Any other non-reply value shows the
			// load-more text, and clicking it fires "replymsg_download_more_message".
			if (data == null)
			{
				clickType = 0;
				noMoreLabel.text = "暂无更多";
			}
			else
			{
				clickType = 1;
				noMoreLabel.text = "加载更多";
			}
		}
	}
}


/// <summary>
/// PC 相册图片列表项
/// </summary>
public class PcPhotoListItem : UIBaseItem
{
	GameObject addBtn;
	GameObject pictureBox;
	
	HttpLoader loader;
	UITexture picture;
	/// <summary>
	/// Holds the unpassed, passed and auditing markers in that order, as indices 0, 1 and 2.
	/// </summary>
	EasyToggle toggle;
	
	PhotoInfoVo vo;
	int index;
	
	GameObject state1;
	GameObject state2;
	GameObject state3;

	
	public PcPhotoListItem()
	{
	}

	public PcPhotoListItem(GameObject obj):base(obj)
	{
	}

	protected override void OnConfig()
	{
		base.OnConfig();
		addBtn = GetChild("addBtn");
		pictureBox = GetChild("pictureBox");
		picture = GetChild(pictureBox, "picture").GetComponent<UITexture>();
		toggle = new EasyToggle();
		state1 = GetChild(pictureBox, "unpassed");
		toggle.Add(state1);
		state2 = GetChild(pictureBox, "passed");
		toggle.Add(state2);
		state3 = GetChild(pictureBox, "auditing");
		toggle.Add(state3);

		// Worked out once from the sibling position, so the first child gets 1. It is sent with
		// every click event.
		index = gameObject.transform.GetSiblingIndex() + 1;
	}
	
	protected override void OnDispose()
	{
		base.OnDispose();
		toggle.Dispose();
		addBtn = null;
		pictureBox = null;
		
		picture = null;
		toggle = null;
		
		// Cancels any pending image request so its callback no longer fires for this disposed row.
		if (loader != null)
		{
			loader.Cancel(OnImageLoaded);
		}
		loader = null;
	}
	
	protected override void OnActive(bool value)
	{
		if(value)
		{
			UIEventListener.Get(gameObject).onClick = OnItemClick;
		}
		else
		{
			UIEventListener.Get(gameObject).onClick = null;
		}
	}

	public override void SetData(object data)
	{
		base.SetData(data);
		if (data is PhotoInfoVo)
		{
			vo = (PhotoInfoVo)data;
			
			addBtn.SetActive(false);
			pictureBox.SetActive(true);
			
			// Cleared so the previous photo does not stay on screen while the new one loads.
			picture.mainTexture = null;
			
			state1.SetActive(false);
			state2.SetActive(false);
			state3.SetActive(false);
			// For the viewer's own photos the index is set to -1, which matches none of the three
			// markers. Otherwise vo.status picks the marker.
			if (vo.isMyself)
			{
				toggle.selectedIndex = -1;
			}
			else
			{
				toggle.selectedIndex = vo.status;
			}
			
			//加载图片
			if (loader != null)
			{
				// Cancels the previous photo's request before a new loader is taken, so a late
				// image cannot overwrite this one.
				loader.Cancel(OnImageLoaded);
			}
			loader = HttpLoader.GetInstance(vo.GetSmallUrl());
			// vo.uploadtime is passed along with the request.
			loader.Request(OnImageLoaded, vo.uploadtime);
		}
		else
		{
			// Non-photo data turns the cell into the add button. vo becomes null, so the click
			// event then carries null.
			vo = null;

			addBtn.SetActive(true);
			pictureBox.SetActive(false);
		}
	}
	
	void OnItemClick(GameObject go)
	{
		Singleton<EventManager>.Instance.FireEvent("onPhotoListItemClick", vo, new IntResultEventArgs { Result = index });
	}
	
	void OnImageLoaded(WWW www)
	{
		// Cleared once loaded so Dispose and SetData do not cancel a request that has already
		// finished.
		loader = null;
		
		picture.mainTexture = www.texture;
	}
}


/// <summary>
/// One game record in the play-room log list. It fills its labels from a JsonData row, and clicking
/// it sends the game's key.
/// </summary>
public class PcPlayRoomLogListItem : UIBaseItem
{
	/// <summary>
	/// 游戏标识 ，用于查看详细数据
	/// </summary>
	string game_key;
    string uid;
    HeadIconBox headIconBox;
	UISprite frameBg;
    UILabel nameLb;              //用户昵称
    UILabel timeLb;              //游戏时间
    UILabel totalTimeLb;         //游戏总时间
    UILabel roundCountLb;        //游戏局数
    UILabel playerCountLb;       //参与玩家数
    UILabel mapLb;               //游戏地图
    UILabel rankLb;              //游戏排名
    UISprite rankSp;             
    UILabel scoreLb;             //总分（分数变化）
	
	//--------------------------------------------------
	public PcPlayRoomLogListItem()
	{
	}

	public PcPlayRoomLogListItem(GameObject obj):base(obj)
	{
	}

	protected override void OnConfig()
	{
		base.OnConfig();
		frameBg = gameObject.GetComponent<UISprite>();
        var headIcon = GetChild("headIconBox/headIcon").GetComponent<UISprite>();
        var headImage = GetChild("headIconBox/headImage").GetComponent<UITexture>();
        headIconBox = new HeadIconBox(headIcon, headImage);
        nameLb = GetChild("nameLb").GetComponent<UILabel>();
        timeLb = GetChild("timeLb").GetComponent<UILabel>();
        totalTimeLb = GetChild("timeLb2").GetComponent<UILabel>();
        roundCountLb = GetChild("round").GetComponent<UILabel>();
        playerCountLb = GetChild("playercount").GetComponent<UILabel>();
        mapLb = GetChild("map").GetComponent<UILabel>();
        rankLb = GetChild("rankLb").GetComponent<UILabel>();
		rankSp= GetChild("rankLb/icon").GetComponent<UISprite>();
        scoreLb = GetChild("score").GetComponent<UILabel>();
		// The click handler is attached once here, on the row's own object, and never cleared in
		// this class.
		UIEventListener.Get(frameBg.gameObject).onClick = ClickItem;

	}
	
	protected override void OnDispose()
	{
        base.OnDispose();
		headIconBox.Dispose();
		headIconBox = null;
		nameLb = null;
		timeLb = null;
		totalTimeLb = null;
		roundCountLb = null;
		playerCountLb = null;
		mapLb = null;
		rankLb = null;
		rankSp = null;
		scoreLb = null;
	}

	void ClickItem(GameObject go)
	{
		// Sends this row and the game_key read in SetData.
		Singleton<EventManager>.Instance.FireEvent("LookPlayRoomLogMessage", this, new StringResultEventArgs { Result = game_key });
	}

    public string FormatTime(int time)
    {
        return PcMessageOneItem.FormatTime(time);
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        if (data is JsonData)
        {
            // Every numeric field goes through int.Parse on its string form, which throws if the
            // value is not an integer.
            var item = data as JsonData;
			game_key = item["game_key"].ToString();
            uid = item["uid"].ToString();
            var icon = int.Parse(item["head"].ToString());
            var imageId = int.Parse(item["head_image"].ToString());
            var imageVer = int.Parse(item["head_image_version"].ToString());
            headIconBox.SetHeadId(uid, icon, imageId, imageVer);
            // The nickname arrives URL-escaped and is unescaped before display.
            nameLb.text = WWW.UnEscapeURL(item["nickname"].ToString());
            timeLb.text = FormatTime(int.Parse(item["time"].ToString()));
            // time_len is a length in seconds, formatted as a duration rather than as a relative
            // time.
            totalTimeLb.text = PcMessageOneItem.FormatDurationTime(int.Parse(item["time_len"].ToString()));
            roundCountLb.text = item["round_sum"].ToString();
            playerCountLb.text = item["round_user_sum"].ToString();
            var sid = int.Parse(item["scene_id"].ToString());
            mapLb.text = RoomMapNameConfig.Get(sid).Name;
            var rank = int.Parse(item["rank"].ToString());
            // Ranks 1 to 3 show an icon sized to its sprite by MakePixelPerfect and leave the
            // label empty. Any other rank hides the icon and shows the number.
            if (rank == 1)
            {
                rankSp.gameObject.SetActive(true);
                rankSp.spriteName = "z-huangguan";
				rankSp.MakePixelPerfect();
                rankLb.text = string.Empty;
            }
            else if (rank == 2)
            {
                rankSp.gameObject.SetActive(true);
                rankSp.spriteName = "z-dier";
				rankSp.MakePixelPerfect();
                rankLb.text = string.Empty;
            }
            else if (rank == 3)
            {
                rankSp.gameObject.SetActive(true);
                rankSp.spriteName = "z-disan";
				rankSp.MakePixelPerfect();
                rankLb.text = string.Empty;
            }
            else
            {
                rankSp.gameObject.SetActive(false);
                rankLb.text = rank.ToString();
            }

            var total_score = int.Parse(item["score"].ToString());
            var add_score = int.Parse(item["round_add_score_sum"].ToString());
			// The change is the total minus the summed round score. For example, total 120 and sum
			// 100 gives "(+20)" in green, while total 80 and sum 100 gives "(-20)" in red, the
			// minus sign coming from the number itself.
			var change_score = total_score-add_score;
			// The label colour is set to white so the inline [RRGGBB]...[-] colour tags show their
			// own colours.
			scoreLb.color = Color.white;
			if(change_score>=0)
			{
				scoreLb.text = "[439B9E]"+total_score+"[-][06CE80](+" + change_score + ")[-]";
			}
			else
			{
				scoreLb.text = "[439B9E]"+total_score+"[-][EF5378](" + change_score + ")[-]";
			}
			
			// The viewer's own row uses a different frame sprite.
			if (uid == LocalDataMgr.UID)
			{
				frameBg.spriteName = "g-bjkuang";
			}
			else
			{
				frameBg.spriteName = "g-weizhiwenzibj";
			}
        }
    }
}


/// <summary>
/// One player's result in a play-room game. It fills head, names, sex, kills, deaths, rank and
/// score from a JsonData row.
/// </summary>
public class PcPlayRoomPlayListItem : UIBaseItem
{
	string uid;
    HeadIconBox headIconBox;
	UISprite frameBg;
    UILabel nameLb;              //用户姓名
    UILabel nicknameLb;              //昵称
    UISprite sexSp;             
    UILabel killLb;              
    UILabel deadLb;              
    UILabel rankLb;              //游戏排名
    UISprite rankSp;             
    UILabel scoreLb;             //总分
	
	//--------------------------------------------------
	public PcPlayRoomPlayListItem()
	{
	}

	public PcPlayRoomPlayListItem(GameObject obj):base(obj)
	{
	}

	protected override void OnConfig()
	{
		base.OnConfig();
		frameBg = gameObject.GetComponent<UISprite>();
        var headIcon = GetChild("headIconBox/headIcon").GetComponent<UISprite>();
        var headImage = GetChild("headIconBox/headImage").GetComponent<UITexture>();
        headIconBox = new HeadIconBox(headIcon, headImage);
        nameLb = GetChild("nameLb").GetComponent<UILabel>();
        // The nickname label is the child named "timeLb2".
        nicknameLb = GetChild("timeLb2").GetComponent<UILabel>();
        sexSp = GetChild("sex").GetComponent<UISprite>();
        killLb = GetChild("kill").GetComponent<UILabel>();
        deadLb = GetChild("dead").GetComponent<UILabel>();
        rankLb = GetChild("rankLb").GetComponent<UILabel>();
        rankSp = GetChild("rankLb/icon").GetComponent<UISprite>();
        scoreLb = GetChild("score").GetComponent<UILabel>();
	}
	
	protected override void OnDispose()
	{
        base.OnDispose();
		headIconBox.Dispose();
		headIconBox = null;
		nameLb = null;
		rankLb = null;
		rankSp = null;
		scoreLb = null;
	}
	
	public string FormatTime(int time)
	{
		return PcMessageOneItem.FormatTime(time);
	}
	
	public override void SetData(object data)
	{
		base.SetData(data);
		if (data is JsonData)
		{
			var item = data as JsonData;
			uid = item["uid"].ToString();
			var icon = int.Parse(item["head"].ToString());
			var imageId = int.Parse(item["head_image"].ToString());
			var imageVer = int.Parse(item["head_image_version"].ToString());
			headIconBox.SetHeadId(uid, icon, imageId, imageVer);
			// Both username and nickname arrive URL-escaped.
			nameLb.text = WWW.UnEscapeURL(item["username"].ToString());
			nicknameLb.text = WWW.UnEscapeURL(item["nickname"].ToString());
			var sex = int.Parse(item["sex"].ToString());
			UIUtils.SetSex(sexSp, sex);

			var rank = int.Parse(item["rank"].ToString());
			// Sprite names for the top three ranks, passed to UIUtils.SetRank together with the
			// icon and the label.
			string[] names = new string[]{"j-diyi", "j-dier", "j-disan"};
			UIUtils.SetRank(rankSp, rankLb, rank, names);
			
			var total_score = int.Parse(item["score"].ToString());
			var add_score = int.Parse(item["round_add_score_sum"].ToString());
			// The total score and the summed round score are passed to UIUtils.SetPlayRoomScore,
			// which sets the label.
			UIUtils.SetPlayRoomScore(scoreLb, total_score, add_score);
			killLb.text = item["kill_num"].ToString();
            deadLb.text = item["die_num"].ToString();
			
			// Marks the viewer's own row with a different frame, as the log rows do.
			if (uid == LocalDataMgr.UID)
			{
				frameBg.spriteName = "g-bjkuang";
			}
			else
			{
				frameBg.spriteName = "g-weizhiwenzibj";
			}
		}
	}
}
