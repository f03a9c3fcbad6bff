/// <summary>
/// Wraps the player's own LeaderboardResult, as held by Leaderboard.PlayerResult. It stays null
/// until it is assigned.
/// </summary>
public class PlayerResult
{
    public PlayerResult()
    {
    }
    private LeaderboardResult mLeaderboardResult;
    public LeaderboardResult LeaderboardResult
    {
        get
        {
            return mLeaderboardResult;
        }
        set
        {
            mLeaderboardResult = value;
        }
    }
}
