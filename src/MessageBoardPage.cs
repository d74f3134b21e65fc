using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Message board page of a profile: the posts on the shown player's board, page by page, with a
/// box to post or to reply to a post; on one's own board a second tab lists the replies others left
/// to one's posts. A trailing row ends each list: "load more" while the server has more, else "no
/// more".
/// </summary>
public class MessageBoardPage : UIBaseItem
{
	/// <summary>
	/// True while the board shown is the local player's own (its owner may delete any post).
	/// </summary>
	public static bool isSelf;

	/// <summary>
	/// The trailing row's data while more can be loaded; null marks the end.
	/// </summary>
	private static readonly object loadMore = new object();

	private string currUid;
	private int tabIndex;
	private List<UIButton> tabBtnList;
	private GameObject helpBtn;
	private GameObject boardView;
	private GameObject replyView;
	private UIInputAutoSubmit inputBox;
	private UIButton sendBtn;
	private string defaultText;
	private UIScrollView boardScrollView;
	private UIScrollView replyScrollView;
	private UIGridItemList<PcMessageListItem> messageList;
	private UIGridItemList<ReplyMessageListItem> replyList;
	private List<object> messageData = new List<object>();
	private List<object> replyData = new List<object>();
	private int messagePage;
	private int replyPage;
	private bool isLoading;
	/// <summary>
	/// The post the next message answers; 0 for a plain post.
	/// </summary>
	private int toMsgId;

	public MessageBoardPage(GameObject go) : base(go)
	{
	}

	protected override void OnConfig()
	{
		base.OnConfig();
		tabBtnList = new List<UIButton>();
		tabBtnList.Add(GetChild("tabBtnList/button (1)").GetComponent<UIButton>());
		tabBtnList.Add(GetChild("tabBtnList/button (2)").GetComponent<UIButton>());
		helpBtn = GetChild("helpBtn");
		boardView = GetChild("Scroll View");
		replyView = GetChild("replyView");
		inputBox = new UIInputAutoSubmit(GetChild("inputBox"));
		defaultText = inputBox.defaultText;
		sendBtn = GetChild("sendBtn").GetComponent<UIButton>();
		boardScrollView = boardView.GetComponent<UIScrollView>();
		replyScrollView = GetChild("replyView/Scroll View").GetComponent<UIScrollView>();
		messageList = new UIGridItemList<PcMessageListItem>(GetChild("Scroll View/itemList"));
		replyList = new UIGridItemList<ReplyMessageListItem>(GetChild("replyView/Scroll View/itemList"));
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		messageList.Dispose();
		replyList.Dispose();
		inputBox.Dispose();
		tabBtnList = null;
		helpBtn = null;
		boardView = null;
		replyView = null;
		inputBox = null;
		sendBtn = null;
		boardScrollView = null;
		replyScrollView = null;
		messageList = null;
		replyList = null;
	}

	protected override void OnActive(bool value)
	{
		base.OnActive(value);
		if (value)
		{
			addEvents();
			onShow();
		}
		else
		{
			removeEvents();
		}
	}

	private void addEvents()
	{
		for (int i = 0; i < tabBtnList.Count; i++)
		{
			UIEventListener.Get(tabBtnList[i].gameObject).onClick = OnTabBtnClick;
		}
		UIEventListener.Get(helpBtn).onClick = OnHelpBtnClick;
		UIEventListener.Get(sendBtn.gameObject).onClick = OnSendBtnClick;
		inputBox.onSubmit = Send;

		Singleton<EventManager>.Instance.AddEventListener("msg_update_ui_list", OnUpdateListEvent);
		Singleton<EventManager>.Instance.AddEventListener("msg_reply_to_message", OnReplyToMessageEvent);
		Singleton<EventManager>.Instance.AddEventListener("msg_download_more_message", OnMoreMessageEvent);
		Singleton<EventManager>.Instance.AddEventListener("replymsg_download_more_message", OnMoreReplyEvent);
	}

	private void removeEvents()
	{
		for (int i = 0; i < tabBtnList.Count; i++)
		{
			UIEventListener.Get(tabBtnList[i].gameObject).onClick = null;
		}
		UIEventListener.Get(helpBtn).onClick = null;
		UIEventListener.Get(sendBtn.gameObject).onClick = null;
		inputBox.onSubmit = null;

		Singleton<EventManager>.Instance.RemoveEventListener("msg_update_ui_list", OnUpdateListEvent);
		Singleton<EventManager>.Instance.RemoveEventListener("msg_reply_to_message", OnReplyToMessageEvent);
		Singleton<EventManager>.Instance.RemoveEventListener("msg_download_more_message", OnMoreMessageEvent);
		Singleton<EventManager>.Instance.RemoveEventListener("replymsg_download_more_message", OnMoreReplyEvent);
	}

	/// <summary>
	/// data is the uid of the board; anything else shows the local player's board.
	/// </summary>
	private void onShow()
	{
		currUid = data is string ? (string)data : LocalDataMgr.UID;
		isSelf = currUid == LocalDataMgr.UID;
		// Only one's own posts have replies listed for one.
		tabBtnList[1].gameObject.SetActive(isSelf);
		ShowTab(0);
	}

	private void ShowTab(int index)
	{
		tabIndex = index;
		for (int i = 0; i < tabBtnList.Count; i++)
		{
			tabBtnList[i].isEnabled = i != index;
		}
		bool isBoard = index == 0;
		boardView.SetActive(isBoard);
		inputBox.SetActive(isBoard);
		sendBtn.gameObject.SetActive(isBoard);
		sendBtn.isEnabled = true;
		replyView.SetActive(!isBoard);
		SetReplyTo(null);
		isLoading = false;
		if (isBoard)
		{
			messagePage = 1;
			LoadMessages();
		}
		else
		{
			replyPage = 1;
			LoadReplies();
		}
	}

