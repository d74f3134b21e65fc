/*
 * Shows the detail popup for one shop item passed in as a GoodsConfig, previews it in 3D through
 * CharShow and lets the player exchange, equip or unequip it. OnShow fills the labels through
 * SetGoods and picks a preview by goods type; HideModel undoes that same choice. OnClick sends one
 * HTTP request and disables the button. The matching result callback updates goodsVo and
 * LocalDataMgr, redraws with SetGoods, closes the panel and re-enables the button. OnHide detaches
 * every handler that OnShow attached.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;

public class MagicRoomGoodsPopPanel : Mediator
{

	private GameObject blockBtn;
	private UIButton buyBtn;
	private UILabel timeLb;
	private UILabel nameLb;
	private UILabel descLb;
	private UILabel moneyLb;
	private UILabel buttonLb;
	private UISprite moneyIcon;
	private UISprite skinIcon;
	private TweenScale tween;
    private UIInvisibleWidget roleFx;
    private Transform fxroot;
	
	/// <summary>
	/// Item being displayed; null when m_data is not a GoodsConfig. HideModel reads it to decide
	/// which preview to remove, so it must still hold the previous item whenever HideModel runs.
	/// </summary>
	private GoodsConfig goodsVo;
	/// <summary>
	/// Found on roleBG or added in Init if missing; its target is only assigned for type 1 goods,
	/// whose model can be rotated.
	/// </summary>
	private UIRotationObj3D rotationCS;

	public override void Init ()
	{
		blockBtn=GetChild("Block");
		buyBtn=GetChild("frame/buyBtn").GetComponent<UIButton>();
		timeLb=GetChild("frame/timeLb").GetComponent<UILabel>();
		nameLb=GetChild("frame/nameLb").GetComponent<UILabel>();
		descLb=GetChild("frame/descLb").GetComponent<UILabel>();
		buttonLb=GetChild("frame/buyBtn/Label").GetComponent<UILabel>();
		moneyLb=GetChild("frame/moneyLb").GetComponent<UILabel>();
		moneyIcon=GetChild("frame/moneyLb/icon").GetComponent<UISprite>();
		skinIcon=GetChild("frame/roleBG/skinIcon").GetComponent<UISprite>();
		// Scale tween on the buy button, played forward on every click and rewound by onFinished.
		tween=buyBtn.GetComponent<TweenScale>();
        roleFx = GetChild("frame/roleBG/skinIcon/roleFx").GetComponent<UIInvisibleWidget>();
        fxroot = GetChild("frame/roleBG/skinIcon/roleFx/fxroot").transform;
		GameObject roleBG=GetChild("frame/roleBG");
		rotationCS = roleBG.GetComponent<UIRotationObj3D>();
		if(rotationCS ==null){
			rotationCS = roleBG.AddComponent<UIRotationObj3D>();
		}
	}

	protected override void OnDispose ()
	{
		base.OnDispose ();
		blockBtn=null;
		buyBtn=null;
		timeLb=null;
		nameLb=null;
		descLb=null;
		moneyLb=null;
		moneyIcon=null;
		skinIcon=null;
		rotationCS = null;
	}

	protected override void OnShow ()
	{
		base.OnShow ();
		// Runs before goodsVo is replaced below, so it removes the preview of the item shown last
		// time, not the new one.
		HideModel();
		UIEventListener.Get (blockBtn,true).onClick=OnCloseBtnClick;
		UIEventListener.Get (buyBtn.gameObject,true).onClick=OnClick;
		// Paired with EventDelegate.Remove in OnHide so repeated shows do not stack duplicate
		// callbacks.
		EventDelegate.Add(tween.onFinished,onFinished);

		if(m_data is GoodsConfig){
			goodsVo=m_data as GoodsConfig;
			Umeng.Analytics.Event("shop_click_"+goodsVo.Id);
			SetGoods(goodsVo);

			// Type picks the preview: 1 shows a character and hands its object to the rotator, 2
			// shows a bomb, 3 shows character 501 wearing the role effect, 4 shows a bomb effect.
			// HideModel mirrors these four cases.
			if(goodsVo.type == 1)
			{
				rotationCS.target=CharShow.Instance.Show(goodsVo.value);
			}
			else if(goodsVo.type == 2)
			{
				CharShow.Instance.ShowBomb(goodsVo.value);
			}
            else if(goodsVo.type == 3)
            {
                CharShow.Instance.Show(501);
                CharShow.Instance.ShowRoleFx(goodsVo.value);
            }
            else if(goodsVo.type == 4)
            {
                CharShow.Instance.ShowBombFx(goodsVo.value);
            }
            
   
        }else{
			goodsVo=null;
		}
        // Requests disable the button until their callback runs, so it is re-enabled on each show.
        buyBtn.isEnabled = true;
    }


	protected override void OnHide ()
	{
		base.OnHide ();
		UIEventListener.Get (blockBtn,true).onClick=null;
		UIEventListener.Get (buyBtn.gameObject,true).onClick=null;
		EventDelegate.Remove(tween.onFinished,onFinished);
		HideModel();

	}


    private void HideModel()
    {
        if (goodsVo == null)
        {
            return;
        }

        if (goodsVo.type == 1)
        {
            CharShow.Instance.Hide();
        }
        else if (goodsVo.type == 2)
        {
            CharShow.Instance.HideBomb();
        }
        else if (goodsVo.type == 3)
        {
            CharShow.Instance.Hide();
            CharShow.Instance.HideRoleFx();
        }
        else if (goodsVo.type == 4)
        {
            CharShow.Instance.HideBombFx();
        }
    }

	/// <summary>
	/// Only conditions with Key 1 are checked, comparing Value against LocalDataMgr.Star. The first
	/// unmet one converts Value into a rank name and star count via MathUtil.GetLevel, shows the
	/// requirement message and returns false. An empty list passes.
	/// </summary>
	protected bool CheckCondition(GoodsConfig vo){
		for(int i=0;i<vo.conditionList.Count;i++)
		{
			GoodsConditionVo conditionVo=vo.conditionList[i];
			if(conditionVo.Key == 1 && conditionVo.Value > LocalDataMgr.Star){
				uint level;
				uint star;
				LevelConfig levelCfg;
				MathUtil.GetLevel((uint)conditionVo.Value,out level,out star, out levelCfg);
				Singleton<PopMessageItemMgr>.Instance.ShowMsg(string.Format("段位要达到{0}{1}星方可使用!",levelCfg.Name,star),PopType.Common);
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Rewinds the tween and stops it so the next click plays it again from the start.
	/// </summary>
	private void onFinished(){
		tween.ResetToBeginning();
		tween.enabled = false;
	}

	/// <summary>
	/// Three paths: owned and in use sends an unuse request, owned but not in use sends a use
	/// request, not owned checks rank conditions and balance before a buy request. Every request
	/// disables the button; the callbacks re-enable it.
	/// </summary>
	private void OnClick(GameObject go){

		tween.PlayForward();
		Debug.Log("goodsVo.status:"+goodsVo.status+","+goodsVo.Name+","+goodsVo.IsUsing()+","+goodsVo.Id);
		if(goodsVo.has){

			if(goodsVo.IsUsing()){
				buyBtn.isEnabled = false;
				NetworkUpdater.Instance.HttpReqUnuseGoods(OnUnusedResult ,goodsVo.Id, goodsVo.type);
			}else{
				Umeng.Analytics.Event("shop_use_"+goodsVo.Id);
				buyBtn.isEnabled = false;
				NetworkUpdater.Instance.HttpReqUseGoods(OnUsedResult,goodsVo.Id, goodsVo.type);
			}
		}else{

			Umeng.Analytics.Event("shop_exchange_"+goodsVo.Id);

			if(CheckCondition(goodsVo)){
				// Starts true, so a CostType other than 1, 2 or 4 skips the balance check and goes
				// straight to the buy request.
				bool isEnough=true;
				if(goodsVo.CostType==1){
					isEnough= LocalDataMgr.Bean>=goodsVo.CostNum;
				}else if(goodsVo.CostType==2){
					isEnough = LocalDataMgr.Sweet>=goodsVo.CostNum;
				}else if(goodsVo.CostType==4){
                    isEnough = LocalDataMgr.Gold >= goodsVo.CostNum;
                }

				if(isEnough){
					buyBtn.isEnabled = false;
					NetworkUpdater.Instance.HttpReqBuyGoods(OnBuyResult,goodsVo.Id);
				}else{
                    if(goodsVo.CostType == 1)
                    {
                        Singleton<PopMessageItemMgr>.Instance.ShowMsg(string.Format("您的金豆不足{0}!", goodsVo.CostNum), PopType.Common);
                    }
                    else if(goodsVo.CostType == 2)
                    {
                        Singleton<PopMessageItemMgr>.Instance.ShowMsg(string.Format("您的泡泡糖不足{0}!", goodsVo.CostNum), PopType.Common);
                    }
                    else if (goodsVo.CostType == 4)
                    {
                        Singleton<PopMessageItemMgr>.Instance.ShowMsg(string.Format("您的魔法石不足{0}!", goodsVo.CostNum), PopType.Common);
                    }

                }
			}
		}
		

	}

	/// <summary>
	/// Converts an absolute end timestamp into seconds remaining and labels it with the largest
	/// unit under its threshold. Example: 7200 seconds left is not under 3600 but is under 86400,
	/// so 7200/3600 gives 2 hours. Integer division truncates before rounding, so 5400 seconds also
	/// gives 1 hour.
	/// </summary>
	private string FormatTime(int time){
		time=time-MathUtil.GetTimestamp();
		
		if(time<0){
			return Mathf.Round(time/3600)+"分钟";
		}
		if(time<3600){
			return Mathf.Round(time/60)+"分钟";
		}else if(time<3600*24){
			return Mathf.Round(time/3600)+"小时";
		}else if(time<3600*24*7){
			return Mathf.Round(time/(3600*24))+"天";
		}else if(time<3600*24*30){
			return Mathf.Round(time/(3600*24*7))+"周";
		}else if(time<3600*24*365){
			return Mathf.Round(time/(3600*24*30))+"月";
		}else{
			return Mathf.Round(time/(3600*24*365))+"年";
		}
	}

	/// <summary>
	/// Redraws the button text, sprite and visibility, the time label and the price from ownership,
	/// equipped state and activity status. It also stores vo into goodsVo, so callbacks can call it
	/// to refresh after state changes.
	/// </summary>
	private void SetGoods(GoodsConfig vo){
		goodsVo=vo;
		buyBtn.gameObject.SetActive(true);

		if(goodsVo.has){
			if(goodsVo.IsUsing()){
				buttonLb.text="卸下";
				buyBtn.normalSprite="m-anniu1";
			}else{
				buttonLb.text="使用";
				buyBtn.normalSprite="m-anniu2";
                // An owned activity item that has expired cannot be equipped, so its button is
                // hidden.
                if (goodsVo.activityGoodsVO != null && goodsVo.hasOverdue())
                {
                    buyBtn.gameObject.SetActive(false);
                }
            }
			// Time text priority for owned goods: activity end date, then a countdown from
			// endTime, otherwise permanent.
			if(goodsVo.activityGoodsVO != null){
				System.DateTime endTime=MathUtil.GetDateTime(goodsVo.activityGoodsVO.end_time);
                if (goodsVo.hasOverdue())
                {
                    timeLb.text = "使用时间：已过期";
                }
                else
                {
                    timeLb.text = "使用时间：" + endTime.ToString("M月d日")+"前";
                }
			}else if(goodsVo.endTime>0){
				timeLb.text=string.Format("剩余时间：{0}",FormatTime(vo.endTime));
			}else{
				timeLb.text="使用时间：永久";
			}
		}else{
			// Unowned activity goods cannot be exchanged here. Other goods show the exchange
			// button only when GetType is 1.
			if(goodsVo.activityGoodsVO != null){
                buyBtn.gameObject.SetActive(false);
            }
            else
            {
                buyBtn.gameObject.SetActive((goodsVo.GetType == 1));
                buttonLb.text = "兑换";
                buyBtn.normalSprite = "g-shangchuanluyin1";
            }
			// For unowned goods, an activity item with endTime set shows its end date; otherwise a
			// duration in days from ExpireTime, or permanent when neither is set.
			if(goodsVo.endTime>0){

				if(goodsVo.IsActivityGoods()){
					System.DateTime endTime=MathUtil.GetDateTime(goodsVo.endTime);
					timeLb.text="使用时间："+endTime.ToString("M月d日")+"前";
				}else{
					timeLb.text=string.Format("使用时间：{0}天",goodsVo.ExpireTime);
				}
				
			}else if(vo.ExpireTime>0){
				timeLb.text=string.Format("使用时间：{0}天",goodsVo.ExpireTime);
			}else{
				timeLb.text="使用时间：永久";
			}
		}
		
		nameLb.text=vo.Name;
		descLb.text=vo.Desc;
		// The price is hidden for activity goods and also for GetType 3, which is checked after
		// the text is set below.
		if(goodsVo.activityGoodsVO != null)
        {
            moneyLb.gameObject.SetActive(false);
        }else if (goodsVo.IsActivityGoods()) {
			moneyLb.gameObject.SetActive(false);
		} else {
			moneyLb.gameObject.SetActive(true);
		}
		moneyLb.text=vo.CostNum.ToString();
		if(vo.GetType==3){
			moneyLb.gameObject.SetActive(false);
		}

		// The 2D skin icon is always hidden because the preview comes from CharShow.
		skinIcon.gameObject.SetActive(false);
		// The currency icon follows CostType: 2 uses the bubble gum sprite, 4 the magic stone
		// sprite, anything else the bean sprite.
		if(vo.CostType==2){
			moneyIcon.spriteName="m-paopaotang";
		}else if(vo.CostType==4){
            moneyIcon.spriteName = "m_mfs";
        }else{
			moneyIcon.spriteName="q-jindou";
		}
		// Resizes the sprite to the native size of the newly assigned sprite.
		moneyIcon.MakePixelPerfect();
	}

	/// <summary>
	/// On success for the displayed item, marks it owned with status 1, redraws, then immediately
	/// sends a use request so the purchase is equipped, and refreshes money. A failed or mismatched
	/// result only re-enables the button.
	/// </summary>
	private void OnBuyResult(JsonData json){
		int result=int.Parse (json["result"].ToString());
		if(result==1){
			int id=int.Parse(json["goods_id"].ToString());
			if(id==goodsVo.Id){
                goodsVo.status = 1;
				goodsVo.has=true;
				SetGoods(goodsVo);
				NetworkUpdater.Instance.HttpReqUseGoods(OnUsedResult ,goodsVo.Id,goodsVo.type);
				NetworkUpdater.Instance.UpdateMoney();
            }
		}
		buyBtn.isEnabled = true;
	}

	/// <summary>
	/// A successful use records the item as equipped in LocalDataMgr, redraws and closes. The panel
	/// also closes if goodsVo was cleared; a mismatched id leaves it open.
	/// </summary>
	private void OnUsedResult(JsonData json){
		int result=int.Parse (json["result"].ToString());
		if(result==1){
			int id=int.Parse(json["goods_id"].ToString());
			if(goodsVo!=null){
				if(id==goodsVo.Id){
					LocalDataMgr.UseGoods(goodsVo,true);
					SetGoods(goodsVo);
					OnCloseBtnClick(null);

				}
			}else{
				OnCloseBtnClick(null);
			}

		}
		buyBtn.isEnabled = true;
	}

	/// <summary>
	/// Same flow as OnUsedResult, but LocalDataMgr records the item as no longer equipped.
	/// </summary>
	private void OnUnusedResult(JsonData json){
		int result=int.Parse (json["result"].ToString());
		if(result==1){
			int id=int.Parse(json["goods_id"].ToString());
			if(goodsVo!=null){
				if(id==goodsVo.Id){
					LocalDataMgr.UseGoods(goodsVo,false);
					SetGoods(goodsVo);
					OnCloseBtnClick(null);
				}
			}else{
				OnCloseBtnClick(null);
			}

		}
		buyBtn.isEnabled = true;
	}

}
