using UnityEngine;
using model.game.dto.socialContact;
using model.game.dto.balance;
using model.game.dto.rank;
using model.common.dto;

/// <summary>
/// Values start at 1, so no tab uses 0.
/// </summary>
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
