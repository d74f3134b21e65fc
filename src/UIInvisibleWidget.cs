/*
 * A widget that carries a fixed four-vertex quad with an empty texture and no material. It takes
 * up space as an NGUI widget without drawing visible content.
 */
using UnityEngine;

public class UIInvisibleWidget : UIWidget
{
	private Texture2D mTex;
	private Material mMat;

	protected override void Awake()
	{
		base.Awake();
		// A zero-sized texture is reported as mainTexture.
		mTex = new Texture2D(0, 0);
		mChanged = false;
		// Geometry is filled once here and not rebuilt, because fillGeometry is off.
		fillGeometry = false;
		
		geometry.verts.Add(new Vector3(1f, 0f, 0f));
		geometry.verts.Add(new Vector3(2f, 0f, 0f));
		geometry.verts.Add(new Vector3(3f, 0f, 0f));
		geometry.verts.Add(new Vector3(4f, 0f, 0f));
		geometry.ApplyTransform(Matrix4x4.identity);
		
		geometry.uvs.Add(Vector2.zero);
		geometry.uvs.Add(Vector2.up);
		geometry.uvs.Add(Vector2.one);
		geometry.uvs.Add(Vector2.right);
		
		geometry.cols.Add(Color.white);
		geometry.cols.Add(Color.white);
		geometry.cols.Add(Color.white);
		geometry.cols.Add(Color.white);
		
	}
	
	public override Texture mainTexture
	{
		// Assignments are ignored, so the widget always reports the empty texture and mMat, which
		// nothing shown here assigns.
		set
		{
		}
		get
        {
            return mTex;
        }
	}

	public override Material material
	{
		set
		{
		}
		get
		{
			return mMat;
		}
	}
}
