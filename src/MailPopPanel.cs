/*
 * Shows one mail in a popup and sends the server request that either deletes it or claims its
 * rewards. Init binds the child widgets and click handlers once, OnShow fills them from the
 * MailListItemVO passed as m_data, and the action button's handler picks one of four HTTP calls.
 * Each reply callback closes the waiting overlay and, when the result is 1, removes the mail from
 * MailCtrl, closes this panel and fires "DelMailItemMessage". The popMailVO field set in OnShow is
 * the state that links the click handler and the callbacks.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 邮件弹窗面板
/// </summary>
public class MailPopPanel : Mediator 
{
    /// <summary>关闭按钮</summary>
    private GameObject closeBtn;
    private GameObject mask;
    /// <summary>获取奖励</summary>
    private GameObject getBtn;
    /// <summary>领取按钮文本 </summary>
    private UILabel getText;
    /// <summary>标题文本</summary>
    private UILabel titleLb;
    /// <summary>内容文本</summary>
    private UILabel contentLb;
    /// <summary>选中邮件数据</summary>
    private MailListItemVO popMailVO;
    /// <summary>奖励物品</summary>
    private UIGridItemList<MailAwardItem> itemList;
    /// <summary>奖励物品 </summary>
    private GameObject rewardObj;
    /// <summary>发件人 </summary>
    private UILabel senderLb;
    /// <summary>有奖励时发件人的位置</summary>
    private Vector3 senderPos1 = new Vector3(397, -33, 0);
    /// <summary>无奖励时发件人的位置 </summary>
    private Vector3 senderPos2 = new Vector3(397, -160, 0);

    public MailPopPanel()
    {
 
    }

    /// <summary>
    /// Finds every widget by path under the "frame" child, so OnShow depends on Init having run
    /// first. Assigning onClick replaces any earlier handler rather than adding another one.
    /// </summary>
    public override void Init()
    {
        GameObject frame = this.GetChild("frame");
        closeBtn = this.GetChild(frame, "closeBtn");
        getBtn = this.GetChild(frame, "getReward");
        getText = this.GetChild(frame, "getReward/Label").GetComponent<UILabel>();
        titleLb = this.GetChild(frame, "titleLb").GetComponent<UILabel>();
        contentLb = this.GetChild(frame, "contentLb").GetComponent<UILabel>();
        senderLb = this.GetChild(frame, "senderLb").GetComponent<UILabel>();

        rewardObj = this.GetChild(frame, "Reward");
        itemList = new UIGridItemList<MailAwardItem>(GetChild(frame, "Reward/allList/Grid"));

        UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
        UIEventListener.Get(getBtn, true).onClick = OnClickGetBn;
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Any other data type leaves every label unchanged and popMailVO holding the mail from the
        // previous show.
        if (m_data is MailListItemVO)
        {
            popMailVO = m_data as MailListItemVO;
            //显示邮件内容
            MailContentConfig mailConfig = MailContentConfig.Get(popMailVO.template_id);
            // If no config matches template_id, the title, content and sender labels keep the text
            // from the previous show.
            if(mailConfig != null)
            {
                titleLb.text = mailConfig.title;
                // The configured text stores line breaks as the two characters backslash and n, so
                // content "a\nb" is turned into two displayed lines.
                contentLb.text = mailConfig.content.Replace(@"\n", "\n");
                senderLb.text = "来自：" + mailConfig.sender;
            }
            // The award count sets the panel's mode: with rewards, the grid is shown, the sender
            // sits at y = -33 and the button is labelled for claiming; with none, the grid is
            // hidden, the sender drops to y = -160 and the button is labelled for deleting.
            if (popMailVO.awardList.Count > 0)
            {
                rewardObj.SetActive(true);
                itemList.SetDataList<ActivityAwardVO>(popMailVO.awardList);
                senderLb.transform.localPosition = senderPos1;
                getText.text = "领取";
            }
            else
            {
                rewardObj.SetActive(false);
                senderLb.transform.localPosition = senderPos2;
                getText.text = "删除";
            }
        }
    }

    protected override void OnHide()
    {
        base.OnHide();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        // Clears both handlers so a disposed panel no longer reacts to clicks.
        UIEventListener.Get(closeBtn, true).onClick = null;
        UIEventListener.Get(getBtn, true).onClick = null;
        closeBtn = null;
    }
    private void OnClickGetBn(GameObject go)
    {
        // Mails with no awards are deleted and mails with awards are claimed, matching the button
        // label chosen in OnShow. Mailtype 0 goes to the platform endpoints and 1 to the user
        // endpoints. Any other mailtype sends nothing and shows no overlay.
        if(popMailVO.awardList.Count == 0)
        {
            if(popMailVO.mailtype == 0)
            {
                // OperatingPanel stays up as a waiting overlay until the matching callback closes
                // it.
                NetworkUpdater.Instance.HttpDelPlatformMail(new HttpCallBack(DelPlatformMailResult), popMailVO.mail_id);
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
            }
            else if (popMailVO.mailtype == 1)
            {
                NetworkUpdater.Instance.HttpDelUserMail(new HttpCallBack(DelUserMailResult), popMailVO.mail_id);
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
            }
        }
        else
        {
            if (popMailVO.mailtype == 0)
            {
                NetworkUpdater.Instance.HttpGetAwardPlatformMail(new HttpCallBack(GetAwardPlatformMailResult), popMailVO.mail_id);
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
            }
            else if (popMailVO.mailtype == 1)
            {
                NetworkUpdater.Instance.HttpGetAwardUserMail(new HttpCallBack(GetAwardUserMailResult), popMailVO.mail_id);
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
            }
        }
    }
    /// <summary>
    /// 删除平台邮件返回
    /// </summary>
    /// <param name="json"></param>
    private void DelPlatformMailResult(JsonData json)
    {
        // The overlay is closed before the result is checked, so it also disappears when the
        // request does not succeed.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        // int.Parse throws if "result" is missing or not an integer. Only 1 counts as success; any
        // other value leaves this panel open.
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            // The mail is removed from MailCtrl before the event fires, so listeners refreshing
            // the list read data that no longer contains it.
            MailCtrl.Instance.DelPlatfromMail(popMailVO.mail_id);
            OnCloseBtnClick(null);
            Singleton<EventManager>.Instance.FireEvent("DelMailItemMessage", this, null);
        }
    }
    /// <summary>
    /// 删除个人邮件返回
    /// </summary>
    /// <param name="json"></param>
    private void DelUserMailResult(JsonData json)
    {
        // Same sequence as the platform delete, but it removes the mail from the user mail store.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            MailCtrl.Instance.DelUserMail(popMailVO.mail_id);
            OnCloseBtnClick(null);
            Singleton<EventManager>.Instance.FireEvent("DelMailItemMessage", this, null);
        }
    }
    /// <summary>
    /// 获取平台邮件奖励返回
    /// </summary>
    /// <param name="json"></param>
    private void GetAwardPlatformMailResult(JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            // A successful claim also removes the mail, just as a delete does.
            MailCtrl.Instance.DelPlatfromMail(popMailVO.mail_id);
            OnCloseBtnClick(null);
            Singleton<EventManager>.Instance.FireEvent("DelMailItemMessage", this, null);
            // popMailVO is still held after the panel closes, so its award list can be passed to
            // the reward popup.
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignGotAwardPopPanel, popMailVO.awardList);
        }
    }
    /// <summary>
    /// 获取个人邮件奖励返回
    /// </summary>
    /// <param name="json"></param>
    private void GetAwardUserMailResult(JsonData json)
    {
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            // Claiming a user mail follows the platform claim sequence, including the reward
            // popup, but removes the mail with DelUserMail.
            MailCtrl.Instance.DelUserMail(popMailVO.mail_id);
            OnCloseBtnClick(null);
            Singleton<EventManager>.Instance.FireEvent("DelMailItemMessage", this, null);
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignGotAwardPopPanel, popMailVO.awardList);
        }
    }
}
