/*
 * Lists popup kinds, with None first at 0, followed by warning, common and kill variants.
 */
using UnityEngine;

public enum PopType
{
	None,
	Warning,
	Common,
	KillTips,
	Kill,
}
