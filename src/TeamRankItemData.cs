/// <summary>
/// Pairs a display rank with the team battle report it belongs to.
/// </summary>
public class TeamRankItemData
{
    public int rank;
    public TeamBattleReport info;
}
