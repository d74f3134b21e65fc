using LitJson;

/// <summary>
/// One reply someone left to a post of the local player, from an entry of "list" in the
/// message_reply_list reply: content is the reply, to_content the post it answers.
/// </summary>
public class ReplyMessageVO
{
	public string uid;
	public string username;
	public int sex;
	public int head;
	public int head_image;
	public int head_image_version;
	public int time;
	public string content;
	public string to_content;

	public ReplyMessageVO(JsonData json)
	{
		uid = json["uid"].ToString();
		username = json["username"].ToString();
		sex = int.Parse(json["sex"].ToString());
		head = int.Parse(json["head"].ToString());
		head_image = int.Parse(json["head_image"].ToString());
		head_image_version = int.Parse(json["head_image_version"].ToString());
		time = int.Parse(json["time"].ToString());
		content = json["content"].ToString();
		to_content = json["to_content"].ToString();
	}
}
