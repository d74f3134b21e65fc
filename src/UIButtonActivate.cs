using UnityEngine;

/// <summary>
/// Simple script that toggles the active state of the target object.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	/// <summary>
	/// Sets the target to state; it does not toggle it. A missing target is ignored.
	/// </summary>
	void OnClick ()
	{
		if (target != null)
			NGUITools.SetActive(target, state);
	}
}
