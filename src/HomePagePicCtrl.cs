/// <summary>
/// Keeps picture state behind one lazily created instance: an upload flag, a download URL prefix
/// and two static counters.
/// </summary>
public class HomePagePicCtrl
{

    private static HomePagePicCtrl _instance;//单例

    /// <summary>
    /// Both counters are static, so they are shared regardless of instance, and start at 1.
    /// </summary>
    public static int curIndex = 1;
    public static int uploadIndex = 1;
    public bool isUpload = false;


    public string downLoadUrlPre = "http://avatar.storage.example/pic/";

    public HomePagePicCtrl()
    {

    }

    public static HomePagePicCtrl Instance
    {
        get
        {
            // The first read creates the instance and later reads return it.
            if (_instance == null)
            {
                _instance = new HomePagePicCtrl();
            }
            return _instance;
        }
    }
}
