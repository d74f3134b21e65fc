/*
 * A cell in a grid of uploaded head images. Null data shows an add slot whose click opens the
 * upload panel. JsonData shows the image and a tip chosen through EasyToggle, and a click fires
 * "selected_head_image". SetData toggles the add part and the image part together, so they never
 * show at once.
 */
using System;
using LitJson;
using UnityEngine;

public class PcHeadImageListItem : UIBaseItem
{
    public GameObject selectedIcon;

    private HeadIconBox headIconBox;
    private GameObject addIcon;
    private GameObject imageBox;
    private EasyToggle easyToggle;

    private String uid;

    public PcHeadImageListItem() : base()
    {
    }

    public PcHeadImageListItem(GameObject obj) : base(obj)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        addIcon = GetChild("addIcon");
        imageBox = GetChild("imageBox");
        selectedIcon = GetChild(imageBox, "selectedIcon");
        UITexture headImage = GetChild(imageBox, "headImage").GetComponent<UITexture>();
        // No icon sprite is passed, so only the texture is drawn.
        headIconBox = new HeadIconBox(null, headImage);
        easyToggle = new EasyToggle();
        // The order of these calls sets the toggle indices: 0 is unpassedTip and 1 is passedTip.
        easyToggle.Add(GetChild(imageBox, "unpassedTip"));
        easyToggle.Add(GetChild(imageBox, "passedTip"));
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        headIconBox.Dispose();
        easyToggle.Dispose();
        selectedIcon = null;
        addIcon = null;
        imageBox = null;
        headIconBox = null;
        easyToggle = null;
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
        addIcon.SetActive(!hasData);
        imageBox.SetActive(hasData);
        if (hasData)
        {
            JsonData obj = data as JsonData;
            int headIconVal = int.Parse(obj["head"].ToString());
            int headImageVal = int.Parse(obj["head_image"].ToString());
            int headImageVersion = int.Parse(obj["head_image_version"].ToString());
            headIconBox.SetHeadId(uid, headIconVal, headImageVal, headImageVersion);
            int status = int.Parse(obj["head"].ToString());
            easyToggle.selectedIndex = status;
        }
    }

    private void OnItemClick(GameObject go)
    {
        if (data == null)
        {
            // isUpload is cleared before the upload panel is opened with the argument 0.
            HomePagePicCtrl.Instance.isUpload = false;
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.UploadPicturePopPanel, 0);
        }
        else
        {
            Debug.LogError("PcHeadImageListItem.OnItemClick()");
            Singleton<EventManager>.Instance.FireEvent("selected_head_image", data);
        }
    }
}
