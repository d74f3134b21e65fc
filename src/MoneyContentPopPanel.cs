/*
 * Popup that explains one currency and closes when the background block is clicked. A
 * SinginAwardVo with type 1 shows the bean description. Any other type shows the bubble gum
 * description. Other data leaves the prefab's labels untouched.
 */
using UnityEngine;

public class MoneyContentPopPanel : Mediator
{

	private GameObject blockBtn;
	private UISprite icon;
	private UILabel nameLb;
	private UILabel contentLb;
	private UILabel noteLb;

	public override void Init ()
	{
		// Uses destroy mode for this panel, so each opening builds it again and runs Init afresh.
		showMode=UIShowMode.destroy;
		blockBtn=GetChild("Block");
		icon=GetChild("frame/moneyBox/icon").GetComponent<UISprite>();
		nameLb=GetChild("frame/nameLb").GetComponent<UILabel>();
		contentLb=GetChild("frame/contentLb").GetComponent<UILabel>();
		noteLb=GetChild("frame/noteLb").GetComponent<UILabel>();

	}
	
	protected override void OnDispose ()
	{
		base.OnDispose ();
		blockBtn=null;
		icon=null;
		nameLb=null;
		contentLb=null;
		noteLb=null;
	}
	
	protected override void OnShow ()
	{
		base.OnShow ();
		UIEventListener.Get (blockBtn,true).onClick=OnCloseBtnClick;



		if(m_data is SinginAwardVo){
			SinginAwardVo vo=m_data as SinginAwardVo;
			if(vo.type==1){
				icon.spriteName="q-jindou";
				nameLb.text="金豆";
				noteLb.text="[439B9E]获取途径：[EB5E75]比赛结算、开启宝箱[-]可获得[-]";
				contentLb.text="刻在魔法之书上蕴含能量的秘果，隐藏在炽热的撒哈拉沙漠里。在点赞、补签里要用到它。";
			}else{
				icon.spriteName="m-paopaotang";
				nameLb.text="泡泡糖";
				noteLb.text="[439B9E]获取途径：[EB5E75]分享并邀请新玩家、签到[-]可获得[-]";
				contentLb.text="天然浇灌的杰作，媲比绚丽彩虹的糖果，是幸运的象征。在魔法屋里兑换部分角色、泡泡和特效等都需要它。";
			}
		}

	}
	
	protected override void OnHide ()
	{
		base.OnHide ();
		UIEventListener.Get (blockBtn,true).onClick=null;

	}

}
