using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Binds the children of a UIGrid as rows of type T: row i is always grid child i, so a row may
/// use its sibling index as its position in the data list. Rows beyond the children the grid
/// brought are copies of its first child.
/// </summary>
public class UIGridItemList<T> where T : UIBaseItem, new()
{
	public GameObject gameObject;
	public UIGrid uiGrid;
	private List<T> items = new List<T>();

	/// <summary>
	/// Every child the grid already has becomes a row, in sibling order, with its current active
	/// state.
	/// </summary>
	public UIGridItemList(GameObject grid)
	{
		gameObject = grid;
		uiGrid = grid.GetComponent<UIGrid>();
		Transform trans = grid.transform;
		for (int i = 0; i < trans.childCount; i++)
		{
			GameObject child = trans.GetChild(i).gameObject;
			T item = new T();
			item.gameObject = child;
			item.SetActive(child.activeSelf);
			items.Add(item);
		}
	}

	/// <summary>
	/// Number of rows, hidden ones included.
	/// </summary>
	public int Count
	{
		get { return items.Count; }
	}

	/// <summary>
	/// Null when the index is out of range.
	/// </summary>
	public T GetItemAt(int index)
	{
		if (index < 0 || index >= items.Count)
		{
			return null;
		}
		return items[index];
	}

	/// <summary>
	/// Row i shows list[i]: it is activated before SetData, so SetData may still hide it. Rows
	/// left over are hidden; missing rows are added.
	/// </summary>
	public void SetDataList<D>(IList<D> list)
	{
		int count = list != null ? list.Count : 0;
		for (int i = 0; i < count; i++)
		{
			T item = i < items.Count ? items[i] : NewItem();
			if (item == null)
			{
				break;
			}
			item.SetActive(true);
			item.SetData(list[i]);
		}
		for (int i = count; i < items.Count; i++)
		{
			items[i].SetActive(false);
		}
		Reposition();
	}

	/// <summary>
	/// Appends a new row after all the others, hidden ones included, to show the data.
	/// </summary>
	public void AddData(object data)
	{
		T item = NewItem();
		if (item == null)
		{
			return;
		}
		item.SetActive(true);
		item.SetData(data);
		Reposition();
	}

	/// <summary>
	/// Shows the data of the active rows again.
	/// </summary>
	public void Refresh()
	{
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].isActived)
			{
				items[i].Refresh();
			}
		}
	}

	/// <summary>
	/// Shows or hides the grid object only; the rows keep their states.
	/// </summary>
	public void SetActive(bool value)
	{
		gameObject.SetActive(value);
	}

	public bool isActived
	{
		get { return gameObject != null && gameObject.activeSelf; }
	}

	public void Dispose()
	{
		for (int i = 0; i < items.Count; i++)
		{
			items[i].Dispose();
		}
		items.Clear();
	}

	/// <summary>
	/// A copy of the first child put last under the grid, named after it with its own row number,
	/// e.g. "item (1)" gives "item (4)" for the fourth row.
	/// </summary>
	private T NewItem()
	{
		Transform trans = gameObject.transform;
		if (trans.childCount == 0)
		{
			Debug.LogError("UIGridItemList: grid " + gameObject.name + " has no row to copy");
			return null;
		}
		GameObject first = trans.GetChild(0).gameObject;
		GameObject go = Object.Instantiate(first);
		go.name = RowName(first.name, items.Count + 1);
		Transform t = go.transform;
		t.parent = trans;
		t.localPosition = first.transform.localPosition;
		t.localRotation = first.transform.localRotation;
		t.localScale = first.transform.localScale;
		T item = new T();
		item.gameObject = go;
		items.Add(item);
		return item;
	}

	static string RowName(string name, int number)
	{
		int open = name.LastIndexOf(" (");
		if (open > 0 && name.EndsWith(")"))
		{
			name = name.Substring(0, open);
		}
		return name + " (" + number + ")";
	}

	private void Reposition()
	{
		if (uiGrid != null)
		{
			uiGrid.Reposition();
		}
	}
}
