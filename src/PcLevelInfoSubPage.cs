/*
 * Shows one level page of a star-based rank ladder, where pages come from LevelConfig.Get() keyed
 * by page number. A total star count goes through MathUtil.GetLevel, which yields the current
 * level, the stars within it and the matching config; ShowPage then fills the icon, name,
 * description and star arc from those values. For the local player, the pager is narrowed to
 * unlocked pages and the local star count is used. For another uid, passed as the item's data, the
 * pager buttons are hidden and the stars are fetched over HTTP. Sharing hides the button, shows a
 * logo, captures a screenshot on a timer, then restores both.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class PcLevelInfoSubPage : UIBaseItem
{
    private string currUid;
    /// <summary>
    /// currLevel and currStar are set by ShowStar and read by ShowPage, so ShowPage shows the wrong
    /// lit stars unless ShowStar has run first.
    /// </summary>
    private int currLevel;
    private int currStar;

    private UISprite levelIcon;
    private UILabel levelNameLb;
    private UILabel currLevelLb;
    private UILabel contentLb;

    private UIPageCtrlBox pageCtrlBox;

    private GameObject starListBox;
    private List<UIBaseItem> starList;

    private List<GameObject> iconList;

    private GameObject rewardBtn;
    private GameObject superStar;
    private GameObject shareBtn;
    private GameObject logoIcon;

    private UILabel superStarLb;

    /// <summary>
    /// The page shown before the latest change, which onPageChanged compares against to tell paging
    /// direction.
    /// </summary>
    private int lastPage;

    /// <summary>
    /// Id of the pending share-capture timer; 0 means none is pending.
    /// </summary>
    private uint timerId;

    public PcLevelInfoSubPage(GameObject go) : base(go) { }

    protected override void OnConfig()
    {
        base.OnConfig();

        levelIcon = GetChild("levelIcon").GetComponent<UISprite>();
        levelNameLb = GetChild("nameLb").GetComponent<UILabel>();
        currLevelLb = GetChild("levelLb").GetComponent<UILabel>();
        contentLb = GetChild("contentLb").GetComponent<UILabel>();

        pageCtrlBox = new UIPageCtrlBox(GetChild("pageCtrlBox"));
        pageCtrlBox.showMode = false;

        starListBox = GetChild("starList");
        Transform trans = starListBox.transform;

        starList = new List<UIBaseItem>();
        iconList = new List<GameObject>();
        // Each child of starList becomes one star, and iconList[i] is that star's lit icon, so
        // both lists stay index-aligned for ShowPage's loop.
        for (int i = 0; i < trans.childCount; i++)
        {
            UIBaseItem item = new UIBaseItem(trans.GetChild(i).gameObject);
            starList.Add(item);
            iconList.Add(item.GetChild("iconBg/icon"));
        }
        rewardBtn = GetChild("rewardBtn");
        shareBtn = GetChild("shareBtn");
        logoIcon = GetChild("logo");
        superStar = GetChild("superStar");
        superStarLb = GetChild("superStar/Label").GetComponent<UILabel>();

        rewardBtn.SetActive(false);
    }

    protected override void OnDispose()
    {
        base.OnDispose();

        pageCtrlBox.Dispose();

        starList.Clear();
        iconList.Clear();

        levelIcon = null;
        levelNameLb = null;
        contentLb = null;
        pageCtrlBox = null;
        starList = null;
        iconList = null;

        rewardBtn = null;
        shareBtn = null;
        logoIcon = null;
        superStar = null;
        superStarLb = null;
    }

    protected override void OnActive(bool value)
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

    protected void addEvents()
    {
        pageCtrlBox.onChanged = onPageChanged;
        UIEventListener.Get(rewardBtn).onClick = OnRewardBtnClick;
        UIEventListener.Get(shareBtn).onClick = OnShareBtnClick;
    }

    protected void removeEvents()
    {
        pageCtrlBox.onChanged = null;
        UIEventListener.Get(rewardBtn).onClick = null;
        UIEventListener.Get(shareBtn).onClick = null;
    }


    protected void onShow()
    {
        logoIcon.SetActive(false);
        // The share button is offered only when CommonValue.sh is 0.
        shareBtn.SetActive(CommonValue.sh == 0);
        
        var data = LevelConfig.Get();

        // totalPage starts as the number of configured pages; for the local player it is later
        // narrowed to unlockMaxPage.
        int totalPage = data.Keys.Count;
        pageCtrlBox.totalPage = totalPage;
        pageCtrlBox.page = 1;
        ShowStar(1);

        lastPage = pageCtrlBox.page;

        // A non-null item data is taken as the uid string of the viewed player, and null means the
        // local player.
        currUid = this.data != null ? (string) this.data : LocalDataMgr.UID;

        if (currUid == LocalDataMgr.UID)
        {
            LevelConfig lvCfg;
            uint level = 0;
            uint starInLevel = 0;
            MathUtil.GetLevel((uint)LocalDataMgr.Star, out level, out starInLevel, out lvCfg);
            // The reachable limit is the level after the player's, capped at 21, and the last page
            // is the highest config Id with that lev. For example, lev 4 gives lvid 5, and configs
            // with lev 5 at Ids 9 and 10 make totalPage 10; if none match, it stays 1.
            int lvid = lvCfg.lev + 1;
            if (lvid > 21)
            {
                lvid = 21;
            }
            int unlockMaxPage = 1;
            foreach (var kvp in data)
            {
                if (kvp.Value.lev == lvid && unlockMaxPage < kvp.Value.Id)
                {
                    unlockMaxPage = kvp.Value.Id;
                }
            }
            pageCtrlBox.totalPage = unlockMaxPage;
            pageCtrlBox.SetButtonVisible(true);
            // Moves the pager to the local player's own level page.
            ShowStar(LocalDataMgr.Star);
        }
        else
        {
            pageCtrlBox.SetButtonVisible(false);

            // The busy panel stays open until OnHttpResult closes it.
            UIManager.Instance.ShowUI(GamePanelResName.OperatingPanel, null);

            NetworkUpdater.Instance.HttpReqGetGameStar(OnHttpResult, currUid);
        }
    }

    protected void onHide()
    {
        // Restores the pager buttons that onShow hides for other players; the null check covers
        // the pageCtrlBox that OnDispose clears.
        if (pageCtrlBox != null)
        {
            pageCtrlBox.SetButtonVisible(true);
        }
    }

    private void ShowStar(int totalStar)
    {
        LevelConfig lvCfg;
        uint level, starInLevel;
        // Splits the total into level and stars-in-level; the returned config's Id is used as the
        // page number.
        MathUtil.GetLevel((uint)totalStar, out level, out starInLevel, out lvCfg);

        currLevel = (int)level;
        currStar = (int)starInLevel;

        pageCtrlBox.page = lvCfg.Id;

        ShowPage(lvCfg.Id);
    }

    private void ShowPage(int page)
    {
        var data = LevelConfig.Get();

        LevelConfig cfg = data[page];

        levelIcon.spriteName = cfg.Icon;
        levelNameLb.text = cfg.Name;

        if (string.IsNullOrEmpty(cfg.Desc1))
        {
            contentLb.text = string.Empty;
        }
        else if (cfg.LostRank > 0)
        {
            contentLb.text = string.Format("{0}\n{1}", cfg.Desc1, cfg.Desc2);
        }
        else
        {
            contentLb.text = string.Format("{0}\n{1}", cfg.Desc1, cfg.Desc2);
        }

        // The current-level label appears only on the page equal to currLevel.
        currLevelLb.gameObject.SetActive(currLevel == page);

        int totalStars = (int)cfg.Stars;
        // Levels over 7 stars use one counter label instead of the star arc: "0" on levels above
        // the player's, otherwise currStar.
        if (totalStars > 7)
        {
            superStar.SetActive(true);
            starListBox.SetActive(false);
            if (currLevel < page)
            {
                superStarLb.text = "0";
            }
            else
            {
                superStarLb.text = currStar.ToString();
            }
            return;
        }

        superStar.SetActive(false);
        starListBox.SetActive(true);

        // Stars fan out from the origin, each rotated by (offsetIndex - i) * a degrees, with a
        // being 35 up to 3 stars, 30 up to 5, else 25. For example, 5 stars give offsetIndex 2 and
        // angles 60, 30, 0, -30, -60.
        int a = 25;
        int offsetIndex = Mathf.FloorToInt(cfg.Stars/2f);
        int count = currStar;
        if (totalStars <= 3)
        {
            a = 35;
        }
        else if (totalStars <= 5)
        {
            a = 30;
        }

        // Lit count is none above the player's level, all below it, and currStar on the player's
        // own level.
        if (currLevel < page)
        {
            count = 0;
        }
        else if (currLevel > page)
        {
            count = totalStars;
        }

        for (int i = 0; i < starList.Count; i++)
        {
            UIBaseItem star = starList[i];
            Transform trans = star.gameObject.transform;
            trans.localPosition = Vector3.zero;
            trans.localEulerAngles = new Vector3(0, 0, (offsetIndex - i) * a);

            // Star children past totalStars are hidden, and only the first count icons are lit.
            star.SetActive(i < totalStars);
            iconList[i].SetActive(i < count);
        }
    }

    protected void onPageChanged()
    {
        ShowPage(pageCtrlBox.page);

        // Moving back reports _06 and moving forward reports _07; no event is sent when the page
        // is unchanged.
        if (pageCtrlBox.page < lastPage)
        {
            Umeng.Analytics.Event("personalcenter_03_06");
        }
        else if (pageCtrlBox.page > lastPage)
        {
            Umeng.Analytics.Event("personalcenter_03_07");
        }

        lastPage = pageCtrlBox.page;
    }

    private void OnRewardBtnClick(GameObject go)
    {
        Singleton<PopMessageItemMgr>.Instance.ShowMsg("功能未开放!", PopType.Common);
    }

    private void OnShareBtnClick(GameObject go)
    {
        // Cancels any pending capture so repeated taps leave one timer.
        if (timerId > 0)
        {
            TimerHeap.DelTimer(timerId);
        }
        // The logo replaces the button before capture, and the capture runs from a 100-unit timer,
        // after this visibility change rather than in the same call.
        shareBtn.SetActive(false);
        logoIcon.SetActive(true);
        timerId = TimerHeap.AddTimer(100, 0, DoOnShowBtnClick);
    }

    private void DoOnShowBtnClick()
    {
        // Clears the timer id to mark no pending capture. Sharing happens only on a successful
        // capture, and the button and logo are restored either way.
        TimerHeap.DelTimer(timerId);
        timerId = 0;
        string imageName = "PcLevelInfoSubPage.png";
        bool isSuccess = PhotoUtil.CaptureAndSaveScreenshot(imageName);
        if (isSuccess)
        {
            ImplUtil.ShareContent(imageName);
        }
        shareBtn.SetActive(true);
        logoIcon.SetActive(false);
    }

    private void OnHttpResult(JsonData json)
    {
        UIManager.Instance.CloseUI(GamePanelResName.OperatingPanel);
        // The reply is applied only if its uid still equals currUid, so a reply for a player no
        // longer shown is ignored, though the busy panel still closes.
        var uid = json["uid"].ToString();
        if (uid == currUid)
        {
            ShowStar(int.Parse(json["star"].ToString()));
        }
    }
}
