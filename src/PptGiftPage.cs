/*
 * Redeems a gift code. The typed code is trimmed and sent, and on success each award in the
 * response becomes an ActivityAwardVO shown in a popup. The handler is bound only while the page
 * is shown; onShow and onHide do nothing.
 */
using UnityEngine;

public class PptGiftPage : UIBaseItem
{
    private GameObject awardBtn;
    private UIInput input;

    public PptGiftPage(GameObject go)
        : base(go)
    {

    }

    protected override void OnConfig()
    {
        base.OnConfig();
        // The redeem button is the child named saveBtn.
        awardBtn = GetChild("saveBtn");
        input = GetChild("inputText").GetComponent<UIInput>();
    }

    protected override void OnDispose()
    {
        base.OnDispose();
        awardBtn = null;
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

    private void addEvents()
    {
        UIEventListener.Get(awardBtn, true).onClick = OnAwardBtnClick;
    }

    private void removeEvents()
    {
        UIEventListener.Get(awardBtn.gameObject, true).onClick = null;
    }

    private void onShow()
    {

    }

    private void onHide()
    {

    }

    private void OnAwardBtnClick(GameObject go)
    {
        // Because the input is trimmed, a code made only of spaces counts as empty and sends no
        // request.
        string str = input.value.Trim();
        if (string.IsNullOrEmpty(str))
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg("兑换码不能为空!", PopType.Common);
        }
        else
        {
            NetworkUpdater.Instance.HttpReqExchangeGiftCode(OnHttpReqExchangeGiftCode, str);
        }
    }

    private void OnHttpReqExchangeGiftCode(LitJson.JsonData json)
    {
        // OperatingPanel is closed on every response whatever the result, and no popup appears
        // when result is not 1.
        Singleton<UIManager>.Instance.CloseUI(GamePanelResName.OperatingPanel);
        int result = int.Parse(json["result"].ToString());
        if (result == 1)
        {
            System.Collections.Generic.List<ActivityAwardVO> data = new System.Collections.Generic.List<ActivityAwardVO>();
            LitJson.JsonData laws = json["award"];
            // Each entry of the award array becomes one ActivityAwardVO through Change, and the
            // list keeps the response order.
            for (int i = 0; i < laws.Count; i++)
            {
                ActivityAwardVO award = new ActivityAwardVO();
                award.Change(laws[i]);
                data.Add(award);
            }
            Singleton<UIManager>.Instance.ShowUI(GamePanelResName.SignGotAwardPopPanel, data);
        }
    }
}
