/*
 * Shows one shop good from a GoodsConfig: its icon, currency icon, name, ownership state, duration
 * text and price, with the icon greyed when the good is overdue. SetData decides whether the price
 * bar shows from the activity link, IsActived and GetType, and turns on the highlight while the
 * good is in use. A click on an active item either opens MagicRoomGoodsPopPanel with the item's
 * data or shows an expired message. OnConfig must run before SetData, which writes into the
 * widgets it caches.
 */
using UnityEngine;

public class MagicRoomShopListItem : UIBaseItem
{
    GameObject light;
    UISprite skinIcon;
    UISprite moneyIcon;
    UILabel nameLb;
    UILabel stateLb;
    UILabel priceLb;
    UILabel timeLb;

    GameObject priceBar;

	/// <summary>
	/// This public UIToggle comes from the item's own GameObject in OnConfig and is cleared in
	/// OnDispose.
	/// </summary>
	public UIToggle toggle;

    GoodsConfig goodsVo;

    public MagicRoomShopListItem()
    {

    }

    public MagicRoomShopListItem(GameObject obj)
        : base(obj)
    {

    }

    protected override void OnConfig()
    {
        base.OnConfig();
        light = GetChild("light");
        skinIcon = GetChild("skinIcon").GetComponent<UISprite>();
        moneyIcon = GetChild("moneyBox/icon").GetComponent<UISprite>();
        nameLb = GetChild("nameBox/Label").GetComponent<UILabel>();
        stateLb = GetChild("stateLb").GetComponent<UILabel>();
        timeLb = GetChild("timeLb").GetComponent<UILabel>();
        priceLb = GetChild("moneyBox/Label").GetComponent<UILabel>();

		toggle = gameObject.GetComponent<UIToggle>();

        priceBar = GetChild("moneyBox");
    }

    protected override void OnDispose()
    {
        base.OnDispose();

        light = null;
        skinIcon = null;
        moneyIcon = null;
        nameLb = null;
        stateLb = null;
        timeLb = null;
        priceLb = null;
        toggle = null;
    }

    /// <summary>
    /// Returns the locally stored id for the good's category. Type 2 gives BombId, 3 gives
    /// RoleEffectId and 4 gives BombEffectId; any other type, 1 included, falls back to RoleID.
    /// </summary>
    int GetMyUsingGoodsId(GoodsConfig vo)
    {
        var id = LocalDataMgr.RoleID;

        if (vo.type == 2)
        {
            id = LocalDataMgr.BombId;
        }
        else if (vo.type == 3)
        {
            id = LocalDataMgr.RoleEffectId;
        }
        else if (vo.type == 4)
        {
            id = LocalDataMgr.BombEffectId;
        }
        return id;
    }

    public override void SetData(System.Object data)
    {
        base.SetData(data);

        if (data is GoodsConfig)
        {
            GoodsConfig vo = data as GoodsConfig;
            goodsVo = vo;

            skinIcon.spriteName = vo.Icon.ToString();
			// The color is reset to white on each SetData so that the gray tint from an earlier
			// overdue good does not carry over to this one.
			skinIcon.color = Color.white;
            skinIcon.MakePixelPerfect();

            // CostType 2 and CostType 4 each get their own currency sprite; every other value uses
            // the default sprite.
            if (vo.CostType == 2)
            {
                moneyIcon.spriteName = "m-paopaotang";
            }
            else if(vo.CostType == 4)
            {
                moneyIcon.spriteName = "m_mfs";
            }
            else
            {
                moneyIcon.spriteName = "q-jindou";
            }

            moneyIcon.MakePixelPerfect();

            nameLb.text = vo.Name;


            // For owned goods, overdue wins over in use, which wins over owned, because each later
            // check overwrites stateLb.
            if (vo.has)
            {
                stateLb.text = "已拥有";

                if (vo.IsUsing())
                {
                    stateLb.text = "使用中";
                }

                if (vo.hasOverdue())
                {
                    stateLb.text = "已过期";
                    timeLb.text = "已过期";
                }else{
                    timeLb.text = vo.Desc;
                }
            }
            else
            {
                stateLb.text = string.Empty;

                // For goods not owned, a positive ExpireTime is shown as a day count, so 7 becomes
                // 使用时间：7天. Zero or a negative value shows Desc instead.
                if (vo.ExpireTime > 0)
                {
                    timeLb.text = string.Format("使用时间：{0}天", vo.ExpireTime);
                }
                else
                {
                    timeLb.text = vo.Desc;
                }
            }

            // The price bar shows only for goods with no activityGoodsVO that report IsActived.
            // The GetType check further down can still hide it.
            if (vo.activityGoodsVO == null)
            {
                if (vo.IsActived())
                {
                    priceBar.SetActive(true);
                }
                else
                {
                    priceBar.SetActive(false);
                }
            }
            else
            {
                priceBar.SetActive(false);
            }

            if (vo.hasOverdue())
            {
                skinIcon.color = Color.gray;
            }

            priceLb.text = vo.CostNum.ToString();

            light.SetActive(vo.IsUsing());

            // This check runs after every other visibility decision, so a GetType of 3 always
            // hides the price bar.
            if (vo.GetType == 3)
            {
                priceBar.SetActive(false);
            }
        }
        else
        {
            goodsVo = null;
        }
    }

    protected override void OnActive(bool value)
    {
        base.OnActive(value);

        if (value)
        {
            UIEventListener.Get(gameObject, true).onClick = OnSelected;
        }
        else
        {
            UIEventListener.Get(gameObject, true).onClick = null;
        }
    }

    /// <summary>
    /// Both branches do the same thing: a good that is not overdue opens the goods pop panel with
    /// this item's data, and an overdue good only shows the expired message.
    /// </summary>
    void OnSelected(GameObject go)
    {
        if (goodsVo.activityGoodsVO == null)
        {
            if (!goodsVo.hasOverdue())
            {
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MagicRoomGoodsPopPanel, data);
            }
            else
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("该物品已经过期!", PopType.Common);
            }
        }
        else
        {
            if (goodsVo.hasOverdue())
            {
                Singleton<PopMessageItemMgr>.Instance.ShowMsg("该物品已经过期!", PopType.Common);
            }
            else
            {
                Singleton<UIManager>.Instance.ShowUI(GamePanelResName.MagicRoomGoodsPopPanel, data);
            }
        }
    }
}
