/*
 * Carries the labels, title, text, click callback and button flags for one dialog; flags default
 * to YES | NO, which is 3.
 */
using System;
using UnityEngine;

public class DialogViewData : IDisposable
{
	public readonly static int YES = 1;
	public readonly static int NO = 2;

	public string yesLabel;
	public string noLabel;
	public string title;
	public string text;
	public OnDialogClick onDialogClick;
	public int flags = YES | NO;
	public int textColor = -1;

	public void Dispose ()
	{
		onDialogClick = null;
	}
}
