using UnityEngine;

/// <summary>
/// Finds a view's objects by name at any depth under its root (m_gameObj). Names are expected to
/// be unique in a view; "a/b" finds b under the first a.
/// </summary>
public class OPLogicBase
{
	public GameObject m_gameObj;

	public OPLogicBase()
	{
	}

	/// <summary>
	/// No panel is placed in the scene beforehand, so m_gameObj stays null and UIBase.ShowUI
	/// builds the view from the panel's prefab.
	/// </summary>
	public OPLogicBase(string uiName)
	{
	}

	public void SetPanelRoot(GameObject root)
	{
		m_gameObj = root;
	}

	/// <summary>
	/// Null when the root is not set or nothing under it has that name.
	/// </summary>
	public GameObject GetGameObject(string name)
	{
		return GetGameObject(m_gameObj, name);
	}

	/// <summary>
	/// The component of the named object; null when the object or the component is missing.
	/// </summary>
	public T GetComponent<T>(string name) where T : Component
	{
		GameObject go = GetGameObject(name);
		return go != null ? go.GetComponent<T>() : null;
	}

	/// <summary>
	/// Looks among the children of parent first, then under each child in sibling order.
	/// </summary>
	public static GameObject GetGameObject(GameObject parent, string name)
	{
		if (parent == null || string.IsNullOrEmpty(name))
		{
			return null;
		}
		Transform found = Search(parent.transform, name);
		return found != null ? found.gameObject : null;
	}

	static Transform Search(Transform parent, string name)
	{
		Transform found = parent.Find(name);
		if (found != null)
		{
			return found;
		}
		for (int i = 0; i < parent.childCount; i++)
		{
			found = Search(parent.GetChild(i), name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
