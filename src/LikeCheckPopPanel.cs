/*
 * Confirmation popup before a like: the yes button asks the LikeButton passed as panel data to
 * send its like, and every button then closes the popup. The static withoutTip keeps the checkbox
 * state across instances, copied into the toggle's startsActive on show and read back from the
 * toggle on each checkbox click. showMode is set to destroy in Init.
 */
using UnityEngine;

/// <summary>
/// class   LikeCheckPopPanel
/// brief	点赞确认面板
/// </summary>
public class LikeCheckPopPanel : Mediator
{
	//--------------------private--------------------
	public static bool withoutTip = false;
	private GameObject	closeBtn;		//关闭按钮
	private GameObject	yesBtn;			//确定按钮
	private GameObject	noBtn;			//取消按钮
	private GameObject	checkBox;		//不再提示复选框
	private UIToggle	toggle;	
	//--------------------public--------------------
	public LikeCheckPopPanel() { }
	//--------------------override--------------------
	public override void Init()
	{
		showMode = UIShowMode.destroy;
		closeBtn  = GetChild("Block");
		yesBtn	  = GetChild("frame/yesBtn");
		noBtn 	  = GetChild("frame/noBtn");
		checkBox  = GetChild("frame/checkBox");
		toggle 	  = checkBox.GetComponent<UIToggle>();
	}

	protected override void OnShow()
	{
		base.OnShow();
		UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
		UIEventListener.Get(yesBtn, true).onClick = OnYesBtnClick;
		UIEventListener.Get(noBtn, true).onClick = OnCloseBtnClick;
		UIEventListener.Get(checkBox, true).onClick = OnCheckBoxClick;
		toggle.startsActive = withoutTip;
	}

	protected override void OnHide()
	{
		base.OnHide();
		UIEventListener.Get(closeBtn, true).onClick = null;
		UIEventListener.Get(yesBtn, true).onClick = null;
		UIEventListener.Get(noBtn, true).onClick = null;
		UIEventListener.Get(checkBox, true).onClick = null;
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		closeBtn  = null;
		yesBtn	  = null;
		noBtn 	  = null;
		checkBox  = null;
	}
	//--------------------private--------------------
	private void OnYesBtnClick(GameObject go)
	{
		// Data of any other type skips the request but still closes the popup.
		if(m_data is LikeButton)
		{
			LikeButton item = m_data as LikeButton;
			item.RequestLike();
		}
		OnCloseBtnClick(go);
	}

	private void OnCheckBoxClick(GameObject go)
	{
		// Stores the toggle's value in the static flag, where OnShow reads it the next time the
		// popup opens.
		withoutTip = toggle.value;
	}
}
