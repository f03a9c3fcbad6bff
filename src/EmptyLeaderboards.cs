/*
 * Implements IXPlatformLeaderboards with methods that do nothing and events that are never raised.
 * Code using it gets neither a success nor a failure reply.
 */
using Medallion;


public class EmptyLeaderboards :  IXPlatformLeaderboards
{
	#region events
    /// <summary>
    /// These events exist only to satisfy the interface. Subscribing to them is allowed, but no
    /// handler is ever called.
    /// </summary>
    public event LeaderboardsManager.PlayerLeaderboardsLoaded PlayerLeaderboardsLoaded;
    public event LeaderboardsManager.PlayerLoadLeaderboardsFailed PlayerLeaderboardsLoadFailed;
    public event LeaderboardsManager.ReportWinSucceeded ReportWinSucceeded;
    public event LeaderboardsManager.ReportWinFailed ReportWinFailed;
    public event LeaderboardsManager.FilteredLeaderboardsLoaded FilteredLeaderboardsLoaded;
    public event LeaderboardsManager.FilteredLeaderboardsFailed FilteredLeaderboardsFailed;
    #endregion

    /// <summary>
    /// There is no client to subscribe to, so attaching and detaching have no effect.
    /// </summary>
    public void AttachToEvents()
    {
    }
    public void DetachFromEvents()
    {
    }

    #region LoadScoresForPlayer
    /// <summary>
    /// The request is dropped silently, so no load or failure event follows.
    /// </summary>
    public void LoadScoresForPlayer(string playerId, string leaderboardId)
    {
    }
    #endregion

    #region ReportScore methods
    /// <summary>
    /// The score is discarded, and ReportWinSucceeded is not raised.
    /// </summary>
    public void ReportScore(string leaderboardId, int score)
    {
    }
    
    #endregion

    #region LoadFiltered Scores
    public void LoadFilteredScores( string leaderboardId, int start, int rows, TimeScope timeScope, SortOrder sortOrder, bool friendsOnly )
    {
    }
    #endregion

}
