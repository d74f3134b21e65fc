// Stand-in for NGUI's UIInput: a text field. value changes raise onChange (UIInput.current set); Submit raises
// onSubmit (what the keyboard's Done / Return does). The input is selected (has the keyboard) while it is
// UICamera.selectedObject: a tap selects it, isSelected = true selects it, a tap elsewhere deselects it.
// The label (the child UILabel if none is set) shows the value, or defaultText while the value is empty and the
// input is not selected; defaultText is at first the label's own text. The host types with UICamera.Type: typed
// text keeps only the characters the validation allows (Integer: digits, a minus sign only first); a value set by
// code is taken as it is.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput current;
	public static UIInput selection;

	public enum Validation
	{
		None,
		Integer,
	}

	public UILabel label;
	public Validation validation = Validation.None;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mValue = "";
	[SerializeField] string mDefaultText = "";
	[SerializeField] bool mInitDone;

	static UIInput()
	{
		Engine.Resetting += delegate
		{
			current = null;
			selection = null;
		};
	}

	public string value
	{
		get { return mValue; }
		set
		{
			Init();
			value = value ?? "";
			if (mValue == value) return;
			mValue = value;
			UpdateLabel();
			if (current == null && EventDelegate.IsValid(onChange))
			{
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
	}

	public string defaultText
	{
		get
		{
			Init();
			return mDefaultText;
		}
		set
		{
			Init();
			mDefaultText = value ?? "";
			UpdateLabel();
		}
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (isSelected) UICamera.selectedObject = null;
		}
	}

	/// <summary>The typed text with what the validation refuses left out.</summary>
	public string Validate(string text)
	{
		text = text ?? "";
		if (validation == Validation.None) return text;
		System.Text.StringBuilder kept = new System.Text.StringBuilder();
		foreach (char c in text)
			if (char.IsAsciiDigit(c) || (c == '-' && kept.Length == 0)) kept.Append(c);
		return kept.ToString();
	}

	public void Submit()
	{
		if (!enabled || !gameObject.activeInHierarchy || current != null) return;
		current = this;
		try
		{
			EventDelegate.Execute(onSubmit);
		}
		finally
		{
			current = null;
		}
	}

	void Awake()
	{
		Init();
	}

	void OnSelect(bool selected)
	{
		if (selected)
		{
			Init();
			selection = this;
			UpdateLabel();
		}
		else if (selection == this)
		{
			selection = null;
			UpdateLabel();
		}
	}

	// Takes the label (the child one if none is set) and, unless one was given, its text as the default text, once.
	void Init()
	{
		if (mInitDone) return;
		if (label == null) label = GetComponentInChildren<UILabel>(true);
		if (label == null) return;
		mInitDone = true;
		if (string.IsNullOrEmpty(mDefaultText)) mDefaultText = label.text;
		UpdateLabel();
	}

	void UpdateLabel()
	{
		if (label != null)
			label.text = string.IsNullOrEmpty(mValue) && !isSelected ? mDefaultText : mValue;
	}
}
