/*
 * Drives a photo board page: when it becomes active, it requests the photo list for the local
 * user, or for the uid passed as string data, and fills a thumbnail grid with PhotoInfoVo entries
 * sorted by upload time. Clicking a thumbnail arrives through the global event manager; it shows
 * that photo, loads its image over HTTP and, for another user's photo, records a view. For the
 * local user it works out which numbered slots up to the server's maximum are empty, appends a
 * null placeholder entry, and uploads new pictures into the lowest free slot. Like, report and
 * delete requests each reply to a callback that updates the shared currVo and the labels. The
 * list, delete and like requests show OperatingPanel, and their callbacks close it.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class PcPhotoPage : UIBaseItem
{
	/// <summary>
	/// Uid whose board is shown. It is set in onShow and reused by every later list refresh and
	/// view record.
	/// </summary>
	protected string currUid;

	private UITexture picture;
	private HttpLoader loader;
	/// <summary>
	/// Tween on the picture. OnPressPic pauses it while the picture is held and restarts it from
	/// the beginning on release.
	/// </summary>
	private TweenPosition twPos;
	private UIScrollView picSV;
	private UIScrollView picListSV;
	private UIGrid listGrid;

	/// <summary>
	/// Index 0 shows the owner's controls and index 1 shows the visitor's controls, matching the
	/// order of the Add calls in OnConfig.
	/// </summary>
	private EasyToggle userView;
	private UIGridItemList<PcPhotoListItem> imageList;

	private GameObject likeView;
	private UILabel currPageLb;
	private UILabel totalPageLb;
	private UILabel likeCountLb;
	private UILabel viewCountLb;
	private GameObject likeBtn;

	private UILabel reasonLb;
	/// <summary>
	/// Indexed directly by vo.status, so statuses 0, 1 and 2 select unpass, passed and auditing in
	/// Add order. Index -1 is used for the empty state.
	/// </summary>
	private EasyToggle auditingToggle;
	private UIButton deleteBtn;
	private GameObject myTipLb;

	private UIButton moreBtn; 
	private UIButton reportBtn;
	private UILabel reportBtnLb;
	private GameObject likeBtn2;
	private UISprite likeSp;
	private UILabel likeBtnLb;
	private UIPopMenuBase popMenu;
	private GameObject otherTip;

	/// <summary>
	/// Photos sorted by upload time. For the owner, a trailing null entry is appended when free
	/// slots remain.
	/// </summary>
	private List<PhotoInfoVo> dataList;
	private PhotoInfoVo currVo;
	/// <summary>
	/// 1-based slot numbers (pictureIndex) that hold a photo. notHasPicPos holds the numbers from 1
	/// to maxPhoto that don't, in ascending order.
	/// </summary>
	private List<int> hasPicPos = new List<int>();
	private List<int> notHasPicPos = new List<int>();

	public PcPhotoPage (GameObject go) : base(go)
	{

	}

	/// <summary>
	/// Caches every widget once. The rest of the page uses these references without looking them up
	/// again, and the delete-confirm panel children are found last.
	/// </summary>
	protected override void OnConfig ()
	{
		base.OnConfig ();

		GameObject frame = GetChild ("frame");
		userView = new EasyToggle ();
		userView.Add (GetChild (frame, "info/myView"));
		userView.Add (GetChild (frame, "info/othersView"));

		picture = GetChild (frame, "ScrollView2/picture").GetComponent<UITexture> ();
		picSV = GetChild (frame, "ScrollView2").GetComponent<UIScrollView> ();
		twPos = GetChild (frame, "ScrollView2/picture").GetComponent<TweenPosition> ();
		picListSV = GetChild (frame, "Scroll View").GetComponent<UIScrollView> ();
		listGrid = GetChild (frame, "Scroll View/imageList").GetComponent<UIGrid> ();

		currPageLb = GetChild (frame, "info/barBg/countLb").GetComponent<UILabel> ();
		totalPageLb = GetChild (frame, "info/barBg/totalLb").GetComponent<UILabel> ();
		imageList = new UIGridItemList<PcPhotoListItem> (GetChild (frame, "Scroll View/imageList"));
		likeView = GetChild (frame, "info/stateBox");
		likeBtn2 = GetChild (frame, "info/stateBox/likeBtn");
		likeSp = likeBtn2.GetComponent<UISprite> ();
		likeCountLb = GetChild (frame, "info/stateBox/likeBtn/Label").GetComponent<UILabel> ();
		viewCountLb = GetChild (frame, "info/stateBox/viewIcon/Label").GetComponent<UILabel> ();

		reasonLb = GetChild (frame, "info/myView/reasonLb").GetComponent<UILabel> ();
		auditingToggle = new EasyToggle ();
		auditingToggle.Add (GetChild (frame, "info/myView/stateBox/unpass"));
		auditingToggle.Add (GetChild (frame, "info/myView/stateBox/passed"));
		auditingToggle.Add (GetChild (frame, "info/myView/stateBox/auditing"));
		deleteBtn = GetChild (frame, "info/myView/deleteBtn").GetComponent<UIButton> ();
		myTipLb = GetChild (frame, "info/myView/tipLb");

		moreBtn = GetChild (frame, "info/othersView/moreBtn").GetComponent<UIButton> ();
		reportBtn = GetChild (frame, "info/othersView/menuListBox/Grid/button (1)").GetComponent<UIButton> ();
		likeBtn = GetChild (frame, "info/othersView/menuListBox/Grid/button (2)");
		likeBtnLb = GetChild (likeBtn, "Label").GetComponent<UILabel> ();

		reportBtnLb = GetChild (reportBtn.gameObject, "Label").GetComponent<UILabel> ();
		popMenu = new UIPopMenuBase (GetChild (frame, "info/othersView/menuListBox"));
		otherTip = GetChild (frame, "info/othersView/tipLb");
		
		delPanel = GetChild (frame, "confirmDel");
		delMask = GetChild (delPanel, "mask");
		delConfirm = GetChild (delPanel, "delBtn");

	}

	/// <summary>
	/// Disposes the helper objects this page created, then drops its references.
	/// </summary>
	protected override void OnDispose ()
	{
		base.OnDispose ();

		userView.Dispose ();
		imageList.Dispose ();
		popMenu.Dispose ();
		auditingToggle.Dispose ();

		loader = null;
		userView = null;
		picture = null;
		currPageLb = null;
		totalPageLb = null;
		imageList = null;
		likeView = null;
		likeCountLb = null;
		viewCountLb = null;
		reasonLb = null;
		auditingToggle = null;
		deleteBtn = null;
		moreBtn = null;
		reportBtn = null;
		reportBtnLb = null;
		likeBtn = null;
		likeBtnLb = null;
		popMenu = null;
		otherTip = null;
	}

	/// <summary>
	/// Listeners exist only while the page is active, so list and upload events are ignored while
	/// it is hidden.
	/// </summary>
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

	/// <summary>
	/// totalPhoto counts real photos and excludes the null placeholder. maxPhoto is the slot limit
	/// from picture_max in the list reply.
	/// </summary>
	int totalPhoto;
	int maxPhoto;

	/// <summary>
	/// The EventDelegate calls add to NGUI callback lists, while the UIEventListener assignments
	/// replace any earlier handler. removeEvents must undo each of them.
	/// </summary>
	private void addEvents()
	{
		EventDelegate.Add (deleteBtn.onClick, OnDeleteBtnClick);
		EventDelegate.Add (moreBtn.onClick, OnMoreBtnClick);
		EventDelegate.Add (reportBtn.onClick, OnReportBtnClick);
		UIEventListener.Get (likeBtn).onClick = OnLikeBtnClick;
		
		Singleton<EventManager>.Instance.AddEventListener("onPhotoListItemClick", OnListItemClick);
		Singleton<EventManager>.Instance.AddEventListener ("UploadPicSuccMessage", UploadPicFinishEventHandler);
		Singleton<EventManager>.Instance.AddEventListener ("UploadPicFailMessage", UploadPicFailEventHandler);
		
		UIEventListener.Get (picture.gameObject).onPress = OnPressPic;

		UIEventListener.Get (likeBtn2).onClick = OnLikeBtn2Click;

		UIEventListener.Get (delMask).onClick = OnCloseDel;
		UIEventListener.Get (delConfirm).onClick = OnClickDelConfirm;
	}

	private void removeEvents()
	{
		EventDelegate.Remove (deleteBtn.onClick, OnDeleteBtnClick);
		EventDelegate.Remove (moreBtn.onClick, OnMoreBtnClick);
		EventDelegate.Remove (reportBtn.onClick, OnReportBtnClick);
		UIEventListener.Get (likeBtn).onClick = null;
		
		Singleton<EventManager>.Instance.RemoveEventListener("onPhotoListItemClick", OnListItemClick);
		Singleton<EventManager>.Instance.RemoveEventListener ("UploadPicSuccMessage", UploadPicFinishEventHandler);
		Singleton<EventManager>.Instance.RemoveEventListener ("UploadPicFailMessage", UploadPicFailEventHandler);
		
		UIEventListener.Get (picture.gameObject).onPress = null;
		
		UIEventListener.Get (likeBtn2).onClick = null;

		UIEventListener.Get (delMask).onClick = null;
		UIEventListener.Get (delConfirm).onClick = null;
	}

	private void OnCloseDel(GameObject go) {
		delPanel.SetActive (false);
	}

	private void OnClickDelConfirm(GameObject go) {
		DeletePic ();
	}

	/// <summary>
	/// True until the first list reply after onShow, which then shows photo 1. Later replies, after
	/// an upload or delete, keep HomePagePicCtrl.curIndex instead.
	/// </summary>
	private bool isFirstShow;
	void onShow()
	{
		// The grid stays hidden until the list arrives. OnHttpListResult reactivates it only if
		// the page is still active.
		imageList.SetActive (false);

		currUid = LocalDataMgr.UID;
		// String data names another user's board. Any other data falls back to the local uid.
		if (this.data is string) {
			currUid = (string)this.data;
		}
		bool isMyself = currUid == LocalDataMgr.UID;
		userView.selectedIndex = isMyself ? 0 : 1;
		likeCountLb.text = "0";
		viewCountLb.text = "0";

		if (isMyself) {
			reasonLb.text = string.Empty;
			likeView.SetActive (false);
		} else {
			likeView.SetActive (true);
		}
		
		Singleton<UIManager>.Instance.ShowUI (GamePanelResName.OperatingPanel);

		isFirstShow = true;
		NetworkUpdater.Instance.HttpReqGetPictureListStatus (OnHttpListResult, currUid);

		// Registered here rather than in addEvents, and removed again in onHide.
		Singleton<EventManager>.Instance.AddEventListener ("ReportSuccMessage", ReportSuccEventHandler);
	}
	
	void onHide()
	{
		Singleton<EventManager>.Instance.RemoveEventListener ("ReportSuccMessage", ReportSuccEventHandler);
	}

	/// <summary>
	/// Refreshes the report button from currVo.reportStatus without changing the status itself.
	/// Status 1 disables the button.
	/// </summary>
	void ReportSuccEventHandler (object sender, System.EventArgs e)
	{
		reportBtnLb.text = currVo.reportStatus == 1 ? "已举报" : "举报";
		reportBtn.isEnabled = currVo.reportStatus != 1;
	}
	
	/// <summary>
	/// The event carries a local file path, which is uploaded into notHasPicPos[0], the lowest free
	/// slot. With no free slot no request is sent, but both pop-ups close either way.
	/// </summary>
	void UploadPicFinishEventHandler (object sender, System.EventArgs e)
	{	
		if (e is StringResultEventArgs) {
			string path = (e as StringResultEventArgs).Result;
			if (notHasPicPos.Count > 0) {
				NetworkUpdater.Instance.HttpReqPictureUpload (OnUploadResult, notHasPicPos[0], path);
				
			}
		}
		Singleton<UIManager>.Instance.CloseUI (GamePanelResName.UploadPicturePopPanel);
		Singleton<UIManager>.Instance.CloseUI (GamePanelResName.OperatingPanel);
	}
	
	/// <summary>
	/// A successful upload triggers a full list refresh. Any other result shows nothing.
	/// </summary>
	void OnUploadResult(JsonData json)
	{	
		int result = int.Parse(json["result"].ToString());
		if (result == 1) {
			Singleton<PopMessageItemMgr>.Instance.ShowMsg ("上传照片成功", PopType.Common);
			
			NetworkUpdater.Instance.HttpReqGetPictureListStatus (OnHttpListResult, currUid);
		} 
	}
	
	void UploadPicFailEventHandler (object sender, System.EventArgs e)
	{
		Singleton<PopMessageItemMgr>.Instance.ShowMsg ("上传照片失败", PopType.Common);
		Singleton<UIManager>.Instance.CloseUI (GamePanelResName.UploadPicturePopPanel);
		Singleton<UIManager>.Instance.CloseUI (GamePanelResName.OperatingPanel);
	}

	/// <summary>
	/// Deleting only opens the confirm panel. The confirm button calls DeletePic, and the mask
	/// closes the panel.
	/// </summary>
	void OnDeleteBtnClick()
	{
		if (currVo != null) {
			delPanel.SetActive(true);
		}
	}

	private GameObject delPanel;
	private GameObject delMask;
	private GameObject delConfirm;

	void DeletePic()
	{
		Singleton<UIManager>.Instance.ShowUI (GamePanelResName.OperatingPanel);
		Debug.Log ("Delete pic id:" + currVo.pictureId + ",index:" + currVo.index);
		NetworkUpdater.Instance.HttpReqPictureDel (OnDelResult, currVo.pictureId);
		delPanel.SetActive (false);
	}

	/// <summary>
	/// A negative reportStatus means the status hasn't been fetched yet, so it is requested and
	/// OnReportResult fills the button. Otherwise the known status is applied at once.
	/// </summary>
	void OnMoreBtnClick()
	{
		popMenu.SetActive (true);
		if (currVo.reportStatus < 0) {
			NetworkUpdater.Instance.HttpReqPictureReportStatus (OnReportResult, currVo.pictureId);
		} else {
			reportBtnLb.text = currVo.reportStatus == 1 ? "已举报" : "举报";
			reportBtn.isEnabled = currVo.reportStatus != 1;
		}
		likeBtnLb.text = currVo.likeStatus != 0 ? "取消点赞" : "点赞";
	}

	void OnReportBtnClick()
	{
		if (currVo != null) {
			Singleton<UIManager>.Instance.ShowUI (GamePanelResName.MessageReportPopPanel, currVo);
		}
		popMenu.SetActive (false);
	}

	/// <summary>
	/// Like or unlike is chosen by likeStatus 0 or non-zero. This menu path replies to
	/// OnLikeResult, which updates only the menu label, not the count or sprite.
	/// </summary>
	void OnLikeBtnClick(GameObject go)
	{
		if (currVo != null) {
			Singleton<UIManager>.Instance.ShowUI (GamePanelResName.OperatingPanel);
			if (currVo.likeStatus == 0) {
				NetworkUpdater.Instance.HttpReqPictureLike (OnLikeResult, currVo.pictureId);
			} else {
				NetworkUpdater.Instance.HttpReqPictureUnlike (OnLikeResult, currVo.pictureId);
			}
		}
		popMenu.SetActive (false);
	}

	/// <summary>
	/// Same request as the menu like, but it replies to OnLike2Result, which also updates the count
	/// and sprite.
	/// </summary>
	void OnLikeBtn2Click(GameObject go)
	{
		if (currVo != null) {
			Singleton<UIManager>.Instance.ShowUI (GamePanelResName.OperatingPanel);
			if (currVo.likeStatus == 0) {
				NetworkUpdater.Instance.HttpReqPictureLike (OnLike2Result, currVo.pictureId);
			} else {
				NetworkUpdater.Instance.HttpReqPictureUnlike (OnLike2Result, currVo.pictureId);
			}
		}
	}

	/// <summary>
	/// Applies the server's like_status and adjusts the local count instead of refetching. For
	/// example, likeNum 3 with like_status 1 gives 4, and a later 0 gives 3 again. The count never
	/// drops below 0.
	/// </summary>
	void OnLike2Result(JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		if (result == 1) {
			currVo.likeStatus = int.Parse(json["like_status"].ToString());
			likeBtnLb.text = currVo.likeStatus != 0 ? "取消点赞" : "点赞";
			if (currVo.likeStatus == 0) {
				if (currVo.likeNum > 0) {
					--currVo.likeNum;
				}
				likeSp.spriteName = "g-zan3";
			} else {
				++currVo.likeNum;
				likeSp.spriteName = "g-zan3-2";
			}
			likeCountLb.text = currVo.likeNum.ToString();
		}
		Singleton<UIManager>.Instance.CloseUI (GamePanelResName.OperatingPanel);
	}

	/// <summary>
	/// Holding the picture stops its tween. Release resets the scroll view's position and clip
	/// offset, then replays the tween from the start.
	/// </summary>
	void OnPressPic(GameObject go, bool press)
	{
		if (press) {
			twPos.enabled = false;
		} else {
			picSV.ResetPosition();
			picSV.transform.localPosition = Vector3.zero;
			picSV.panel.clipOffset = Vector2.zero;
			twPos.ResetToBeginning();
			twPos.enabled = true;
		}
	}

	/// <summary>
	/// IntResultEventArgs carry the 1-based index of the clicked item, used for the page label and
	/// for re-selection after a refresh. A PhotoInfoVo sender is shown; any other sender records an
	/// analytics event and opens the upload pop-up with argument 1.
	/// </summary>
	void OnListItemClick(object sender, System.EventArgs args)
	{
		Debug.Log(sender);
		if (args is IntResultEventArgs) {
			HomePagePicCtrl.curIndex = ((IntResultEventArgs)args).Result;
		}
		if (sender is PhotoInfoVo) {
			ShowPhoto((PhotoInfoVo)sender);
		} else {
			Umeng.Analytics.Event ("personalcenter_02_01");
			HomePagePicCtrl.Instance.isUpload = true;
			Singleton<UIManager>.Instance.ShowUI (GamePanelResName.UploadPicturePopPanel, 1);
		}
	}
	
	/// <summary>
	/// A null vo puts the page into the empty state, showing page 1 of 1 with no picture and both
	/// tips visible.
	/// </summary>
	void ShowPhoto(PhotoInfoVo vo)
	{
		currVo = vo;
		if (currVo == null) {
			deleteBtn.isEnabled = false;
			moreBtn.isEnabled = false;
			auditingToggle.selectedIndex = -1;
			currPageLb.text = "1";
			totalPageLb.text = "/" + "1";
			reasonLb.text = string.Empty;
			otherTip.SetActive(true);
			myTipLb.SetActive(true);
			picture.mainTexture = null;
		} else {
			deleteBtn.isEnabled = true;
			moreBtn.isEnabled = true;
			currPageLb.text = (HomePagePicCtrl.curIndex).ToString();
			totalPageLb.text = "/" + totalPhoto.ToString();
			// Cancels the pending image request so an earlier, slower reply can't replace the
			// picture just chosen.
			if (loader != null) {
				loader.Cancel(OnImageLoaded);
			}
			loader = HttpLoader.GetInstance (vo.GetUrl ());
			loader.Request (OnImageLoaded, vo.version);

			if (vo.isMyself) {
				auditingToggle.selectedIndex = vo.status;
				if (vo.status == 0) {
					reasonLb.text = "[E5374F]\uF06C上传风景、卡通、明星、动物、衣冠不整的不雅图片、含反动、恐怖、色情等不良元素的图片无法通过审核[-]";
				} else {
					reasonLb.text = string.Empty;
				}
				// The like box is shown to the owner only for passed photos (status 1).
				likeView.SetActive(vo.status == 1);
				myTipLb.SetActive(false);
				if (currVo.likeStatus == 0) {
					likeSp.spriteName = "g-zan3";
				} else {
					likeSp.spriteName = "g-zan3-2";
				}
			} else {
				otherTip.SetActive(false);			
				// A view is sent only the first time this uid and picture pair is seen.
				// OnLookResult saves the pair only on success, so a failed request is retried on
				// the next showing.
				if (!HasLookPicCtrl.HasLookPic(currUid, currVo.pictureId)) {
					NetworkUpdater.Instance.HttpReqPictureLook (OnLookResult, currVo.pictureId);
				}
				if (vo.likeStatus == 0) {
					likeSp.spriteName = "g-zan3";
				} else {
					likeSp.spriteName = "g-zan3-2";
				}
			}
			
			likeCountLb.text = vo.likeNum.ToString();
			viewCountLb.text = vo.lookNum.ToString();
		}
	}

	/// <summary>
	/// Clearing loader stops the next ShowPhoto from cancelling a request that has already
	/// finished.
	/// </summary>
	void OnImageLoaded(WWW www)
	{
		loader = null;
		picture.mainTexture = www.texture;
	}

	/// <summary>
	/// Rebuilds the whole board from the reply: it parses the entries, sorts them, computes the
	/// free slots, adds the owner placeholder, fills the grid and then picks the photo to show.
	/// </summary>
	void OnHttpListResult(JsonData json) {
		Singleton<UIManager>.Instance.CloseUI (GamePanelResName.OperatingPanel);
		int result = int.Parse(json["result"].ToString());
		if (result == 1) {
			if (!imageList.isActived && isActived) {
				imageList.SetActive(true);
			}
			maxPhoto = int.Parse (json["picture_max"].ToString());
			string uname = json["username"].ToString();
			JsonData list = json["list"];
			bool isMyself = (currUid == LocalDataMgr.UID);
			if (dataList == null) {
				dataList = new List<PhotoInfoVo>();
			} else {
				dataList.Clear();
			}
			hasPicPos.Clear();
			for (int i = 0; i < list.Count; ++i) {
				PhotoInfoVo vo = new PhotoInfoVo();
				vo.isMyself = isMyself;
				vo.uid = currUid;
				vo.userName = uname;
				// index is the 1-based position in reply order and is set before sorting. For
				// example, a reply [B at time 20, A at time 10] gives B index 1 and A index 2, yet
				// A comes first after the sort.
				vo.index = i + 1;
				vo.ParseJson(list[i]);
				dataList.Add(vo);
				hasPicPos.Add(vo.pictureIndex);
			}
			dataList.Sort(SortPhoto);
			
			totalPhoto = dataList.Count;
			hasPicPos.Sort();
			notHasPicPos.Clear();
			// With maxPhoto 4 and hasPicPos [1, 3], notHasPicPos becomes [2, 4] and the next
			// upload goes to slot 2.
			for(int i = 0; i < maxPhoto; i++){
				if(!hasPicPos.Contains(i + 1)){
					notHasPicPos.Add(i+1);
				}
			}
			if (notHasPicPos.Count > 0) {
				HomePagePicCtrl.uploadIndex = notHasPicPos [0];
			}
			
			if (isMyself) {
				if (dataList.Count <= 0) {
					reasonLb.text = "空荡荡的照片板，好像少了点什么呢";
					deleteBtn.gameObject.SetActive (false);
				} else {
					reasonLb.text = string.Empty;
					deleteBtn.gameObject.SetActive (true);
				}
				// The placeholder is appended after totalPhoto is set, so the page total excludes
				// it.
				if (maxPhoto > dataList.Count) {
					dataList.Add (null);
				}
			}
			
			imageList.SetDataList (dataList);

			// The first reply shows item 1. Later replies re-show curIndex if it is in range, and
			// that may be the null placeholder, which gives the empty state.
			if (dataList.Count > 0) {
				if (isFirstShow) {
					isFirstShow = false;
					HomePagePicCtrl.curIndex = 1;
					ShowPhoto(dataList[0]);
				} else {
					if (HomePagePicCtrl.curIndex <= dataList.Count) {
						ShowPhoto(dataList[HomePagePicCtrl.curIndex - 1]);
					}
				}
			} else {
				ShowPhoto (null);
			}
		}
	}

	/// <summary>
	/// Orders photos by ascending uploadtime, with the oldest first.
	/// </summary>
	private int SortPhoto(PhotoInfoVo a, PhotoInfoVo b)
	{
		return a.uploadtime - b.uploadtime;
	}

	/// <summary>
	/// Removes the deleted photo locally. If the board was full (for example 3 of 3 with no
	/// placeholder), a null placeholder is added so the upload slot appears. A list refresh is
	/// still sent afterwards and rebuilds everything.
	/// </summary>
	void OnDelResult(JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		if (result == 1) {
			int id = int.Parse(json["picture_id"].ToString());
			for (int i = 0; i < dataList.Count; ++i) {
				PhotoInfoVo vo = dataList[i];
				if (vo.pictureId == id) {
					dataList.RemoveAt(i);
					if (totalPhoto == maxPhoto) {
						dataList.Add(null);
					}
					totalPhoto--;
					break;
				}
			}
			imageList.SetDataList (dataList);
				
			// Only when the shown photo was deleted does the view jump back to the first item.
			if (currVo.pictureId == id) {
				if (dataList.Count > 0) {
					HomePagePicCtrl.curIndex = 1;
					ShowPhoto (dataList [0]);
				} else {
					ShowPhoto (null);
				}
			}
			deleteBtn.enabled = true;
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("照片删除成功!", PopType.Common);
			listGrid.Reposition();
			picListSV.ResetPosition();
		}
		Singleton<UIManager>.Instance.CloseUI (GamePanelResName.OperatingPanel);
		NetworkUpdater.Instance.HttpReqGetPictureListStatus (OnHttpListResult, currUid);
	}

	/// <summary>
	/// Marks the picture as viewed only after the server accepts the view.
	/// </summary>
	void OnLookResult(JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		if (result == 1) {
			HasLookPicCtrl.SaveLookPic(currUid, currVo.pictureId);
		}
	}

	/// <summary>
	/// Updates only the status and the menu label. The count and sprite are left as they were.
	/// </summary>
	void OnLikeResult(JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		if (result == 1) {
			currVo.likeStatus = int.Parse(json["like_status"].ToString());
			likeBtnLb.text = currVo.likeStatus != 0 ? "取消点赞" : "点赞";
		}
		Singleton<UIManager>.Instance.CloseUI (GamePanelResName.OperatingPanel);
	}

	/// <summary>
	/// Stores the fetched report status so later menu opens skip the request.
	/// </summary>
	void OnReportResult(JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		if (result == 1) {
			currVo.reportStatus = int.Parse(json["status"].ToString());
			reportBtnLb.text = currVo.reportStatus == 1 ? "已举报" : "举报";
			reportBtn.isEnabled = currVo.reportStatus != 1;
		}
	}
}
