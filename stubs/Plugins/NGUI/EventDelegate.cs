// Stand-in for NGUI's EventDelegate: a callback kept in the lists of buttons, toggles, inputs, popup lists,
// progress bars and tweens (onClick, onChange, onSubmit, onFinished). Add skips a callback already in the list,
// Remove finds it the same way (same target and method); both accept a null list. Execute runs the list in order;
// a callback may add to or remove from the list while it runs; an exception in one callback is logged and the rest
// still run.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	internal bool isValid { get { return mCallback != null; } }

	internal void Execute()
	{
		if (mCallback != null) mCallback();
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null || callback == null) return null;
		foreach (EventDelegate del in list)
			if (del != null && Equals(del.mCallback, callback))
				return del;
		EventDelegate added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null || callback == null) return false;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null && Equals(list[i].mCallback, callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	// Replaces the list's contents with this one callback (UITweener.SetOnFinished).
	internal static void Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return;
		list.Clear();
		if (callback != null) list.Add(new EventDelegate(callback));
	}

	internal static bool IsValid(List<EventDelegate> list)
	{
		if (list == null) return false;
		foreach (EventDelegate del in list)
			if (del != null && del.isValid)
				return true;
		return false;
	}

	internal static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count;)
		{
			EventDelegate del = list[i];
			if (del == null)
			{
				i++;
				continue;
			}
			try
			{
				del.Execute();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			// The callback may have changed the list: go on after where this entry is now (if it removed
			// itself, the entry now at i is the next one).
			int at = i < list.Count && list[i] == del ? i : list.IndexOf(del);
			if (at >= 0) i = at + 1;
		}
	}
}
