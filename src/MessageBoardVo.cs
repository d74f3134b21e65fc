using LitJson;

/// <summary>
/// One post of a message board, from an entry of "list" in the get_message_list reply. The raw
/// entry stays in json: a reply carries the text it answers in json["to_content"] (empty for a
/// plain post).
/// </summary>
public class MessageBoardVo
{
	public int msgId;
	public string uid;
	public string userName;
	public int sex;
	public int iconId;
	public int imageId;
	public int imageVersion;
	public int time;
	public string content;
	public int likeNum;
	/// <summary>
	/// 1 when the local player likes the post.
	/// </summary>
	public int likeStatus;
	/// <summary>
	/// Position on the board, counted from 0 in the order the server sends.
	/// </summary>
	public int index;
	/// <summary>
	/// -1 until asked; then 1 when the local player has reported the post, else 0.
	/// </summary>
	public int reportStatus = -1;
	public bool isDeleted;
	public JsonData json;

	public MessageBoardVo(JsonData json, int index)
	{
		this.json = json;
		this.index = index;
		msgId = int.Parse(json["message_id"].ToString());
		uid = json["uid"].ToString();
		userName = json["username"].ToString();
		sex = int.Parse(json["sex"].ToString());
		iconId = int.Parse(json["head"].ToString());
		imageId = int.Parse(json["head_image"].ToString());
		imageVersion = int.Parse(json["head_image_version"].ToString());
		time = int.Parse(json["time"].ToString());
		content = json["content"].ToString();
		likeNum = int.Parse(json["like_num"].ToString());
		likeStatus = int.Parse(json["like_status"].ToString());
	}
}
