/*
 * Drives a like button for one user id: SetData stores the id and asks the server for the
 * remaining free likes. Each click spends a free like, spends a bean, or first opens a
 * confirmation panel. Both server replies pass through ChangeFreeNum, which keeps iLikeFree and
 * the button sprite in step, and OnFreeLikeResult re-enables the button that a click disabled.
 */
using System;
using UnityEngine;
using LitJson;
using DG.Tweening;

public class LikeButton : UIBaseItem
{
    private UIButton button;
    private String currUid;
    public String UID
    {
        get
        {
            return currUid;
        }
    }

    public LikeButton(GameObject go)
        : base(go)
    {
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        // Null data clears the id and sends no request.
        if (data == null)
        {
            currUid = null;
            return;
        }
        currUid = data.ToString();
        NetworkUpdater.Instance.HttpReqGetFreeLikeNum(OnLikeResult, currUid);
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        button = gameObject.GetComponent<UIButton>();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        button = null;
    }

    protected override void OnActive(Boolean value)
    {
        base.OnActive(value);
        if (value)
        {
            addEvents();
            onShow();
        }
        else
        {
            removeEvents();
            onHide();
        }
    }

    private void addEvents()
    {
        UIEventListener.Get(gameObject).onClick = OnLikeBtnClick;
    }

    private void removeEvents()
    {
        UIEventListener.Get(gameObject).onClick = null;
    }

    private void onShow()
    {
        button.isEnabled = true;
    }

    private void onHide()
    {
    }

    private void OnLikeResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        int count = int.Parse(json["free_num"].ToString());
        ChangeFreeNum(count);
    }

    public void OnFreeLikeResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());

        // Only result 1 adds a like to the cached user and refreshes money; the free count and the
        // button are refreshed whatever the result.
        if (result == 1)
        {
            var vo = UserInfoVo.GetData(currUid);
            vo.likeNum += 1;
            NetworkUpdater.Instance.UpdateMoney();
        }

        int count = int.Parse(json["free_num"].ToString());
        ChangeFreeNum(count);
        button.isEnabled = true;
    }

    private void ChangeFreeNum(int count)
    {
        // The sprite changes only when the count changes; since iLikeFree starts at 0, a first
        // reply of 0 keeps the current sprite, while 0 to 3 switches to the second sprite name.
        if (iLikeFree != count)
        {
            button.normalSprite = (count <= 0) ? "g-xihuan" : "g-xihuan2";
        }
        iLikeFree = count;
    }

    private void OnLikeBtnClick(GameObject go)
    {
        Umeng.Analytics.Event("personalcenter_01_04");
        // Liking yourself shows a message and sends nothing.
        if (currUid == LocalDataMgr.UID)
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("在自恋的路上你已经没有对手了!", PopType.Common);
            return;
        }
        if (iLikeFree > 0)
        {
            // The count is lowered locally before the reply, e.g. 2 to 1; the reply's free_num
            // then overwrites it.
            ChangeFreeNum(iLikeFree - 1);
            button.isEnabled = false;
            NetworkUpdater.Instance.HttpReqLikeAdd(OnFreeLikeResult, currUid, 1);
        }
        else if (LikeCheckPopPanel.withoutTip)
        {
            RequestLike();
        }
        else
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.LikeCheckPopPanel, this);
        }
    }

    /** 打赏 */
    public void RequestLike()
    {
        if (LocalDataMgr.Bean > 0)
        {
            // The bean is taken locally before the request, which uses type 2 where free likes use
            // type 1.
            LocalDataMgr.Bean--;
            button.isEnabled = false;
            NetworkUpdater.Instance.HttpReqLikeAdd(OnFreeLikeResult, currUid, 2);
        }
        else
        {
            //金豆不足
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("金豆不足", PopType.Common);
        }
    }


    protected int iLikeFree = 0;

    public bool canClick = true;
}
