// Stand-in for NGUI's UIEventListener, with the game's own additions to it:
// - Get(go, playClickExt): one listener per GameObject (added on first Get); the flag says whether a click on this
//   object also calls the static onClickExt (the game's click sound, set by MainEntry). Get(go) sets it to true;
//   the in-battle controls pass false.
// - static onClickExt: called on a click, before onClick, when the flag is set and the object has an onClick.
// UICamera delivers OnClick / OnPress / OnSelect to it as messages, as it does to every script on the object.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);

	public static VoidDelegate onClickExt;

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public BoolDelegate onSelect;

	bool mClickExt = true;

	void OnClick()
	{
		if (onClick == null) return;
		if (mClickExt && onClickExt != null) onClickExt(gameObject);
		onClick(gameObject);
	}

	void OnPress(bool isPressed)
	{
		if (onPress != null) onPress(gameObject, isPressed);
	}

	void OnSelect(bool selected)
	{
		if (onSelect != null) onSelect(gameObject, selected);
	}

	public static UIEventListener Get(GameObject go)
	{
		return Get(go, true);
	}

	public static UIEventListener Get(GameObject go, bool playClickExt)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		listener.mClickExt = playClickExt;
		return listener;
	}
}
