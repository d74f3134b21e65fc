using UnityEngine;

/// <summary>
/// Wrapper over one child object of a view: a list row, a page or a widget box. Subclasses find
/// their children in OnConfig and bind or unbind their events in OnActive.
/// </summary>
public class UIBaseItem
{
	private GameObject _gameObject;

	public UIBaseItem()
	{
	}

	/// <summary>
	/// An object that is already active gets its OnActive(true) here, since nothing else may ever
	/// call SetActive on it.
	/// </summary>
	public UIBaseItem(GameObject go)
	{
		gameObject = go;
		if (go != null && go.activeSelf)
		{
			OnActive(true);
		}
	}

	/// <summary>
	/// Setting it runs OnConfig.
	/// </summary>
	public GameObject gameObject
	{
		get { return _gameObject; }
		set
		{
			_gameObject = value;
			OnConfig();
		}
	}

	public object data { get; protected set; }

	public virtual void SetData(object data)
	{
		this.data = data;
	}

	/// <summary>
	/// Shows the current data again.
	/// </summary>
	public void Refresh()
	{
		SetData(data);
	}

	protected virtual void OnConfig()
	{
	}

	protected virtual void OnDispose()
	{
	}

	/// <summary>
	/// Runs on every SetActive, also when the state does not change.
	/// </summary>
	protected virtual void OnActive(bool value)
	{
	}

	public virtual void Dispose()
	{
		OnDispose();
	}

	public void SetActive(bool value)
	{
		gameObject.SetActive(value);
		OnActive(value);
	}

	public bool isActived
	{
		get { return gameObject != null && gameObject.activeSelf; }
	}

	public GameObject parent
	{
		get { return GetParent(gameObject); }
	}

	/// <summary>
	/// The object at the path under this item (Transform.Find rules), or null.
	/// </summary>
	public GameObject GetChild(string path)
	{
		return FindChild(gameObject, path);
	}

	public GameObject GetChild(GameObject go, string path)
	{
		return FindChild(go, path);
	}

	public static GameObject FindChild(GameObject go, string path)
	{
		if (go == null)
		{
			return null;
		}
		Transform child = go.transform.Find(path);
		return child != null ? child.gameObject : null;
	}

	public static GameObject GetParent(GameObject go)
	{
		if (go == null || go.transform.parent == null)
		{
			return null;
		}
		return go.transform.parent.gameObject;
	}

	/// <summary>
	/// A copy of the object (named as Instantiate names it) under the same parent, with the same
	/// local position, rotation and scale.
	/// </summary>
	public static GameObject CloneChild(GameObject go)
	{
		GameObject copy = Object.Instantiate(go);
		Transform t = copy.transform;
		t.parent = go.transform.parent;
		t.localPosition = go.transform.localPosition;
		t.localRotation = go.transform.localRotation;
		t.localScale = go.transform.localScale;
		return copy;
	}
}
