using LitJson;

/// <summary>
/// One photo of a player's photo wall, from an entry of "list" in the get_picture_list_status
/// reply. The owner fields (uid, userName, isMyself) and index are set by the page that asks.
/// </summary>
public class PhotoInfoVo
{
	public string uid;
	public string userName;
	public bool isMyself;
	/// <summary>
	/// 1-based position in the reply's list.
	/// </summary>
	public int index;

	public int pictureId;
	/// <summary>
	/// The wall slot (1..picture_max) the photo sits in; it names the stored file.
	/// </summary>
	public int pictureIndex;
	/// <summary>
	/// Review state: 0 refused, 1 passed, 2 under review.
	/// </summary>
	public int status;
	public int likeNum;
	/// <summary>
	/// 1 when the local player likes the photo.
	/// </summary>
	public int likeStatus;
	public int lookNum;
	/// <summary>
	/// -1 until asked; then 1 when the local player has reported the photo, else 0.
	/// </summary>
	public int reportStatus = -1;
	public int uploadtime;
	public int version;

	public void ParseJson(JsonData json)
	{
		pictureId = int.Parse(json["picture_id"].ToString());
		pictureIndex = int.Parse(json["index"].ToString());
		status = int.Parse(json["status"].ToString());
		likeNum = int.Parse(json["like_num"].ToString());
		likeStatus = int.Parse(json["like_status"].ToString());
		lookNum = int.Parse(json["look_num"].ToString());
		uploadtime = int.Parse(json["upload_time"].ToString());
		version = int.Parse(json["version"].ToString());
	}

	/// <summary>
	/// The stored photo: uid_slot.jpg under the photo wall's storage, as DownloadHeadImage loads it.
	/// </summary>
	public string GetUrl()
	{
		return HomePagePicCtrl.Instance.downLoadUrlPre + uid + "_" + pictureIndex + ".jpg";
	}

	/// <summary>
	/// The thumbnail the storage keeps beside the photo: uid_slot_small.jpg.
	/// </summary>
	public string GetSmallUrl()
	{
		return HomePagePicCtrl.Instance.downLoadUrlPre + uid + "_" + pictureIndex + "_small.jpg";
	}
}
