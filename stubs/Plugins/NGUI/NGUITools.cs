// Stand-in for NGUI's NGUITools: AddChild (a copy of a prefab under a parent, on the parent's layer, keeping the
// prefab's local position, rotation and scale) and SetActive (which, like NGUI, also switches on the children of an
// object whose children are all off), plus the parent lookup the other NGUI stand-ins use.
using UnityEngine;

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (go != null && parent != null)
		{
			Transform t = go.transform, p = prefab.transform;
			t.parent = parent.transform;
			t.localPosition = p.localPosition;
			t.localRotation = p.localRotation;
			t.localScale = p.localScale;
			go.layer = parent.layer;
		}
		return go;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (!state)
		{
			go.SetActive(false);
			return;
		}
		go.SetActive(true);
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf)
				return;
		for (int i = 0; i < t.childCount; i++)
			SetActive(t.GetChild(i).gameObject, true);
	}

	// The first T on go or above it.
	internal static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}
