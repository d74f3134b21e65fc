/*
 * Kill leaderboard page that works like the fans page: showing it opens tab 2, and each tab either
 * reuses its cached list or, when IsTimeout says the cache is stale, shows the operating panel and
 * requests the kill ranking for that tab over HTTP. Unlike the fans page, all tab buttons stay
 * visible.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class RankKillPage : RankPageBase
{
    private UIGridItemList<RankKillListItem> itemList;
    private Dictionary<string, int> indexMap = null;

    /// <summary>
    /// Analytics event names indexed by tab, so valid tab indexes run from 0 to 2.
    /// </summary>
    private List<string> umengList;

    /// <param name="go">包含tabBtnList、tabPageList、pageIndex的对象</param>
    public RankKillPage(UnityEngine.GameObject go) : base(go)
    {
        umengList = new List<string>
        {
            "ranklist_10",
            "ranklist_11",
            "ranklist_12"
        };
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        itemList = new UIGridItemList<RankKillListItem>(GetChild("Scroll View/itemList"));
    }

    protected override void OnDispose()
    {
        base.OnDispose();

        itemList.Dispose();
        itemList = null;
    }

    protected override void onShow()
    {
        //只保留总排行
        ShowTabPage(2);
    }

    private void OnHttpResult(JsonData json)
    {
        UIManager.Instance.CloseUI(GamePanelResName.OperatingPanel);
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            if (!itemList.isActived)
            {
                itemList.SetActive(true);
            }

            // The current page's cache is refilled in place, so later ShowTabPage calls within the
            // timeout reuse these rows.
            List<RankBaseVo> list = dataList[pageIndex];
            list.Clear();

            JsonData keyArr = json["keys"];
            JsonData list1 = json["values"];


            int[] keys = new int[keyArr.Count];
            if (indexMap == null)
            {
                indexMap = new Dictionary<string, int>();
                foreach (KeyNames enumObj in Enum.GetValues(typeof(KeyNames)))
                {
                    indexMap.Add(enumObj.ToString(), (int)enumObj);
                }
            }

            int i;
            for (i = 0; i < keyArr.Count; i++)
            {
                string keyName = keyArr[i].ToString();
                // Records, for each known field's ordinal, its column position in each row of
                // values.
                keys[indexMap[keyName]] = i;
            }

            for (i = 0; i < list1.Count; i++)
            {
                RankFansVo vo = new RankFansVo();
                vo.type = pageIndex;
                vo.ParseJson(keys, list1[i]);
                list.Add(vo);
            }

            itemList.SetDataList(list);
        }
    }

    protected override void ShowTabPage(int index)
    {
        base.ShowTabPage(index);
        //友盟统计
        Umeng.Analytics.Event(umengList[index]);

        // Request and cache use the pageIndex that the base call resolved.
        index = pageIndex;
        if (IsTimeout(index))
        {
            UpdateTime(index);
            UIManager.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
            // Hidden until OnHttpResult gets result 1 and activates the list again.
            itemList.SetActive(false);//lock data
            if (index == 1)
            {
                NetworkUpdater.Instance.HttpReqGetKillWeekRankList(OnHttpResult);
            }
            else if (index == 2)
            {
                NetworkUpdater.Instance.HttpReqGetKillRankList(OnHttpResult);
            }
            else
            {
                NetworkUpdater.Instance.HttpReqGetKillDayRankList(OnHttpResult);
            }
        }
        else
        {
            itemList.SetDataList(dataList[index]);
        }
    }

    /// <summary>
    /// Ordinals of these names index the keys array built in OnHttpResult.
    /// </summary>
    private enum KeyNames
    {
        rank,
        uid,
        username,
        sex,
        head,
        head_image,
        head_image_version,
        value,
        sum
    }
}
