// Stand-in for a device part: the native bridge of the phone (share sheet, launch link, SMS, contacts, photo
// album, clipboard). None of these devices is here: sharing goes to the ShareSDK component, which answers that
// the platform is not available; SMS, album and clipboard answer "not available"; there is no launch link and no
// contact.
using System.IO;
using UnityEngine;
using cn.sharesdk.unity3d;

/// <summary>
/// 原生接口：分享、启动参数、短信、通讯录、相册、剪贴板。
/// </summary>
public class ImplUtil
{
	/// <summary>
	/// 分享组件，MainEntry.Awake 设置
	/// </summary>
	public static ShareSDK ssdk;

	/// <summary>
	/// 启动本应用的链接参数（"room=1&amp;token=..."），没有时为空串
	/// </summary>
	public static string GetUriData()
	{
		return string.Empty;
	}

	/// <summary>
	/// 分享一张截图（persistentDataPath 下的文件名）
	/// </summary>
	public static void ShareContent(string fileName)
	{
		ShareContent content = new ShareContent();
		content.SetImagePath(Path.Combine(Application.persistentDataPath, fileName));
		content.SetShareType(ContentType.Image);
		Share(PlatformType.WeChat, content);
	}

	/// <summary>
	/// 分享自己的邀请链接；id 是调用方（按钮）的标识
	/// </summary>
	public static void ShareLink(string url, int id)
	{
		ShareContent content = new ShareContent();
		content.SetTitle(Application.productName);
		content.SetText(url);
		content.SetUrl(url);
		content.SetShareType(ContentType.Webpage);
		Share(PlatformType.WeChat, content);
	}

	/// <summary>
	/// 分享房间邀请链接
	/// </summary>
	public static void ShareInviteLink(PlatformType platform, string userName, int roomId)
	{
		string url = "http://www.party-room.example/room_invite.php?username=" + WWW.EscapeURL(userName) + "&room=" + roomId + "&platform=" + CommonValue.ChannelName;
		ShareContent content = new ShareContent();
		content.SetTitle(Application.productName);
		content.SetText(userName + "邀请你加入房间" + roomId);
		content.SetUrl(url);
		content.SetShareType(ContentType.Webpage);
		Share(platform, content);
	}

	/// <summary>
	/// 组队邀请的长链接
	/// </summary>
	public static string GetTeamInviteUrl(string userName, int teamId, string token)
	{
		return "http://www.teamgame.example/team_invite.php?username=" + WWW.EscapeURL(userName) + "&team_id=" + teamId + "&token=" + token + "&platform=" + CommonValue.ChannelName;
	}

	/// <summary>
	/// 分享组队邀请链接
	/// </summary>
	public static void ShareTeamInviteLink(PlatformType platform, string userName, string url)
	{
		ShareContent content = new ShareContent();
		content.SetTitle(Application.productName);
		content.SetText(userName + "邀请你加入队伍");
		content.SetUrl(url);
		content.SetShareType(ContentType.Webpage);
		Share(platform, content);
	}

	static void Share(PlatformType platform, ShareContent content)
	{
		if (ssdk == null)
		{
			Debug.LogWarning("ImplUtil: no ShareSDK component, nothing is shared");
			return;
		}
		ssdk.ShareContent(platform, content);
	}

	/// <summary>
	/// 发短信。0 已交给短信程序（结果稍后以 "SendSMS:&lt;code&gt;" 发给 receiverGoName），1 设备没有短信功能
	/// </summary>
	public static int SendSMS(string receiverGoName, string phone, string msg)
	{
		return 1;
	}

	/// <summary>
	/// 通讯录："名字,号码;名字,号码"，不能读取时为空串
	/// </summary>
	public static string GetAddressBook()
	{
		return string.Empty;
	}

	/// <summary>
	/// 保存图片到相册，成功返回 true
	/// </summary>
	public static bool SaveImageToAlbum(Texture2D texture, string fileName)
	{
		Debug.LogWarning("ImplUtil: no photo album, " + fileName + " is not saved");
		return false;
	}

	/// <summary>
	/// 复制到剪贴板，成功返回 true
	/// </summary>
	public static bool SetClipboardText(string text)
	{
		Debug.LogWarning("ImplUtil: no clipboard, the text is not copied");
		return false;
	}
}
