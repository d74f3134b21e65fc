/*
 * Fills the attached popup list with Localization.knownLanguages and keeps the active language in
 * sync with it. Awake fills the list, and Start subscribes so that picking an item sets
 * Localization.language.
 */
using UnityEngine;

/// <summary>
/// Language selection screen.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Awake()
	{
		mList = GetComponent<UIPopupList>();
		Refresh();
	}

	void Start()
	{
		EventDelegate.Add(mList.onChange, delegate()
		{
			Localization.language = UIPopupList.current.value;
		}
		);
	}

	/// <summary>
	/// Refresh the list of languages.
	/// </summary>

	public void Refresh()
	{
		if (mList != null && Localization.knownLanguages != null)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
				mList.items.Add(Localization.knownLanguages[i]);

			// Selects the current language after the refill. Nothing happens if the list or the
			// known-languages array is null.
			mList.value = Localization.language;
		}
	}
}
