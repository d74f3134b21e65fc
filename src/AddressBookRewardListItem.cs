/*
 * Renders one row of a phone-contacts invitation list from a PcPhoneAddressVo: avatar, name, an
 * optional username line, and a button whose label and visibility follow the contact's status.
 * While the row is active, a click on the button either requests the invite reward over HTTP
 * (status 0) or, for status -1, opens a dialog offering to send another invitation by SMS. Replies
 * write back into the same data object, setting status to 1 or isInvited to true, store SMS
 * invites in PlayerPrefs under the phone number, and then call Refresh. The SMS result callback is
 * registered on implResult and removed when OnSmsResult runs.
 */
using UnityEngine;
using LitJson;

public class AddressBookRewardListItem : UIBaseItem {

    private string uid;
    private HeadIconBox headIconBox;
    private UILabel nameLb;
    private UILabel stateLb;
    private UIButton rewardBtn;
    private UILabel buttonLb;
    /// <summary>
    /// Created on the first SMS invite, with a "SendSMS" callback registered on it.
    /// RemoveImplResult clears it when the SMS result arrives, so the next invite registers the
    /// callback again.
    /// </summary>
    private ImplResult implResult;

    public AddressBookRewardListItem() {
    }

    public AddressBookRewardListItem(GameObject obj) : base(obj) {
    }

    /// <summary>
    /// Resolves child widgets by hierarchy path, so the row's prefab must contain children under
    /// exactly these names.
    /// </summary>
    protected override void OnConfig() {
        base.OnConfig();

        UISprite headIcon = GetChild("headIconBox/headIcon").GetComponent<UISprite>();
        UITexture headImage = GetChild("headIconBox/headImage").GetComponent<UITexture>();
        headIconBox = new HeadIconBox(headIcon, headImage);
        nameLb = GetChild("nameLb").GetComponent<UILabel>();
        stateLb = GetChild("stateLb").GetComponent<UILabel>();
        rewardBtn = GetChild("rewardBtn").GetComponent<UIButton>();
        buttonLb = GetChild("rewardBtn/Label").GetComponent<UILabel>();
    }

    protected override void OnDispose() {
        base.OnDispose();

        headIconBox.Dispose();
        headIconBox = null;
        nameLb = null;
        stateLb = null;
        rewardBtn = null;
        buttonLb = null;
    }

    public override void SetData(object data) {
        base.SetData(data);

        // Any other data type hides the row if it is active, and leaves the previous uid and
        // labels in place.
        if (data is PcPhoneAddressVo) {
            PcPhoneAddressVo addressVo = data as PcPhoneAddressVo;
            uid = addressVo.uid;

            int headIcon = addressVo.headIcon;
            int headImage = addressVo.headImage;
            headIconBox.SetHeadId(uid, headIcon, headImage, addressVo.imageVersion);
            nameLb.text = addressVo.name;

            // A contact with no username gets a blank state label. Otherwise the label shows the
            // username after a "username:" prefix.
            if (string.IsNullOrEmpty(addressVo.username)) {
                stateLb.text = string.Empty;

            } else {
                stateLb.text = "用户名：" + addressVo.username;
            }

            // Status 0 shows the claim-reward label and 1 hides the button as already claimed. Any
            // other value, such as -1, shows the invite-to-register label.
            bool isShowBtn = true;
            if (addressVo.status == 0) {
                buttonLb.text = "领取奖励";

            } else if (addressVo.status == 1) {
                buttonLb.text = "已领取";
                isShowBtn = false;

            } else {
                buttonLb.text = "邀请注册";
            }
            rewardBtn.gameObject.SetActive(isShowBtn);

        } else {
            if (isActived) {
                SetActive(false);
            }
        }
    }

    /// <summary>
    /// Tying the click subscription to activation means an inactive or recycled row does not react
    /// to clicks. Add and Remove are paired on the same handler.
    /// </summary>
    protected override void OnActive(bool value) {
        base.OnActive(value);

        if (value) {
            EventDelegate.Add(rewardBtn.onClick, OnInvitedBtnClick);

        } else {
            EventDelegate.Remove(rewardBtn.onClick, OnInvitedBtnClick);
        }
    }

