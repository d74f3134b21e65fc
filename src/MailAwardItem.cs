/*
 * Draws one reward of a mail. SetData takes an ActivityAwardVO, picks an icon sprite by its type,
 * shows its value as a count, then resizes the icon to half its native size.
 */
using UnityEngine;

public class MailAwardItem : UIBaseItem
{
	private UISprite icon;
	private UILabel countLb;
	private int index;
	private ActivityAwardVO awardVO;
	
	public MailAwardItem ()
	{
	}
	
	public MailAwardItem (GameObject obj) : base (obj)
	{
			
	}
	
	/// <summary>
	/// Looks up the label and icon children by name and stores this item's sibling index; SetData
	/// depends on the references found here.
	/// </summary>
	protected override void OnConfig ()
	{
		base.OnConfig ();
		countLb = GetChild ("countLb").GetComponent<UILabel> ();
		icon = GetChild ("icon").GetComponent<UISprite> ();
		UIEventListener.Get (gameObject, true).onClick = OnClickItem;
		index = gameObject.transform.GetSiblingIndex ();		
	}
	
	protected override void OnDispose ()
	{
		base.OnDispose ();
		countLb = null;
		icon = null;
		UIEventListener.Get (gameObject, true).onClick = null;
	}
	
	private void OnClickItem (GameObject go)
	{
	}
	
	public override void SetData (object data)
	{
		base.SetData (data);
		// Any other data, including null, hides the item instead of drawing it.
		if (data is ActivityAwardVO) {
			awardVO = data as ActivityAwardVO;
			switch (awardVO.type) {
			case 1: //金豆
				icon.spriteName = "q-douzi";
				countLb.text = awardVO.value.ToString ();
				break;
			case 2: //泡泡糖
				icon.spriteName = "q-ppt";
				countLb.text = awardVO.value.ToString ();
				break;
			// For goods the value is a GoodsConfig id, not an amount, so the icon comes from that
			// config (blank for an unknown id) and the count is cleared.
			case 3: //物品
				if (GoodsConfig.Get ().ContainsKey (awardVO.value)) {
					GoodsConfig cfg = GoodsConfig.Get (awardVO.value);
					icon.spriteName = cfg.Icon;
				} else {
					icon.spriteName = string.Empty;
				}
				countLb.text = string.Empty;
				break;
			case 4: //魔法水
				icon.spriteName = "q-mfs";
				countLb.text = awardVO.value.ToString ();
				break;
			case 5: //绑定魔法水
				icon.spriteName = "q-bdmfs";
				countLb.text = awardVO.value.ToString ();
				break;
			}
			// Types outside 1 to 5 keep the previous sprite and text but are still resized; e.g. a
			// 100x80 sprite ends at 50x40.
			icon.MakePixelPerfect ();
			icon.transform.localScale = new Vector3 (0.5f, 0.5f, 1);
		} else {
			SetActive (false);
		}
	}
	
	/// <summary>
	/// When Wrap returns false and still yields a fitting prefix, the last character of that prefix
	/// is swapped for two dots; otherwise the full name is set.
	/// </summary>
	private void HandleName (UILabel ui, string name)
	{
		string resStr = string.Empty;
		bool haveMore = ui.Wrap (name, out resStr, ui.height);
		//判断是否有值
		if (resStr.Length > 0) {
			if (!haveMore) {
				resStr = resStr.Substring (0, resStr.Length - 1);
				resStr += "..";
				ui.text = resStr;
			} else {
				ui.text = name;
			}
		} else {
			ui.text = name;
		}
	}
}
