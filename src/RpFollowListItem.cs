/*
 * Renders one followed-user row from a JSON record: avatar, sex, level, mutual icon, a colored
 * online or match state, remark, and how long ago the follow happened. Unlike the other relation
 * rows, it subscribes to the UserInfoVo INFO_CHANGED event for its uid so remark edits appear
 * immediately. The subscription is removed before each rebind in SetData and again on
 * deactivation. Unfollowing through followBtn or the menu's cancelBtn sends a delete request; on
 * success the cached relation is set to 0, passed to UpdateRelation, and "update_follow_list" is
 * fired.
 */
using UnityEngine;
using System;
using LitJson;

public class RpFollowListItem : UIBaseItem {

    private string uid;
    private HeadIconBox headIconBox;
    private UILabel nameLb;
    private UILabel stateLb;
    private UILabel remarkLb;
    private UILabel followTimeLb;
    private UISprite sexIcon;
    private GameObject followBtn;
    private GameObject moreBtn;
    private GameObject bouthIcon;
    private UIPopMenuBase menuBox;
    private GameObject menuBtn;
    private GameObject cancelBtn;
    private LevelInfoBox levelInfoBox;
    private Vector3 namePos;
    /// <summary>
    /// The state label's color from the prefab, restored at the start of every binding.
    /// </summary>
    private Color orgStateColor;
    /// <summary>
    /// Gray color applied only to the offline state.
    /// </summary>
    private Color grayStateColor;

    public RpFollowListItem() {
    }

    public RpFollowListItem(GameObject obj) : base(obj) {
    }

    protected override void OnConfig() {
        base.OnConfig();

        UISprite headIcon = GetChild("headIconBox/headIcon").GetComponent<UISprite>();
        UITexture headImage = GetChild("headIconBox/headImage").GetComponent<UITexture>();
        headIconBox = new HeadIconBox(headIcon, headImage);
        nameLb = GetChild("nameLb").GetComponent<UILabel>();
        stateLb = GetChild("stateLb").GetComponent<UILabel>();
        remarkLb = GetChild("remarkLb").GetComponent<UILabel>();
        followTimeLb = GetChild("followTimeLb").GetComponent<UILabel>();
        sexIcon = GetChild("sexIcon").GetComponent<UISprite>();

        orgStateColor = stateLb.color;
        // 0xAA / 255 is about 0.667 on each of red, green and blue, with full alpha.
        grayStateColor = new Color(0xAA / 255f, 0xAA / 255f, 0xAA / 255f, 1f);

        levelInfoBox = new LevelInfoBox(GetChild("levelIcon"), "tableBox/starLb", "tableBox/itemList");
        levelInfoBox.levelLb = GetChild("levelIcon/tableBox/0Label").GetComponent<UILabel>();

        followBtn = GetChild("followBtn");
        moreBtn = GetChild("moreBtn");
        bouthIcon = GetChild("bouthIcon");
        menuBox = new UIPopMenuBase(GetChild("menuBox"));
        menuBtn = GetChild("menuBox/menuBtn");
        cancelBtn = GetChild("menuBox/cancelBtn");

        bouthIcon.SetActive(false);
        namePos = nameLb.transform.localPosition;
    }

    protected override void OnDispose() {
        base.OnDispose();

        headIconBox.Dispose();
        levelInfoBox.Dispose();
        menuBox.Dispose();

        headIconBox = null;
        nameLb = null;
        stateLb = null;
        remarkLb = null;
        followTimeLb = null;
        sexIcon = null;
        followBtn = null;
        moreBtn = null;
        bouthIcon = null;
        menuBox = null;
        menuBtn = null;
        cancelBtn = null;
    }

