// Stand-in for NGUI's UIPopupList. Setting value (also to the same item) raises onChange with UIPopupList.current
// set, and shows the value in the child "Label" (a UILabel), if there is one. A click on the list (or Show) opens
// it: a child "Drop-down List" holding one object per item, named after the item, with a UILabel, a BoxCollider and
// a UIEventListener. Pressing an item chooses it (value = item); the list closes when it loses the selection (which
// that press takes), when the list is clicked again or switched off.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	const int ItemHeight = 40;

	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mSelectedItem;

	GameObject mChild;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			mSelectedItem = value;
			if (value == null) return;
			Transform t = transform.Find("Label");
			UILabel lbl = t != null ? t.GetComponent<UILabel>() : null;
			if (lbl != null) lbl.text = value;
			if (current == this) return;
			UIPopupList old = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = old;
			}
		}
	}

	public void AddItem(string text)
	{
		items.Add(text);
	}

	public void Clear()
	{
		items.Clear();
	}

	public void Show()
	{
		if (!enabled || !gameObject.activeInHierarchy || mChild != null || items.Count == 0) return;
		mChild = new GameObject("Drop-down List");
		mChild.layer = gameObject.layer;
		mChild.transform.parent = transform;
		mChild.transform.localPosition = Vector3.zero;
		mChild.transform.localScale = Vector3.one;
		for (int i = 0; i < items.Count; i++)
		{
			GameObject go = new GameObject(items[i]);
			go.layer = gameObject.layer;
			go.transform.parent = mChild.transform;
			go.transform.localPosition = new Vector3(0f, -ItemHeight * (i + 1), 0f);
			go.transform.localScale = Vector3.one;
			UILabel lbl = go.AddComponent<UILabel>();
			lbl.text = items[i];
			go.AddComponent<BoxCollider>();
			UIEventListener listener = UIEventListener.Get(go);
			listener.onPress = OnItemPress;
			listener.onClick = OnItemClick;
		}
		UICamera.selectedObject = gameObject;
	}

	void Close()
	{
		if (mChild == null) return;
		GameObject child = mChild;
		mChild = null;
		child.SetActive(false);
		Destroy(child);
	}

	void OnClick()
	{
		if (mChild == null) Show();
		else Close();
	}

	void OnSelect(bool isSelected)
	{
		if (!isSelected) Close();
	}

	void OnDisable()
	{
		Close();
	}

	void OnItemPress(GameObject go, bool isPressed)
	{
		if (isPressed) value = go.GetComponent<UILabel>().text;
	}

	void OnItemClick(GameObject go)
	{
		Close();
	}
}
