// Stand-in for NGUI's SpringPosition: moves the object's local position towards target each frame, by the fraction
// 1 - e^(-strength·dt) of the distance left, and switches itself off once it is there (closer than 0.001).
// updateScrollView and ignoreTimeScale are kept (there is no scroll view to update and the time scale never
// changes).
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public bool ignoreTimeScale;
	public bool updateScrollView;

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		if (!sp.enabled) sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Transform t = transform;
		Vector3 pos = t.localPosition;
		float f = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		pos = pos + (target - pos) * f;
		if ((target - pos).sqrMagnitude < 0.000001f)
		{
			pos = target;
			enabled = false;
		}
		t.localPosition = pos;
	}
}
