/*
 * A sign-in reward entry. SetData shows the amount and an icon chosen by award type, and a click
 * opens the money content popup with that award.
 */
using UnityEngine;
using LitJson;

public class SignAwardListItem :UIBaseItem
{
	private UISprite icon;
	private UILabel label;
	private SinginAwardVo vo;
	
	public SignAwardListItem() : base()
	{
		
	}
	public SignAwardListItem(GameObject obj) : base(obj)
	{
		
	}
	
	protected override void OnConfig()
	{
		base.OnConfig();
		icon = GetChild("icon").GetComponent<UISprite>();
		label = GetChild("Label").GetComponent<UILabel>();
	}
	
	protected override void OnDispose ()
	{
		base.OnDispose();
		icon = null;
		vo = null;
	}
	
	public override void SetData(object data)
	{
		base.SetData(data);
		if(data is SinginAwardVo)
		{
			vo = data as SinginAwardVo;
			label.text = vo.number.ToString();
			// Type 1 has its own sprite; every other type uses the second one.
			if(vo.type == 1)
			{
				icon.spriteName = "q-jindou";
				icon.MakePixelPerfect();
			}else{
				icon.spriteName = "m-paopaotang";
				icon.MakePixelPerfect();
			}
		}else
		{
			vo = null;
			SetActive(false);
		}
	}
					
	/// <summary>
	/// The click is bound while the item is active and unbound when it is inactive, so a hidden
	/// item does not react.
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
