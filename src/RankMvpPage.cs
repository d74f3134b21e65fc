/*
 * Shows the MVP ranking in day, week and total variants, with the same flow as the like page. Tab
 * buttons 0 and 1 are hidden, and onShow opens index 2. ShowTabPage either refetches the tab's
 * list behind a loading panel or reuses the cached one. OnHttpResult turns the "keys" header into
 * a column map and parses each row of "values" into a RankFansVo stored under the current
 * pageIndex.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class RankMvpPage : RankPageBase
{
    UIGridItemList<RankMvpListItem> itemList;
    /// <summary>
    /// Entries are in the same order as the fields RankFansVo reads. The value and sum columns
    /// follow the seven base fields.
    /// </summary>
    private enum KeyNames { rank = 0, uid, username, sex, head, head_image, head_image_version, value, sum }
    Dictionary<string, int> indexMap;//字段映射
    /// <summary>
    /// Selected by the raw tab index, before the base class clamps it.
    /// </summary>
    List<string> umengList = new List<string>() { "ranklist_13", "ranklist_14", "ranklist_15" };
    public RankMvpPage(GameObject go) : base(go) { }
    protected override void OnConfig()
    {
        base.OnConfig();
        itemList = new UIGridItemList<RankMvpListItem>(GetChild("Scroll View/itemList"));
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
        ShowTabPage(2);//展示天梯榜
    }

    void OnHttpResult(JsonData json)
    {
        // The loading panel opened in ShowTabPage is closed on every reply, whether or not it
        // succeeded.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            if (!itemList.isActived)
            {
                itemList.SetActive(true);
            }
            List<RankBaseVo> valueList = dataList[pageIndex];
            // The tab's list is emptied first, so the new rows replace the old ones instead of
            // being added to them.
            valueList.Clear();
            var keyArr = json["keys"];//标题
            var dataArr = json["values"];//数据
            // The map is sized by the number of keys. If a reply has fewer keys than a field
            // position that is read, the read goes past the end of the array.
            int[] arrIndexs = new int[keyArr.Count];
            if (indexMap == null)
            {
                indexMap = new Dictionary<string, int>();
                foreach (KeyNames item in Enum.GetValues(typeof(KeyNames)))
                {
                    indexMap.Add(item.ToString(), (int)item);
                }
            }
            for (int i = 0; i < keyArr.Count; i++)
            {
                var curKeyStr = keyArr[i].ToString();
                arrIndexs[indexMap[curKeyStr]] = i;
            }
            for (int i = 0; i < dataArr.Count; i++)
            {
                RankFansVo vo = new RankFansVo();
                // type records which tab produced the row: 0 for day, 1 for week, 2 for total.
                vo.type = pageIndex;
                vo.ParseJson(arrIndexs, dataArr[i]);
                valueList.Add(vo);
            }
            itemList.SetDataList<RankBaseVo>(valueList);
        }
    }

    protected override void ShowTabPage(int index)
    {
        base.ShowTabPage(index);
        Umeng.Analytics.Event(umengList[index]);
        // From here on, pageIndex (clamped to 0..2) selects both the request and the cache slot.
        index = this.pageIndex;
        if (IsTimeout(index))
        {
            UpdateTime(index);
            itemList.SetActive(false);
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);
            // 1 requests the week list, 2 the total list, and any other value the day list.
            if (index == 1)
            {
                NetworkUpdater.Instance.HttpReqGetMvpWeekRankList(OnHttpResult);
            }
            else if (index == 2)
            {
                NetworkUpdater.Instance.HttpReqGetMvpRankList(OnHttpResult);
            }
            else
            {
                NetworkUpdater.Instance.HttpReqGetMvpDayRankList(OnHttpResult);
            }
        }
        else
        {
            itemList.SetDataList<RankBaseVo>(dataList[index]);
        }
    }
}
