// Stand-in for NGUI's UIToggle. Before the toggle's Start, setting value (or Set) only sets startsActive; Start
// applies startsActive (and raises onChange). A click flips the value (if the toggle and its collider are enabled).
// A toggle of group n (≠ 0) turned on turns off the other enabled toggles of that group, and one cannot be turned
// off by setting false (or clicking) unless optionCanBeNone. A change raises onChange with UIToggle.current set,
// except for a change made from inside another toggle's onChange. The child "Checkmark" widget, if there is one,
// is shown (alpha 1) when the toggle is on and hidden (alpha 0) when off.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	static readonly List<UIToggle> list = new List<UIToggle>();

	public static UIToggle current;

	public int group;
	public bool startsActive;
	public bool optionCanBeNone;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive = true;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value || optionCanBeNone) Set(value);
		}
	}

	void OnEnable() { list.Add(this); }

	void OnDisable() { list.Remove(this); }

	void Start()
	{
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	void OnClick()
	{
		Collider col = GetComponent<Collider>();
		if (enabled && col != null && col.enabled) value = !value;
	}

	public void Set(bool state)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
			ShowCheckmark(state);
			return;
		}
		if (mIsActive == state) return;
		if (group != 0 && state)
		{
			foreach (UIToggle other in list.ToArray())
				if (other != this && other.group == group)
					other.Set(false);
		}
		mIsActive = state;
		ShowCheckmark(state);
		if (current == null)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = null;
			}
		}
	}

	void ShowCheckmark(bool state)
	{
		Transform t = transform.Find("Checkmark");
		UIWidget mark = t != null ? t.GetComponent<UIWidget>() : null;
		if (mark != null) mark.alpha = state ? 1f : 0f;
	}
}
