// Stand-in for NGUI's UIGrid: lays its children out in cells. Reposition takes the children in sibling order
// (without the inactive ones if hideInactive), sorts them (Alphabetic: by name; Horizontal: by x; Vertical: from
// the top down; None: as they are), then ResetPosition puts child i at column i % maxPerLine, row
// i / maxPerLine (maxPerLine 0: one line), cellWidth × cellHeight apart, x to the right and y downwards
// (Vertical swaps the two), or, for CellSnap, snaps each child to the nearest cell; last the block is shifted so
// that the grid's pivot lies on the grid's origin (TopLeft: no shift). With animateSmoothly the children spring
// to their places instead. The grid repositions in its Start, and on its next Update after repositionNow = true.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
		CellSnap
	}

	public enum Sorting
	{
		None,
		Alphabetic,
		Horizontal,
		Vertical
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool animateSmoothly;
	public bool hideInactive;

	protected bool mReposition;

	public bool repositionNow
	{
		set
		{
			if (!value) return;
			mReposition = true;
			enabled = true;
		}
	}

	protected virtual void Start()
	{
		bool smooth = animateSmoothly;
		animateSmoothly = false;
		Reposition();
		animateSmoothly = smooth;
		enabled = false;
	}

	protected virtual void Update()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	public List<Transform> GetChildList()
	{
		Transform t = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
		}
		if (sorting == Sorting.Alphabetic) list = list.OrderBy(c => c.name, System.StringComparer.Ordinal).ToList();
		else if (sorting == Sorting.Horizontal) list = list.OrderBy(c => c.localPosition.x).ToList();
		else if (sorting == Sorting.Vertical) list = list.OrderBy(c => -c.localPosition.y).ToList();
		return list;
	}

	public void Reposition()
	{
		mReposition = false;
		ResetPosition(GetChildList());
	}

	protected virtual void ResetPosition(List<Transform> list)
	{
		mReposition = false;
		int col = 0, row = 0, maxCol = 0, maxRow = 0;
		for (int i = 0; i < list.Count; i++)
		{
			Transform child = list[i];
			Vector3 pos = child.localPosition;
			if (arrangement == Arrangement.CellSnap)
			{
				if (cellWidth > 0f) pos.x = Mathf.Round(pos.x / cellWidth) * cellWidth;
				if (cellHeight > 0f) pos.y = Mathf.Round(pos.y / cellHeight) * cellHeight;
			}
			else if (arrangement == Arrangement.Horizontal) pos = new Vector3(cellWidth * col, -cellHeight * row, pos.z);
			else pos = new Vector3(cellWidth * row, -cellHeight * col, pos.z);

			if (animateSmoothly && Application.isPlaying && (child.localPosition - pos).sqrMagnitude >= 0.0001f)
			{
				SpringPosition sp = SpringPosition.Begin(child.gameObject, pos, 15f);
				sp.updateScrollView = true;
				sp.ignoreTimeScale = true;
			}
			else child.localPosition = pos;

			maxCol = Mathf.Max(maxCol, col);
			maxRow = Mathf.Max(maxRow, row);
			if (++col >= maxPerLine && maxPerLine > 0)
			{
				col = 0;
				++row;
			}
		}

		if (pivot == UIWidget.Pivot.TopLeft) return;
		Vector2 po = NGUIMath.GetPivotOffset(pivot);
		float w = arrangement == Arrangement.Horizontal ? maxCol * cellWidth : maxRow * cellWidth;
		float h = arrangement == Arrangement.Horizontal ? maxRow * cellHeight : maxCol * cellHeight;
		float fx = Mathf.Lerp(0f, w, po.x);
		float fy = Mathf.Lerp(-h, 0f, po.y);
		foreach (Transform child in list)
		{
			SpringPosition sp = child.GetComponent<SpringPosition>();
			if (sp != null && sp.enabled)
			{
				sp.target.x -= fx;
				sp.target.y -= fy;
			}
			else
			{
				Vector3 pos = child.localPosition;
				pos.x -= fx;
				pos.y -= fy;
				child.localPosition = pos;
			}
		}
	}
}
