/*
 * A pager widget made of a "page/total" label and previous and next buttons. Every change goes
 * through SetPage, which clamps the page to 1..totalPage and updates the label. SetPage then
 * either enables and disables the buttons (showMode true) or shows and hides them (showMode false,
 * unless SetButtonVisible(false) hid them). Only button clicks fire onChanged; setting page or
 * totalPage, or calling Update, refreshes silently.
 */
using System;
using UnityEngine;

public class UIPageCtrlBox : UIBaseItem
{
	public Action onChanged;
	UIButton prevBtn;
	UIButton nextBtn;
	UILabel label;
	int mPage = 1;
	int mTotalPage = 1;
	public bool showMode = true;
	/// <summary>
	/// Remembered by SetButtonVisible so that SetPage in hide mode does not re-show buttons the
	/// caller has hidden.
	/// </summary>
	bool bnShouldShow = true;

	public UIPageCtrlBox (GameObject go) : base (go)
	{
	}

	protected override void OnConfig ()
	{
		base.OnConfig ();
		
		prevBtn = GetChild ("prevBtn").GetComponent<UIButton> ();
		nextBtn = GetChild ("nextBtn").GetComponent<UIButton> ();
		label = GetChild ("Label").GetComponent<UILabel> ();
	}

	public override void Dispose ()
	{
		base.Dispose ();
	}

	public void UpdateEvents ()
	{
	}

	protected override void OnActive (bool value)
	{
		base.OnActive (value);
		
		// Handlers are cleared on every call and reassigned only on activation, so an inactive
		// pager ignores clicks.
		UIEventListener.Get (prevBtn.gameObject).onClick = null;
		UIEventListener.Get (nextBtn.gameObject).onClick = null;
		if (value)
		{
			UIEventListener.Get (prevBtn.gameObject).onClick = OnPrevBtnClick;
			UIEventListener.Get (nextBtn.gameObject).onClick = OnNextBtnClick;
		}
	}

	public void SetButtonVisible (bool show)
	{
		bnShouldShow = show;
		prevBtn.gameObject.SetActive (show);
		nextBtn.gameObject.SetActive (show);
	}

	public int page
	{
		get
		{
			return mPage;
		}
		set
		{
			// Assigning the current page does nothing, so page = 1 on a pager already at page 1
			// does not redraw.
			if (mPage != value)
			{
				SetPage (value, false);
			}
		}
	}

	public int totalPage
	{
		get
		{
			return mTotalPage;
		}
		set
		{
			if (mTotalPage != value)
			{
				// Values below 1 become 1, and the current page is clamped again; for example, at
				// page 5, setting totalPage to 3 moves the pager to page 3.
				mTotalPage = value >= 1 ? value : 1;
				SetPage (mPage, false);
			}
		}
	}

	void OnPrevBtnClick (GameObject go)
	{
		SetPage (page - 1, true);
	}

	void OnNextBtnClick (GameObject go)
	{
		SetPage (page + 1, true);
	}

	public void Update ()
	{
		SetPage (mPage, false);
	}

	protected void SetPage (int ipage, bool eventable)
	{
		// With totalPage 3, a request for page 0 becomes 1 and a request for page 4 becomes 3.
		if (ipage < 1)
		{
			ipage = 1;
		}
		else if (ipage > totalPage)
		{
			ipage = totalPage;
		}
		
		mPage = ipage;
		label.text = string.Format ("{0}/{1}", ipage, totalPage);
		
		if (showMode)
		{
			// With a single page, both buttons end up disabled.
			prevBtn.isEnabled = ipage > 1;
			nextBtn.isEnabled = ipage < totalPage;
		}
		else if (bnShouldShow)
		{
			prevBtn.gameObject.SetActive (ipage > 1);
			nextBtn.gameObject.SetActive (ipage < totalPage);
		}
		
		if (eventable && onChanged != null)
		{
			onChanged ();
		}
	}
}
