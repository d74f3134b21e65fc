/*
 * A three-tab panel in which the button at tabBtnList[i] shows the page at tabPageList[i] (award,
 * wechat, gift). Showing the panel wires the close and tab clicks, opens tab 0 and reports message
 * 8 as read. Hiding it resets tabIndex, deactivates every page and unhooks the handlers. Disposal
 * releases each page.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PaoPaoTangPanel : Mediator
{
	GameObject blockBtn;
	GameObject closeBtn;
	
	List<GameObject> tabBtnList;
	List<UIBaseItem> tabPageList;
	/// <summary>
	/// -1 means no tab is selected; OnHide restores this value.
	/// </summary>
	int tabIndex = -1;

	public PaoPaoTangPanel ()
	{
	}

	public override void Init ()
	{
		showMode = UIShowMode.destroy;
		
		blockBtn = GetChild ("Block");
		closeBtn = GetChild ("frame/closeBtn");
		
		tabBtnList = new List<GameObject> ();
		tabBtnList.Add (GetChild ("frame/tabBtnBox/button (1)"));
		tabBtnList.Add (GetChild ("frame/tabBtnBox/button (2)"));
		tabBtnList.Add (GetChild ("frame/tabBtnBox/button (3)"));
		
		tabPageList = new List<UIBaseItem> ();
		tabPageList.Add (new PptAwardPage (GetChild ("frame/frame/awardPage")));
		tabPageList.Add (new PptWechatPage (GetChild ("frame/frame/wechatPag")));
		tabPageList.Add (new PptGiftPage (GetChild ("frame/frame/giftPage")));
		
		// Only the second button is hidden; the wechat page stays in the list and is still
		// reachable through ShowTabPage(1).
		tabBtnList[1].SetActive(false);
	}

	protected override void OnDispose ()
	{
		tabBtnList.Clear();
		for(int i = 0; i < tabPageList.Count; i++)
		{
			tabPageList[i].Dispose();
		}
		
		base.OnDispose ();
		
		blockBtn = null;
		closeBtn = null;
		tabBtnList = null;
		tabPageList = null;
	}
	
	protected override void OnShow ()
	{
		base.OnShow ();
		
		UIEventListener.Get (closeBtn).onClick = OnCloseBtnClick;
		UIEventListener.Get (blockBtn).onClick = OnCloseBtnClick;
		
		for (int i = 0; i < tabBtnList.Count; i++)
		{
			UIEventListener.Get (tabBtnList[i]).onClick = OnTabClick;
		}
		
		ShowTabPage (0);
		
		MessageCtrl.Instance.HasRead(8);
	}
	
	protected override void OnHide ()
	{
		base.OnHide ();
		
		tabIndex = -1;
		for(int i = 0; i < tabPageList.Count; i++)
		{
			tabPageList[i].SetActive(false);
		}
		UIEventListener.Get (closeBtn).onClick = null;
		for (int i = 0; i < tabBtnList.Count; i++)
		{
			UIEventListener.Get (tabBtnList[i]).onClick = null;
		}
	}
	
	void OnNotifyReadResult (JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		
		if(result == 1)
		{
			Singleton<EventManager>.Instance.FireEvent ("HasReadMessage", this, new IntResultEventArgs(){ Result = 8 });
		}
	}
	
	void OnTabClick (GameObject go)
	{
		// IndexOf returns -1 for an object that is not in the list, and ShowTabPage turns that
		// into tab 0.
		ShowTabPage (tabBtnList.IndexOf (go));
	}
	
	void ShowTabPage (int index)
	{
		// Out-of-range indexes fall back to the first tab; for example, -1 and 3 both show the
		// award page.
		if(index < 0 || index >= tabPageList.Count)
		{
			index = 0;
		}
		
		tabIndex = index;
		
		for(int i = 0; i < tabPageList.Count; i++)
		{
			bool actived = i == index;
			// Only pages whose state differs are toggled, so reselecting the current tab does not
			// cycle it off and on.
			if(actived != tabPageList[i].isActived)
			{
				tabPageList[i].SetActive(actived);
			}
		}
	}
}
