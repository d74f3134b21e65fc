/*
 * Turns one tracked touch, or the left mouse button when there are no touches, into an on-screen
 * stick offset and a normalized direction. A touch is claimed only when it starts on the player's
 * chosen side of the screen and not over UI. Its finger ID is kept in curTouchID, and the Stick
 * child is clamped within StickRange of the Back background. Direction and FingerMoved read that
 * offset whenever they are asked, with a small dead zone. The component has no Update of its own,
 * so its owner must call UpdateTouch once per frame; GameStart and GameOver events toggle enabled,
 * and re-enabling recenters the stick through OnEnable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 综合处理单点或多点触屏的虚拟按键
/// </summary>
public class JoyStick : MonoBehaviour
{
	//用来追踪的FingerID
	private int curTouchID;
	//摇杆的位置
	private Transform Stick;
	//摇杆背景的位置
	private Transform StickBG;
	//箭头的位置
	private Transform Arrow;
	//摇杆背景的半径
	private float StickRange = 0.27f;
	//摇杆中间一个范围,控制man的状态(Idle/Run)
	private float CenterRange = 0.05f;
	/// <summary>
	/// Mirrors LocalDataMgr.IsLeft == 1. When true, only touches on the left 45% of the screen
	/// claim the stick; when false, only touches on the right 45%.
	/// </summary>
	private bool isLeft = true;

	/// <summary>
	/// 手指是否移动了
	/// </summary>
	public bool FingerMoved
	{
		get
		{
			var dir = this.Direction;
			// True only outside the dead zone, since Direction returns exactly zero inside it.
			return dir.x != 0 || dir.y != 0;
		}
	}

	/// <summary>
	/// 摇杆的方向
	/// </summary>
	public Vector3 Direction
	{
		get
		{
			//加一个看不见的范围限定,超出这个范围的话,就不运动
			var dir = this.Stick.position - this.StickBG.position;
			// Example: an offset of 0.03 world units is under CenterRange 0.05 and gives zero. An
			// offset of (0.1, 0.1) gives about (0.71, 0.71), so only the angle is passed on, not
			// how far the stick is pushed.
			if (dir.magnitude < CenterRange)
			{
				return Vector3.zero;
			}

			return dir.normalized;
		}
	}

	void Awake()
	{
		// These child paths must exist under this object. Stick and Arrow are children of Back, so
		// setting their localPosition to zero puts them at the background's center.
		this.Stick = this.transform.Find("Back/Stick");
		this.StickBG = this.transform.Find("Back");
		this.Arrow = this.transform.Find("Back/Arrow");
		this.isLeft = LocalDataMgr.IsLeft == 1;
		// Each listener added here is removed in OnDestroy with the same delegate.
		Singleton<EventManager>.Instance.AddEventListener("LeftRightSetChange", OnLeftRightSetChangeEventHandler);
		Singleton<EventManager>.Instance.AddEventListener("GameStart", OnGameStartEventHandler);
		Singleton<EventManager>.Instance.AddEventListener("GameOver", OnGameOverEventHandler);
	}

	void OnDestroy()
	{
		Singleton<EventManager>.Instance.RemoveEventListener("LeftRightSetChange", OnLeftRightSetChangeEventHandler);
		Singleton<EventManager>.Instance.RemoveEventListener("GameStart", OnGameStartEventHandler);
		Singleton<EventManager>.Instance.RemoveEventListener("GameOver", OnGameOverEventHandler);
	}

	// Use this for initialization
	void Start()
	{
		this.HideStick();
	}

	void OnEnable()
	{
		// Runs each time the component is re-enabled, for example by the GameStart handler, so a
		// finger held over from the previous round is forgotten.
		Reset();
	}

	public void Reset()
	{
		this.Stick.gameObject.SetActive(true);
		this.StickBG.gameObject.SetActive(true);
		this.HideStick();
	}

	private void ShowStick(Vector3 bgPos)
	{
		this.Stick.localPosition = Vector3.zero;
		this.Arrow.gameObject.SetActive(true);
	}
	
	private void HideStick()
	{
		this.Stick.localPosition = Vector3.zero;
		// -1 means no finger is tracked; CheckCurrentTouchExists tests for it.
		this.curTouchID = -1;
		this.Arrow.gameObject.SetActive(false);
	}
	
	public void UpdateTouch()
	{
		this.HandleTouches();
	}

	/// <summary>
	/// 针对手机的触摸屏
	/// </summary>
	private void HandleTouches()
	{
		if (Input.touchCount > 0)
		{
			// Stops at the first touch a handler accepts, so at most one touch acts on the stick
			// per frame. Moved and Stationary both go through HandleTouchMove, so a finger held
			// still keeps the stick and arrow updated.
			foreach (var t in Input.touches)
			{
                if (t.phase == TouchPhase.Began)
                {
                    if (this.HandleTouchDown(t))
                    {
                        break;
                    }
                }
                else if (t.phase == TouchPhase.Moved)
                {
                    if (this.HandleTouchMove(t))
                    {
                        break;
                    }
                }
                else if (t.phase == TouchPhase.Ended)
                {
                    if (this.HandleTouchUp(t))
                    {
                        break;
                    }
                }
                else if (t.phase == TouchPhase.Canceled)
                {
                    if (this.HandleTouchUp(t))
                    {
                        break;
                    }
                }
                else if (t.phase == TouchPhase.Stationary)
                {
                    if (this.HandleTouchMove(t))
                    {
                        break;
                    }
                }
			}
		}
		else
		{
			//这里提供PC端上的编辑器用
			if (Input.GetMouseButtonDown(0) && ((LocalDataMgr.IsLeft == 1 && Input.mousePosition.x <= Screen.width * 0.45f) ||
			    (LocalDataMgr.IsLeft == 0 && Input.mousePosition.x >= Screen.width * 0.55f)))
			{
				// On the press frame the stick is only recentered; because of the else-if chain,
				// dragging starts on the next frame. This path reads LocalDataMgr.IsLeft directly
				// instead of isLeft.
				Vector3 bgPos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
				//由于这个2D游戏的原因,Z需要转到0
				bgPos.z = 0;
				this.ShowStick(bgPos);
			}
			
			else if (Input.GetMouseButton(0))
			{
				//MouseDown一样的
				Vector3 screenMouse = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
				var dir = screenMouse - this.StickBG.position;
				var length = dir.magnitude;
				//这里是判断摇杆是否在其范围内,如果在则一般缩小看得效果,如果不在,则直接==
				if (length > StickRange)
				{
					// Example: a pointer 0.5 units from the center along +x puts the Stick at 0.27
					// on +x. Inside the radius the stick follows the pointer exactly.
					this.Stick.position = this.StickBG.position + dir.normalized * StickRange;
				}
				else
				{
					this.Stick.position = screenMouse;
				}
                this.SetArrow();
			}
			
			else if (Input.GetMouseButtonUp(0))
			{
				this.HideStick();
			}
		}
	}

	private void SetArrow()
	{
		var curDir = this.Direction;
		// Vector3.Angle is unsigned (0 to 180), so the sign is picked by which half the direction
		// lies in. The left half rotates counterclockwise and the right half clockwise: direction
		// (-1, 0) gives +90 and (1, 0) gives -90, both measured from up.
		if (Vector3.Angle(Vector3.left, curDir) <= 90f)
		{
			this.Arrow.localRotation = Quaternion.Euler(0f, 0f, Vector3.Angle(Vector3.up, curDir));
		}
		else
		{
			this.Arrow.localRotation = Quaternion.Euler(0f, 0f, -Vector3.Angle(Vector3.up, curDir));
		}
	}

	private bool HandleTouchDown(Touch t)
	{
		// With isLeft set, a touch at half the screen width is rejected. The middle 10% of the
		// screen never claims the stick under either setting.
		if (isLeft && t.position.x > Screen.width * 0.45f || !isLeft && t.position.x < Screen.width * 0.55f)
		{
			return false;
		}

		//先检查下当前有没有Touch
		if (this.CheckCurrentTouchExists())
		{
			//有了,就不能在触发了
			return false;
		}

		//再检查下是否在UI上面,如果是的话,则不去处理
		var mot = UICamera.GetTouch(t.fingerId);
		// Touches that start over UI are left to the UI.
		if (mot.isOverUI)
			return false;

		//now 放在摇杆里面触发事件.
		this.curTouchID = t.fingerId;
		if (UICamera.currentCamera == null)
			return false;
		Vector3 bgPos = UICamera.currentCamera.ScreenToWorldPoint(t.position);
		//由于这个2D游戏的原因,Z需要转到0
		bgPos.z = 0;
		this.ShowStick(bgPos);
		return true;
	}

	private bool HandleTouchUp(Touch t)
	{
		if (this.curTouchID != t.fingerId)
		{
			return false;
		}

		//摇杆回到原位置
		this.curTouchID = -1;
		// Stops any earlier return animation so two coroutines never lerp the stick at once.
		// curTouchID is cleared first, so a new touch can be claimed while the stick is still
		// sliding back.
		StopAllCoroutines();
		StartCoroutine(DoHideStick());
		return true;
	}

    private IEnumerator DoHideStick()
    {
        float moveTime = 0.1f;
        float startTime = Time.realtimeSinceStartup;
        float t = 0f;
        // t is elapsed real time divided by 0.1 s, so the loop ends after about 95 ms whatever
        // Time.timeScale is. Lerping from the current position each frame eases the stick in, and
        // HideStick then snaps the remainder to zero.
        while (t <= 0.95)
        {
            t = (Time.realtimeSinceStartup - startTime) / moveTime;
            Stick.localPosition = Vector3.Lerp(Stick.localPosition, Vector3.zero, t);
            yield return null;
        }
        HideStick();
    }

	private bool HandleTouchMove(Touch t)
	{
		//先检查下当前有没有Touch,如果当前没有Touch的话,则触发Touch Down事件
		if (!this.CheckCurrentTouchExists())
		{
			return this.HandleTouchDown(t);
		}

		if (t.fingerId == this.curTouchID && null != UICamera.currentCamera)
		{
			Vector3 worldMoved = UICamera.currentCamera.ScreenToWorldPoint(t.position);
			var dir = worldMoved - this.StickBG.position;
			var length = dir.magnitude;
			//这里是判断摇杆是否在其范围内,如果在则一般缩小看得效果,如果不在,则直接==
			if (length > this.StickRange)
			{
				this.Stick.position = this.StickBG.position + dir.normalized * this.StickRange;
			}
			else
			{
				this.Stick.position = worldMoved;
			}
            SetArrow();

			//标记告诉其他计算我活动了
			return true;
		}

		return false;
	}

	private bool CheckCurrentTouchExists()
	{
		if(-1 == this.curTouchID)
			return false;
		// The ID is checked against live touches because an Ended or Canceled phase may not have
		// been handled.
		foreach (Touch tmpT in Input.touches)
		{
			if (tmpT.fingerId == this.curTouchID)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 键位交换
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void OnLeftRightSetChangeEventHandler(System.Object sender, EventArgs e) {
		// Read again when the setting changes, so the next touch down uses the new side. A finger
		// already tracked keeps the stick.
		isLeft = LocalDataMgr.IsLeft == 1;
	}

	/// <summary>
	/// 游戏开始事件
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void OnGameStartEventHandler(System.Object sender, EventArgs e) {
		enabled = true;
	}
	
	/// <summary>
	/// 游戏结束事件
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void OnGameOverEventHandler(System.Object sender, EventArgs e) {
		enabled = false;
	}

}
