/*
 * Shows the user's daily and total counts from the share info response, their share link, and a QR
 * code of that link that can be saved to the album or copied. Each time the page is shown it
 * requests the share info, then a short URL, then the QR image, in that chain. The isShowing flag
 * and the null checks on labels let late callbacks return without touching a hidden or disposed
 * page. The save button stays disabled until the QR texture has arrived.
 */
using UnityEngine;

public class PptAwardPage : UIBaseItem
{
    private GameObject awardBtn;
    private UIButton saveBtn;
    private GameObject copyBtn;
    private UILabel todayLb;
    private UILabel totalLb;
    private UILabel myurlLb;
    private UITexture qrcodeImage;
    private string myUrl;
    private GameObject loadingIcon;
    private HttpLoader loader;
    /// <summary>
    /// True from onShow until onHide, and checked by each network callback before it updates the
    /// page.
    /// </summary>
    private bool isShowing;

    public PptAwardPage(GameObject go)
        : base(go)
    {

    }

    protected override void OnConfig()
    {
        base.OnConfig();
        awardBtn = GetChild("awardBtn");
        saveBtn = GetChild("saveBtn").GetComponent<UIButton>();
        copyBtn = GetChild("copyBtn");

        todayLb = GetChild("todayBox/valueLb").GetComponent<UILabel>();
        totalLb = GetChild("totalBox/valueLb").GetComponent<UILabel>();
        myurlLb = GetChild("myurlBox/valueLb").GetComponent<UILabel>();

        qrcodeImage = GetChild("qrcodeImage").GetComponent<UITexture>();
        loadingIcon = GetChild("qrcodeImage/loading");
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        awardBtn = null;
        saveBtn = null;
        copyBtn = null;

        todayLb = null;
        totalLb = null;
        myurlLb = null;

        qrcodeImage = null;
        loadingIcon = null;
        if (loader != null)
            loader.Cancel(OnImageLoaded);
        loader = null;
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
        UIEventListener.Get(awardBtn, true).onClick = OnAwardBtnClick;
        UIEventListener.Get(saveBtn.gameObject, true).onClick = OnQrcodeBtnClick;
        UIEventListener.Get(awardBtn, true).onClick = OnAwardBtnClick;
        UIEventListener.Get(copyBtn, true).onClick = OnCopyBtnClick;
    }

    private void removeEvents()
    {
        UIEventListener.Get(awardBtn, true).onClick = null;
        UIEventListener.Get(saveBtn.gameObject, true).onClick = null;
        UIEventListener.Get(awardBtn, true).onClick = null;
        UIEventListener.Get(copyBtn, true).onClick = null;
    }

    private void onShow()
    {
        isShowing = true;
        // The loading icon and the disabled save button remain until OnImageLoaded, so saving
        // cannot run before a texture is set.
        loadingIcon.SetActive(true);

        saveBtn.isEnabled = false;
        // Unlike FindFriendPage, this page requests the share info on every show, even when the
        // URL is already cached.
        NetworkUpdater.Instance.HttpReqGetMyShareInfo(OnHttpResult);
    }

    private void onHide()
    {
        isShowing = false;
        if (loader != null)
            loader.Cancel(OnImageLoaded);
    }

    private void OnAwardBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("share_01");

        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.InvitePhoneUserPanel, null);
    }

    private void OnQrcodeBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("share_02");

        // The file name is built from SecretInfo.ToMd5 of the share URL, giving names of the form
        // BomberMan_qrcode_<value>.png.
        Texture2D texture = (Texture2D)qrcodeImage.mainTexture;
        string fileName = SecretInfo.ToMd5(LocalDataMgr.MyURL);
        fileName = string.Format("BomberMan_qrcode_{0}.png", fileName);
        // A message appears only when the save returns true; a failed save shows nothing.
        if (ImplUtil.SaveImageToAlbum(texture, fileName))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("保存成功!", PopType.Common);
        }
    }

    private void OnCopyBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("share_03");
        // Copying is refused until the share URL is known, and a failed clipboard write shows no
        // message.
        if (string.IsNullOrEmpty(LocalDataMgr.MyURL))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("链接尚未加载完成！", PopType.Common);
        }
        else if (ImplUtil.SetClipboardText(LocalDataMgr.MyURL))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("复制成功！", PopType.Common);
        }
    }

    private void OnHttpResult(LitJson.JsonData json)
    {
        // A response that arrives after hide or dispose is dropped.
        if (!isShowing || todayLb == null)
            return;
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            // Both counts are shown as the raw JSON text.
            todayLb.text = json["sweet_num_day"].ToString();
            totalLb.text = json["sweet_num_all"].ToString();

            ShorUrlDownloadCtrl.Instance.GetShortUrl((url) =>
                {
                    // The check runs again because the short URL comes back in a later callback,
                    // and the page may have closed by then.
                    if (!isShowing || myurlLb == null)
                        return;
                    myurlLb.text = LocalDataMgr.MyURL;
                    LoadQrCodeImage();

                });


        }
    }

    void LoadQrCodeImage()
    {
        if (loader != null)
            loader.Cancel(OnImageLoaded);

        string url = LocalDataMgr.MyURL;
        url = "http://api.k780.com:88/?app=qr.get&level=L&size=8&data=" + WWW.EscapeURL(url);
        loader = HttpLoader.GetInstance(url, true);
        loader.Request(OnImageLoaded, 0);
    }

    private void OnImageLoaded(WWW www)
    {
        qrcodeImage.mainTexture = www.texture;
        loader = null;
        loadingIcon.SetActive(false);
        // The save button is enabled only after a texture has been set.
        saveBtn.isEnabled = true;
    }
}
