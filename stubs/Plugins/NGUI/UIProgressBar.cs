// Stand-in for NGUI's UIProgressBar and UISlider: value is kept in 0..1 and read snapped to numberOfSteps
// (0 or 1: not snapped; 3: 0, 0.5 or 1). A change of the read value, while the bar is enabled on an active object,
// raises onChange with UIProgressBar.current set; Start raises it once too. Nothing is drawn and there is no
// dragging of the thumb here.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public int numberOfSteps;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] float mValue = 1f;

	public float value
	{
		get
		{
			if (numberOfSteps > 1) return Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return mValue;
		}
		set
		{
			float before = this.value;
			mValue = Mathf.Clamp01(value);
			if (before != this.value && enabled && gameObject.activeInHierarchy) RaiseChange();
		}
	}

	protected virtual void Start()
	{
		RaiseChange();
	}

	void RaiseChange()
	{
		if (current != null) return;
		current = this;
		try
		{
			EventDelegate.Execute(onChange);
		}
		finally
		{
			current = null;
		}
	}
}

public class UISlider : UIProgressBar
{
}
