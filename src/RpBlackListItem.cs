/*
 * Renders one blocked-user row from a JSON record: avatar, sex icon, name, an optional remark, and
 * the date the block was made. While active, tapping the row opens that user's info panel. The
 * remove button sends a blacklist delete request for the bound uid; on success it fires
 * "update_black_list" instead of changing the row itself. The remark is read from the cached
 * UserInfoVo for the uid, and its presence raises the name label.
 */
using UnityEngine;
using LitJson;

public class RpBlackListItem : UIBaseItem {

    private string uid;
    private HeadIconBox headIconBox;
    private UILabel nameLb;
    private UILabel stateLb;
    private UILabel remarkLb;
    private UISprite sexIcon;
    private GameObject removeBtn;
    private GameObject bouthBtn;
    /// <summary>
    /// The name label's prefab position, captured in OnConfig. SetRemark always offsets from this
    /// base, so repeated calls never stack their offsets.
    /// </summary>
    private Vector3 namePos;

    public RpBlackListItem() {
    }

    public RpBlackListItem(GameObject obj) : base(obj) {
    }

    protected override void OnConfig() {
        base.OnConfig();

        UISprite headIcon = GetChild("headIconBox/headIcon").GetComponent<UISprite>();
        UITexture headImage = GetChild("headIconBox/headImage").GetComponent<UITexture>();
        headIconBox = new HeadIconBox(headIcon, headImage);
        nameLb = GetChild("nameLb").GetComponent<UILabel>();
        stateLb = GetChild("stateLb").GetComponent<UILabel>();
        remarkLb = GetChild("remarkLb").GetComponent<UILabel>();
        sexIcon = GetChild("sexIcon").GetComponent<UISprite>();
        // The remove action is wired to the child named "followBtn". The "bouthBtn" child is
        // hidden here, and this class never shows it again.
        removeBtn = GetChild("followBtn");
        bouthBtn = GetChild("bouthBtn");
        bouthBtn.SetActive(false);
        namePos = nameLb.transform.localPosition;
    }

    protected override void OnDispose() {
        base.OnDispose();

        headIconBox.Dispose();
        headIconBox = null;
        nameLb = null;
        stateLb = null;
        sexIcon = null;
        removeBtn = null;
        bouthBtn = null;
    }

    /// <summary>
    /// Treats time as seconds after MathUtil.date1970 and prints year/month/day with no zero
    /// padding, so month 3, day 5 prints as ".../3/5" and not ".../03/05". Being static, it can be
    /// called without a row instance.
    /// </summary>
    static public string FormatTime(int time) {
        System.DateTime date = MathUtil.date1970.AddSeconds(time);
        time = MathUtil.GetTimestamp() - time;
        return string.Format("屏蔽于 {0}/{1}/{2}", date.Year, date.Month, date.Day);
    }

    public override void SetData(object data) {
        base.SetData(data);

        // Input that is not JsonData is ignored and the row keeps its earlier contents. The head,
        // head_image, head_image_version, sex and time fields go through int.Parse, so each must
        // be present and numeric.
        if (data is JsonData) {
            JsonData json = data as JsonData;
            uid = json["uid"].ToString();

            int head = int.Parse(json["head"].ToString());
            int headImage = int.Parse(json["head_image"].ToString());
            int version = int.Parse(json["head_image_version"].ToString());
            headIconBox.SetHeadId(uid, head, headImage, version);

            int sex = int.Parse(json["sex"].ToString());
            // A sex value of 1 selects "g-nan" and any other value selects "g-nv".
            sexIcon.spriteName = sex == 1 ? "g-nan" : "g-nv";
            nameLb.text = json["username"].ToString();

            string timeStr = FormatTime(int.Parse(json["time"].ToString()));
            stateLb.text = timeStr;

            UserInfoVo userInfo = UserInfoVo.GetData(uid);
            SetRemark(userInfo.remark);
        }
    }

    /// <summary>
    /// An empty or null remark clears the label and puts the name back at its base position.
    /// Otherwise the remark is wrapped in parentheses and the name moves up 5 units; for example,
    /// "Bob" becomes "(Bob)" with y = namePos.y + 5.
    /// </summary>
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
            // UIEventListener handlers are assigned rather than added, so each activation replaces
            // any earlier handler and deactivation clears both.
            UIEventListener.Get(removeBtn, true).onClick = OnREmoveBtnClick;
            UIEventListener.Get(gameObject, true).onClick = OnItemClick;

        } else {
            UIEventListener.Get(removeBtn, true).onClick = null;
            UIEventListener.Get(gameObject, true).onClick = null;
        }
    }

    private void OnREmoveBtnClick(GameObject go) {
        // Uses the uid stored by the most recent SetData.
        NetworkUpdater.Instance.HttpReqGetBlackListDel(OnRelationResult, uid);
    }

    /// <summary>
    /// Only result 1 fires the list update event. Any other result is dropped without a message.
    /// </summary>
    private void OnRelationResult(JsonData json) {
        int result = int.Parse(json["result"].ToString());
        if (result == 1) {
            Singleton<EventManager>.Instance.FireEvent("update_black_list");
        }
    }

    private void OnItemClick(GameObject go) {
        Umeng.Analytics.Event("relation_05_01");
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.UserInfoPopPanel, uid);
    }
}
