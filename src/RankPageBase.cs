/*
 * Shared base for the ranking pages. It holds three tab buttons, a cached list and a fetch time
 * for each tab, and a header label. OnConfig fills three parallel lists so that tab indexes 0..2
 * line up. OnActive binds the tab handlers and calls onShow on activation, and unbinds them and
 * calls onHide on deactivation. Subclasses override ShowTabPage, call the base first so the index
 * is clamped and stored in pageIndex, and then use IsTimeout and UpdateTime to decide whether to
 * refetch.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankPageBase : UIBaseItem
{
    protected List<GameObject> tabBtnList;
    protected List<UIButton> tabBtnCSList;
    /// <summary>
    /// Cache lifetime in seconds of realtimeSinceStartup, so 300 means five minutes.
    /// </summary>
    float duration = 300f;
    /// <summary>
    /// One list per tab index. Subclasses clear and refill these same instances.
    /// </summary>
    protected List<List<RankBaseVo>> dataList;
    protected List<float> timeList = new List<float>();
    protected UILabel titleLb;
    protected int pageIndex;
    /// <summary>
    /// Index 2 starts empty, and subclasses may overwrite entries in OnConfig.
    /// </summary>
    protected List<string> titleList = new List<string> { "单日数量", "本周数量", string.Empty };
    public RankPageBase(GameObject go) : base(go) { }
    protected override void OnConfig()
    {
        base.OnConfig();
        // Rebuilt in OnConfig, so each list ends up with exactly three entries.
        timeList = new List<float>();
        dataList = new List<List<RankBaseVo>>();
        tabBtnList = new List<GameObject>();
        tabBtnCSList = new List<UIButton>();
        if (titleLb == null)
            titleLb = GetChild("titleBox/levelBtn/Label").GetComponent<UILabel>();
        for (int i = 0; i < 3; i++)
        {
            // Looks up children named "button (1)" to "button (3)".
            GameObject go = GetChild("Grid/button (" + (i + 1) + ")");
            tabBtnList.Add(go);
            tabBtnCSList.Add(go.GetComponent<UIButton>());
            // A start time of 0 plus an empty list makes the first IsTimeout call for each tab
            // return true.
            timeList.Add(0f);
            dataList.Add(new List<RankBaseVo>());
        }
    }

    protected override void OnDispose()
    {
        if (tabBtnList != null) tabBtnList.Clear();
        if (tabBtnCSList != null) tabBtnCSList.Clear();
        timeList.Clear();
        if (dataList != null) {
            for (int i=0; i<dataList.Count; i++)
            {
                dataList[i].Clear();
            }
            dataList.Clear();
        }
        base.OnDispose();
        tabBtnList = null;
        tabBtnCSList = null;
        timeList = null;
        dataList = null;
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        if(value)
        {
            addEvents();
            onShow();
        }else
        {
            removeEvents();
            onHide();
        }
    }

    protected virtual void addEvents()
    {
        for (int i = 0; i < tabBtnList.Count; i++)
        {
            UIEventListener.Get(tabBtnList[i]).onClick = OnTabClick;
        }
    }

    protected virtual void removeEvents()
    {
        for (int i = 0; i < tabBtnList.Count; i++)
        {
            UIEventListener.Get(tabBtnList[i]).onClick = null;
        }
    }

    void OnTabClick(GameObject go)
    {
        // IndexOf returns -1 for an object that is not a tab button, and ShowTabPage then clamps
        // it to 0.
        ShowTabPage(tabBtnList.IndexOf(go));
    }

    protected virtual void ShowTabPage(int index)
    {
        if (index < 0 || index >= tabBtnList.Count)
            index = 0;
        pageIndex = index;//标记当前页码
        if (titleLb != null)
            titleLb.text = titleList[index];
        for (int i = 0; i < tabBtnCSList.Count; i++)
        {
            // The selected tab's button is disabled and the others are enabled.
            tabBtnCSList[i].isEnabled = (i != index);
        }
    }

    protected virtual void onShow()
    { }
    protected virtual void onHide()
    { }

    /// <summary>
    /// Stamped when a request is sent, not when the reply arrives.
    /// </summary>
    protected void UpdateTime(int index)
    {
        timeList[index] = Time.realtimeSinceStartup;
    }

    protected bool IsTimeout(int index)
    {
        // Refetches when the list is empty or older than duration. Stamped at 100 s, the list is
        // stale at 401 s (301 > 300) but still fresh at 400 s. An empty reply keeps the tab stale.
        return dataList[index].Count <= 0 || (Time.realtimeSinceStartup - timeList[index]) > duration;
    }
}
