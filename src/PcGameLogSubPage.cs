/*
 * Shows a player's game log. When the page is activated with a uid string as page data, it opens a
 * loading panel and requests the log list, and the entries of the reply's list fill a grid. The
 * grid stays hidden until a successful reply, and is shown then only if the page is still active.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class PcGameLogSubPage : UIBaseItem
{
    private UIGridItemList<PcGameLogListItem> itemList;

    private List<object> dataList;

    private string currUid;

    public PcGameLogSubPage(GameObject go) : base(go)
    {
    }

    protected override void OnConfig()
    {
        base.OnConfig();
        this.dataList = new List<object>();
        this.itemList = new UIGridItemList<PcGameLogListItem>(base.GetChild("Scroll View/itemList"));
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        if (value)
        {
            this.addEvents();
            this.onShow();
        }
        else
        {
            this.removeEvents();
            this.onHide();
        }
    }

    protected void addEvents()
    {
    }

    protected void removeEvents()
    {
    }

    protected void onShow()
    {
        this.itemList.SetActive(false);
        if (this.data != null)
        {
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.OperatingPanel, null);
            // Unlike the detail page, the data must be the uid string itself; any other type makes
            // the cast throw.
            this.currUid = (string)this.data;
            NetworkUpdater.Instance.HttpReqGetGameLogList(new HttpCallBack(this.OnHttpResult), this.currUid);
        }
    }

    protected void onHide()
    {
    }

    protected void OnHttpResult(JsonData json)
    {
        // The loading panel closes on every reply, including failed ones.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        int num = int.Parse(json["result"].ToString());
        if (num == 1)
        {
            if (!this.itemList.isActived && base.isActived)
            {
                this.itemList.SetActive(true);
            }
            // The shared list is cleared first so it holds only the latest reply's entries, each a
            // raw JsonData element.
            this.dataList.Clear();
            JsonData jsonData = json["list"];
            for (int i = 0; i < jsonData.Count; i++)
            {
                this.dataList.Add(jsonData[i]);
            }
            this.itemList.SetDataList(this.dataList);
        }
    }
}
