/*
 * Runs the magic room shop, listing goods in four type tabs filtered by owned or for sale. It also
 * shows currency balances, a gold recharge subpanel and a tip popup. OnShow resets every
 * GoodsConfig, draws tab 0 from local data, then requests the owned list and the activity list.
 * Each response mutates the shared GoodsConfig entries and redraws. The recharge list loads
 * through a chain: platform XML, recharge XML, then buy counts from the server. Global
 * UseGoodsChanged and OnMoneyChanged events keep the list and balances current while shown.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class MagicRoomPanel : Mediator
{
	private GameObject closeBtn;
	private GameObject blockBtn;
	private GameObject moneyBtn;
	private GameObject effect;

	private GameObject addGoldBtn;

	private GameObject showtipBtn;
	private GameObject tipPanel;
	private GameObject tipObj;

	private UILabel goldLb;
	private GameObject goldBar;
	private UILabel bgoldLb;
	private GameObject bgoldBar;




	private GameObject goldPanel;
	private GameObject goldPanelMask;
	private GameObject goldPanelClose;
	private UILabel goldPanelGoldLb;
	private UIGridItemList<GoldListItem> goldItemList;


	private UILabel colorLb;
	private UILabel beanLb;
	private UILabel saleLb;
	private UIPopupList popupList;
	private UIGridItemList<MagicRoomShopListItem> itemList;
	private List<UIButton> tabBtnCSList;
	/// <summary>
	/// Maps tab index to goods type; tab i shows type typeList[i].
	/// </summary>
	private int[] typeList;
	private int tabIndex;
	/// <summary>
	/// 0 shows goods for sale and 1 shows owned goods; set from the popup list.
	/// </summary>
	private int filterType;
	/// <summary>
	/// False until the owned-goods list has been applied, so OnGoodsChanged does not play the equip
	/// effect during the initial sync.
	/// </summary>
	private bool isLoaded;
	private UIScrollView scrollView;
	private GameObject arrow;
	private GameObject dragline1;
	private GameObject dragline2;
	/// <summary>
	/// One background line per row of four items. Starts with the two scene lines; UpdateContent
	/// adds more as needed and only hides extras.
	/// </summary>
	private List<GameObject> dragLines = new List<GameObject>();

	
	public override void Init ()
	{		
		blockBtn=GetChild("Block");
		closeBtn=GetChild("closeBtn");
		moneyBtn=GetChild("moneyBox/moneyBtn");
		effect=GetChild("usedEffect");
		colorLb = GetChild("moneyBox/Label").GetComponent<UILabel>();
		beanLb = GetChild("beanBox/Label").GetComponent<UILabel>();
		saleLb = GetChild("saleLb").GetComponent<UILabel>();
		popupList = GetChild("titleBar/Panel/Popup List").GetComponent<UIPopupList>();
		scrollView = GetChild("Scroll View").GetComponent<UIScrollView>();
		arrow = GetChild("arrow");
		dragline1 = GetChild("Scroll View/drag1");
		dragline2 = GetChild("Scroll View/drag2");
		dragLines.Add(dragline1);
		dragLines.Add(dragline2);
		tabBtnCSList = new List<UIButton>();
		// Tab buttons are named "button (1)" to "button (4)", so list index i matches typeList[i].
		for (int i = 0; i < 4; i++)
		{
			GameObject go = GetChild(string.Format("titleBar/Grid/button ({0})",i+1));
			UIButton cs = go.GetComponent<UIButton>();
			tabBtnCSList.Add(cs);
		}
		itemList = new UIGridItemList<MagicRoomShopListItem>(GetChild("Scroll View/itemList"));
		typeList = new int[]{1,2,3,4};
		
		addGoldBtn=GetChild("goldBox/moneyBtn");

		showtipBtn=GetChild("showtip");
		tipPanel=GetChild("PanelTip");
		tipObj=GetChild("PanelTip/tip");

		goldLb=GetChild("goldBox/Label").GetComponent<UILabel>();
		goldBar=GetChild("goldBox");

		bgoldLb=GetChild("bgoldBox/Label").GetComponent<UILabel>();
		bgoldBar=GetChild("bgoldBox");


		// The gold and bound-gold bars only appear for the vivo channel, compared
		// case-insensitively.
		if(CommonValue.ChannelName.ToLower().Equals("vivo"))
		{
			goldBar.SetActive(true);
			bgoldBar.SetActive(true);
		}
		else
		{
			goldBar.SetActive(false);
			bgoldBar.SetActive(false);
		}

		goldPanel=GetChild("PanelGold");
		goldPanelMask=GetChild("PanelGold/Mask");
		GameObject frame=GetChild(goldPanel,"frame");
		goldPanelClose=GetChild(frame,"close");
		goldPanelGoldLb = GetChild(frame, "goldBox/Label").GetComponent<UILabel>();


		goldItemList = new UIGridItemList<GoldListItem>(GetChild(frame,"bord/Scroll View/Grid"));
	}

	protected override void OnDispose ()
	{
		itemList.Dispose();
		base.OnDispose();
		closeBtn=null;
		blockBtn=null;
		moneyBtn = null;
		colorLb = null;
		beanLb = null;
		effect = null;
		popupList = null;
		tabBtnCSList = null;
		itemList = null;
	}
	
	protected override void OnShow ()
	{
		base.OnShow ();
		// Reset so the equip effect stays off until this show's goods list has arrived.
		isLoaded = false;
		UIEventListener.Get (closeBtn,true).onClick = OnCloseBtnClick;
		UIEventListener.Get (moneyBtn,true).onClick = OnMoneyBtnClick;
		for (int i = 0; i < tabBtnCSList.Count; i++)
		{
			UIEventListener.Get (tabBtnCSList[i].gameObject,true).onClick = OnTabBtnClick;
		}
		
		EventDelegate.Add(popupList.onChange,OnPopupChanged);

		// Paired with RemoveEventListener in OnHide; both listeners only act while the panel is
		// shown.
		Singleton<EventManager>.Instance.AddEventListener("UseGoodsChanged",OnGoodsChanged);
		Singleton<EventManager>.Instance.AddEventListener("OnMoneyChanged",OnMoneyChanged);


		UIEventListener.Get (addGoldBtn,true).onClick=OnShowGoldPanel;

		UIEventListener.Get (goldPanelMask,true).onClick=OnHideGoldPanel;
	

		UIEventListener.Get (goldPanelClose,true).onClick=OnHideGoldPanel;

		UIEventListener.Get (showtipBtn,true).onClick=OnShowTip;


		UIEventListener.Get(tipObj,true).onSelect=OnTipSelect;
	
		// Clears per-session state on every config before the first draw; the server responses
		// then fill in ownership and activity data.
		List<GoodsConfig> list=GoodsConfig.GetList();
		for(int i=0;i<list.Count;i++){
			GoodsConfig vo=list[i];
			vo.Reset();
		}
		
		// Draws immediately from local data; the list is redrawn when each server response
		// arrives.
		ShowTabIndex(0);
		colorLb.text = LocalDataMgr.Sweet.ToString();
		beanLb.text = LocalDataMgr.Bean.ToString();
		goldLb.text  =LocalDataMgr.Gold.ToString();
		bgoldLb.text  =LocalDataMgr.BGold.ToString();
		goldPanelGoldLb.text = LocalDataMgr.Gold.ToString();


		NetworkUpdater.Instance.UpdateMoney();

		// Starts the recharge chain that ends in LoadPlatformRechargeFinish and then
		// OnGetVivoBuySumResult.
		PlatformRechargeConfig.LoadXml (LoadPlatformRechargeFinish);

		NetworkUpdater.Instance.HttpReqGetGoodsList(OnGoodsListResult,0);
		NetworkUpdater.Instance.HttpReqGetActivityGoodsList(OnActivityGoodsListResult);
	}


	/// <summary>
	/// Builds the gold list from the vivo pay_id_list in its order, resolving each id once the
	/// recharge XML is loaded. If m_data is the int 1, it opens the gold panel directly. It then
	/// requests how often each pack was bought.
	/// </summary>
	private void LoadPlatformRechargeFinish()
	{
		PlatformRechargeConfig recharge = PlatformRechargeConfig.Get ("vivo");

		List<int> idlist = recharge.pay_id_list;

		List<RechargeConfig> dataList = new List<RechargeConfig>();

		RechargeConfig.LoadXml(()=> {

			for(int i=0;i<idlist.Count;i++)
			{
				dataList.Add( RechargeConfig.Get(idlist[i]));
			}

			goldItemList.SetDataList(dataList);

			if(m_data !=null && m_data is int)
			{
				int tab = (int)m_data;
				if(tab == 1)
				{
					goldPanel.SetActive( true );
				}
 			}

			NetworkUpdater.Instance.HttpGetVivoBuySum( OnGetVivoBuySumResult );
		});



	}


	protected override void OnHide ()
	{
		base.OnHide ();
		UIEventListener.Get (closeBtn,true).onClick = null;
		UIEventListener.Get (moneyBtn,true).onClick = null;
		for (int i = 0; i < tabBtnCSList.Count; i++)
		{
			UIEventListener.Get (tabBtnCSList[i].gameObject,true).onClick = null;
		}
		
		EventDelegate.Remove(popupList.onChange,OnPopupChanged);
		
		Singleton<EventManager>.Instance.RemoveEventListener("UseGoodsChanged",OnGoodsChanged);
		Singleton<EventManager>.Instance.RemoveEventListener("OnMoneyChanged",OnMoneyChanged);

		UIEventListener.Get (addGoldBtn,true).onClick=null;
		
		UIEventListener.Get (goldPanelMask,true).onClick=null;
		UIEventListener.Get (goldPanelClose,true).onClick=null;
		UIEventListener.Get (showtipBtn,true).onClick=null;
		
		UIEventListener.Get(tipObj,true).onSelect=null;

	}

	private void OnShowGoldPanel(GameObject go){
		goldPanel.SetActive( true );
	}

	private void OnHideGoldPanel(GameObject go)
	{
		goldPanel.SetActive( false );
	}

	/// <summary>
	/// Selecting tipObj means NGUI sends it onSelect(false) when anything else is selected, which
	/// hides the tip again.
	/// </summary>
	private void OnShowTip(GameObject go){
		tipPanel.SetActive(true);
		UICamera.selectedObject=tipObj;
	}

	private void OnTipSelect(GameObject go,bool selected){
		if(!selected)
		{
			tipPanel.SetActive( false );
		}
	}





	/// <summary>
	/// Zeroes every pack's buyCount, then applies pay_sum from the response. Pay ids with no
	/// RechargeConfig are ignored; the list is then refreshed.
	/// </summary>
	private void OnGetVivoBuySumResult(JsonData json)
	{
		Debug.Log("OnGetVivoBuySumResult");
		int result=int.Parse (json["result"].ToString());
		if(result==1){
			JsonData list=json["list"];

			List<RechargeConfig> rechargeList=RechargeConfig.GetList();

			for(int i=0;i<rechargeList.Count;i++){
				rechargeList[i].buyCount=0;;
			}

			for(int i=0;i< list.Count;i++){
				JsonData item = list[i];

				int payid=int.Parse(item["pay_id"].ToString());
				int pay_sum=int.Parse(item["pay_sum"].ToString());
				RechargeConfig recharge=RechargeConfig.Get(payid);

				if(recharge!=null)
				{
					recharge.buyCount=pay_sum;
				}
			
			}

			
			goldItemList.Refresh();
		}
	}

	/// <summary>
	/// Always refreshes the list. Once loaded, a true Result clones the usedEffect object and
	/// destroys the clone after 5 seconds.
	/// </summary>
	private void OnGoodsChanged(object p,System.EventArgs args)
	{
		itemList.Refresh();
		if(isLoaded && args is BoolResultEventArgs){
			BoolResultEventArgs eventArgs=(args as BoolResultEventArgs);
			if(eventArgs.Result){
				GameObject go=UIBaseItem.CloneChild(effect);
				go.SetActive(true);
				GameObject.Destroy(go,5.0f);
			}
		}
	}

	/// <summary>
	/// The owned label "已拥有" selects filter 1; any other value selects 0. The current tab is kept.
	/// </summary>
	private void OnPopupChanged(){
		if(popupList.value=="已拥有"){
			filterType = 1;
			saleLb.text="已经拥有";
		}else{
			filterType = 0;
			saleLb.text="正在出售";
		}
		ShowTabIndex(tabIndex);
	}

	private void OnMoneyBtnClick(GameObject go)
	{
		Umeng.Analytics.Event("shop_00");
		// Closes this panel before opening the bubble gum panel.
		OnCloseBtnClick(null);
		Singleton<UIManager>.Instance.ShowUI(GamePanelResName.PaoPaoTangPanel,null);
	}
	
	private void OnTabBtnClick(GameObject go)
	{
		for (int i = 0; i < tabBtnCSList.Count; i++)
		{
			UIButton cs = tabBtnCSList[i];
			if(go == cs.gameObject)
			{
				ShowTabIndex(i);
				break;
			}
		}
	}
	
	/// <summary>
	/// Disables the current tab's button, enables the other three, then rebuilds the list.
	/// </summary>
	private void ShowTabIndex(int index)
	{
		tabIndex = index;
		for (int i = 0; i < tabBtnCSList.Count; i++)
		{
			UIButton cs = tabBtnCSList[i];
			cs.isEnabled = (i != index);
		}
		UpdateContent();
	}
	
	/// <summary>
	/// Keeps goods that pass ShouldShow for the tab's type and filter, then applies platform rules.
	/// An empty platform list shows everywhere; otherwise the channel must be listed, unless the
	/// player already owns the item. Rows are ceil(count/4). Example: 9 items give 3 rows. With two
	/// lines existing, one more is created and all three are active; 5 items later give 2 rows and
	/// hide the third.
	/// </summary>
	private void UpdateContent()
	{
		List<GoodsConfig> list=GoodsConfig.GetList();
		
		List<GoodsConfig> filterList=new List<GoodsConfig>();
		int type=typeList[tabIndex];
		for(int i=0;i<list.Count;i++){
			GoodsConfig vo=list[i];


			if(vo.ShouldShow(type,filterType)){
				if(vo.platform_list.Count==0){
					filterList.Add(vo);
				}else if(vo.platform_list.Contains(CommonValue.ChannelName.ToLower())){
					filterList.Add(vo);
				}else if(vo.has){
					filterList.Add(vo);
				}
			}
		}
		itemList.SetDataList(filterList);

		scrollView.ResetPosition();

		arrow.SetActive(filterList.Count>4);

		int lineCount=Mathf.CeilToInt(filterList.Count/4f);
		if(dragLines.Count<lineCount){
			int addCount=lineCount-dragLines.Count;
			for(int i=0;i<addCount;i++){
				GameObject line=Object.Instantiate<GameObject>(dragline1);
				line.transform.SetParent(dragline1.transform.parent);
				line.transform.localScale=Vector3.one;
				// Uses the count before Add, so the line at index n sits 500 units per row below
				// the first: index 2 goes to y -1000.
				line.transform.localPosition=new Vector3(0f,-dragLines.Count*500,0f);
				dragLines.Add(line);
			}
		}
		int total=dragLines.Count;
		for(int i=0;i<total;i++){
			dragLines[i].SetActive(i<lineCount);
		}

	}
	/// <summary>
	/// Rewrites every balance label from LocalDataMgr and refreshes the gold list.
	/// </summary>
	private void OnMoneyChanged(object data, System.EventArgs args)
	{
		colorLb.text = LocalDataMgr.Sweet.ToString();
		beanLb.text = LocalDataMgr.Bean.ToString();
		goldLb.text = LocalDataMgr.Gold.ToString();
		bgoldLb.text = LocalDataMgr.BGold.ToString();
		goldPanelGoldLb.text = LocalDataMgr.Gold.ToString();

		goldItemList.Refresh();
	}


	/// <summary>
	/// Clears ownership on all configs, then marks each listed goods_id as owned with its status
	/// and end time. Equipped state in LocalDataMgr is synced to status. Afterwards it redraws the
	/// current tab and sets isLoaded.
	/// </summary>
	private void OnGoodsListResult(JsonData json)
	{
		int result=int.Parse (json["result"].ToString());
		
		if(result==1){
			JsonData list=json["list"];

			List<GoodsConfig> configList=GoodsConfig.GetList();
			for(int i=0;i<configList.Count;i++){
				configList[i].has=false;
			}

			for(int i=0;i< list.Count;i++){
				JsonData item = list[i];
				int goods_id=int.Parse(item["goods_id"].ToString());

				GoodsConfig vo=GoodsConfig.Get(goods_id);
				vo.has=true;
				vo.status=int.Parse (item["status"].ToString());
				vo.endTime=int.Parse(item["end_time"].ToString());
				// Expiry is checked before the sync below, so an expired item reported as equipped
				// ends up unequipped locally.
				if(vo.status==1 && vo.hasOverdue()){
					vo.status=0;
					LocalDataMgr.UseGoods(vo,false);
				}

				Debug.Log(string.Format("{0}===>{1}:{2}",goods_id,vo.status,int.Parse (item["status"].ToString())==1));

				Debug.Log("vo.endTime:"+vo.endTime+","+MathUtil.GetDateTime(vo.endTime).ToString());
				if(vo.status==1){
					Debug.Log("Use Goods:"+vo.Id);
					LocalDataMgr.UseGoods(vo,true);
				}else if(vo.IsUsing()){
					LocalDataMgr.UseGoods(vo,false);
				}
			}

			ShowTabIndex(tabIndex);
			itemList.Refresh();
			UpdateContent();
			isLoaded=true;
		}
		
	}


	/// <summary>
	/// Attaches each activity record to its GoodsConfig by goods_id and redraws. Both this callback
	/// and OnGoodsListResult write endTime, so whichever response is handled last decides it.
	/// </summary>
	private void OnActivityGoodsListResult(JsonData json)
	{

		Debug.Log("OnActivityGoodsListResult");
		int result=int.Parse (json["result"].ToString());
		
		if(result==1){
			JsonData list=json["list"];
			


			for(int i = 0; i< list.Count; i++){
				JsonData item = list[i];
				ActivityGoodsVO activityGoodsVO=new ActivityGoodsVO();
				activityGoodsVO.Change(item);

				GoodsConfig vo=GoodsConfig.Get(activityGoodsVO.goods_id);
				
				vo.endTime=activityGoodsVO.end_time;

				vo.activityGoodsVO=activityGoodsVO;

				Debug.Log("id:"+activityGoodsVO.goods_id+MathUtil.GetDateTime(activityGoodsVO.start_time).ToString()+","+MathUtil.GetDateTime(activityGoodsVO.end_time).ToString());
			}

			ShowTabIndex(tabIndex);
			itemList.Refresh();
		}
		
	}

}
