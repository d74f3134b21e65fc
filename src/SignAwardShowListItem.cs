/*
 * Shows a sign-in award as text and an icon. The text joins the amount with a name picked by
 * whether the type is 1, and a click opens the money content popup with the award.
 */
using UnityEngine;
using LitJson;

public class SignAwardShowListItem :UIBaseItem
{
	private UILabel label;
	private UISprite icon;
	private SinginAwardVo vo;
	
	public SignAwardShowListItem() : base()
	{
		
	}
	public SignAwardShowListItem(GameObject obj) : base(obj)
	{
		
	}
	
	protected override void OnConfig()
	{
		base.OnConfig();
		
		label = GetChild("Label").GetComponent<UILabel>();
		icon = GetChild("icon").GetComponent<UISprite>();
	}
	
	protected override void OnDispose ()
	{
		base.OnDispose();
		label = null;
		icon = null;
		vo = null;
	}
	
	public override void SetData(object data)
	{
		base.SetData(data);
		if(data is SinginAwardVo)
		{
			vo = data as SinginAwardVo;
			// Type 1 takes the first name and the first sprite; any other type takes the second of
			// each.
			label.text = string.Format("{0}个{1}",vo.number,vo.type == 1 ? "金豆" : "泡泡糖");
			if(vo.type == 1)
			{
				icon.spriteName = "q-douzi";
			}else{
				icon.spriteName = "q-ppt";
			}
		}else
		{
			vo = null;
			SetActive(false);
		}
	}
					
	/// <summary>
	/// Click handling is attached only while the item is active.
	/// </summary>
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
		Singleton<UIManager>.Instance.ShowUI (GamePanelResName.MoneyContentPopPanel, vo);	
	}
}
