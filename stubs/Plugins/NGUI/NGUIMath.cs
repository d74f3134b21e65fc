// Stand-in for NGUI's NGUIMath: the pivot offset (x: 0 left, 0.5 centre, 1 right; y: 0 bottom, 0.5 middle,
// 1 top), and the bounds of the widgets under an object in that object's space (used by UITable and UIScrollView).
using UnityEngine;

public static class NGUIMath
{
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;
		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		return v;
	}

	// The rectangles of the enabled widgets on active objects at or below content, in relativeTo's space
	// (positions and scales only: UI widgets are not rotated). Empty bounds at the origin if there are none.
	internal static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			Vector4 c = w.localCorners;
			Vector3 a = ToSpace(relativeTo, w.transform, new Vector3(c.x, c.y, 0f));
			Vector3 b = ToSpace(relativeTo, w.transform, new Vector3(c.z, c.w, 0f));
			Vector3 lo = new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), 0f);
			Vector3 hi = new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), 0f);
			if (!any)
			{
				min = lo;
				max = hi;
				any = true;
			}
			else
			{
				min = new Vector3(Mathf.Min(min.x, lo.x), Mathf.Min(min.y, lo.y), 0f);
				max = new Vector3(Mathf.Max(max.x, hi.x), Mathf.Max(max.y, hi.y), 0f);
			}
		}
		Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
		if (any) bounds.SetMinMax(min, max);
		return bounds;
	}

	// A point of t's local space in the space of ancestor (t itself if t is ancestor).
	static Vector3 ToSpace(Transform ancestor, Transform t, Vector3 p)
	{
		for (; t != null && t != ancestor; t = t.parent)
			p = Vector3.Scale(p, t.localScale) + t.localPosition;
		return p;
	}
}
