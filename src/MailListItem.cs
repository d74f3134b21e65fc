/*
 * One row of the mail list. SetData draws a MailListItemVO's category icon, read state, title and
 * creation date. A click raises ClickMailItemMessage with the row's sibling index, which the panel
 * uses to look up the mail in its own sorted list.
 */
using UnityEngine;

public class MailListItem : UIBaseItem
{
	private UILabel titleLb;
	private UILabel timeLb;
	private UISprite type;
	private UISprite mailIcon;
	private GameObject redPoint;
	private int index;
	
	public MailListItem ()
	{
	}
	
	public MailListItem (GameObject obj) : base (obj)
	{
			
	}
	
	protected override void OnConfig ()
	{
		base.OnConfig ();
		titleLb = GetChild ("nameLb").GetComponent<UILabel> ();
		timeLb = GetChild ("timeLb").GetComponent<UILabel> ();
		type = GetChild ("type").GetComponent<UISprite> ();
		mailIcon = GetChild ("mail").GetComponent<UISprite> ();
		redPoint = GetChild ("redpoint");
		UIEventListener.Get (gameObject, true).onClick = OnClickItem;
		// Captured once at configuration, so it must stay aligned with the order of the list the
		// panel holds.
		index = gameObject.transform.GetSiblingIndex ();		
	}
	
	protected override void OnDispose ()
	{
		base.OnDispose ();
		titleLb = null;
		timeLb = null;
		type = null;
		mailIcon = null;
		redPoint = null;
		UIEventListener.Get (gameObject, true).onClick = null;
	}
	
	private void OnClickItem (GameObject go)
	{
		Singleton<EventManager>.Instance.FireEvent ("ClickMailItemMessage", this, new IntResultEventArgs (){ Result = index});
	}
	
	public override void SetData (object data)
	{
		base.SetData (data);
		if (data is MailListItemVO) {
			MailListItemVO vo = data as MailListItemVO;
			// A type outside the three known ones leaves the previous type sprite in place.
			switch (vo.type) {
			case (int)MAIL_TYPE.NOTICE:
				type.spriteName = "y_gonggao";
				break;
			case (int)MAIL_TYPE.ACTIVITY:
				type.spriteName = "y_huodong";
				break;
			case (int)MAIL_TYPE.SYSTEM:
				type.spriteName = "y_xitong";
				break;
			}
			
			// Unread sets the first mail sprite and shows the red dot; read sets the second sprite
			// and hides the dot.
			switch (vo.status) {
			case (int)MAIL_READ_TYPE.NOT_READ:
				mailIcon.spriteName = "y_youjian1";
				redPoint.SetActive (true);
				break;
			case (int)MAIL_READ_TYPE.READ:
				mailIcon.spriteName = "y_youjian2";
				redPoint.SetActive (false);
				break;
			}
			mailIcon.MakePixelPerfect ();
			
			// Without a config for template_id the title keeps its old text.
			MailContentConfig cfg = MailContentConfig.Get (vo.template_id);
			if (cfg != null) {
				titleLb.text = cfg.title;
			}
			// Shows year, month and day separated by dots, with month and day not zero-padded.
			timeLb.text = vo.create_dt.ToString ("yyyy.M.d");
		} else {
			SetActive (false);
		}
	}
	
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
