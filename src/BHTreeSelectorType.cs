/*
 * Numbers the behaviour-tree selector kinds explicitly, from None = 0 up to Attack = 13.
 */
using UnityEngine;

public enum BHTreeSelectorType
{
	None = 0,
	Idle = 1,
	Move = 2,
	Death = 3,
	Skill = 4,
	Ctrl = 5,
	NavToDestination = 6,
	Dodge = 7,

	PokeDying = 8,
	Help = 9,
	GetProp = 10,
	Patrol = 11,
	Stop = 12,

	Attack = 13,
}
