using UnityEngine;

/// <summary>
/// 元素特效信息
/// </summary>
public class EffectConfig  {
	/// <summary>
	/// Name of the effect; its parameters travel separately in EffectParams.
	/// </summary>
	public string  EffectName;
	/// <summary>
	/// 特效附带参数
	/// </summary>
	public string EffectParams;
	
}
