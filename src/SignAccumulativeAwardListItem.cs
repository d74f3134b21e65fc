/*
 * A chest item for a cumulative sign-in reward. SetData styles it by the config's status, and a
 * click opens the reward panel with that config and logs an analytics event for ids 1 to 3.
 */
using UnityEngine;
public class SignAccumulativeAwardListItem : UIBaseItem
{

	private SignAccumulativeAwardCofing vo;
	private GameObject effect;
	private UISprite icon;
	private TweenScale tween;

	public SignAccumulativeAwardListItem ()
	{
	}

	public SignAccumulativeAwardListItem (GameObject obj) : base (obj)
	{
			
	}

	protected override void OnConfig ()
	{
		base.OnConfig ();	
		effect = GetChild ("effect");
		icon = gameObject.GetComponent<UISprite> ();
		tween = gameObject.GetComponent<TweenScale> ();
		effect.SetActive (false);
	}
	
	protected override void OnDispose ()
	{
		base.OnDispose ();	
		effect = null;
		icon = null;
		icon = null;
		vo = null;
	}
	
	public override void SetData (object data)
	{
		base.SetData (data);	
		if (data is SignAccumulativeAwardCofing) {
			vo = data as SignAccumulativeAwardCofing;
			// Status 1 enables the scale tween and, when effectShow is set, the effect. Status 2
			// switches to the second sprite. Any other status keeps the first sprite with no tween
			// or effect.
			effect.SetActive (vo.effectShow && vo.status == 1);
			tween.enabled = vo.status == 1;
			if (vo.status == 2) {
				icon.spriteName = "q-yilingqu";
				icon.MakePixelPerfect ();
			} else {			
				icon.spriteName = "q-baoxiang";
				icon.MakePixelPerfect ();
			}
		} else {
			vo = null;
			SetActive (false);
		}
	}
	
	/// <summary>
	/// The click handler is attached only while the item is active and removed when it is
	/// deactivated.
	/// </summary>
	protected override void OnActive (bool value)
	{
		base.OnActive (value);
		if (value) {
			UIEventListener.Get (gameObject, true).onClick = OnClick;
		} else {
			UIEventListener.Get (gameObject, true).onClick = null;
		}
	}
	
	private void OnClick (GameObject go)
	{	
		if (vo != null) {
			Singleton<UIManager>.Instance.ShowUI (GamePanelResName.SignAccumulativeAwardPanel, vo);	
			if (vo.Id == 1) {
				Umeng.Analytics.Event ("signin_03");
			} else if (vo.Id == 2) {
				Umeng.Analytics.Event ("signin_05");
			} else if (vo.Id == 3) {
				Umeng.Analytics.Event ("signin_07");
			}
		}
	}
	
	/// <summary>
	/// On result 1 the config is marked status 2 and the item is redrawn through Refresh.
	/// </summary>
	private void OnHttpResult (LitJson.JsonData json)
	{
		int result = int.Parse (json ["result"].ToString ());
		if (result == 1) {
			vo.status = 2;
			Refresh ();
		}
	}
}
