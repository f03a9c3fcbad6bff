/*
 * Pairs an integer score with the status of its load.
 */
using Medallion;

public class LeaderboardScoreWithLoadStatus
{
    private int mScore;
    public LeaderboardScoreWithLoadStatus()
    {
        LoadStatus = LeaderboardsManager.LoadStatus.NotLoaded;
    }

    /// <summary>
    /// This constructor leaves LoadStatus at the enum's zero value. Only the parameterless
    /// constructor sets NotLoaded explicitly.
    /// </summary>
    public LeaderboardScoreWithLoadStatus( int score )
    {
        mScore = score;
    }

	public LeaderboardsManager.LoadStatus LoadStatus
	{
		get;
		set;
	}

    public int Score
    {
        get
        {
            return mScore;
        }
        set
        {
            mScore = value;
        }
    }
}