    public override void SetData(object data) {
        // Must run before uid is replaced below. The unsubscribe looks up the user by the current
        // uid, so doing it later would leave the handler attached to the previous user's
        // UserInfoVo.
        RemoveUserEvent();
        base.SetData(data);

        if (data is JsonData) {
            JsonData json = data as JsonData;
            uid = json["fid"].ToString();

            int head = int.Parse(json["head"].ToString());
            int headImage = int.Parse(json["head_image"].ToString());
            int version = int.Parse(json["head_image_version"].ToString());
            headIconBox.SetHeadId(uid, head, headImage, version);

            int sex = int.Parse(json["sex"].ToString());
            // Sex display goes through UIUtils.SetSex instead of picking the sprite inline as the
            // other rows do.
            UIUtils.SetSex(sexIcon, sex);
            nameLb.text = json["username"].ToString();

            int relation = int.Parse(json["relation"].ToString());
            bouthIcon.SetActive(relation == 3);
            int star = int.Parse(json["star"].ToString());
            levelInfoBox.SetTotalStar(star);

            int status = int.Parse(json["status"].ToString());
            // The color is reset before the switch because only the offline case sets gray.
            // Without the reset, a recycled row that was offline would keep gray text for an
            // online user.
            stateLb.color = orgStateColor;
            // 0 is offline, 1 online, and 9, 13, 16 and 19 are the match types. Any other status
            // leaves the label text from the previous binding, shown in the original color.
            switch (status) {
                case 0:
                    stateLb.text = "离线";
                    stateLb.color = grayStateColor;
                    break;
                case 1:
                    stateLb.text = "在线";
                    break;
                case 9:
                    stateLb.text = "比赛中（普通）";
                    break;
                case 13:
                    stateLb.text = "比赛中（进阶）";
                    break;
                case 16:
                    stateLb.text = "比赛中（团战）";
                    break;
                case 19:
                    stateLb.text = "比赛中（房间）";
                    break;
            }

            UserInfoVo userInfo = UserInfoVo.GetData(uid);
            // Subscribes so that onInfoChanged re-applies the remark whenever this user's info
            // changes. RemoveUserEvent undoes it.
            userInfo.AddEvent(UserInfoVo.INFO_CHANGED, onInfoChanged);
            SetRemark(userInfo.remark);

            // Both timestamps go through MathUtil.GetDateTime and are subtracted. 45 days gives 45
            // / 30 = 1 and prints "1个月前", and 29 days prints "29天前". With no full day the hour
            // component is used, and below an hour the minutes, so under one minute shows "0分钟前".
            int time = int.Parse(json["time"].ToString());
            int serverTime = MathUtil.GetServerTimestamp();
            TimeSpan ts = MathUtil.GetDateTime(serverTime).Subtract(MathUtil.GetDateTime(time));
            if (ts.Days > 0) {
                int monthNum = ts.Days / 30;
                if (monthNum > 0) {
                    followTimeLb.text = monthNum + "个月前";
                } else {
                    followTimeLb.text = ts.Days + "天前";
                }

            } else if (ts.Hours > 0) {
                followTimeLb.text = ts.Hours + "小时前";

            } else {
                followTimeLb.text = ts.Minutes + "分钟前";
            }
        }
    }

    /// <summary>
    /// Skips the lookup while uid is empty, as on the first binding, when nothing has been
    /// subscribed yet.
    /// </summary>
    private void RemoveUserEvent() {
        if (!string.IsNullOrEmpty(uid)) {
            UserInfoVo userInfo = UserInfoVo.GetData(uid);
            userInfo.RemoveEvent(UserInfoVo.INFO_CHANGED, onInfoChanged);
        }
    }

    /// <summary>
    /// Looks the user up again by the current uid and re-applies only the remark, which may move
    /// the name label.
    /// </summary>
    private void onInfoChanged() {
        UserInfoVo userInfo = UserInfoVo.GetData(uid);
        SetRemark(userInfo.remark);
    }

    /// <summary>
    /// An empty remark clears the label and restores the name to namePos. Otherwise the remark is
    /// shown in parentheses and the name is raised 5 units above its base.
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
            UIEventListener.Get(followBtn, true).onClick = OnFollowBtnClick;
            UIEventListener.Get(moreBtn, true).onClick = OnMoreBtnClick;
            UIEventListener.Get(menuBtn, true).onClick = OnMenuBtnClick;
            UIEventListener.Get(cancelBtn, true).onClick = OnCancelBtnClick;
            UIEventListener.Get(gameObject, true).onClick = OnItemClick;

        } else {
            UIEventListener.Get(followBtn, true).onClick = null;
            UIEventListener.Get(moreBtn, true).onClick = null;
            UIEventListener.Get(menuBtn, true).onClick = null;
            UIEventListener.Get(cancelBtn, true).onClick = null;
            UIEventListener.Get(gameObject, true).onClick = null;
            // Deactivation also drops the info subscription, so a hidden row stops reacting to
            // remark changes.
            RemoveUserEvent();
        }
    }

    /// <summary>
    /// Sends the same unfollow request as the menu's cancel button, but leaves the menu as it is.
    /// </summary>
    private void OnFollowBtnClick(GameObject go) {
        NetworkUpdater.Instance.HttpReqGetFollowDel(OnRelationResult, uid);
    }

    private void OnMoreBtnClick(GameObject go) {
        menuBox.SetActive(true);
    }

    /// <summary>
    /// Unlike the fans row, this opens the remark editor without checking relation.
    /// </summary>
    private void OnMenuBtnClick(GameObject go) {
        menuBox.SetActive(false);
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.RemarkEditPopPanel, uid);
    }

    private void OnCancelBtnClick(GameObject go) {
        menuBox.SetActive(false);
        NetworkUpdater.Instance.HttpReqGetFollowDel(OnRelationResult, uid);
    }

    private void OnItemClick(GameObject go) {
        Umeng.Analytics.Event("relation_02_01");
        Singleton<UIManager>.Instance.ShowUI(GamePanelResName.UserInfoPopPanel, uid);
    }

    /// <summary>
    /// Only result 1 changes anything. The cached relation becomes 0 and is pushed through
    /// UpdateRelation, then the list update event fires; the row's own display is not changed here.
    /// </summary>
    private void OnRelationResult(JsonData json) {
        int result = int.Parse(json["result"].ToString());
        if (result == 1) {
            UserInfoVo userInfo = UserInfoVo.GetData(uid);
            userInfo.relation = 0;
            UserInfoVo.UpdateRelation(userInfo);

            Singleton<EventManager>.Instance.FireEvent("update_follow_list");
        }
    }

    /// <summary>
    /// Overwrites only the name label. The next SetData replaces it with the username from the
    /// data.
    /// </summary>
    public void SetName(string name) {
        this.nameLb.text = name;
    }

}