    /// <summary>
    /// Status is read from the bound data at click time. Any status other than 0 or -1 only records
    /// the analytics event.
    /// </summary>
    private void OnInvitedBtnClick() {
        Umeng.Analytics.Event("findfriends_04");
        PcPhoneAddressVo addressVo = data as PcPhoneAddressVo;
        if (addressVo.status == 0) {
            // Sends the phone number and username with the reward request. The reply is handled by
            // OnInvitedResult.
            NetworkUpdater.Instance.HttpReqGetPhoneInvitedAward(new HttpCallBack(OnInvitedResult), addressVo.phoneNumber, addressVo.username);

        } else if (addressVo.status == -1) {
            DialogViewData dialogData = new DialogViewData();
            dialogData.text = "对方尚未安装游戏或绑定手机号，所以你还不能获得奖励哦，是否再次发送邀请？";
            dialogData.yesLabel = "邀请";
            dialogData.noLabel = "取消";
            // The dialog's answer goes to InvitedFriend, which does nothing unless the answer is
            // YES.
            dialogData.onDialogClick = InvitedFriend;
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MiniDialogPopPanel, dialogData);
        }
    }

    private void OnInvitedResult(JsonData json) {
        int result = int.Parse(json["result"].ToString());
        PcPhoneAddressVo addressVo = data as PcPhoneAddressVo;
        // Only a successful claim, or one taken before (20054), marks the row claimed.
        if (result == 1 || result == 20054)
            addressVo.status = 1;
        // Refresh runs for every reply, including failure codes that leave status unchanged.
        Refresh();

        // Code 1 shows no popup. 20054, 20055 and 20056 each show their own message, and any other
        // code shows nothing.
        if (result == 1) {
        } else if (result == 20054) {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("奖励已经被领取过了！", PopType.Common);
        } else if (result == 20055) {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("你的朋友未注册账号！", PopType.Common);
        } else if (result == 20056) {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("自己不能领取自己注册奖励！", PopType.Common);
        }
    }

    private void InvitedFriend(int flag) {
        if (flag != DialogViewData.YES) {
            return;
        }

        // A random template from AddressBookListItem.msgList is formatted with {0} as
        // LocalDataMgr.MyURL and {1} as the contact's name. With 3 templates, Random.Range(0, 3)
        // returns 0, 1 or 2, because the int upper bound is exclusive.
        string[] msgList = AddressBookListItem.msgList;
        // If the user taps again before the SMS callback arrives, the existing implResult is
        // reused, so the callback is not registered twice.
        if (implResult == null) {
            implResult = ImplResult.GetInstance();
            implResult.AddCall("SendSMS", OnSmsResult);
        }
        int index = Random.Range(0, msgList.Length);
        PcPhoneAddressVo addressVo = data as PcPhoneAddressVo;
        string msg = string.Format(msgList[index], LocalDataMgr.MyURL, addressVo.name);
        // A return of 1 reports that the device cannot send SMS, and 0 marks the contact invited
        // at once. Any other return value shows nothing here.
        int result = ImplUtil.SendSMS(implResult.name, addressVo.phoneNumber, msg);

        if (result == 1) {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("设备没有短信功能", PopType.Common);

        } else if (result == 0) {
            addressVo.isInvited = true;
            // Writing 1 under the phone number key keeps the invited mark in PlayerPrefs across
            // sessions.
            PlayerPrefs.SetInt(addressVo.phoneNumber, 1);
            Refresh();
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("邀请成功", PopType.Common);
        }
    }

    private void RemoveImplResult() {
        if (implResult != null) {
            implResult.RemoveCall("SendSMS", OnSmsResult);
            implResult = null;
        }
    }

    /// <summary>
    /// Unregisters before acting, so each registration delivers one result. Code 0 marks the
    /// contact invited and persists it the same way as the synchronous path. Codes 2 and 3 show
    /// cancel and failure messages, and any other code only unregisters.
    /// </summary>
    private void OnSmsResult(int code) {
        RemoveImplResult();
        if (code == 0) {
            PcPhoneAddressVo addressVo = data as PcPhoneAddressVo;
            addressVo.isInvited = true;
            PlayerPrefs.SetInt(addressVo.phoneNumber, 1);
            Refresh();

        } else if (code == 2) {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("取消邀请", PopType.Common);

        } else if (code == 3) {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("邀请失败", PopType.Common);
        }
    }
}
