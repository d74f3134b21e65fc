/*
 * Renders one enemy-list row from a JSON record: avatar, sex icon, name, kill count, a
 * mutual-relation icon, online or in-match state, and an optional remark. The user id comes from
 * the "fid" field. Its only interaction is a tap, active only while the row is active, that opens
 * the user info panel for that id. The remark is read once per binding from the cached UserInfoVo
 * and, when present, raises the name label.
 */
using UnityEngine;
using LitJson;

public class RpEnemyListItem : UIBaseItem {

    private string uid;
    private HeadIconBox headIconBox;
    private UILabel nameLb;
    private UILabel timesLb;
    private UILabel stateLb;
    private UILabel remarkLb;
    private UISprite sexIcon;
    private GameObject bouthIcon;
    /// <summary>
    /// Base position of the name label taken from the prefab. SetRemark adds its offset to this
    /// value, never to the current position.
    /// </summary>
    private Vector3 namePos;

    public RpEnemyListItem() {
    }

    public RpEnemyListItem(GameObject obj) : base(obj) {
    }

    protected override void OnConfig() {
        base.OnConfig();

        UISprite headIcon = GetChild("headIconBox/headIcon").GetComponent<UISprite>();
        UITexture headImage = GetChild("headIconBox/headImage").GetComponent<UITexture>();
        headIconBox = new HeadIconBox(headIcon, headImage);
        nameLb = GetChild("nameLb").GetComponent<UILabel>();
        timesLb = GetChild("timesLb").GetComponent<UILabel>();
        stateLb = GetChild("stateLb").GetComponent<UILabel>();
        remarkLb = GetChild("remarkLb").GetComponent<UILabel>();
        sexIcon = GetChild("sexIcon").GetComponent<UISprite>();
        bouthIcon = GetChild("bouthIcon");
        // Starts hidden. SetData turns it on only for relation 3.
        bouthIcon.SetActive(false);
        namePos = nameLb.transform.localPosition;
    }

    protected override void OnDispose() {
        base.OnDispose();

        headIconBox.Dispose();
        headIconBox = null;
        nameLb = null;
        timesLb = null;
        stateLb = null;
        sexIcon = null;
        bouthIcon = null;
    }

    public override void SetData(object data) {
        base.SetData(data);

        if (data is JsonData) {
            JsonData json = data as JsonData;
            // The id is read from "fid" here, whereas the blacklist row reads "uid".
            uid = json["fid"].ToString();

            int head = int.Parse(json["head"].ToString());
            int headImage = int.Parse(json["head_image"].ToString());
            int version = int.Parse(json["head_image_version"].ToString());
            headIconBox.SetHeadId(uid, head, headImage, version);

            int sex = int.Parse(json["sex"].ToString());
            sexIcon.spriteName = sex == 1 ? "g-nan" : "g-nv";
            nameLb.text = json["username"].ToString();

            // The kill count is shown as the raw JSON text and is not parsed as a number.
            string killNum = json["kill_num"].ToString();
            timesLb.text = killNum;

            // Only relation 3 shows the icon. Every other value hides it explicitly, so a recycled
            // row drops an icon left by earlier data.
            int relation = int.Parse(json["relation"].ToString());
            // 显示是否互赏
            bouthIcon.SetActive(relation == 3);

            // Status 1 means online, 9 a solo match and 10 a team match. Every other value,
            // including 0, shows offline.
            int status = int.Parse(json["status"].ToString());
            if (status == 1) {
                stateLb.text = "在线";
            } else if (status == 9) {
                stateLb.text = "比赛中（个人）";
            } else if (status == 10) {
                stateLb.text = "比赛中（团战）";
            } else {
                stateLb.text = "离线";
            }

            // The remark is read once per binding. This row does not subscribe to later UserInfoVo
            // changes, so edits appear only after the next SetData.
            UserInfoVo userInfo = UserInfoVo.GetData(uid);
            SetRemark(userInfo.remark);
        }
    }

    /// <summary>
    /// An empty remark clears the label and resets the name to namePos. A non-empty one is shown in
    /// parentheses and lifts the name by 5 units.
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

    /// <summary>
    /// The tap handler is assigned on activation and set to null on deactivation, so a hidden row
    /// cannot open the panel.
    /// </summary>
    protected override void OnActive(bool value) {
        base.OnActive(value);

        if (value) {
            UIEventListener.Get(gameObject, true).onClick = OnItemClick;

        } else {
            UIEventListener.Get(gameObject, true).onClick = null;
        }
    }

    private void OnItemClick(GameObject go) {
        Umeng.Analytics.Event("relation_04_01");
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.UserInfoPopPanel, uid);
    }
}
