using UnityEngine;

/// <summary>
/// 行为树节点状态
/// </summary>

public enum BHTreeNodeStatus
{
	/// <summary>
	/// This is a behaviour-tree node's lifecycle, from UnStart (0) to Dispose (4).
	/// </summary>
	UnStart,
	Start,
	Running,
	End,
	Dispose
}
