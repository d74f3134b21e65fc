/*
 * Popup for one cumulative sign-in reward tier. It lists the tier's awards, shows its name, and
 * enables the claim button only while status is 1. Claiming disables the button, sends the claim
 * request with the tier id, and logs an analytics event for ids 1 to 3. On a result of 1 the
 * status becomes 2, an UpdateSignAccumulativeList event is fired, the got-award popup opens with
 * the same config, and this panel closes.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class SignAccumulativeAwardPanel : Mediator
{
    GameObject blockBtn;
    GameObject closeBtn;
    UIButton awradBtn;
    UILabel titleLb;
    SignAccumulativeAwardCofing vo;
    UIGridItemList<SignAwardShowListItem> awardList;

    public SignAccumulativeAwardPanel()
    {

    }

    public override void Init()
    {
        showMode = UIShowMode.destroy;

        blockBtn = GetChild("Block");
        closeBtn = GetChild("frame/closeBtn");
        awradBtn = GetChild("frame/awradBtn").GetComponent<UIButton>();
        titleLb = GetChild("frame/titleLb").GetComponent<UILabel>();
        awardList = new UIGridItemList<SignAwardShowListItem>(GetChild("frame/Grid"));
    }

    protected override void OnDispose()
    {
        awardList.Dispose();
        base.OnDispose();

        blockBtn = null;
        closeBtn = null;
        awradBtn = null;
        awardList = null;
    }

    protected override void OnShow()
    {
        base.OnShow();

        UIEventListener.Get(blockBtn, true).onClick = OnCloseBtnClick;
        UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
        // The handlers added here are matched by removals in OnHide, so showing the panel again
        // does not stack them.
        EventDelegate.Add(awradBtn.onClick, OnClick);

        if (m_data is SignAccumulativeAwardCofing)
        {
            vo = m_data as SignAccumulativeAwardCofing;
            SetData(vo);
        }
        else
        {
            vo = null;
        }
    }

    protected override void OnHide()
    {
        base.OnHide();

        UIEventListener.Get(blockBtn, true).onClick = null;
        UIEventListener.Get(closeBtn, true).onClick = null;
        EventDelegate.Remove(awradBtn.onClick, OnClick);
    }

    void OnClick()
    {
        // The button is disabled before the request goes out so a second click cannot send another
        // claim. If the result is not 1, it stays disabled.
        awradBtn.isEnabled = false;
        NetworkUpdater.Instance.HttpReqGetSignAccumulativeAward(new HttpCallBack(OnHttpResult),vo.Id);

        if (vo.Id == 1)
        {
            Umeng.Analytics.Event("signin_04");
        }
        else if (vo.Id == 2)
        {
            Umeng.Analytics.Event("signin_06");
        }
        else if (vo.Id == 3)
        {
            Umeng.Analytics.Event("signin_08");
        }
    }

    void SetData(SignAccumulativeAwardCofing vo)
    {
        // Only status 1 enables the button; 0 and 2 leave it disabled.
        awradBtn.isEnabled = vo.status == 1;
        awardList.SetDataList(vo.awardList);
        titleLb.text = vo.Name;
    }

    void OnHttpResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            // Status 2 marks the tier as claimed. UpdateAwwardStatus in SignPanel leaves tiers
            // with this status unchanged.
            vo.status = 2;
            //需要修改状态;
            awradBtn.isEnabled = vo.status == 1;
            Singleton<EventManager>.Instance.FireEvent("UpdateSignAccumulativeList", vo, null);
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignGotAwardPopPanel, vo);
            OnCloseBtnClick(null);
        }
    }
}
