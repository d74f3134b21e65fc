/*
 * Renders one fan-list row from a JSON record: avatar, sex icon, name, a level built from the star
 * total, follow and fan counts, a mutual-relation icon and an optional remark. While active,
 * tapping the row opens the user info panel. moreBtn opens a pop-up menu whose menuBtn closes it
 * and opens remark editing, but only when the stored relation is at least 2. The relation from the
 * last SetData is kept in a field for that later check.
 */
using UnityEngine;
using LitJson;

public class RpFansListItem : UIBaseItem {

    private string uid;
    private HeadIconBox headIconBox;
    private UILabel nameLb;
    private UILabel followLb;
    private UILabel fansLb;
    private UILabel remarkLb;
    private UISprite sexIcon;
    private LevelInfoBox levelInfoBox;
    private GameObject moreBtn;
    private GameObject bouthIcon;
    private UIPopMenuBase menuBox;
    private GameObject menuBtn;
    private Vector3 namePos;
    /// <summary>
    /// Relation value from the last SetData. OnMenuBtnClick reads it to decide whether remark
    /// editing is allowed, and 3 also shows bouthIcon.
    /// </summary>
    private int relation;

    public RpFansListItem() {
    }

    public RpFansListItem(GameObject obj) : base(obj) {
    }

    protected override void OnConfig() {
        base.OnConfig();

        UISprite headIcon = GetChild("headIconBox/headIcon").GetComponent<UISprite>();
        UITexture headImage = GetChild("headIconBox/headImage").GetComponent<UITexture>();
        headIconBox = new HeadIconBox(headIcon, headImage);
        nameLb = GetChild("nameLb").GetComponent<UILabel>();
        followLb = GetChild("followLb").GetComponent<UILabel>();
        fansLb = GetChild("fansLb").GetComponent<UILabel>();
        remarkLb = GetChild("remarkLb").GetComponent<UILabel>();
        sexIcon = GetChild("sexIcon").GetComponent<UISprite>();
        // LevelInfoBox receives the levelIcon root with paths relative to it. Its level label is
        // then assigned separately, from a path that starts at the row.
        levelInfoBox = new LevelInfoBox(GetChild("levelIcon"), "tableBox/starLb", "tableBox/itemList");
        levelInfoBox.levelLb = GetChild("levelIcon/tableBox/0Label").GetComponent<UILabel>();
        moreBtn = GetChild("moreBtn");
        bouthIcon = GetChild("bouthIcon");
        menuBox = new UIPopMenuBase(GetChild("menuBox"));
        menuBtn = GetChild("menuBox/menuBtn");

        bouthIcon.SetActive(false);
        namePos = nameLb.transform.localPosition;
    }

    protected override void OnDispose() {
        base.OnDispose();

        // The three helper objects are disposed before their references are nulled, so they can
        // release what they hold.
        headIconBox.Dispose();
        levelInfoBox.Dispose();
        menuBox.Dispose();

        headIconBox = null;
        nameLb = null;
        followLb = null;
        fansLb = null;
        sexIcon = null;
        levelInfoBox = null;
        moreBtn = null;
        bouthIcon = null;
        menuBox = null;
        menuBtn = null;
    }

    public override void SetData(object data) {
        base.SetData(data);

        if (data is JsonData) {
            JsonData json = data as JsonData;
            // The fan's id is read from "fid" and used for the avatar, the remark lookup, and
            // every panel opened later.
            uid = json["fid"].ToString();

            int head = int.Parse(json["head"].ToString());
            int headImage = int.Parse(json["head_image"].ToString());
            int version = int.Parse(json["head_image_version"].ToString());
            headIconBox.SetHeadId(uid, head, headImage, version);

            int sex = int.Parse(json["sex"].ToString());
            sexIcon.spriteName = sex == 1 ? "g-nan" : "g-nv";
            nameLb.text = json["username"].ToString();

            relation = int.Parse(json["relation"].ToString());
            bouthIcon.SetActive(relation == 3);
            int star = int.Parse(json["star"].ToString());
            // The raw star total is passed on, and LevelInfoBox turns it into the displayed level.
            levelInfoBox.SetTotalStar(star);

            // Counts are inserted as the raw JSON text; for example, a follow_num of 12 gives "关注
            // 12".
            followLb.text = string.Format("关注 {0}", json["follow_num"].ToString());
            fansLb.text = string.Format("粉丝 {0}", json["fans_num"].ToString());

            UserInfoVo userInfo = UserInfoVo.GetData(uid);
            SetRemark(userInfo.remark);
        }
    }

    protected void SetRemark(string value) {
        Vector3 offsetPos = Vector3.zero;
        if (string.IsNullOrEmpty(value)) {
            remarkLb.text = string.Empty;

        } else {
            remarkLb.text = string.Format("({0})", value);
            offsetPos.y = 5f;
        }
        nameLb.transform.localPosition = namePos + offsetPos;
    }

    protected override void OnActive(bool value) {
        base.OnActive(value);

        if (value) {
            // All three handlers are assigned on activation and cleared on deactivation, so a
            // hidden row ignores taps on the row, moreBtn and menuBtn.
            UIEventListener.Get(moreBtn, true).onClick = OnMoreBtnClick;
            UIEventListener.Get(menuBtn, true).onClick = OnMenuBtnClick;
            UIEventListener.Get(gameObject, true).onClick = OnItemClick;

        } else {
            UIEventListener.Get(moreBtn, true).onClick = null;
            UIEventListener.Get(menuBtn, true).onClick = null;
            UIEventListener.Get(gameObject, true).onClick = null;
        }
    }

    private void OnMoreBtnClick(GameObject go) {
        menuBox.SetActive(true);
    }

    /// <summary>
    /// The menu closes first in both branches. A relation of 2 or 3 opens the remark editor for
    /// uid; below 2, for example 1, a popup says the user must follow first.
    /// </summary>
    private void OnMenuBtnClick(GameObject go) {
        menuBox.SetActive(false);
        Debug.Log("relation = " + relation);
        if (relation >= 2) {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RemarkEditPopPanel, uid);
        } else {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("先关注才能改备注", PopType.Common);
        }
    }

    /// <summary>
    /// Records an analytics event, then opens the info panel for the uid stored at binding.
    /// </summary>
    private void OnItemClick(GameObject go) {
        Umeng.Analytics.Event("relation_03_01");
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.UserInfoPopPanel, uid);
    }
}
