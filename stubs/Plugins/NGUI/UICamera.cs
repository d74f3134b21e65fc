// Stand-in for NGUI's UICamera: the touch state and the event dispatch of the UI, and the selection.
//
// Touch API for the host and tests (this is what a finger on the screen would do; there is no screen here):
//   UICamera.Press(go, true)    a touch goes down on go: OnPress(true) to go's scripts, then go becomes the selected
//                               object (the old one gets OnSelect(false), go gets OnSelect(true)).
//                               go == null touches empty space (only the selection is cleared).
//   UICamera.Press(go, false)   the touch is lifted over go: OnPress(false) to the object it went down on, then
//                               OnClick to it if that is go. Returns true if it clicked.
//   UICamera.Click(go)          Press(go, true) then Press(go, false): press, release, click. True if it clicked.
//                               Click(null) is a tap on empty space.
//   UICamera.Type(go, text)     a tap on the UIInput go (which selects it), its value set to text as its validation
//                               keeps it (one onChange; when it keeps none of text the value stays, as on a
//                               keyboard without those keys),
//                               Submit (onSubmit), then the keyboard closes (the input is deselected).
//   UICamera.CanHit(go)         whether a touch can hit go.
// A touch hits an object only if it is active in the hierarchy, has an enabled Collider (so a disabled UIButton,
// whose collider is switched off, does not react), and is visible: its own UIWidget enabled with a final alpha
// above 0.001 (or, without a widget, the nearest UIWidget/UIPanel above it not faded out). Press and Click on an
// object that cannot be hit do nothing and return false. Which object lies on top where the finger is is not
// worked out (there is no screen geometry): the named object is the one touched.
// Messages go to every script of the object in component order, as SendMessage does (UIButton runs its onClick,
// UIToggle flips, UIPopupList opens, UIEventListener calls onClick, the game's own OnClick/OnPress methods run).
// During the dispatch currentTouch / currentTouchID name the touch (id 0) and currentTouch.pos is the object's
// screen position through currentCamera; currentCamera is the camera of the first enabled UICamera, if there is one.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public GameObject current;  // the object under the touch
		public GameObject pressed;  // the object the touch went down on

		public bool isOverUI
		{
			get { return current != null && NGUITools.FindInParents<UIRoot>(current) != null; }
		}
	}

	const int TouchId = 0;

	static readonly List<UICamera> list = new List<UICamera>();
	static readonly Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();
	static GameObject mSelected;

	public static Camera currentCamera;
	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -100;

	static UICamera()
	{
		Engine.Resetting += delegate
		{
			list.Clear();
			mTouches.Clear();
			mSelected = null;
			currentCamera = null;
			currentTouch = null;
			currentTouchID = -100;
		};
	}

	void OnEnable() { list.Add(this); }

	void OnDisable() { list.Remove(this); }

	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null) Notify(old, "OnSelect", false);
			if (value != null && mSelected == value) Notify(value, "OnSelect", true);
		}
	}

	// The touch with this id, made if there is none yet.
	public static MouseOrTouch GetTouch(int id)
	{
		MouseOrTouch touch;
		if (!mTouches.TryGetValue(id, out touch))
		{
			touch = new MouseOrTouch();
			mTouches[id] = touch;
		}
		return touch;
	}

	public static bool CanHit(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider col = go.GetComponent<Collider>();
		if (col == null || !col.enabled) return false;
		UIWidget w = go.GetComponent<UIWidget>();
		if (w != null) return w.enabled && w.finalAlpha > 0.001f;
		UIRect rect = NGUITools.FindInParents<UIRect>(go);
		return rect == null || rect.finalAlpha > 0.001f;
	}

	public static bool Press(GameObject go, bool pressed)
	{
		if (pressed)
		{
			if (go != null && !CanHit(go)) return false;
			MouseOrTouch touch = BeginTouch(go);
			touch.pressed = go;
			if (go != null) Notify(go, "OnPress", true);
			selectedObject = go;
			EndTouch();
			return true;
		}
		else
		{
			MouseOrTouch touch = BeginTouch(CanHit(go) ? go : null);
			GameObject down = touch.pressed;
			touch.pressed = null;
			if (down != null) Notify(down, "OnPress", false);
			bool clicked = down != null && down == touch.current;
			if (clicked) Notify(down, "OnClick", null);
			EndTouch();
			mTouches.Remove(TouchId);
			return clicked;
		}
	}

	public static bool Click(GameObject go)
	{
		return Press(go, true) && Press(go, false);
	}

	public static bool Type(GameObject go, string text)
	{
		UIInput input = go != null ? go.GetComponent<UIInput>() : null;
		if (input == null || !Click(go)) return false;
		string typed = input.Validate(text);
		if (typed.Length > 0 || text.Length == 0) input.value = typed;
		input.Submit();
		input.isSelected = false;
		return true;
	}

	static MouseOrTouch BeginTouch(GameObject current)
	{
		foreach (UICamera cam in list)
		{
			Camera c = cam.GetComponent<Camera>();
			if (c != null && c.enabled)
			{
				currentCamera = c;
				break;
			}
		}
		MouseOrTouch touch = GetTouch(TouchId);
		touch.current = current;
		if (current != null && currentCamera != null)
		{
			Vector3 p = currentCamera.WorldToScreenPoint(current.transform.position);
			if (!float.IsNaN(p.x) && !float.IsInfinity(p.x) && !float.IsNaN(p.y) && !float.IsInfinity(p.y))
				touch.pos = new Vector2(p.x, p.y);
		}
		currentTouch = touch;
		currentTouchID = TouchId;
		return touch;
	}

	static void EndTouch()
	{
		currentTouch = null;
		currentTouchID = -100;
	}

	static void Notify(GameObject go, string message, object arg)
	{
		if (go != null && go.activeInHierarchy)
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}
}
