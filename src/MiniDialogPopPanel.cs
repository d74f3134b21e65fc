/*
 * Shows a dialog built from the DialogViewData in m_data, or from a default one when m_data is not
 * one. The data sets the text, an optional text colour, which of the yes/no buttons show (from
 * bits in flags) and their captions, which fall back to defaults when empty. Click handlers are
 * attached on show and cleared on hide.
 */
using UnityEngine;

/// <summary>
/// class   MiniDialogPopPanel
/// brief	通用对话框：m_data 为 DialogViewData，显示 text 与 flags 指定的确定/取消按钮。
///         点按钮先关闭面板，再以 DialogViewData.YES 或 NO 调用 onDialogClick。
/// </summary>
public class MiniDialogPopPanel : Mediator
{
	private UILabel		textLb;
	private GameObject	yesBtn;
	private GameObject	noBtn;
	private UILabel		yesLb;
	private UILabel		noLb;
	private Color		textColor;		//文字的默认颜色

	public MiniDialogPopPanel() { }

	public override void Init()
	{
		textLb = GetChild("frame/textLb").GetComponent<UILabel>();
		yesBtn = GetChild("frame/yesBtn");
		noBtn = GetChild("frame/noBtn");
		yesLb = GetChild("frame/yesBtn/Label").GetComponent<UILabel>();
		noLb = GetChild("frame/noBtn/Label").GetComponent<UILabel>();
		// Keeps the label's prefab colour, so a dialog without its own colour goes back to it
		// after a coloured one.
		textColor = textLb.color;
	}

	protected override void OnShow()
	{
		base.OnShow();
		DialogViewData dvd = m_data as DialogViewData;
		if (dvd == null)
		{
			dvd = new DialogViewData();
		}
		textLb.text = dvd.text;
		// A negative textColor means none: -1 keeps the prefab colour, while 0 or more goes
		// through MathUtil.ToColor with alpha 255.
		textLb.color = dvd.textColor >= 0 ? MathUtil.ToColor(dvd.textColor, 255) : textColor;
		yesBtn.SetActive((dvd.flags & DialogViewData.YES) != 0);
		noBtn.SetActive((dvd.flags & DialogViewData.NO) != 0);
		yesLb.text = string.IsNullOrEmpty(dvd.yesLabel) ? "确定" : dvd.yesLabel;
		noLb.text = string.IsNullOrEmpty(dvd.noLabel) ? "取消" : dvd.noLabel;
		UIEventListener.Get(yesBtn).onClick = OnYesBtnClick;
		UIEventListener.Get(noBtn).onClick = OnNoBtnClick;
	}

	protected override void OnHide()
	{
		base.OnHide();
		UIEventListener.Get(yesBtn).onClick = null;
		UIEventListener.Get(noBtn).onClick = null;
	}

	private void OnYesBtnClick(GameObject go)
	{
		OnDialogClick(DialogViewData.YES);
	}

	private void OnNoBtnClick(GameObject go)
	{
		OnDialogClick(DialogViewData.NO);
	}

	/// <summary>
	/// 先关闭，回调里可以再打开同一个对话框
	/// </summary>
	private void OnDialogClick(int flag)
	{
		// The data is taken before closing, so the callback called is the one given for this
		// showing even if it reopens the dialog with new data.
		DialogViewData dvd = m_data as DialogViewData;
		OnCloseBtnClick();
		if (dvd != null && dvd.onDialogClick != null)
		{
			dvd.onDialogClick(flag);
		}
	}
}
