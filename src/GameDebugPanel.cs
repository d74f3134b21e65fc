/*
 * Shows the network ping in a debug label, tinted by how high it is.
 */
using UnityEngine;

public class GameDebugPanel : Mediator
{
	private UILabel pingLb;
	
	public override void Init()
    {
        showMode = UIShowMode.destroy;
		pingLb = GetChild("pingBG/pingLb").GetComponent<UILabel>();
    }
	
	protected override void OnDispose()
	{
		base.OnDispose();
		pingLb = null;
	}

	protected override void OnShow()
	{
		base.OnShow();
		UpdatePing();
	}
		
	protected override void OnHide()
	{
		base.OnHide();
	}
	
	private void OnPingEvent(object data, System.EventArgs args)
	{
		UpdatePing();
	}
	
	private void UpdatePing()
	{
		int ping = NetworkMgr.Instance.Ping;
		// Ping under 100 is white, 100 to 199 is yellow, and 200 or more is red. For example, 150
		// renders as "Ping:[FFFF00]150ms[-]".
		int color = 0xFFFFFF;
		if(ping >= 200)
		{
			color = 0xFF0000;
		}
		else if(ping >= 100)
		{
			color = 0xFFFF00;
		}
		
		// {1:X6} writes the color as six hex digits, which forms an NGUI inline color tag closed
		// by [-].
		pingLb.text = string.Format("Ping:[{1:X6}]{0}ms[-]", ping, color);		
	}
}
