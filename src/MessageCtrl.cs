/*
 * Holds the unread notification kinds fetched at login, keeping only those with a count above
 * zero. It draws one row into the bound grid for each kind whose id is in ids, labelled from the
 * matching entry in names. Clicking a row opens that kind's panel. A kind is marked read through
 * HasRead: a successful server reply removes it, redraws the grid and fires HasReadMessage. Draw
 * does nothing until InitGrid has bound a grid.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// 社区通知的一项：id 为通知类型，num 为未读数
/// </summary>
public class MessageItemVO
{
	public int id;
	public int num;
}

/// <summary>
/// 未读通知列表(get_notify_list)
/// </summary>
public class MsgListVo
{
	public List<MessageItemVO> list = new List<MessageItemVO>();
}

/// <summary>
/// 社区通知：保存登录时取到的未读通知，在大厅的 MessageGrid 里每种一行(名字和未读数，点击打开对应界面)，
/// 已读时通知服务端并去掉该项。id 2-5 为关系界面的关注、粉丝、对手、黑名单，6 为签到，8 为分享。
/// </summary>
public class MessageCtrl
{
	private static MessageCtrl _instance;

	public static MessageCtrl Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new MessageCtrl();
				// Subscribed only when the instance is first created, so the handler is added
				// once.
				Singleton<EventManager>.Instance.AddEventListener("OnPanelShow", _instance.OnPanelShow);
			}
			return _instance;
		}
	}

	public MsgListVo vo = new MsgListVo();

	/// <summary>
	/// ids and names are parallel: the position of an id picks its label, e.g. id 4 at position 2
	/// gives 对手.
	/// </summary>
	private static readonly int[] ids = { 2, 3, 4, 5, 6, 8 };
	private static readonly string[] names = { "关注", "粉丝", "对手", "黑名单", "签到", "分享" };

	private GameObject grid;
	private UIGridItemList<UIBaseItem> itemList;
	private List<MessageItemVO> shownList = new List<MessageItemVO>();

	/// <summary>
	/// 登录后的通知列表；result 不为 1 时保留原列表
	/// </summary>
	public void OnNotifyResult(JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		if (result != 1)
		{
			return;
		}
		vo.list.Clear();
		JsonData list = json["list"];
		for (int i = 0; i < list.Count; i++)
		{
			MessageItemVO item = new MessageItemVO();
			item.id = int.Parse(list[i]["id"].ToString());
			item.num = int.Parse(list[i]["num"].ToString());
			// Kinds with no unread entries are dropped, so they never get a row.
			if (item.num > 0)
			{
				vo.list.Add(item);
			}
		}
		Draw();
	}

	/// <summary>
	/// 告诉服务端该类通知已读；成功后去掉该项并发出 HasReadMessage(Result 为 id)
	/// </summary>
	public void HasRead(int id)
	{
		// The id is captured in the callback, so the reply is applied to the kind that was asked
		// for.
		NetworkUpdater.Instance.HttpReqReadNotifyById(delegate (JsonData json)
		{
			OnReadResult(id, json);
		}, id);
	}

	private void OnReadResult(int id, JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		if (result != 1)
		{
			return;
		}
		// Removes every entry with that id, duplicates included.
		vo.list.RemoveAll(item => item.id == id);
		Draw();
		Singleton<EventManager>.Instance.FireEvent("HasReadMessage", this, new IntResultEventArgs() { Result = id });
	}

	/// <summary>
	/// 大厅第一次显示时绑定 MessageGrid(其子项为行模板，带 Label)
	/// </summary>
	public void InitGrid(GameObject messageGrid)
	{
		grid = messageGrid;
		itemList = new UIGridItemList<UIBaseItem>(messageGrid);
		Draw();
	}

	/// <summary>
	/// 大厅再次显示时重画；换了一个 MessageGrid 时重新绑定
	/// </summary>
	public void UpdateMessage(GameObject messageGrid)
	{
		if (messageGrid != grid)
		{
			InitGrid(messageGrid);
			return;
		}
		Draw();
	}

	private void Draw()
	{
		// Data that arrives before a grid is bound is kept and drawn once InitGrid runs.
		if (grid == null || itemList == null)
		{
			return;
		}
		shownList.Clear();
		for (int i = 0; i < vo.list.Count; i++)
		{
			// Ids outside the table, such as 7, stay in vo.list but get no row.
			if (System.Array.IndexOf(ids, vo.list[i].id) >= 0)
			{
				shownList.Add(vo.list[i]);
			}
		}
		itemList.SetDataList(shownList);
		for (int i = 0; i < shownList.Count; i++)
		{
			UIBaseItem item = itemList.GetItemAt(i);
			MessageItemVO msg = shownList[i];
			// Row i shows shownList[i], which OnItemClick relies on when it maps a sibling index
			// back to an entry.
			item.GetChild("Label").GetComponent<UILabel>().text = names[System.Array.IndexOf(ids, msg.id)] + " " + msg.num;
			UIEventListener.Get(item.gameObject).onClick = OnItemClick;
		}
	}

	/// <summary>
	/// 签到界面自己不报已读(关系和分享界面会)，打开它时在这里报
	/// </summary>
	private void OnPanelShow(object sender, System.EventArgs args)
	{
		// sender is the name of the panel shown, and the report is sent only while a sign
		// notification is pending.
		if (GamePanelResName.SignPanel.Equals(sender) && vo.list.Exists(item => item.id == 6))
		{
			HasRead(6);
		}
	}

	private void OnItemClick(GameObject go)
	{
		// Rows are matched by sibling order, which follows the shownList order of the last Draw.
		// Grid children beyond the drawn rows are ignored.
		int index = go.transform.GetSiblingIndex();
		if (index >= shownList.Count)
		{
			return;
		}
		int id = shownList[index].id;
		if (id == 6)
		{
			Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignPanel);
		}
		else if (id == 8)
		{
			Singleton<UIManager>.Instance.ShowUI(GamePanelResName.PaoPaoTangPanel);
		}
		else
		{
			// 粉丝通知直接打开粉丝页，其它打开关注页
			RelationPanel.jumpToWhich = id == 3 ? 1 : 0;
			Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RelationPanel);
		}
	}
}
