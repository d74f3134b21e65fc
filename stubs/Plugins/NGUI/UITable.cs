// Stand-in for NGUI's UITable: lays its children out by their own size (the bounds of the widgets in each child).
// Reposition takes the children in sibling order (without the inactive ones if hideInactive), sorted by name if
// sorting is Alphabetic, and puts them in rows of `columns` (0: all in one row): each column as wide as its widest
// child, each row as high as its highest, padding around every child, rows going down (or up) from the table's
// origin, each child's top-left corner at its cell's top-left corner. It also repositions in its Start.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public enum Direction
	{
		Down,
		Up
	}

	public enum Sorting
	{
		None,
		Alphabetic
	}

	public int columns;
	public Direction direction = Direction.Down;
	public Sorting sorting = Sorting.None;
	public bool hideInactive = true;
	public Vector2 padding = Vector2.zero;

	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		Transform t = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
		}
		if (sorting == Sorting.Alphabetic) list = list.OrderBy(c => c.name, System.StringComparer.Ordinal).ToList();
		if (list.Count == 0) return;

		int cols = columns > 0 ? columns : list.Count;
		int rows = (list.Count + cols - 1) / cols;
		Bounds[] bounds = new Bounds[list.Count];
		float[] colWidth = new float[cols];
		float[] rowHeight = new float[rows];
		for (int i = 0; i < list.Count; i++)
		{
			bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i], list[i]);
			Vector3 size = bounds[i].size;
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], size.x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], size.y);
		}

		float y = 0f;
		for (int r = 0; r < rows; r++)
		{
			float x = 0f;
			for (int c = 0; c < cols && r * cols + c < list.Count; c++)
			{
				int i = r * cols + c;
				Bounds b = bounds[i];
				Vector3 pos = list[i].localPosition;
				pos.x = x + padding.x - b.min.x;
				pos.y = direction == Direction.Down ? y - padding.y - b.max.y : y + padding.y - b.min.y;
				list[i].localPosition = pos;
				x += colWidth[c] + padding.x * 2f;
			}
			y += direction == Direction.Down ? -(rowHeight[r] + padding.y * 2f) : rowHeight[r] + padding.y * 2f;
		}
	}
}