	private void LoadMessages()
	{
		isLoading = true;
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);
		NetworkUpdater.Instance.HttpReqGetMessageList(OnMessageListResult, currUid, messagePage);
	}

	private void LoadReplies()
	{
		isLoading = true;
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);
		NetworkUpdater.Instance.HttpReqGetBeReplyMessageList(OnReplyListResult, replyPage);
	}

	/// <summary>
	/// Null vo goes back to a plain post.
	/// </summary>
	private void SetReplyTo(MessageBoardVo vo)
	{
		toMsgId = vo != null ? vo.msgId : 0;
		inputBox.defaultText = vo != null ? string.Format("回复{0}：", vo.userName) : defaultText;
	}

	/// <summary>
	/// Page 1 replaces the list; a later page replaces the trailing row with its entries. The
	/// trailing row offers more while fewer entries than "total" are shown.
	/// </summary>
	private static void AddPage(List<object> list, int page, List<object> entries, int total)
	{
		if (page == 1)
		{
			list.Clear();
		}
		else if (list.Count > 0 && (list[list.Count - 1] == null || list[list.Count - 1] == loadMore))
		{
			list.RemoveAt(list.Count - 1);
		}
		list.AddRange(entries);
		list.Add(list.Count < total ? loadMore : null);
	}

	private void OnMessageListResult(JsonData json)
	{
		Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
		isLoading = false;
		int result = int.Parse(json["result"].ToString());
		// A reply that arrives after a switch to the other tab is dropped.
		if (result != 1 || tabIndex != 0)
		{
			return;
		}
		int page = int.Parse(json["page"].ToString());
		JsonData list = json["list"];
		// Posts are numbered in board order, so the first three are the candidates for "hot".
		int first = page == 1 ? 0 : messageData.Count - 1;
		List<object> entries = new List<object>();
		for (int i = 0; i < list.Count; i++)
		{
			entries.Add(new MessageBoardVo(list[i], first + i));
		}
		AddPage(messageData, page, entries, int.Parse(json["total"].ToString()));
		messageList.SetDataList(messageData);
		if (page == 1)
		{
			boardScrollView.ResetPosition();
		}
	}

	private void OnReplyListResult(JsonData json)
	{
		Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
		isLoading = false;
		int result = int.Parse(json["result"].ToString());
		if (result != 1 || tabIndex != 1)
		{
			return;
		}
		int page = int.Parse(json["page"].ToString());
		JsonData list = json["list"];
		List<object> entries = new List<object>();
		for (int i = 0; i < list.Count; i++)
		{
			entries.Add(new ReplyMessageVO(list[i]));
		}
		AddPage(replyData, page, entries, int.Parse(json["total"].ToString()));
		replyList.SetDataList(replyData);
		if (page == 1)
		{
			replyScrollView.ResetPosition();
		}
	}

	private void Send()
	{
		string text = inputBox.value.Trim();
		if (text.Length == 0)
		{
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("留言内容不能为空!", PopType.Common);
			return;
		}
		// Refused text stays in the box for editing and is not sent.
		if (!UnsafeConfig.CheckTextSafe(text))
		{
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("留言包含敏感词汇！", PopType.Warning);
			inputBox.isSelected = true;
			return;
		}
		// Disabled until the answer, so a post is not sent twice.
		sendBtn.isEnabled = false;
		NetworkUpdater.Instance.HttpReqMessageAdd(OnMessageAddResult, currUid, text, toMsgId);
	}

	private void OnMessageAddResult(JsonData json)
	{
		sendBtn.isEnabled = true;
		int result = int.Parse(json["result"].ToString());
		if (result == 1)
		{
			inputBox.value = string.Empty;
			SetReplyTo(null);
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("留言成功!", PopType.Common);
			// The board is read again from its first page, where the new post is.
			if (tabIndex == 0 && isActived)
			{
				messagePage = 1;
				LoadMessages();
			}
		}
	}

	//--------------------Handler--------------------
	private void OnTabBtnClick(GameObject go)
	{
		for (int i = 0; i < tabBtnList.Count; i++)
		{
			if (tabBtnList[i].gameObject == go && i != tabIndex)
			{
				ShowTab(i);
			}
		}
	}

	private void OnHelpBtnClick(GameObject go)
	{
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MessageHelpPopPanel);
	}

	private void OnSendBtnClick(GameObject go)
	{
		Send();
	}

	/// <summary>
	/// A deleted post hid its row: the rows close up.
	/// </summary>
	private void OnUpdateListEvent(object sender, EventArgs e)
	{
		messageList.uiGrid.Reposition();
	}

	private void OnReplyToMessageEvent(object sender, EventArgs e)
	{
		MessageBoardVo vo = sender as MessageBoardVo;
		if (vo != null)
		{
			SetReplyTo(vo);
			inputBox.isSelected = true;
		}
	}

	private void OnMoreMessageEvent(object sender, EventArgs e)
	{
		if (!isLoading && tabIndex == 0)
		{
			messagePage++;
			LoadMessages();
		}
	}

	private void OnMoreReplyEvent(object sender, EventArgs e)
	{
		if (!isLoading && tabIndex == 1)
		{
			replyPage++;
			LoadReplies();
		}
	}
}
