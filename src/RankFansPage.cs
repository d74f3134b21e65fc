/*
 * Fans leaderboard page that shows only the overall ranking: the first two tab buttons are hidden,
 * and showing the page opens tab 2. Switching to a tab either reuses that tab's cached list or,
 * when IsTimeout reports the cache as stale, hides the list, shows the operating panel and
 * requests the matching ranking over HTTP. OnHttpResult then closes the operating panel and, on
 * success, rebuilds the cached list for the current pageIndex from a column-keyed JSON table
 * before handing it to the grid.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class RankFansPage : RankPageBase
{
    private UIGridItemList<RankFansListItem> itemList;
    private Dictionary<string, int> indexMap = null;
    /// <summary>
    /// Analytics event names indexed by tab, so ShowTabPage expects an index from 0 to 2.
    /// </summary>
    private List<string> umengList;


    /// <param name="go">包含tabBtnList、tabPageList、pageIndex的对象</param>
    public RankFansPage(UnityEngine.GameObject go) : base(go)
    {
        umengList = new List<string>
        {
            "ranklist_04",
            "ranklist_05",
            "ranklist_06"
        };
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        itemList = new UIGridItemList<RankFansListItem>(GetChild("Scroll View/itemList"));
        //只保留周排行和总排行
        tabBtnList[0].SetActive(false);
        tabBtnList[1].SetActive(false);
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

            // The current page's cached list is cleared and refilled in place, so the cache that
            // ShowTabPage reuses is updated as well.
            List<RankBaseVo> list = dataList[pageIndex];
            list.Clear();

            JsonData keyArr = json["keys"];
            JsonData list1 = json["values"];


            int[] keys = new int[keyArr.Count];
            // Map from field name to enum ordinal, built once per page on the first successful
            // reply.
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
                // keys maps each KeyNames ordinal to that field's column in every values row.
                // Example: keys ["uid","rank"] gives keys[1] = 0 and keys[0] = 1.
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

        // From here on the index is the pageIndex resolved by the base call.
        index = pageIndex;
        if (IsTimeout(index))
        {
            UpdateTime(index);
            // The list stays hidden until a reply with result 1 activates it again.
            itemList.SetActive(false);//lock data

            UIManager.Instance.ShowUI(GamePanelResName.OperatingPanel, null);

            if (index == 1)
            {
                NetworkUpdater.Instance.HttpReqGetFansWeekRankList(OnHttpResult);
            }
            else if (index == 2)
            {
                NetworkUpdater.Instance.HttpReqGetFansRankList(OnHttpResult);
            }
            else
            {
                NetworkUpdater.Instance.HttpReqGetFansDayRankList(OnHttpResult);
            }
        }
        else
        {
            itemList.SetDataList(dataList[index]);
        }
    }

    /// <summary>
    /// Declaration order sets the ordinals used as indexes into the keys array.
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
