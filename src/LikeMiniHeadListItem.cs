/*
 * A list cell showing a small avatar: SetData reads uid and three head fields from a JsonData row
 * into a HeadIconBox, and a click fires the PersonalCenterPanel event with that uid.
 */
using System;
using UnityEngine;
using LitJson;

public class LikeMiniHeadListItem : UIBaseItem
{
    private HeadIconBox headIconBox;
    private String uid;

    public LikeMiniHeadListItem() : base()
    {
    }

    public LikeMiniHeadListItem(GameObject obj) : base(obj)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        UISprite headIcon = GetChild("headIcon").GetComponent<UISprite>();
        UITexture headImage = GetChild("headImage").GetComponent<UITexture>();
        // HeadIconBox gets both the built-in icon sprite and the texture for an uploaded image.
        headIconBox = new HeadIconBox(headIcon, headImage);
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        headIconBox.Dispose();
        headIconBox = null;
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
        // Null data leaves the avatar and uid from the previous row, so a click still fires with
        // the old uid.
        var hasData = data != null;
        if (hasData)
        {
            JsonData obj = data as JsonData;
            uid = obj["uid"].ToString();
            int headIconVal = int.Parse(obj["head"].ToString());
            int headImageVal = int.Parse(obj["head_image"].ToString());
            int headImageVersion = int.Parse(obj["head_image_version"].ToString());
            headIconBox.SetHeadId(uid, headIconVal, headImageVal, headImageVersion);
        }
    }

    private void OnItemClick(GameObject go)
    {
        Singleton<EventManager>.Instance.FireEvent(GamePanelResName.PersonalCenterPanel, uid);
    }
}
