/*
 * Rotates a target about its Y axis while it is pressed and dragged. OnPress records the start
 * position and touch ID and enables the component. Update then rotates by the drag distance every
 * frame, so holding still after a drag keeps the target spinning.
 */
using UnityEngine;

public class UIRotationObj3D : MonoBehaviour
{
	protected const int NO_TOUCHID = -100;
	public GameObject target;
	protected Vector2 firstPos;
	protected Vector2 lastPos;
	protected int touchId = NO_TOUCHID;
	protected bool _isPressed = false;
	
	private void OnPress(bool isPressed)
	{
		UICamera.MouseOrTouch touch = UICamera.currentTouch;
		if (touch != null)
		{
			if (isPressed)
			{
				firstPos = touch.pos;
				lastPos = firstPos;
				touchId = UICamera.currentTouchID;
			}
			else
			{
				// Only the release of the touch that started the press clears the tracked ID.
				if(touchId == UICamera.currentTouchID)
				{
					touchId = NO_TOUCHID;
					lastPos = touch.pos;
				}
			}
		}
		
		_isPressed = isPressed;
		// Update only runs while the object is pressed.
		this.enabled = isPressed;
	}
	
	private float _responseRate = 0.1f;
	
	public float responseRate
	{
		set
		{
			// Values are clamped to 0 to 1.
			if(value < 0)
			{
				_responseRate = 0;
			}
			else if(value > 1)
			{
				_responseRate = 1;
			}
			else
			{
				_responseRate = value;
			}
		}
		get
		{
			return _responseRate;
		}
	}


	private void Update()
	{
		if(_isPressed)
		{
			if(touchId != NO_TOUCHID)
			{
				var touch = UICamera.GetTouch(touchId);
				lastPos = touch.pos;
			}
			
			if(target != null)
			{
				// Example: a drag 50 pixels left with rate 0.1 gives 5 degrees per frame.
				Vector2 offset = (firstPos - lastPos) * responseRate;
				target.transform.Rotate(new Vector3(0, offset.x, 0));
			}
		}
		else
		{
			this.enabled = false;
		}
	}
}
