/*
 * Runs the team-invite share popup. show picks the visible button by platform and starts listening
 * for share results; Close hides the popup and stops listening. Each share button builds an invite
 * URL from the user name and the room id and token in TeamModeDataMgr, then requests a short URL.
 * On iOS the short link is copied to the clipboard; elsewhere it is shared to QQ or WeChat.
 * isSendInviteLink ties a share to the next result event, and a successful result sends a further
 * HTTP request.
 */
using UnityEngine;
using Newtonsoft.Json;
using cn.sharesdk.unity3d;
using System.Collections.Generic;

public class TeamSharePanel {

    GameObject closeBtn;
    GameObject qqShare;
    GameObject weChatShare;
    GameObject linkShare;
    GameObject root;

    bool isSendInviteLink;

    public TeamSharePanel(GameObject go)
    {
        root = go;
        closeBtn = root.transform.Find("closeBtn").gameObject;
        qqShare = root.transform.Find("qq").gameObject;
        weChatShare = root.transform.Find("wechat").gameObject;
        linkShare = root.transform.Find("link").gameObject;

        UIEventListener.Get(closeBtn, true).onClick = OnClose;
        UIEventListener.Get(qqShare, true).onClick = OnQQ;
        UIEventListener.Get(weChatShare, true).onClick = OnWeChat;
        // The link button reuses OnQQ; show makes it visible only on iOS, so it always takes the
        // clipboard branch.
        UIEventListener.Get(linkShare, true).onClick = OnQQ;
        
    }

    public void show()
    {

        if (CommonValue.IsIOS)
        {
            linkShare.SetActive(true);

            qqShare.SetActive(false);
        }
        else
        {
            linkShare.SetActive(false);
            qqShare.SetActive(true);
        }
        root.SetActive(true);
        // Close removes the listener that show adds, so the two must be called in pairs.
        Singleton<EventManager>.Instance.AddEventListener("ShareResultMessage", OnShareRsult);
    }

    public  void Close()
    {
        root.SetActive(false);
        Singleton<EventManager>.Instance.RemoveEventListener("ShareResultMessage", OnShareRsult);
    }

	void OnClose(GameObject go){
        Close();
	}
	
	void OnQQ(GameObject go){
        if (CommonValue.IsIOS)
        {
           // The iOS link also carries the channel name.
           string url = "http://www.teamgame.example/team_invite.php?username=" + LocalDataMgr.UserName + "&team_id=" + Singleton<TeamModeDataMgr>.Instance.GroupRoomId + "&token=" + Singleton<TeamModeDataMgr>.Instance.GroupRoomToken + "&platform=" + CommonValue.ChannelName;
			NetworkUpdater.Instance.HttpReqShortUrl(OnShortUrlSetClipboard, url);
        }
        else
        {
            string url = ImplUtil.GetTeamInviteUrl(LocalDataMgr.UserName, Singleton<TeamModeDataMgr>.Instance.GroupRoomId, Singleton<TeamModeDataMgr>.Instance.GroupRoomToken);
            NetworkUpdater.Instance.HttpReqShortUrl(OnShareLinkQQ, url);
        }        
	}
	
	void OnWeChat(GameObject go){
        string url = ImplUtil.GetTeamInviteUrl(LocalDataMgr.UserName, Singleton<TeamModeDataMgr>.Instance.GroupRoomId, Singleton<TeamModeDataMgr>.Instance.GroupRoomToken);
        NetworkUpdater.Instance.HttpReqShortUrl(OnShareLinkWeChat, url);
	}

    void OnShortUrlSetClipboard(string url)
    {
        url = ParseUrlJson(url);
        if(ImplUtil.SetClipboardText(url))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("复制成功！", PopType.Common);
        }
    }

    void OnShareLinkQQ(string url)
    {
        isSendInviteLink = true;
        url = ParseUrlJson(url);
        ImplUtil.ShareTeamInviteLink(PlatformType.QQ, LocalDataMgr.UserName, url);        

        NetworkUpdater.Instance.HttpReqTeamInviteLink(null);
    }

    string ParseUrlJson(string data)
    {
        // Expects a JSON array of short-URL records and returns the first url_short, or an empty
        // string for an empty array; malformed JSON makes JsonConvert throw.
        string url = string.Empty;
        List<ShortUrlDataVO> voList = JsonConvert.DeserializeObject<List<ShortUrlDataVO>>(data);

        if (voList.Count > 0)
        {
            url = voList[0].url_short;
        }
        return url;
    }

    void OnShareLinkWeChat(string url)
    {
        url = ParseUrlJson(url);
        ImplUtil.ShareTeamInviteLink(PlatformType.WeChat, LocalDataMgr.UserName, url);
        isSendInviteLink = true;
        NetworkUpdater.Instance.HttpReqTeamInviteLink(null);
    }
    void OnShareRsult(object sender, System.EventArgs e)
    {
        // Only the first result event after a share counts: the flag is cleared before the check,
        // so a failed or non-bool result also consumes it.
        if (isSendInviteLink)
        {
            isSendInviteLink = false;
            if (e is BoolResultEventArgs)
            {
                bool result = ((BoolResultEventArgs)e).Result;
                if (result)
                {
                    NetworkUpdater.Instance.HttpReqRoomInviteLink(null);
                }
            }
        }
    }
}
