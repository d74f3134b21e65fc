using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows exactly one of a set of objects, chosen by index; -1 (or any index out of range) hides
/// them all. Objects keep their own state until an index is set.
/// </summary>
public class EasyToggle
{
	private List<GameObject> items = new List<GameObject>();
	private int _selectedIndex = -1;

	public EasyToggle()
	{
	}

	public EasyToggle(params GameObject[] gos)
	{
		for (int i = 0; i < gos.Length; i++)
		{
			Add(gos[i]);
		}
	}

	public void Add(GameObject go)
	{
		items.Add(go);
	}

	/// <summary>
	/// Setting it applies to every object each time, also when the index does not change.
	/// </summary>
	public int selectedIndex
	{
		get { return _selectedIndex; }
		set
		{
			_selectedIndex = value;
			for (int i = 0; i < items.Count; i++)
			{
				items[i].SetActive(i == value);
			}
		}
	}

	public void Dispose()
	{
		items.Clear();
	}
}
