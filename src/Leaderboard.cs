/*
 * Holds one page of a leaderboard: its name, format, paging window and friends filter, the ranked
 * results, and a separate entry for the player.
 */
using System.Collections.Generic;


public class Leaderboard
{
    public string Name;
    public ScoreFormat Format;
    public int Start;
    public int Rows;
    public bool FriendsOnly;

    public Leaderboard()
    {
    }

    /// <summary>
    /// Results starts as an empty list and is null only if null is assigned through the setter.
    /// </summary>
    private List<LeaderboardResult> mResults = new List<LeaderboardResult>();
    public List<LeaderboardResult> Results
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

    /// <summary>
    /// This stays null until it is assigned.
    /// </summary>
    private PlayerResult mPlayerResult;
    public PlayerResult PlayerResult
    {
        get
        {
            return mPlayerResult;
        }
        set
        {
            mPlayerResult = value;
        }
    }
}
