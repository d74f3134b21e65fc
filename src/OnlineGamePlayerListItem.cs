/*
 * Renders one slot of the matchmaking player list from a player id. An id of 0, or data that is
 * not a long, shows the waiting box, and a positive id shows the ready box with head, level, sex
 * and names. Profile data comes from the UserInfoVo cache. When that entry is not valid, it is
 * requested over HTTP and applied only if the item still shows the same id.
 */
using UnityEngine;

public class OnlineGamePlayerListItem : UIBaseItem
{
    private HeadIconBox headIconBox;
    private UILabel nameLb;
    private UILabel remarkLb;
    private UISprite sexIcon;

    private LevelInfoBox levelInfoBox;

    private UITable table;
    private EasyToggle toggle;

    /// <summary>
    /// Id string of the player this item now shows, empty when it shows none; used to drop replies
    /// for an earlier id.
    /// </summary>
    private string currUid;

    public OnlineGamePlayerListItem()
        : base()
    {	
    }

    public OnlineGamePlayerListItem(GameObject obj)
        : base(obj)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();

        var headIcon = GetChild("readyBox/headIconBox/headIcon").GetComponent<UISprite>();
        var headImage = GetChild("readyBox/headIconBox/headImage").GetComponent<UITexture>();

        this.headIconBox = new HeadIconBox(headIcon, headImage);
        // Head clicks are switched off in list slots.
        this.headIconBox.canClick = false;

        this.table = GetChild("readyBox/tableBox").GetComponent<UITable>();
        this.sexIcon = GetChild("readyBox/tableBox/sexIcon").GetComponent<UISprite>();
        this.nameLb = GetChild("readyBox/tableBox/nameLb").GetComponent<UILabel>();
        this.remarkLb = GetChild("readyBox/remarkLb").GetComponent<UILabel>();

        this.levelInfoBox = new LevelInfoBox(GetChild("readyBox/levelIcon"), "tableBox/starLb", "tableBox/itemList");
        this.levelInfoBox.levelLb = GetChild("readyBox/levelIcon/tableBox/0Label").GetComponent<UILabel>();
        //默认设置为不显示
        this.levelInfoBox.showStars = false;

        // Index 0 is the waiting box and 1 the ready box; UpdateData is the only place that
        // selects 1.
        this.toggle = new EasyToggle(GetChild("waitingBox"), GetChild("readyBox"));
    }

    protected override void OnDispose()
    {
        base.OnDispose();

        this.headIconBox.Dispose();
        this.levelInfoBox.Dispose();
        this.toggle.Dispose();

        this.table = null;
        this.headIconBox = null;
        this.nameLb = null;
        this.remarkLb = null;
        this.sexIcon = null;
        this.levelInfoBox = null;
        this.toggle = null;
        this.currUid = string.Empty;
    }

    public override void SetData(object data)
    {
        base.SetData(data);


        // Cleared first so that a pending HTTP reply for a previous id no longer matches.
        currUid = string.Empty;

        if (data is long)
        {
            this.SetActive(true);

            var uid = (long)data;
            var isValid = uid > 0;

            this.levelInfoBox.gameObject.SetActive(isValid);
            this.sexIcon.gameObject.SetActive(isValid);
            this.nameLb.gameObject.SetActive(isValid);

            if (uid > 0)
            {
                currUid = data.ToString();
                var vo = UserInfoVo.GetData(currUid);
                if (vo.IsValid())
                {
                    UpdateData(vo);
                }
                else
                {
                    // The slot shows waiting until OnHttpResult fills the cache entry.
                    this.toggle.selectedIndex = 0;
                    NetworkUpdater.Instance.HttpReqUserInfoByUID(OnHttpResult, vo.uid);
                }
            }
            else
            {
                this.toggle.selectedIndex = 0;
            }
        }
        else
        {
            this.toggle.selectedIndex = 0;
        }
    }

    void OnHttpResult(LitJson.JsonData json)
    {
        if (json == null)
        {
            return;
        }
        // result 1 marks success. The reply's fid names the user, and the parsed data is stored in
        // the cache even when the item has moved on to another id.
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            //根据 uid 相匹配
            var vo = UserInfoVo.GetData(json["fid"].ToString());
            vo.ParseJson(json);
            if (vo.uid == currUid)
            {
                UpdateData(vo);
            }
        }
    }

    protected void UpdateData(UserInfoVo vo)
    {
        this.toggle.selectedIndex = 1;

        headIconBox.SetHeadId(vo.uid, vo.headIcon, vo.headImage, vo.headVer);

        levelInfoBox.SetTotalStar(vo.star);
        // Sex 1 selects "g-nan"; any other value selects "g-nv".
        sexIcon.spriteName = vo.sex != 1 ? "g-nv" : "g-nan";
        nameLb.text = vo.userName;
        remarkLb.text = vo.nickName;
        // Lays the table out again after its sex icon and name have changed.
        table.Reposition();
    }
}
