using UnityEngine;

/// <summary>
/// One slice of the technique radar: the triangle between the centre and two neighbouring axes,
/// each axis filled to its own share of the maximum (0..1). The slice keeps the shares it is given;
/// nothing here draws it.
/// </summary>
public class SkillScoreGraph : MonoBehaviour
{
	public float fromAmount;
	public float toAmount;

	public void SetFillAmount(float from, float to)
	{
		fromAmount = Mathf.Clamp01(from);
		toAmount = Mathf.Clamp01(to);
	}
}
