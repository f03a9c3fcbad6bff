/// <summary>
/// Holds one leaderboard's score for the player, kept as text and parsed into an int by
/// CalletorLeaderboards.
/// </summary>
public class PlayerLeaderboardResult
{
    public string LeaderboardName;
    public ScoreFormat Format;

    public PlayerLeaderboardResult()
    {
    }

    public string Score
    {
        get;
        set;
    }
}
