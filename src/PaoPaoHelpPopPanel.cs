using UnityEngine;

/// <summary>
/// class   PaoPaoHelpPopPanel
/// brief	泡泡号帮助弹窗
/// </summary>
public class PaoPaoHelpPopPanel : Mediator
{
	private GameObject	closeBtn;			//关闭按钮
	private GameObject  blockBtn;
	public PaoPaoHelpPopPanel() { }
	//--------------------override--------------------
	public override void Init()
	{
		// Destroyed on close, so Init runs each time it is opened.
		showMode = UIShowMode.destroy;
		closeBtn = GetChild("frame/closeBtn");
		blockBtn = GetChild("Block");
	}

	protected override void OnDispose()
	{
		base.OnDispose();
		closeBtn  = null;
		blockBtn = null;
	}

	protected override void OnShow()
	{
		base.OnShow();
		// Both the close button and the backdrop dismiss the panel.
		UIEventListener.Get(closeBtn, true).onClick = OnCloseBtnClick;
		UIEventListener.Get(blockBtn, true).onClick = OnCloseBtnClick;
	}

	protected override void OnHide()
	{
		base.OnHide();
		UIEventListener.Get(closeBtn, true).onClick = null;
		UIEventListener.Get(blockBtn, true).onClick = null;
	}
}
