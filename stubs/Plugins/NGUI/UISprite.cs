// Stand-in for NGUI's UIBasicSprite, UISprite and UITexture: the sprite name and the texture are kept (the host
// shows them); there are no atlases here, so MakePixelPerfect has no native size to take and leaves the size alone.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
}

public class UISprite : UIBasicSprite
{
	[SerializeField] string mSpriteName;

	public string spriteName
	{
		get { return mSpriteName; }
		set
		{
			if (mSpriteName == value) return;
			mSpriteName = value;
			mChanged = true;
		}
	}
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;

	public override Texture mainTexture
	{
		get { return mTexture; }
		set
		{
			if (mTexture == value) return;
			mTexture = value;
			mChanged = true;
		}
	}
}
