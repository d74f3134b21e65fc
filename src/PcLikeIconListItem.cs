/*
 * A ranking cell for a user's likes: SetData fills the avatar and name from a JsonData row, writes
 * like_num into the shared UserInfoVo cache for that uid, and shows its formatted count, and a
 * click opens UserInfoPopPanel for the uid. Because the count is written through the cache, a
 * changed count raises INFO_CHANGED on that user's entry.
 */
using System;
using LitJson;
using UnityEngine;

public class PcLikeIconListItem : UIBaseItem
{

    private String uid;
    private UISprite headIcon;
    private HeadIconBox headIconBox;
    private UILabel nameLb;
    private UILabel likeLb;

    public PcLikeIconListItem() : base()
    {
    }

    public PcLikeIconListItem(GameObject obj) : base(obj)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        headIcon = GetChild("headIcon").GetComponent<UISprite>();
        UITexture headImage = GetChild("headImage").GetComponent<UITexture>();
        headIconBox = new HeadIconBox(headIcon, headImage);
        // The whole item takes clicks through the handler set in OnActive.
        headIconBox.canClick = false;
        nameLb = GetChild("Label").GetComponent<UILabel>();
        likeLb = GetChild("countLb").GetComponent<UILabel>();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        headIconBox.Dispose();
        headIcon = null;
        headIconBox = null;
        nameLb = null;
        likeLb = null;
    }

    protected override void OnActive(Boolean value)
    {
        if (value)
        {
            UIEventListener.Get(gameObject).onClick = OnItemClick;
        }
        else
        {
            UIEventListener.Get(gameObject).onClick = null;
        }
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        var hasData = data != null;
        if (hasData)
        {
            JsonData obj = data as JsonData;
            uid = obj["uid"].ToString();
            int headIconVal = int.Parse(obj["head"].ToString());
            int headImageVal = int.Parse(obj["head_image"].ToString());
            int headImageVersion = int.Parse(obj["head_image_version"].ToString());
            headIconBox.SetHeadId(uid, headIconVal, headImageVal, headImageVersion);
            nameLb.text = obj["username"].ToString();

            // GetData creates and caches an entry for a uid it has not seen yet.
            var vo = UserInfoVo.GetData(uid);

            vo.likeNum = int.Parse(obj["like_num"].ToString());

            // Formats through GetFormatLike, e.g. a like_num of 12345 shows "12.34k".
            likeLb.text = vo.GetFormatLike();
        }
    }

    private void OnItemClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.UserInfoPopPanel, uid);
    }
}
