/*
 * The base for the relation list pages. Each page owns a UIPageCtrlBox built over a pager object
 * that the owner may share between pages, and converts a total item count into a page count at six
 * items per page. Activation resets the pager to page 1, hooks onPageChanged and calls the
 * subclass hooks addEvents and onShow; deactivation reverses this through removeEvents and onHide.
 */
using System.Collections.Generic;
using UnityEngine;


public class RelationPageBase : UIBaseItem
{
	protected string currUid;
	protected List<object> dataList = new List<object>();
	public UIPageCtrlBox pageCtrl;
	
	protected UILabel tipLb;
	public int totalCount;
	public OnTotalChanged onTotalChanged;
	public int pageIndex;
	
	public RelationPageBase(GameObject go, GameObject pageCtrlGO)
	{
		pageCtrl = new UIPageCtrlBox(pageCtrlGO);
		this.gameObject = go;
	}

	/// <summary>
	/// The count is rounded up: 13 items gives 13/6 ≈ 2.17, floored to 2, plus one = 3 pages, while
	/// 12 gives exactly 2.0 and stays at 2. A count of zero or less still yields one page. After
	/// the pager refreshes, onTotalChanged receives this page's pageIndex so the owner can relabel
	/// its tab.
	/// </summary>
	public void SetTotalNum(int count)
	{
		if(count > 0)
		{
			float val = count  / 6.0f;
			int _intVal = Mathf.FloorToInt(val);
			if(val != _intVal)
			{
				_intVal++;
			}
			
			pageCtrl.totalPage = _intVal;
		}
		else
		{
			pageCtrl.totalPage = 1;
		}
		totalCount = count;
		pageCtrl.Update();
		if (onTotalChanged != null)
		{
			onTotalChanged(pageIndex);
		}
	}

	protected override void OnConfig ()
	{
		base.OnConfig ();
		
		tipLb = GetChild ("Label").GetComponent<UILabel> ();
	}
	
	protected override void OnDispose ()
	{
		base.OnDispose ();
		
		tipLb = null;
	}

	protected override void OnActive (bool value)
	{
		base.OnActive (value);
		if(value)
		{
			// 默认值1
			pageCtrl.page = 1;
			pageCtrl.onChanged = onPageChanged;
			addEvents();
			onShow();
		}
		else
		{
			pageCtrl.onChanged = null;
			removeEvents();
			onHide();
		}
	}

	protected virtual void addEvents()
	{}
	
	protected virtual void removeEvents()
	{}
	
	protected virtual void onShow()
	{}
	
	protected virtual void onHide()
	{}

	protected virtual void onPageChanged()
	{}
}
