// Stand-in for NGUI's UISpriteAnimation: the prefix of the frames' sprite names is kept. The frames are the atlas'
// sprites of that prefix, and there are no atlases here, so no frame is played: the UISprite keeps the name the
// game gives it.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] string mPrefix = "";

	public string namePrefix
	{
		get { return mPrefix; }
		set { mPrefix = value ?? ""; }
	}
}
