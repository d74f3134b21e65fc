// Stand-in for NGUI's UIScrollView: a scrolled panel (the UIPanel on the same object). Scrolling moves the panel's
// object one way and its clip offset the other; ResetPosition brings both back to where they were when the scroll
// view woke, i.e. the content back to its start. bounds are those of the widgets under it, in its space. There is no
// dragging here, so onDragFinished is kept but never raised.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onDragFinished;

	[SerializeField] Vector3 mStartPosition;
	[SerializeField] Vector2 mStartClipOffset;
	[SerializeField] bool mStartKept;

	public UIPanel panel
	{
		get { return GetComponent<UIPanel>(); }
	}

	public Bounds bounds
	{
		get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); }
	}

	void Awake()
	{
		KeepStart();
	}

	public void ResetPosition()
	{
		KeepStart();
		transform.localPosition = mStartPosition;
		UIPanel p = panel;
		if (p != null) p.clipOffset = mStartClipOffset;
	}

	void KeepStart()
	{
		if (mStartKept) return;
		mStartKept = true;
		mStartPosition = transform.localPosition;
		UIPanel p = panel;
		mStartClipOffset = p != null ? p.clipOffset : Vector2.zero;
	}
}
