// Stand-in for NGUI's UIRect, UIWidget, UIGeometry and UIDrawCall. Nothing is drawn here: a widget keeps its
// colour (alpha), size and pivot; finalAlpha multiplies the alphas of the widgets and panels above it (UICamera
// does not hit faded-out widgets); the geometry lists and drawCall are kept for the game's own widget
// (UIInvisibleWidget) and render-queue scripts (drawCall stays null: nothing is batched).
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	// alpha times the finalAlpha of the nearest UIRect above this object.
	public float finalAlpha
	{
		get
		{
			Transform p = transform.parent;
			UIRect parent = p != null ? NGUITools.FindInParents<UIRect>(p.gameObject) : null;
			return parent != null ? alpha * parent.finalAlpha : alpha;
		}
	}
}

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;

	public bool fillGeometry = true;
	public UIGeometry geometry = new UIGeometry();
	public UIDrawCall drawCall;

	protected bool mChanged = true;

	protected virtual void Awake() { }

	public Color color
	{
		get { return mColor; }
		set
		{
			mColor = value;
			mChanged = true;
		}
	}

	public override float alpha
	{
		get { return mColor.a; }
		set
		{
			mColor.a = value;
			mChanged = true;
		}
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public int width
	{
		get { return mWidth; }
		set
		{
			mWidth = value;
			mChanged = true;
		}
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			mHeight = value;
			mChanged = true;
		}
	}

	public virtual Texture mainTexture { get; set; }

	public virtual Material material { get; set; }

	// Sizes the widget to its content; a plain widget has none.
	public virtual void MakePixelPerfect() { }

	// The widget's rectangle in its own space: (left, bottom, right, top) around the pivot.
	internal Vector4 localCorners
	{
		get
		{
			Vector2 po = NGUIMath.GetPivotOffset(mPivot);
			float left = -po.x * mWidth, bottom = -po.y * mHeight;
			return new Vector4(left, bottom, left + mWidth, bottom + mHeight);
		}
	}
}

public class UIGeometry
{
	public List<Vector3> verts = new List<Vector3>();
	public List<Vector2> uvs = new List<Vector2>();
	public List<Color> cols = new List<Color>();

	// The vertices moved into the panel's space.
	internal readonly List<Vector3> mRtpVerts = new List<Vector3>();

	public void ApplyTransform(Matrix4x4 widgetToPanel)
	{
		mRtpVerts.Clear();
		foreach (Vector3 v in verts)
			mRtpVerts.Add(widgetToPanel.MultiplyPoint3x4(v));
	}
}

public class UIDrawCall
{
	public int renderQueue;
}
