/*
 * Saves a QR texture bundled in Resources to the device album when the save button is pressed, and
 * shows a message on success. The click handler is attached on show and removed on hide.
 */
using UnityEngine;

public class PptWechatPage : UIBaseItem
{
    private GameObject saveBtn;

    public PptWechatPage(GameObject go)
        : base(go)
    {

    }

    protected override void OnConfig()
    {
        base.OnConfig();
        saveBtn = GetChild("saveBtn");
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        saveBtn = null;
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        if (value)
        {
            addEvents();
            onShow();
        }
        else
        {
            removeEvents();
            onHide();
        }
    }

    private void addEvents()
    {
        UIEventListener.Get(saveBtn, true).onClick = OnQrcodeBtnClick;
    }

    private void removeEvents()
    {
        UIEventListener.Get(saveBtn.gameObject, true).onClick = null;
    }

    private void onShow()
    {

    }

    private void onHide()
    {

    }

    private void OnQrcodeBtnClick(GameObject go)
    {
        // The texture is loaded from Resources and saved under a fixed file name; a message
        // appears only when the save returns true.
        ResourceRequest rs = Resources.LoadAsync<Texture2D>("Textures/Share/qrcode_for_gh_d7fe2975363f_256");
        Texture2D texture = (Texture2D)rs.asset;
        if (ImplUtil.SaveImageToAlbum(texture, "qrcode_for_gh_d7fe2975363f.png"))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("保存成功!", PopType.Common);
        }
    }
}
