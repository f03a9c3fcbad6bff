/*
 * Wraps the player's per-leaderboard results in a list. The list starts empty and can be replaced
 * whole through the setter.
 */
using System.Collections.Generic;


public class PlayerLeaderboards
{
    private List<PlayerLeaderboardResult> mResults = new List<PlayerLeaderboardResult>();
    public List<PlayerLeaderboardResult> Results
    {
        get
        {
            return mResults;
        }
        set
        {
            mResults = value;
        }
    }
}
