using UnityEngine;
using LitJson;

/// <summary>
/// class   UploadPicturePopPanel
/// brief	拍照或从相册选图上传；m_data 0 为头像，1 为照片墙（槽位 HomePagePicCtrl.uploadIndex）
/// </summary>
public class UploadPicturePopPanel : Mediator
{
	private GameObject	blockBtn;
	private GameObject	closeBtn;			//关闭按钮
	private GameObject	cameraBtn;			//拍照
	private GameObject	albumBtn;			//相册
	private UILabel		tipLb;
	private bool		isHeadImage;
	public UploadPicturePopPanel() { }
	//--------------------override--------------------
	public override void Init()
	{
		showMode  = UIShowMode.destroy;
		blockBtn  = GetChild("Block");
		closeBtn  = GetChild("frame/closeBtn");
		cameraBtn = GetChild("frame/cameraBtn");
		albumBtn  = GetChild("frame/albumBtn");
		tipLb     = GetChild("frame/tipLb").GetComponent<UILabel>();
	}

	protected override void OnShow()
	{
		base.OnShow();
		isHeadImage = !(m_data is int) || (int)m_data == 0;
		tipLb.text = isHeadImage ? "上传一张照片作为头像" : "上传一张照片到照片墙";
		UIEventListener.Get(blockBtn, true).onClick = OnCloseBtnClick;
		UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
		UIEventListener.Get(cameraBtn, true).onClick = OnCameraBtnClick;
		UIEventListener.Get(albumBtn, true).onClick = OnAlbumBtnClick;
	}

	protected override void OnHide()
	{
		base.OnHide();
		UIEventListener.Get(blockBtn, true).onClick = null;
		UIEventListener.Get(closeBtn, true).onClick = null;
		UIEventListener.Get(cameraBtn, true).onClick = null;
		UIEventListener.Get(albumBtn, true).onClick = null;
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		blockBtn  = null;
		closeBtn  = null;
		cameraBtn = null;
		albumBtn  = null;
		tipLb     = null;
	}
	//--------------------Handler--------------------
	private void OnCameraBtnClick(GameObject go)
	{
		PickPicture(true);
	}

	private void OnAlbumBtnClick(GameObject go)
	{
		PickPicture(false);
	}

	/// <summary>
	/// The picture is stored under the name the game downloads it by: uid.jpg for the head,
	/// uid_slot.jpg for the photo wall.
	/// </summary>
	private void PickPicture(bool fromCamera)
	{
		string fileName = isHeadImage ? LocalDataMgr.UID + ".jpg"
			: LocalDataMgr.UID + "_" + HomePagePicCtrl.uploadIndex + ".jpg";
		if (!PhotoUtil.PickAndStorePicture(fromCamera, fileName, OnPictureStored))
		{
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("功能未开放!", PopType.Common);
			return;
		}
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);
	}

	/// <summary>
	/// A photo-wall picture goes on to the photo page (it sends the upload and closes this panel);
	/// a head picture is registered here.
	/// </summary>
	private void OnPictureStored(string url)
	{
		if (!isHeadImage)
		{
			string msg = string.IsNullOrEmpty(url) ? EventName.UploadPicFailMessage : EventName.UploadPicSuccMessage;
			Singleton<EventManager>.Instance.FireEvent(msg, this, new StringResultEventArgs { Result = url });
			return;
		}
		Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
		if (string.IsNullOrEmpty(url))
		{
			Singleton<EventManager>.Instance.FireEvent(EventName.UploadHeadImageFailMessage, this, null);
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("上传头像失败", PopType.Common);
			return;
		}
		NetworkUpdater.Instance.HttpReqUploadHeadImage(new HttpCallBack(OnUploadHeadImageResult), url);
	}

	private void OnUploadHeadImageResult(JsonData json)
	{
		int result = int.Parse(json["result"].ToString());
		if (result == 1)
		{
			// The new picture is in use (HeadImage 1) at the server's new version; the old copy is
			// dropped so it is downloaded again.
			HeadImagePool.RemoveHeadImage(LocalDataMgr.UID);
			LocalDataMgr.HeadImageVersion = int.Parse(json["head_image_version"].ToString());
			LocalDataMgr.HeadImage = 1;
			UserInfoVo info = UserInfoVo.GetData(LocalDataMgr.UID);
			info.headImage = 1;
			info.headImageVersion = LocalDataMgr.HeadImageVersion;
			Singleton<EventManager>.Instance.FireEvent(EventName.UploadHeadImageSuccMessage, this, null);
			Singleton<PopMessageItemMgr>.Instance.ShowMsg("上传头像成功", PopType.Common);
			OnCloseBtnClick(null);
		}
	}
}
