/*
 * Lets the local user pick an avatar, either one of the numbered preset icons or an uploaded head
 * image. OnShow wires button clicks and EventManager listeners that OnHide removes pair for pair,
 * and every path ends in UpdateSelectedState to redraw. Preset clicks arrive as the
 * selected_head_icon event and send a head-icon change request; the first image slot fires
 * selected_head_image when an image is cached and otherwise opens the upload panel, as the second
 * slot always does. LocalDataMgr.HeadImage drives the display: 0 removes the image, 1 ticks the
 * image and clears every preset tick, and 2 keeps the image visible while ticking the preset
 * matching Touxiang.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;


/// <summary>
/// class   HeadIconsPopPanel
/// brief	选择头像面板
/// </summary>
public class HeadIconsPopPanel : Mediator
{
	private GameObject	blockBtn;			//遮挡
	private GameObject	closeBtn;			//关闭按钮
	/// <summary>
	/// Grid of preset icons; the item at index i carries icon id i + 1.
	/// </summary>
	private UIGridItemList<PcHeadIconListItem>	iconList;
	private GameObject  headImageBn1;
	private UITexture   headImageUITexture;
	private GameObject  selectHeadImageIcon;
	private GameObject  headImageBn2;
	public HeadIconsPopPanel() { }


	//--------------------override--------------------
	public override void Init()
	{
		blockBtn 	= GetChild("Block");
		closeBtn 	= GetChild("frame/closeBtn");
		iconList 	= new UIGridItemList<PcHeadIconListItem>(GetChild("frame/iconList"));
		headImageBn1 = GetChild("frame/imageList/item (1)");
		// Second child of the slot holds the select tick at index 0 and the texture at index 1,
		// while the first child is the placeholder shown when no image is loaded; these indexes
		// follow the prefab's child order.
		headImageUITexture = headImageBn1.transform.GetChild(1).GetChild(1).GetComponent<UITexture>();
		selectHeadImageIcon = headImageBn1.transform.GetChild(1).GetChild(0).gameObject;

		// Shown only while a head image is displayed; its click always opens the upload panel.
		headImageBn2 = GetChild("frame/imageList/item (2)");

		GameObject label 	= GetChild("frame/imageLb");
	}

	protected override void OnShow()
	{
		base.OnShow();
		UIEventListener.Get(blockBtn, true).onClick = OnCloseBtnClick;
		UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
		// Both handlers cast the event sender to int, so publishers must pass the icon id or slot
		// number as the sender.
		Singleton<EventManager>.Instance.AddEventListener("selected_head_icon", OnIconItemClick);
		Singleton<EventManager>.Instance.AddEventListener("selected_head_image", OnIconImageClick);
		UpdateSelectedState();

		Singleton<EventManager>.Instance.AddEventListener("UploadHeadImageSuccMessage", UploadHeadImageFinishEventHandler);
		Singleton<EventManager>.Instance.AddEventListener("TouXiangChange", UseHeadImageEventHandler);

		UIEventListener.Get(headImageBn1, true).onClick = ClickHeadImage1;
		UIEventListener.Get(headImageBn2, true).onClick = ClickHeadImage2;
	}

	protected override void OnHide()
	{
		base.OnHide();

		UIEventListener.Get(blockBtn, true).onClick = null;
		UIEventListener.Get(closeBtn, true).onClick = null;
		// Removals mirror the additions in OnShow one for one, using the same handler methods.
		Singleton<EventManager>.Instance.RemoveEventListener("selected_head_icon", OnIconItemClick);
		Singleton<EventManager>.Instance.RemoveEventListener("selected_head_image", OnIconImageClick);

		Singleton<EventManager>.Instance.RemoveEventListener("UploadHeadImageSuccMessage", UploadHeadImageFinishEventHandler);
		Singleton<EventManager>.Instance.RemoveEventListener("TouXiangChange", UseHeadImageEventHandler);

		UIEventListener.Get(headImageBn1, true).onClick = null;
		UIEventListener.Get(headImageBn2, true).onClick = null;
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		// The grid is disposed before its field is cleared, since the reference is lost
		// afterwards.
		iconList.Dispose();
		blockBtn	= null;
		closeBtn 	= null;
		iconList 	= null;
		headImageUITexture = null;
		headImageBn1 = null;
		headImageBn2 = null;
		selectHeadImageIcon = null;
	}

	private void ClickHeadImage1(GameObject go)
	{
		Debug.Log("ClickHeadImage1");
		// No version is passed, so any cached copy counts; with nothing cached the upload panel
		// opens instead.
		Texture2D tt = HeadImagePool.GetHeadImage(LocalDataMgr.UID);
		if(tt == null)
		{
			HomePagePicCtrl.Instance.isUpload = false;
			Singleton<UIManager>.Instance.ShowUI(GamePanelResName.UploadPicturePopPanel, 0);
		}
		else
		{
			// Sender 1 is the value OnIconImageClick compares with HeadImage, so nothing is
			// requested when the image is already selected.
			Singleton<EventManager>.Instance.FireEvent("selected_head_image", 1, null);
		}
	}

	private void ClickHeadImage2(GameObject go)
	{
		HomePagePicCtrl.Instance.isUpload = false;
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.UploadPicturePopPanel, 0);
	}
	private void UploadHeadImageFinishEventHandler(object sender, EventArgs e)
	{
		UpdateSelectedState();
	}

	private void UseHeadImageEventHandler(object sender, EventArgs e)
	{
		UpdateSelectedState();
	}
	//--------------------private--------------------
	private void UpdateSelectedState()
	{
		// Each refresh reassigns every item its id, then ticks the one equal to Touxiang unless
		// HeadImage is 1. Example: Touxiang 3 and HeadImage 2 tick only index 2, the third item.
		for(int i = 0; i < iconList.Count; i++)
		{
			int idx = i + 1;
			PcHeadIconListItem icon = iconList.GetItemAt(i);
			icon.SetData(idx);
			if(LocalDataMgr.HeadImage != 1)
			{
				icon.selectedIcon.SetActive(idx == LocalDataMgr.Touxiang);
			}
			else
			{
				icon.selectedIcon.SetActive(false);
			}
		}

		UpdateHeadImage();
	}

	private void UpdateHeadImage()
	{
		// HeadImage 0 also evicts the pooled image, so later lookups miss and download again.
		if(LocalDataMgr.HeadImage == 0)
		{
			HeadImagePool.RemoveHeadImage(LocalDataMgr.UID);
			headImageBn2.SetActive(false);
			headImageBn1.transform.GetChild(0).gameObject.SetActive(true);
			headImageBn1.transform.GetChild(1).gameObject.SetActive(false);
		}
		else
		{
			// An older pooled copy than HeadImageVersion is evicted by the pool and returns null,
			// which starts a download here.
			Texture2D img = HeadImagePool.GetHeadImage(LocalDataMgr.UID, LocalDataMgr.HeadImageVersion);
			if(img == null)
			{
				Debug.Log("img == null");

				// Placeholder stays up and the second slot hidden until LoadHeadFinish receives a
				// texture and swaps them.
				headImageBn2.SetActive(false);
				headImageBn1.transform.GetChild(0).gameObject.SetActive(true);
				headImageBn1.transform.GetChild(1).gameObject.SetActive(false);

				DownloadHeadImage.Instance.LoadHeadImage(LocalDataMgr.UID, LoadHeadFinish, LocalDataMgr.HeadImageVersion);
			}
			else
			{
				headImageBn1.transform.GetChild(0).gameObject.SetActive(false);
				headImageBn1.transform.GetChild(1).gameObject.SetActive(true);

				headImageUITexture.mainTexture = img;
				// The select tick shows only when HeadImage is 1.
				if(LocalDataMgr.HeadImage == 0 || LocalDataMgr.HeadImage == 2)
				{
					selectHeadImageIcon.SetActive(false);
				}
				else
				{
					selectHeadImageIcon.SetActive(true);
				}

				headImageBn2.SetActive(true);
			}
		}
	}

	private void LoadHeadFinish(Texture2D text)
	{
		// The download can finish after OnDispose has nulled the fields; this check turns that
		// late callback into a no-op.
		if(headImageUITexture == null)
		{
			return;
		}
		// A null texture is still assigned, clearing the slot, but the placeholder stays visible.
		headImageUITexture.mainTexture = text;
		if(text == null)
		{
		}
		else
		{
			headImageBn1.transform.GetChild(0).gameObject.SetActive(false);
			headImageBn1.transform.GetChild(1).gameObject.SetActive(true);

			if(LocalDataMgr.HeadImage == 0 || LocalDataMgr.HeadImage == 2)
			{
				selectHeadImageIcon.SetActive(false);
			}
			else
			{
				selectHeadImageIcon.SetActive(true);
			}
			headImageBn2.SetActive(true);
		}
	}
	//--------------------Handler--------------------
	private void OnIconItemClick(object render, EventArgs args)
	{
		// The sender is the preset id; the server's answer is applied in OnChangeHeadIconResult.
		NetworkUpdater.Instance.HttpReqChangeHeadIcon(new HttpCallBack(OnChangeHeadIconResult), (int)render);
	}

	private void OnIconImageClick(object render, EventArgs args)
	{
		// A request is sent only when the slot number differs from HeadImage; it carries no
		// argument besides the callback.
		int v2 = (int)render;
		if(LocalDataMgr.HeadImage != v2)
		{
			NetworkUpdater.Instance.HttpReqUseHeadImage(new HttpCallBack(OnChangeHeadImageResult));
		}
	}

	private void OnImageListResult(JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		if(result == 1)
		{
			JsonData jsonData = json["list"];
			List<object> imageList = new List<object>();
			for(int i = 0; i < jsonData.Count; i++)
			{
				imageList.Add(jsonData[i]);
			}
			imageList.Add(null);
		}
	}

	/// <summary>
	/// Same update as DownloadHeadImage.OnChangeHeadIconResult, but redraws this panel directly;
	/// ids of zero or less change nothing.
	/// </summary>
	private void OnChangeHeadIconResult(JsonData json)
	{
		int head = int.Parse(json["head"].ToString());

		if(head > 0)
		{
			LocalDataMgr.Touxiang = head;
			UserInfoVo info = UserInfoVo.GetData(LocalDataMgr.UID);
			info.headIcon = head;
			if(LocalDataMgr.HeadImage == 1)
			{
				LocalDataMgr.HeadImage = 2;
				info.headImage = 2;
			}
			UpdateSelectedState();
		}
	}

	private void OnChangeHeadImageResult(JsonData json)
	{
		int result = int.Parse(json["result"].ToString());

		// Applied only on result 1 and when HeadImage is not already 1, so repeats cause no extra
		// redraw.
		if(result == 1 && LocalDataMgr.HeadImage != 1)
		{
			LocalDataMgr.HeadImage = 1;
			UserInfoVo info = UserInfoVo.GetData(LocalDataMgr.UID);
			info.headImage = 1;
			UpdateSelectedState();
		}
	}
}
