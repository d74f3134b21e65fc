/*
 * Shows the level ranking. Two of the three tab buttons are hidden, and onShow opens tab index 2.
 * ShowTabPage logs an analytics event and then either sends a request behind a loading panel or,
 * if the base class reports the cache as fresh, rebinds the cached list. OnHttpResult rebuilds
 * that tab's cached list from a reply made of a "keys" header row and "values" data rows.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class RankLevelPage : RankPageBase
{
    UIGridItemList<RankLevelListItem> itemList;
    /// <summary>
    /// The enum order is the order in which RankLevelVo.ParseJson reads fields. Each name must
    /// equal a key string in the reply, because a key missing from indexMap throws.
    /// </summary>
    private enum KeyNames { rank = 0, uid, username, sex, head, head_image, head_image_version, star }
    Dictionary<string, int> indexMap;
    List<string> umengList = new List<string>() { "ranklist_01", "ranklist_02", "ranklist_03" };
    public RankLevelPage(GameObject go) : base(go) { }
    protected override void OnConfig()
    {
        base.OnConfig();
        itemList = new UIGridItemList<RankLevelListItem>(GetChild("Scroll View/itemList"));
        tabBtnList[0].SetActive(false);
        tabBtnList[1].SetActive(false);
        // All three titles are set to the same text, so the header does not change with the tab
        // index.
        titleList[0] = titleList[1]= titleList[2]= "段位";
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
        // The loading panel is closed before the result is checked, so it closes even when the
        // request did not succeed.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            if (!itemList.isActived)
            {
                itemList.SetActive(true);
            }
            List<RankBaseVo> valueList = dataList[pageIndex];
            valueList.Clear();
            var keyArr = json["keys"];
            var dataArr = json["values"];
            // Maps each field position to a column. If keys are ["uid","rank",...], then "rank"
            // (enum 0) sits in column 1, so arrIndexs[0] = 1.
            int[] arrIndexs = new int[keyArr.Count];
            if(indexMap == null)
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
                RankLevelVo vo = new RankLevelVo();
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
        // pageIndex has already been clamped by the base call. The same ranking request is sent
        // for every tab.
        if (IsTimeout(pageIndex))
        {
            UpdateTime(pageIndex);
            itemList.SetActive(false);
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel);
            NetworkUpdater.Instance.HttpReqGetLevelRankList( OnHttpResult);
        }
        else
        {
            itemList.SetDataList<RankBaseVo>(dataList[pageIndex]);
        }
    }
}
