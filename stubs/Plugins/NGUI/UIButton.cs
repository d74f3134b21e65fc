// Stand-in for NGUI's UIButton (with what it takes from UIButtonColor): a click runs onClick (UIButton.current set)
// while the button is enabled. isEnabled is the script being enabled and its Collider switched on; setting it
// switches the collider, so a disabled button cannot be touched at all (nor its UIEventListener). The UISprite on
// the button shows the state: normalSprite (at first the sprite's own name), pressedSprite while pressed,
// disabledSprite while disabled; an empty state sprite leaves the sprite as it is.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	enum State
	{
		Normal,
		Pressed,
		Disabled
	}

	public static UIButton current;

	public string pressedSprite;
	public string disabledSprite;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	UISprite mSprite;
	string mNormalSprite;
	State mState = State.Normal;
	bool mInitDone;

	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col != null && col.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider col = GetComponent<Collider>();
			if (col != null)
			{
				col.enabled = value;
				SetState(value ? State.Normal : State.Disabled);
			}
			else enabled = value;
		}
	}

	public string normalSprite
	{
		get
		{
			if (!mInitDone) OnInit();
			return mNormalSprite;
		}
		set
		{
			if (!mInitDone) OnInit();
			mNormalSprite = value;
			if (mState == State.Normal) SetSprite(value);
		}
	}

	void OnInit()
	{
		mInitDone = true;
		mSprite = GetComponent<UISprite>();
		if (mSprite != null) mNormalSprite = mSprite.spriteName;
	}

	void Awake()
	{
		if (!mInitDone) OnInit();
	}

	void OnEnable()
	{
		SetState(isEnabled ? State.Normal : State.Disabled);
	}

	void OnPress(bool isPressed)
	{
		if (isEnabled && UICamera.currentTouch != null)
			SetState(isPressed ? State.Pressed : State.Normal);
	}

	void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = null;
		}
	}

	void SetState(State state)
	{
		if (!mInitDone) OnInit();
		mState = state;
		SetSprite(state == State.Pressed ? pressedSprite : state == State.Disabled ? disabledSprite : mNormalSprite);
	}

	void SetSprite(string sp)
	{
		if (mSprite != null && !string.IsNullOrEmpty(sp) && mSprite.spriteName != sp)
			mSprite.spriteName = sp;
	}
}
