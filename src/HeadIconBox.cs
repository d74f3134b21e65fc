/*
 * Shows a user's avatar as a built-in sprite and, for users with an uploaded picture, as a texture
 * taken from HeadImagePool or downloaded through DownloadHeadImage. SetHeadId is the entry point,
 * and every call bumps headRequest so that only the newest call's download can write into the
 * texture. When clicking is enabled, a click opens the user info popup for the stored uid. Dispose
 * drops the widget references, and download results that arrive later find no texture to write
 * into.
 */
using LitJson;
using UnityEngine;

public class HeadIconBox : System.IDisposable
{
    private UISprite headIcon;
    private UITexture headImage;

    private int imageVersion;
    private HttpLoader loader;
    private string uid;
    /// <summary>
    /// Counts SetHeadId calls; a download callback compares the value it captured against this
    /// field and drops results from earlier calls.
    /// </summary>
    private int headRequest;


    public HeadIconBox(UISprite icon, UITexture image)
    {
        this.headIcon = icon;
        this.headImage = image;
        this.canClick = true;
    }

    private bool _canClick;
    /// <summary>
    /// Without a BoxCollider on the sprite, the flag is forced to false whatever is assigned;
    /// otherwise the collider's enabled state follows the value.
    /// </summary>
    public bool canClick
    {
        get
        {
            return this._canClick;
        }
        set
        {
            BoxCollider c = null;
            if (this.headIcon != null)
            {
                c = this.headIcon.GetComponent<BoxCollider>();
            }

            if (c == null)
            {
                this._canClick = false;
            }
            else
            {
                this._canClick = value;
                c.enabled = value;
            }            
        }
    }

    public void Dispose()
    {
        this.headIcon = null;
        this.headImage = null;

        if (this.loader != null)
        {
            this.loader.Cancel(OnImageLoaded);
        }

        this.loader = null;
    }


    /// <summary>
    /// 设置头像；
    /// </summary>
    /// <param name="headId">不是图片时，headId有效</param>
    /// <param name="imageId">看是否是图片，通过图片的唯一ID</param>
    /// <param name="imageVersion">图片的版本号，如果判断本地版本与服务器是否是同一个版本，如果不是重新下载</param>
    /// 
    public void SetHeadId(string uid, int headId, int imageId = 0, int imageVersion = 0)
    {
        this.uid = uid;
        this.imageVersion = imageVersion;
        // Example: two quick calls make headRequest 1 and then 2, so the first call's download
        // callback still holds 1 and is ignored.
        this.headRequest++;
        if (this.headIcon != null)
        {
            this.headIcon.gameObject.SetActive(true);
            // headId 3 yields the sprite name "y-touxiang3".
            this.headIcon.spriteName = "y-touxiang" + headId;
        }

        // imageId 1 marks an uploaded picture, which is looked up by uid and version before any
        // download is started.
        if (imageId == 1)
        {
            if (this.headImage != null)
            {
                this.headImage.gameObject.SetActive(true);
            }

            if (this.loader != null)
            {
                this.loader.Cancel(OnImageLoaded);
            }

            var tex = HeadImagePool.GetHeadImage(uid, imageVersion);
            if (tex != null)
            {
                headImage.mainTexture = tex;
            }
            else
            {

                int request = this.headRequest;
                DownloadHeadImage.Instance.LoadHeadImage(uid, t => { if (request == this.headRequest) LoadHeadFinish(t); }, imageVersion);

            }

            if (this.canClick)
            {
                UIEventListener.Get(this.headIcon.gameObject, true).onClick = OnHeadClick;
            }
                

        }
        else
        {
            if (this.headImage != null)
            {
                this.headImage.gameObject.SetActive(false);
            }
            // Without a picture, the click handler is attached only when headId is positive.
            if (this.canClick && headId > 0)
            {
                UIEventListener.Get(this.headIcon.gameObject, true).onClick = OnHeadClick;
            }            
        }
    }

    void LoadHeadFinish(Texture2D text)
    {
        // Covers a download that finishes after Dispose has cleared headImage.
        if (headImage == null)
        {
            return;
        }
        headImage.mainTexture = text;
    }

    void OnImageLoaded(WWW www)
    {
        this.loader = null;
        if (this.headImage != null)
        {
            this.headImage.mainTexture = www.texture;
        }
    }

    void OnHeadClick(GameObject go)
    {
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.UserInfoPopPanel, uid);
    }
}
