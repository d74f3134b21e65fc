// Stand-in for NGUI's UIPanel and UIRoot. A panel keeps its alpha (which fades every widget under it: see
// UIRect.finalAlpha), depth and clip offset; nothing is drawn. Every enabled UIRoot is in UIRoot.list, in the order
// they were enabled; manualWidth/manualHeight are the design size and offsetScale is the game's own setting for
// wide screens (kept, nothing is laid out by it).
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	[SerializeField] Vector2 mClipOffset = Vector2.zero;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}
}

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	public int manualWidth = 1280;
	public int manualHeight = 720;
	public float offsetScale = 1f;

	void OnEnable() { list.Add(this); }

	void OnDisable() { list.Remove(this); }
}
