/*
 * Confirmation popup for a paid make-up sign-in. It shows the cost held in the SignConfig's
 * needNum and the player's balance of the matching currency. Confirming with enough currency fires
 * OnSignByMoney so that SignPanel sends the request; otherwise it shows a shortage message and
 * closes.
 */
using UnityEngine;
using LitJson;

public class SignByMoneyPopPanel : Mediator
{
    GameObject blockBtn;
    UIButton buyBtn;
    UILabel contentLb;
    UILabel moneyLb;

    SignConfig vo;

    public SignByMoneyPopPanel()
    {

    }

    public override void Init()
    {
        showMode = UIShowMode.destroy;

        blockBtn = GetChild("Block");
        buyBtn = GetChild("frame/buyBtn").GetComponent<UIButton>();
        contentLb = GetChild("frame/contentLb").GetComponent<UILabel>();
        moneyLb = GetChild("frame/moneyLb").GetComponent<UILabel>();
    }

    protected override void OnDispose()
    {
        base.OnDispose();

        blockBtn = null;
        buyBtn = null;
        contentLb = null;
        moneyLb = null;
    }

    protected override void OnShow()
    {
        base.OnShow();

        UIEventListener.Get(blockBtn, true).onClick = OnCloseBtnClick;
        EventDelegate.Add(buyBtn.onClick, OnClick);

        if (m_data is SignConfig)
        {
            vo = m_data as SignConfig;
            // CostType 2 pays with 泡泡糖 from LocalDataMgr.Sweet; any other value pays with 金豆 from
            // LocalDataMgr.Bean.
            string costStr = vo.CostType != 2 ? "金豆" : "泡泡糖";
            int costNum = vo.CostType != 2 ? LocalDataMgr.Bean : LocalDataMgr.Sweet;
            contentLb.text = string.Format("补签需要消耗{0}个{1}\n是否补签?", vo.needNum, costStr);
            // The balance is colored red (FF0000) when it is below needNum. For example, needNum
            // 14 with 10 held is red, while 14 held is not.
            moneyLb.text = string.Format("[439B9EFF]拥有{1}数量：[{2}]{0}[-][-]",
                costNum, costStr, vo.needNum <= costNum ? "439B9EFF" : "FF0000");
        }
        else
        {
            vo = null;
        }
    }

    protected override void OnHide()
    {
        base.OnHide();

        UIEventListener.Get(blockBtn, true).onClick = null;
        EventDelegate.Remove(buyBtn.onClick, OnClick);
    }

    void OnClick()
    {
        var costStr = vo.CostType != 2 ? "金豆" : "泡泡糖";
        int costNum = vo.CostType != 2 ? LocalDataMgr.Bean : LocalDataMgr.Sweet;

        // The balance is read again at click time, and equality is enough: needNum 14 with a
        // balance of 14 passes.
        var isOk = costNum >= vo.needNum;

        if (isOk)
        {
            // The panel stays open here; SignPanel's OnSignByMoney closes it after it sends the
            // request.
            Singleton<EventManager>.Instance.FireEvent("OnSignByMoney", vo, null);
        }
        else
        {
            Singleton<PopMessageItemMgr>.Instance.ShowMsg(string.Format("{1}不足{0}!", vo.needNum, costStr), PopType.Common);
            OnCloseBtnClick(null);
        }

    }
}
