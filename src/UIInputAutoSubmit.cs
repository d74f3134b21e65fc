/*
 * Wraps an NGUI input field and reports three events. onFinished fires after the field loses
 * selection with text that differs from the text it held when selected. onSubmit fires on submit,
 * and onChanged fires on each edit. Losing selection starts a short timer, and the comparison runs
 * when it fires. That check is suppressed if the newly selected object is in undoList. OnActive
 * hooks these handlers onto the input and removes them again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIInputAutoSubmit : UIBaseItem
{
	public Action onFinished;
	public Action onSubmit;
	public Action onChanged;
	/// <summary>
	/// Snapshot of the input value taken when the field gains selection. OnTimer compares against
	/// it.
	/// </summary>
	private string lastText;
	private UIInput inputText;
	private UISprite frameBg;

	/// <summary>
	/// A value of 0 means no timer is pending.
	/// </summary>
	private uint timerId;
	private int interval = 100;

	//check undos
	public List<GameObject> undoList = new List<GameObject>();

	public bool autoResize = false;

	public UIInputAutoSubmit(GameObject go) : base(go)
	{
		inputText = go.GetComponent<UIInput>();
	}

    protected override void OnConfig()
    {
		base.OnConfig();
        // Looks the input up again and finds an optional sprite on the same object, which
        // autoResize uses as the frame.
        inputText = gameObject.GetComponent<UIInput>();
		frameBg = gameObject.GetComponent<UISprite>();
    }

	protected override void OnDispose()
	{
		undoList.Clear();
		if (timerId > 0)
		{
			TimerHeap.DelTimer(timerId);
			timerId = 0;
		}
		base.OnDispose();
		inputText = null;
	}

	public string defaultText
	{
		get
		{
			return inputText.defaultText;
		}
		set
		{
			inputText.defaultText = value;
		}
	}

	public string value
    {
		get
        {
			return inputText.value;
        }
		set
        {
			inputText.value = value;
        }
    }

	public bool isSelected
	{
		get
		{
			return inputText.isSelected;
		}
		set
		{
			inputText.isSelected = value;
		}
	}

	public UILabel label
	{
		get
		{
			return inputText.label;
		}
		set
		{
			inputText.label = value;
		}
	}

    /// <summary>
    /// Setting onSelect replaces any other select handler on the input object, and clearing it
    /// removes that handler too.
    /// </summary>
    protected override void OnActive(bool value)
    {
        base.OnActive(value);
        if (value)
        {
            UIEventListener.Get(inputText.gameObject).onSelect = OnSelect;
            EventDelegate.Add(inputText.onSubmit,OnSubmit);
			EventDelegate.Add(inputText.onChange, OnTextChanged);
        }
        else
        {
            UIEventListener.Get(inputText.gameObject).onSelect = null;
            EventDelegate.Remove(inputText.onSubmit,OnSubmit);
			EventDelegate.Remove(inputText.onChange, OnTextChanged);
        }
    }

    private void OnSelect(GameObject go, bool isSelected)
    {
        if (isSelected)
        {
			lastText = inputText.value;
        }
        else
        {
            // Repeated deselects restart the timer instead of stacking several checks.
            if (timerId > 0)
            {
                TimerHeap.DelTimer(timerId);
            }
            // The check is deferred so that UICamera.selectedObject already holds the newly
            // selected object when OnTimer reads it.
            timerId = TimerHeap.AddTimer(0, interval, OnTimer);
        }
    }

    private void OnTimer()
    {
        TimerHeap.DelTimer(timerId);
        timerId = 0;
        if (@inputText.value != lastText)
        {
			bool checkUndo = true;
			// If the user moved selection onto an object in undoList, the edit is not reported as
			// finished.
			var go = UICamera.selectedObject;
			for (int i = 0; i < undoList.Count; i++)
			{
				if(undoList[i] == go)
				{
					checkUndo = false;
					break;
				}
			}

			if(checkUndo && onFinished != null) onFinished();
        }
    }

    private void OnSubmit()
    {
        if(onSubmit != null) onSubmit();
    }

	private void OnTextChanged()
	{
		// Lets the label grow with its text and sizes the frame sprite to the label's width.
		if (autoResize) 
		{
			inputText.label.overflowMethod = UILabel.Overflow.ResizeFreely;
			if (frameBg != null)
				frameBg.width = inputText.label.width;
		}
		if (onChanged != null)
			onChanged();
	}
}
