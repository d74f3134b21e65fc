/*
 * Defines the ranking tab kinds and their day, week or total sub-tabs, each numbered from 1.
 */
using UnityEngine;

public enum RankTabType
{
	DuanWei = 1,
	Kill = 2,
}

public enum RankSubTabType
{
	Day = 1,
	Week = 2,
	Total = 3,
}
