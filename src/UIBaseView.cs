using UnityEngine;

/// <summary>
/// A view over an object found in a panel: its children are looked up by name at any depth
/// (through _opLogicBase). Show activates it and adds its events; Hide removes them and
/// deactivates it.
/// </summary>
public class UIBaseView : IDisplayOjbect
{
	protected OPLogicBase _opLogicBase;

	public GameObject DisplayObject { get; set; }

	public void SetDisplayObject(GameObject go)
	{
		DisplayObject = go;
		_opLogicBase = new OPLogicBase();
		_opLogicBase.SetPanelRoot(go);
		InitView();
	}

	protected virtual void InitView()
	{
	}

	public virtual void Show(object arg = null)
	{
		DisplayObject.SetActive(true);
		AddEvent();
	}

	public virtual void Hide(object arg = null)
	{
		RemoveEvent();
		DisplayObject.SetActive(false);
	}

	protected virtual void AddEvent()
	{
	}

	protected virtual void RemoveEvent()
	{
	}

	/// <summary>
	/// Destroys the displayed object; the view is not used afterwards.
	/// </summary>
	public virtual void Dispose()
	{
		if (DisplayObject != null)
		{
			Object.Destroy(DisplayObject);
			DisplayObject = null;
		}
		_opLogicBase = null;
	}
}
