/*
 * Shows one recharge option from a RechargeConfig and starts payment for it when clicked. OnConfig
 * has to run before SetData, because SetData writes into the sprites and labels that OnConfig
 * looks up. OnActive adds and removes the click handler, and that handler reads the goldVO that
 * SetData stored.
 */
using UnityEngine;

public class GoldListItem : UIBaseItem
{
    UISprite goldIcon;
    UILabel countLb;
    UISprite flagSp;
    UILabel priceLb;

    GameObject tipBar;
    UILabel tipLb;

    /// <summary>
    /// Holds the last RechargeConfig given to SetData. It is null when SetData received any other
    /// type, and OnClick reads its id.
    /// </summary>
    RechargeConfig goldVO;


    public GoldListItem()
    {

    }

    public GoldListItem(GameObject obj)
        : base(obj)
    {

    }

    protected override void OnConfig()
    {
        base.OnConfig();

        goldIcon = GetChild("icon").GetComponent<UISprite>();
        countLb = GetChild("count").GetComponent<UILabel>();
        flagSp = GetChild("flag").GetComponent<UISprite>();
        priceLb = GetChild("price").GetComponent<UILabel>();
        tipBar = GetChild("tip");
        tipLb = GetChild("tip/tipLb").GetComponent<UILabel>();

    }

    protected override void OnDispose()
    {
        base.OnDispose();
    }

    public override void SetData(System.Object data)
    {
        base.SetData(data);

        if (data is RechargeConfig)
        {
            RechargeConfig vo = data as RechargeConfig;
            goldVO = vo;
            goldIcon.spriteName = goldVO.sprite;
            goldIcon.MakePixelPerfect();

            countLb.text = goldVO.gold.ToString();
            priceLb.text = "￥ " + goldVO.money;

            // The flag is switched on first and then reused for the gift or hot sprite, or hidden
            // again, so an item hidden by earlier data shows again when it should.
            flagSp.gameObject.SetActive(true);

            //是否有额外赠送
            if (goldVO.buyCount < goldVO.gift_sum)
            {
                // The bonus tip shows only while buyCount is below gift_sum. For example, with
                // gift_sum 1, buyCount 0 shows the tip and buyCount 1 hides it.
                tipBar.SetActive(true);
                tipLb.text =  string.Format("额外赠送{0}魔法石",goldVO.gift_gold);
                flagSp.spriteName = "m_cz_shb";
            }
            else
            {
                tipBar.SetActive(false);

                if (goldVO.is_hot)
                {
                    flagSp.spriteName = "m_cz_remai";
                }
                else
                {
                    flagSp.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            goldVO = null;
        }
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);

        if (value)
        {
            UIEventListener.Get(gameObject, true).onClick = OnClick;
        }
        else
        {
            UIEventListener.Get(gameObject, true).onClick = null;
        }
    }

    void OnClick(GameObject go)
    {
        // pay_id is set on the shared MainEntry instance before the payment call on that instance
        // is made.
        MainEntry.Instance.pay_id = goldVO.id;
        MainEntry.Instance.VivoPay();
    }
}
