/*
 * Leaderboard window with five tab buttons, each paired by position with one ranking page; showing
 * a tab activates its page and disables its button. Clicking a list row fires the RankPanel event
 * with that row's data, and OnOpenEvent answers by closing this window and opening the personal
 * center for the clicked user, along with a target to return to. Init must run first because it
 * builds the button and page lists; listeners are attached in OnShow and detached in OnHide. The
 * row items below fill the ranking grids; most differ only in the analytics event they send on
 * click.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 排行榜预览
/// </summary>
public class RankPanel : Mediator
{
    private GameObject closeBtn;
    private List<GameObject> tabBtnList;
    private List<RankPageBase> tabPageList;

    private List<UIButton> tabBtnCSList;


    /// <summary>
    /// -1 while hidden; otherwise the index of the visible tab, which is passed on to the personal
    /// center.
    /// </summary>
    private int tabIndex = -1;


    public override void Init()
    {
        showMode = UIShowMode.destroy;

        closeBtn = GetChild("closeBtn");
        tabBtnList = new List<GameObject>();
        tabBtnCSList = new List<UIButton>();

        int i;
        // Five buttons, named button (1) to button (5), matched by index with the five pages added
        // below.
        int len = 5;
        for (i = 0; i < len; i++)
        {
            GameObject go = GetChild(string.Format("Grid/button ({0})", i + 1));
            tabBtnList.Add(go);
            tabBtnCSList.Add(go.GetComponent<UIButton>());
        }


        // This order must match the button order, because ShowTabPage uses one index for both
        // lists.
        tabPageList = new List<RankPageBase>();
        tabPageList.Add(new RankLevelPage(GetChild("frame/levelPage")));
        tabPageList.Add(new RankKillPage(GetChild("frame/killPage")));
        tabPageList.Add(new RankFansPage(GetChild("frame/fansPage")));
        tabPageList.Add(new RankLikePage(GetChild("frame/likePage")));
        tabPageList.Add(new RankMvpPage(GetChild("frame/mvpPage")));

    }

    protected override void OnDispose()
    {
        tabBtnList.Clear();

        int i, len;
        len = tabPageList.Count;
        for (i = 0; i < len; i++)
        {
            // Each page is disposed before the lists are dropped.
            tabPageList[i].Dispose();
        }

        tabBtnCSList.Clear();



        base.OnDispose();
        closeBtn = null;
        tabBtnList = null;
        tabPageList = null;

        tabBtnCSList = null;
    }

    protected override void OnShow()
    {
        base.OnShow();
        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        int i, len;
        len = tabBtnList.Count;
        for (i = 0; i < len; i++)
        {
            UIEventListener.Get(tabBtnList[i]).onClick = OnTabClick;
        }

        // Rows on every page fire this event, and the panel listens only while shown.
        Singleton<EventManager>.Instance.AddEventListener(GamePanelResName.RankPanel, OnOpenEvent);

        // Always opens on the first tab, whatever tab was open before hiding.
        ShowTabPage(0);
    }

    protected override void OnHide()
    {
        base.OnHide();

        tabIndex = -1;

        int i, len;
        len = tabPageList.Count;
        for (i = 0; i < len; i++)
        {
            tabPageList[i].SetActive(false);
        }

        UIEventListener.Get(closeBtn).onClick = null;
        len = tabBtnList.Count;
        for (i = 0; i < len; i++)
        {
            UIEventListener.Get(tabBtnList[i]).onClick = null;
        }
        Singleton<EventManager>.Instance.RemoveEventListener(GamePanelResName.RankPanel, OnOpenEvent);

    }

    void OnTabClick(GameObject go)
    {
        // IndexOf returns -1 for an object not in the list, which ShowTabPage turns into tab 0.
        ShowTabPage(tabBtnList.IndexOf(go));
    }

    void ShowTabPage(int index)
    {
        if (index < 0 || index >= tabPageList.Count)
        {
            index = 0;
        }
        tabIndex = index;
        int i, len;
        len = tabPageList.Count;
        for (i = 0; i < len; i++)
        {
            tabPageList[i].SetActive(i == index);
        }

        len = tabBtnCSList.Count;
        for (i = 0; i < len; i++)
        {
            // The active tab's button is disabled, so it looks selected and cannot be clicked
            // again.
            tabBtnCSList[i].isEnabled = i != index;
        }
    }

    void OnOpenEvent(object data, EventArgs args)
    {
        RankBaseVo vo = data as RankBaseVo;
        // The uid comes from the clicked row's model; the back view and current tab let the
        // personal center return here.
        ViewParamVo viewParamVo = new ViewParamVo(m_strUIName, vo.uid, tabIndex);
        viewParamVo.backView = this.viewVo;
        // This window is closed before the personal center is shown.
        OnCloseBtnClick(null);

        UIManager.Instance.ShowUI(GamePanelResName.PersonalCenterPanel, viewParamVo);
    }

}

/// <summary>
/// Grid row for fans-style rankings; the kill, like and mvp rows reuse it and change only the click
/// event.
/// </summary>
public class RankFansListItem : UIBaseItem
{
    private HeadIconBox headIconBox;
    private UILabel sortLb;
    private UILabel nameLb;
    private UILabel valueLb;
    private UILabel totalLb;

    private UILabel remarkLb;


    private UISprite sexIcon;


    private Vector3 namePos;
    private Vector3 sexPos;

    public RankFansListItem()
    {
    }

    public RankFansListItem(GameObject obj) : base(obj)
    {
    }


    protected override void OnConfig()
    {
        base.OnConfig();

        UISprite headBG = GetChild("headIconBox/headIcon").GetComponent<UISprite>();
        UITexture headIcon = GetChild("headIconBox/headImage").GetComponent<UITexture>();
        headIconBox = new HeadIconBox(headBG, headIcon);
        // Head icon clicks are turned off; taps on the row go through OnClick instead.
        headIconBox.canClick = false;

        sexIcon = GetChild("sexIcon").GetComponent<UISprite>();

        sortLb = GetChild("sortLb").GetComponent<UILabel>();
        nameLb = GetChild("nameLb").GetComponent<UILabel>();
        valueLb = GetChild("valueLb").GetComponent<UILabel>();
        totalLb = GetChild("totalLb").GetComponent<UILabel>();
        remarkLb = GetChild("remarkLb").GetComponent<UILabel>();

        // Positions are captured once, so SetRemark offsets from the original spot instead of
        // adding up shifts.
        namePos = nameLb.transform.localPosition;
        sexPos = sexIcon.transform.localPosition;
    }

    protected override void OnDispose()
    {
        base.OnDispose();

        headIconBox.Dispose();
        headIconBox = null;

        sortLb = null;
        nameLb = null;
        valueLb = null;
        totalLb = null;
        remarkLb = null;
        sexIcon = null;

    }

    public override void SetData(object data)
    {
        base.SetData(data);

        if (data is RankFansVo)
        {
            RankFansVo vo = data as RankFansVo;
            headIconBox.SetHeadId(vo.uid, vo.headIcon, vo.headImage, vo.headVer);
            // A sex of 1 picks one icon; any other value, including 0, picks the other.
            sexIcon.spriteName = vo.sex == 1 ? "g-nan" : "g-nv";

            sortLb.text = vo.rank.ToString();
            nameLb.text = vo.userName;
            // type is the pageIndex set while parsing, so on tab 2 the value column is blank and
            // only the total shows.
            if (vo.type == 2)
            {
                valueLb.text = string.Empty;
            }
            else
            {
                valueLb.text = vo.value.ToString();
            }

            totalLb.text = vo.total.ToString();

            //只保留备注
            UserInfoVo userInfoVo = UserInfoVo.GetData(vo.uid);
            // The remark is looked up by uid in UserInfoVo, not taken from the ranking reply.
            SetRemark(userInfoVo.remark);
        }
    }

    /// <summary>
    /// With a remark the name moves 5 units up from its original spot; without one it goes back
    /// there. Example: a name at y 10 shows at y 15 when a remark is present.
    /// </summary>
    protected void SetRemark(string value)
    {
        Vector3 offset = Vector3.zero;
        if (string.IsNullOrEmpty(value))
        {
            remarkLb.text = string.Empty;
        }
        else
        {
            remarkLb.text = string.Format("({0})", value);
            offset.y = 5f;
        }
        nameLb.transform.localPosition = namePos + offset;
    }



    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        if (value)
        {
            // The click handler is bound only while the row is active, so hidden rows fire no
            // events.
            UIEventListener.Get(gameObject).onClick = OnClick;
        }
        else
        {
            UIEventListener.Get(gameObject).onClick = null;
        }
    }

    protected virtual void OnClick(GameObject go)
    {
        Umeng.Analytics.Event("ranklist_04_01");
        // RankPanel.OnOpenEvent receives this data and reads it as a RankBaseVo.
        Singleton<EventManager>.Instance.FireEvent(GamePanelResName.RankPanel, data);
    }
}


/// <summary>
/// 击杀排行榜
/// </summary>
public class RankKillListItem : RankFansListItem
{
    public RankKillListItem()
    {
    }

    public RankKillListItem(GameObject obj) : base(obj)
    {
    }

    /// <summary>
    /// Fires the same panel event as the base row, with its own analytics id.
    /// </summary>
    protected override void OnClick(GameObject go)
    {
        Umeng.Analytics.Event("ranklist_10_01");
        Singleton<EventManager>.Instance.FireEvent(GamePanelResName.RankPanel, data);
    }

}

/// <summary>
/// Row for the level ranking, showing stars through LevelInfoBox in place of value and total.
/// </summary>
public class RankLevelListItem : UIBaseItem
{
    private HeadIconBox headIconBox;
    private UILabel nameLb;
    private UILabel sortLb;
    private UILabel remarkLb;

    private UISprite sexIcon;

    private LevelInfoBox levelInfoBox;

    private Vector3 namePos;

    public RankLevelListItem()
    {
    }

    public RankLevelListItem(GameObject obj) : base(obj)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();

        UISprite headBG = GetChild("headIconBox/headIcon").GetComponent<UISprite>();
        UITexture headIcon = GetChild("headIconBox/headImage").GetComponent<UITexture>();
        headIconBox = new HeadIconBox(headBG, headIcon);
        headIconBox.canClick = false;

        nameLb = GetChild("nameLb").GetComponent<UILabel>();
        sortLb = GetChild("sortLb").GetComponent<UILabel>();
        remarkLb = GetChild("remarkLb").GetComponent<UILabel>();
        sexIcon = GetChild("sexIcon").GetComponent<UISprite>();

        // LevelInfoBox gets child paths relative to levelIcon; its level label is assigned
        // separately.
        levelInfoBox = new LevelInfoBox(GetChild("levelIcon"), "tableBox/starLb", "tableBox/itemList");
        levelInfoBox.levelLb = GetChild("levelIcon/tableBox/0Label").GetComponent<UILabel>();

        namePos = nameLb.transform.localPosition;
    }

    protected override void OnDispose()
    {
        base.OnDispose();

        headIconBox.Dispose();
        levelInfoBox.Dispose();

        headIconBox = null;
        nameLb = null;
        sortLb = null;
        remarkLb = null;
        sexIcon = null;

        levelInfoBox = null;
    }

    public override void SetData(object data)
    {
        base.SetData(data);

        if (data is RankLevelVo)
        {
            RankLevelVo vo = data as RankLevelVo;
            headIconBox.SetHeadId(vo.uid, vo.headIcon, vo.headImage, vo.headVer);
            sexIcon.spriteName = vo.sex == 1 ? "g-nan" : "g-nv";
            sortLb.text = vo.rank.ToString();
            nameLb.text = vo.userName;
            levelInfoBox.SetTotalStar(vo.star);


            //只保留备注
            UserInfoVo userInfoVo = UserInfoVo.GetData(vo.uid);
            // The remark comes from UserInfoVo by uid, as in the fans row.
            SetRemark(userInfoVo.remark);
        }
    }

    protected void SetRemark(string value)
    {
        Vector3 offset = Vector3.zero;
        if (string.IsNullOrEmpty(value))
        {
            remarkLb.text = string.Empty;
        }
        else
        {
            remarkLb.text = string.Format("({0})", value);
            offset.y = 5f;
        }
        // Offsets from the position captured in OnConfig, 5 units up when a remark is shown.
        nameLb.transform.localPosition = namePos + offset;
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        if (value)
        {
            UIEventListener.Get(gameObject).onClick = OnClick;
        }
        else
        {
            UIEventListener.Get(gameObject).onClick = null;
        }
    }

    private void OnClick(GameObject go)
    {
        Umeng.Analytics.Event("ranklist_01_01");
        // Handled by RankPanel.OnOpenEvent, which opens the personal center for this row's uid.
        Singleton<EventManager>.Instance.FireEvent(GamePanelResName.RankPanel, data);
    }
}

/// <summary>
/// 点赞
/// </summary>
public class RankLikeListItem : RankFansListItem
{
    public RankLikeListItem()
    {
    }

    public RankLikeListItem(GameObject obj) : base(obj)
    {
    }

    protected override void OnClick(GameObject go)
    {
        // Same panel event as the base row; only the analytics id differs.
        Umeng.Analytics.Event("ranklist_10_01");
        Singleton<EventManager>.Instance.FireEvent(GamePanelResName.RankPanel, data);
    }

}

/// <summary>
/// 赢家
/// </summary>
public class RankMvpListItem : RankFansListItem
{
    public RankMvpListItem()
    {
    }

    public RankMvpListItem(GameObject obj) : base(obj)
    {
    }
    protected override void OnClick(GameObject go)
    {
        // Same panel event as the base row; only the analytics id differs.
        Umeng.Analytics.Event("ranklist_13_01");
        Singleton<EventManager>.Instance.FireEvent(GamePanelResName.RankPanel, data);
    }
}
