/*
 * A popup menu that starts hidden and grabs UI selection when shown. After losing selection it
 * hides itself, unless the new selection is the menu or one of its descendants.
 */
using UnityEngine;

public class UIPopMenuBase : UIBaseItem
{
	private uint timerId;
	private int interval = 100;
	
	public UIPopMenuBase(GameObject go) : base(go)
    {
        go.SetActive(false);
    }
	
	public void SetActive(bool value)
	{
		if(value)
		{
			// Selecting the menu makes a later click elsewhere raise the deselect that closes it.
			UICamera.selectedObject = this.gameObject;
		}
		
		base.SetActive(value);
	}
	
	protected override void OnActive(bool value)
    {
        base.OnActive(value);
		
        if(value)
        {
			UIEventListener.Get(this.gameObject).onSelect = OnSelect;
        }
        else
        {
            UIEventListener.Get(this.gameObject).onSelect = null;
        }
    }

    protected void OnSelect(GameObject go, bool isSelect)
    {
        if (!isSelect)
        {
			if (timerId > 0)
			{
				TimerHeap.DelTimer(timerId);
			}
			// Waits one interval so UICamera.selectedObject holds the newly selected object before
			// Contains checks it.
			timerId = TimerHeap.AddTimer(0, interval, OnTimer);
        }
	}
		
	private void OnTimer()
	{
		TimerHeap.DelTimer(timerId);
		timerId = 0;
		if(!Contains(UICamera.selectedObject))
		{
			SetActive(false);
		}
	}

	protected bool Contains(GameObject target)
	{
		if (target == null)
			return false;
		if (this.gameObject == null)
			return false;

        // Walks up from the target through UIBaseItem.GetParent until it reaches the menu's object
        // or runs out of parents.
        GameObject parent = target;
        while (parent != null)
        {
            if (parent == this.gameObject)
            {
                return true;
            }
            parent = UIBaseItem.GetParent(parent);
        }

		return false;
	}
}
