/*
 * One day cell of the sign-in calendar. SetData sets the signed and unsigned marks, the award
 * icon, the day number, the today label and the frame. A click fires OnClickSignDayListItem with
 * the SignConfig as sender.
 */
using UnityEngine;
using LitJson;

public class SignDayListItem :UIBaseItem
{
	private GameObject hadSignIcon;
	private GameObject notSignIcon;
	private UISprite beanIcon;
	private UISprite frameBg;
	private UILabel label;
	private UILabel label2;
	private SignConfig vo;
	
	public SignDayListItem() : base()
	{
		
	}
	public SignDayListItem(GameObject obj) : base(obj)
	{
		
	}
	
	protected override void OnConfig()
	{
		base.OnConfig();
		hadSignIcon = GetChild("hadSignIcon");
		notSignIcon = GetChild("notSignIcon");
		beanIcon = GetChild("beanIcon").GetComponent<UISprite>();
		frameBg = gameObject.GetComponent<UISprite>();
		label = GetChild("Label").GetComponent<UILabel>();
		label2 = GetChild("Label2").GetComponent<UILabel>();
	}
	
	protected override void OnDispose ()
	{
		base.OnDispose();
		
		hadSignIcon = null;
		notSignIcon = null;
		beanIcon = null;
		frameBg = null;
		label = null;
		label2 = null;
	}
			
	public override void SetData(object data)
	{
		base.SetData(data);
		if(data is SignConfig)
		{
			vo = data as SignConfig;
			// Status 2 shows the signed mark and status 1 the unsigned mark; any other status
			// shows neither.
			hadSignIcon.SetActive(vo.status == 2);
			notSignIcon.SetActive(vo.status == 1);
			beanIcon.gameObject.SetActive(vo.status != 2);
			// awardList must hold at least one entry, because its first award decides the icon.
			SinginAwardVo awardIndo = vo.awardList[0];
			// The award icon shows only when the day is not signed and its first award is not type
			// 1.
			bool isDouzi = vo.status != 2 &&  awardIndo.type != 1;
			beanIcon.gameObject.SetActive(isDouzi);
			if(isDouzi)
			{
				if(awardIndo.type == 1)
				{
					beanIcon.spriteName = "q-jindou";
				}else
				{
					beanIcon.spriteName = "m-paopaotang";
				}
			}
			label.text = vo.Id.ToString();
			label2.gameObject.SetActive(vo.isToday);
			// For the frame, selected takes priority over today, and otherwise the plain frame is
			// used.
			if(vo.IsSelected())
			{
				frameBg.spriteName = "q-rilijintian";
			}else if(vo.isToday)
			{
				frameBg.spriteName = "g-duanweibj";
			}else
			{
				frameBg.spriteName = "q-rilikuang";
			}
			
		}else
		{
			vo = null;
			SetActive(false);
		}
	}
					
	protected override void OnActive (bool value)
	{
		base.OnActive (value);
		if(value)
		{
			UIEventListener.Get(gameObject, true).onClick = OnClick;
		} else {
			UIEventListener.Get(gameObject, true).onClick = null;
		}
	}
	
	private void OnClick(GameObject go)
	{
		if(vo != null)
		{
			Singleton<EventManager>.Instance.FireEvent("OnClickSignDayListItem",vo);	
		}
	}
}
