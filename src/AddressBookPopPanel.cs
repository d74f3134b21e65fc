/*
 * Shows the device's address book in a popup with two tabs: all contacts, and contacts already
 * invited. The first time the panel is shown, GetAddressBook turns the platform text into records.
 * OnShow then reads each record's invite flag from PlayerPrefs, indexes the records by phone
 * number in dataMap, and opens the all tab. Each tab click hides both grids, joins the matching
 * phone numbers into a comma-separated string and sends it to the server. The result callbacks
 * find each returned "phone" entry through dataMap and update the shared records in place.
 * tabIndex records the tab last clicked, so a reply only makes its grid visible while that tab is
 * still selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Text.RegularExpressions;

public class AddressBookPopPanel : Mediator
{
    GameObject closeBtn;
    GameObject blockBtn;
    GameObject allBtn;
    GameObject invitedBtn;
    UIGridItemList<AddressBookListItem> allList;
    UIGridItemList<AddressBookRewardListItem> invitedList;

    /// <summary>
    /// dataList keeps every parsed record in source order, duplicates included. dataMap holds only
    /// the first record for each phone number, so server replies update that first copy.
    /// </summary>
    List<PcPhoneAddressVo> dataList;//全部数据
    Dictionary<string, PcPhoneAddressVo> dataMap;//全部数据
    /// <summary>
    /// 0 while the all tab is selected and 1 for the invited tab. The result callbacks read it
    /// before showing a grid.
    /// </summary>
    int tabIndex;

    public AddressBookPopPanel() : base() { }

    public override void Init()
    {
        showMode = UIShowMode.destroy;
        blockBtn = GetChild("Block");
        closeBtn = GetChild("frame/closeBtn");
        allBtn = GetChild("frame/frame/allBtn");
        invitedBtn = GetChild("frame/frame/invitedBtn");

        allList = new UIGridItemList<AddressBookListItem>(GetChild("frame/frame/allList/Grid"));
        invitedList = new UIGridItemList<AddressBookRewardListItem>(GetChild("frame/frame/invitedList/Grid"));
        dataMap = new Dictionary<string, PcPhoneAddressVo>();
    }

    protected override void OnShow() {
        base.OnShow();
        UIEventListener.Get(closeBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(blockBtn).onClick = OnCloseBtnClick;
        UIEventListener.Get(allBtn).onClick = OnAllBtnClick;
        UIEventListener.Get(invitedBtn).onClick = OnInvitedBtnClick;
        // The address book is read and indexed once per panel instance. Later shows reuse dataList
        // and only send a new server request.
        if(dataList == null)
        {
            dataList = GetAddressBook();
            for(int i=0; i< dataList.Count; i++)
            {
                PcPhoneAddressVo vo = dataList[i];
                // status starts at -1 and keeps that value unless OnInvitedResult finds the number
                // in the reply and stores its "status" there.
                vo.status = -1;
                // A record counts as invited only when PlayerPrefs holds 1 under the phone number
                // itself as key. A missing key reads as 0, so the record is not invited.
                vo.isInvited = PlayerPrefs.GetInt(vo.phoneNumber) == 1;//是否已经发送过短信
                // If a number appears twice, the first record stays in dataMap and the second is
                // marked invalid, so the all-tab request sends the number once.
                if (dataMap.ContainsKey(vo.phoneNumber))
                {
                    vo.isValid = false;//无效数据
                }
                else
                {
                    dataMap.Add(vo.phoneNumber, vo);
                }
            }
        }
        // Every show opens on the all tab, and that also sends the first server request.
        OnAllBtnClick(null);
    }

    /// <summary>
    /// Splits the platform text on ';'. Empty pieces are dropped, and so are records whose
    /// ParseText leaves no phone number. When the text is null or empty the result is an empty
    /// list, not null. For example, "a;;b" gives at most two records.
    /// </summary>
    public static List<PcPhoneAddressVo> GetAddressBook() {

        List<PcPhoneAddressVo> dataList = new List<PcPhoneAddressVo>();
        string bookText = ImplUtil.GetAddressBook();
        if (!string.IsNullOrEmpty(bookText))
        {
            string[] itemArr = bookText.Split(';');
            for (int i = 0; i < itemArr.Length; i++)
            {
                if (!string.IsNullOrEmpty(itemArr[i]))
                {
                    PcPhoneAddressVo vo = new PcPhoneAddressVo();
                    vo.ParseText(itemArr[i]);
                    if (!string.IsNullOrEmpty(vo.phoneNumber))
                    {
                        dataList.Add(vo);
                    }
                }
            }
        }
        return dataList;
    }

    /// <summary>
    /// Matches exactly 11 characters, all digits, with 1 as the first digit. A 10- or 12-digit
    /// string, or one starting with another digit, fails.
    /// </summary>
    public static bool IsHandset(string str_handset)
    {
        return Regex.IsMatch(str_handset, @"^1[0-9]{10}$");
    }

    /// <summary>
    /// OnShow rebinds these handlers on every show, so clearing them here keeps show and hide
    /// paired.
    /// </summary>
    protected override void OnHide() {
        base.OnHide();
        UIEventListener.Get(closeBtn).onClick = null;
        UIEventListener.Get(blockBtn).onClick = null;
        UIEventListener.Get(allBtn).onClick = null;
        UIEventListener.Get(invitedBtn).onClick = null;
    }

    protected override void OnDispose() {
        allList.Dispose();
        invitedList.Dispose();
        base.OnDispose();
        closeBtn = null;
        blockBtn = null;
        allBtn = null;
        invitedBtn = null;
        allList = null;
        invitedList = null;
    }

    void OnAllBtnClick(GameObject go) {
        tabIndex = 0;
        // Both grids stay hidden until the reply arrives. OnAllResult shows the all grid only if
        // tabIndex is still 0.
        allList.SetActive(false);
        invitedList.SetActive(false);
        // The grid is bound to the shared records before the request is sent. The later Refresh
        // then redraws the records that ParseJson has updated in place.
        allList.SetDataList<PcPhoneAddressVo>(dataList);

        // Joins the valid numbers with commas, so valid a, b and c give "a,b,c". If no record is
        // valid the string stays empty and is sent anyway.
        string readStr = string.Empty;
        for (int i = 0; i < dataList.Count; i++)
        {
            PcPhoneAddressVo item = dataList[i];
            if (item.isValid)
            {
                if (string.IsNullOrEmpty(readStr))
                {
                    readStr = item.phoneNumber;
                }
                else
                {
                    readStr += ("," + item.phoneNumber);
                }
            }
        }
        NetworkUpdater.Instance.HttpReqAddressAllList(OnAllResult, readStr);
    }

    void OnInvitedBtnClick(GameObject go) {
        tabIndex = 1;
        allList.SetActive(false);
        invitedList.SetActive(false);

        // The invited tab selects records by the PlayerPrefs invite flag, not by isValid.
        string readStr = string.Empty;
        for (int i = 0; i < dataList.Count; i++)
        {
            PcPhoneAddressVo item = dataList[i];
            if (item.isInvited)
            {
                if (string.IsNullOrEmpty(readStr))
                {
                    readStr = item.phoneNumber;
                }
                else
                {
                    readStr += ("," + item.phoneNumber);
                }
            }
        }

        NetworkUpdater.Instance.HttpReqAddressInvitedList(OnInvitedResult, readStr);
    }

    void OnAllResult(JsonData json)
    {
        // Only a result of 1 counts as success. Any other value leaves both grids hidden and the
        // records unchanged.
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            //刷新UI
            if(tabIndex == 0 && !allList.isActived)
            {
                allList.SetActive(true);
            }
            // Reply entries are matched by their "phone" string, and numbers missing from dataMap
            // are skipped. A matched record parses the rest of its node itself.
            JsonData jsonArr = json["list"];
            for(int i = 0; i < jsonArr.Count; i++)
            {
                JsonData node = jsonArr[i];
                string key = node["phone"].ToString();
                if (dataMap.ContainsKey(key))
                {
                    PcPhoneAddressVo vo = dataMap[key];
                    vo.ParseJson(node);
                }
            }
            allList.Refresh();
        }
    }

    void OnInvitedResult(JsonData json)
    {
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            //刷新UI
            if (tabIndex == 1 && !invitedList.isActived)
            {
                invitedList.SetActive(true);
            }
            JsonData jsonArr = json["list"];
            // This local list hides the dataList field by name; this.dataList below refers to the
            // full set of records.
            List<PcPhoneAddressVo> dataList = new List<PcPhoneAddressVo>();
            for (int i = 0; i < jsonArr.Count; i++)
            {
                JsonData node = jsonArr[i];
                string key = node["phone"].ToString();
                if (dataMap.ContainsKey(key))
                {
                    PcPhoneAddressVo vo = dataMap[key];
                    vo.status = int.Parse(node["status"].ToString());
                }
            }
            // The invited grid is built from the local PlayerPrefs flags, not from the reply. An
            // invited number missing from the reply still appears, with status -1.
            for(int i=0;i< this.dataList.Count; i++)
            {
                PcPhoneAddressVo vo = this.dataList[i];
                if (vo.isInvited)
                {
                    dataList.Add(vo);
                }
            }
            // Unlike the all tab, the invited grid receives its data only after the reply, and
            // this call replaces any earlier list.
            invitedList.SetDataList<PcPhoneAddressVo>(dataList);//刷新重用
        }
    }
}
