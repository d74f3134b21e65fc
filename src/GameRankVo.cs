/// <summary>
/// 战斗中排行榜的一行(单机用id，联网用playerId，组队排行用teamId)
/// </summary>
public class GameRankVo
{
    public int rank;
    public int id;
    public long playerId;
    public int teamId;
    public string name;
    public int score;
    public int ping;
    public bool isHero;

    /// <summary>
    /// 按分数从高到低；同分时playerId大的在前，排序结果不依赖原来的顺序
    /// </summary>
    public static int SortByScore(GameRankVo a, GameRankVo b)
    {
        // A negative result puts a first. Scores 30 and 20 give 20 - 30 = -10, so 30 ranks first;
        // equal scores fall back to descending playerId.
        if (a.score != b.score)
        {
            return b.score - a.score;
        }
        return b.playerId.CompareTo(a.playerId);
    }
}
