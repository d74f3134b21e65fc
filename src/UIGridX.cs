/*
 * Adds a layout mode to the NGUI grid that places children by their own sizes plus fixed spacing,
 * rather than by fixed cells. A child's size comes from its UIWidget, or else from its
 * BoxCollider, or else from the cell size. Children follow one another along the line and wrap
 * after maxPerLine. The whole block is then shifted to match the grid's pivot. In normal mode the
 * base grid does the layout, and in dontReset mode nothing is moved.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIGridX : UIGrid
{
    /// <summary>
    /// Sets how ResetPosition works. dontReset leaves children where they are, useChildSize uses
    /// the size-based layout below, and normal defers to UIGrid.
    /// </summary>
    public enum ResetPositionMode
    {
        dontReset,
        useChildSize,
        normal
    }

    public ResetPositionMode positionMode = ResetPositionMode.normal;

    //子间距， 水平间距， 垂直间距
    //在resetPositonMode为useChildSize时使用
    public float spaceWidth = 5f;
    public float spaceHeight = 5f;

    protected override void ResetPosition(List<Transform> list)
    {
        if (positionMode == ResetPositionMode.useChildSize)
        {
            // Clears the pending reposition request so the grid does not lay out again on the next
            // update.
            mReposition = false;

            int col = 0, row = 0;
            float maxWidth = 0, maxHeight = 0, pos = 0;
            Transform t = transform;

            for (int i = 0, imax = list.Count; i < imax; ++i)
            {
                Transform child = list[i];
                Vector3 localPos = child.localPosition;

                // Starts from the cell size, which is kept when the child has neither a widget nor
                // a box collider.
                Vector2 bounds = new Vector2(cellWidth, cellHeight);
                float depth = localPos.z;

                var widget = child.GetComponent<UIWidget>();
                if (widget == null)
                {
                    var boxCollider = child.GetComponent<BoxCollider>();
                    if (boxCollider != null)
                    {
                        var size = boxCollider.size;
                        bounds.x = size.x;
                        bounds.y = size.y;
                    }
                }
                else
                {
                    bounds.x = widget.width;
                    bounds.y = widget.height;
                }

                if (arrangement == Arrangement.CellSnap)
                {
                    if (cellWidth > 0f) localPos.x = Mathf.Round(localPos.x / cellWidth) * cellWidth;
                    if (cellHeight > 0f) localPos.y = Mathf.Round(localPos.y / cellHeight) * cellHeight;
                }
                else
                {
                    // pos is the running edge along the line, and each child is centred half its
                    // size past it. Rows step by the cell size across the line. In vertical mode,
                    // row is used as the column index on x.
                    localPos = arrangement == Arrangement.Horizontal ?
                        new Vector3(pos + bounds.x * 0.5f, -cellHeight * row, depth) :
                        new Vector3(cellWidth * row, -pos - bounds.y * 0.5f, depth);
                }

                if (arrangement == Arrangement.Horizontal)
                {
                    // Example with spaceWidth 5: a child 40 wide is centred at x 20 and pos
                    // becomes 45. A child 60 wide next is centred at 75 and pos becomes 110.
                    pos += (spaceWidth + bounds.x);
                    maxWidth = Mathf.Max(maxWidth, pos);
                    maxHeight = Mathf.Max(maxHeight, cellHeight * row);
                }
                else
                {
                    pos += (spaceHeight + bounds.y);
                    maxWidth = Mathf.Max(maxWidth, cellWidth * row);
                    maxHeight = Mathf.Max(maxHeight, pos);
                }

                if (animateSmoothly && Application.isPlaying)
                {
					SpringPosition sp = SpringPosition.Begin(child.gameObject, localPos, 15f);
					sp.updateScrollView = true;
                    sp.ignoreTimeScale = true;
                }
                else child.localPosition = localPos;

                // Once a line holds maxPerLine children, the next child starts a new line at pos
                // 0. A maxPerLine of 0 or less never wraps.
                if (++col >= maxPerLine && maxPerLine > 0)
                {
                    col = 0;
                    ++row;
                    pos = 0f;
                }
            }

            // The pivot offset scales the measured extent. For example, a centre pivot moves every
            // child left by half of maxWidth.
            if (pivot != UIWidget.Pivot.TopLeft)
            {
                Vector2 po = NGUIMath.GetPivotOffset(pivot);
                float fx, fy;

                if (arrangement == Arrangement.Horizontal)
                {
                    fx = Mathf.Lerp(0f, maxWidth, po.x);
                    fy = Mathf.Lerp(-maxHeight, 0f, po.y);
                }
                else
                {
                    fx = Mathf.Lerp(0f, maxWidth, po.x);
                    fy = Mathf.Lerp(-maxHeight, 0f, po.y);
                }

                // Shifts every child of the transform, including children that were not in the
                // list.
                for (int i = 0; i < t.childCount; ++i)
                {
                    Transform child = t.GetChild(i);
                    SpringPosition sp = child.GetComponent<SpringPosition>();

                    // An animating child has its spring target moved instead, so the animation
                    // ends at the shifted spot.
                    if (sp != null)
                    {
                        sp.target.x -= fx;
                        sp.target.y -= fy;
                    }
                    else
                    {
                        Vector3 childPos = child.localPosition;
                        childPos.x -= fx;
                        childPos.y -= fy;
                        child.localPosition = childPos;
                    }
                }
            }
        }
        else if (positionMode == ResetPositionMode.normal)
        {
            base.ResetPosition(list);
        }
    }
}
