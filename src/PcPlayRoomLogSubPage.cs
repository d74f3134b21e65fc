/*
 * Shows a user's play-room log: when the page becomes active with a uid in data, it requests the
 * log list and fills the main grid with the raw JSON entries. When a list item raises
 * LookPlayRoomLogMessage with a play id, it requests that play's detail list and opens a pop-up
 * panel whose grid shows those entries. The close button hides that panel again.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;

public class PcPlayRoomLogSubPage : UIBaseItem
{
	private UIGridItemList<PcPlayRoomLogListItem> itemList;
	/// <summary>
	/// Holds the JsonData entries unchanged; each grid item reads its own fields.
	/// </summary>
	private List<object> dataList;
	
	private GameObject playerListPanel;

	private GameObject playerListPanelCloseBn;
	
	private UIGridItemList<PcPlayRoomPlayListItem> itemList2;
	private string currUid;
	private List<object> dataList2 = new List<object>();
	
	public PcPlayRoomLogSubPage (GameObject go) : base(go)
	{
	
	}
	
	protected override void OnConfig ()
	{
		base.OnConfig ();
		
		dataList = new List<object>();
		itemList = new UIGridItemList<PcPlayRoomLogListItem>(GetChild("Scroll View/itemList"));
		
		playerListPanel = GetChild("Panel");
		
		playerListPanelCloseBn = GetChild("Panel/pop/frame/Close");
		
		itemList2 = new UIGridItemList<PcPlayRoomPlayListItem>(GetChild("Panel/pop/frame/allplayers/Scroll View/Grid"));
	}

	
	protected override void OnActive (bool value)
	{
		base.OnActive (value);
		
		if (value) {
			
			addEvents();
			onShow ();
		} else {
			removeEvents();
			onHide ();
		}
	}
	
	protected void addEvents() {
		Singleton<EventManager>.Instance.AddEventListener("LookPlayRoomLogMessage", LookPlayRoomLogEventHandler);
		UIEventListener.Get (playerListPanelCloseBn).onClick = ClickPanelClose;
	}
	
	protected void removeEvents() {
		Singleton<EventManager>.Instance.RemoveEventListener("LookPlayRoomLogMessage", LookPlayRoomLogEventHandler);
		UIEventListener.Get (playerListPanelCloseBn).onClick = null;
	}
	
	void ClickPanelClose(GameObject go) {
		playerListPanel.SetActive(false);
	}
	
	/// <summary>
	/// With null data nothing is requested and the grid stays hidden. Non-null data is cast to the
	/// uid string.
	/// </summary>
	protected void onShow() {
		itemList.SetActive(false);
		if (data != null) {
			Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);
			currUid = (string)data;
			NetworkUpdater.Instance.HttpReqGetPlayRoomLogList(OnHttpResult, currUid);
		}
	}
	
	protected void onHide() {
	}
	
	/// <summary>
	/// The grid is shown again only if the page is still active when the reply arrives.
	/// </summary>
	protected void OnHttpResult(JsonData json) {
		Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
		int result = int.Parse(json["result"].ToString());
		if (result == 1) {
			if (!itemList.isActived && isActived) {
				itemList.SetActive(true);
			}
			// Cleared first, so each reply replaces the list rather than appending to it.
			dataList.Clear();
			JsonData list = json["list"];
			for (int i = 0; i < list.Count; ++i) {
				dataList.Add(list[i]);
			}
			itemList.SetDataList (dataList);
		}
	}
	
	/// <summary>
	/// Only string results carry a play id. Other event args are ignored.
	/// </summary>
	void LookPlayRoomLogEventHandler (object sender, System.EventArgs e)
	{
		if (e is StringResultEventArgs) {
			string playId = (e as StringResultEventArgs).Result;
			Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);
			NetworkUpdater.Instance.HttpReqGetPlayRoomItemDataLogList(OnHttpItemDataResult, playId);
		}
	}
	
	/// <summary>
	/// The pop-up opens only on a successful reply, and its list is replaced, not appended to.
	/// </summary>
	protected void OnHttpItemDataResult(JsonData json) {
		Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
		int result = int.Parse(json["result"].ToString());
		if (result == 1) {
			playerListPanel.SetActive(true);
			
			dataList2.Clear();
			JsonData list = json["list"];
			for (int i = 0; i < list.Count; ++i) {
				dataList2.Add(list[i]);
			}
			itemList2.SetDataList(dataList2);
			
		}
	}
}
