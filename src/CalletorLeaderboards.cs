/*
 * Adapts the CalletorClient singleton to IXPlatformLeaderboards. The public Load and Report
 * methods send requests through CalletorClient.Get. The private and public Handle methods,
 * subscribed in AttachToEvents, turn the client's replies into this class's events through the On
 * methods. Per-player replies are rebuilt as a dictionary of integer scores keyed by leaderboard
 * name. Filtered replies pass through as the client's Leaderboard object.
 */
using System;
using System.Collections.Generic;
using Medallion;


/// <summary>
/// Passes requests to the CalletorClient singleton and re-raises its results through this class's
/// own events with this object as sender. AttachToEvents must run before any request, or the
/// replies are not forwarded.
/// </summary>
public class CalletorLeaderboards : IXPlatformLeaderboards
{
    #region events
    public event LeaderboardsManager.PlayerLeaderboardsLoaded PlayerLeaderboardsLoaded;
    public event LeaderboardsManager.PlayerLoadLeaderboardsFailed PlayerLeaderboardsLoadFailed;
    public event LeaderboardsManager.ReportWinSucceeded ReportWinSucceeded;
    public event LeaderboardsManager.ReportWinFailed ReportWinFailed;
    public event LeaderboardsManager.FilteredLeaderboardsLoaded FilteredLeaderboardsLoaded;
    public event LeaderboardsManager.FilteredLeaderboardsFailed FilteredLeaderboardsFailed;
    #endregion

    #region OnEventHandlers
    /// <summary>
    /// Each On method checks for null because invoking an event with no subscribers throws
    /// NullReferenceException.
    /// </summary>
    void OnPlayerLeaderboardsLoaded( PlayerLeaderboardsLoadedEventArgs e )
    {
        if( PlayerLeaderboardsLoaded != null )
            PlayerLeaderboardsLoaded( this, e );
    }

    void OnPlayerLoadLeaderboardsFailed( EventArgsWebError e )
    {
        if( PlayerLeaderboardsLoadFailed != null )
            PlayerLeaderboardsLoadFailed( this, e );
    }

    void OnPlayerReportWinSucceeded( MessageEventArgs e )
    {
        if( ReportWinSucceeded != null )
            ReportWinSucceeded( this, e );
    }

    void OnPlayerReportWinFailed( MessageEventArgs e )
    {
        if( ReportWinFailed != null )
            ReportWinFailed( this, e );
    }

    void OnFilteredLeaderboardsLoaded( Leaderboard e )
    {
        if( FilteredLeaderboardsLoaded != null )
            FilteredLeaderboardsLoaded( this, e );
    }

    void OnFilteredLeaderboardsFailed( EventArgsWebError e )
    {
        if( FilteredLeaderboardsFailed != null )
            FilteredLeaderboardsFailed( this, e );
    }
    #endregion

    #region LoadScoresForPlayer
    /// <summary>
    /// The reply comes back through HandleScoreRetrieveSucceeded or HandleLoadLeaderboardsFailed,
    /// and only if AttachToEvents has run.
    /// </summary>
    public void LoadScoresForPlayer(string playerId, string leaderboardId)
    {
        CalletorClient.Get.SendScoresRetrieveForPlayer();
    }
    #endregion

    #region ReportScore methods
    /// <summary>
    /// Success comes back as ReportWinSucceeded through HandleScoreReportSucceeded.
    /// </summary>
    public void ReportScore(string leaderboardId, int score)
    {
	    CalletorClient.Get.SendScoreReport(leaderboardId, score);
    }

    #endregion

    #region Events
    /// <summary>
    /// Calling this twice subscribes every handler twice, so each reply raises its event twice.
    /// Each DetachFromEvents call removes one subscription per handler.
    /// </summary>
    public void AttachToEvents()
    {
        CalletorClient.Get.ScoreReportSucceeded += HandleScoreReportSucceeded;
        CalletorClient.Get.ScoresRetrieveForPlayerSucceeded += HandleScoreRetrieveSucceeded;
        CalletorClient.Get.ScoresRetrieveForPlayerFailed += HandleLoadLeaderboardsFailed;
        CalletorClient.Get.ScoreRetrieveSucceeded += HandleFilteredLeaderboardsLoaded;
        CalletorClient.Get.ScoreRetrieveFailed += HandleFilteredLeaderboardsFailed;
    }

    public void DetachFromEvents()
    {
        CalletorClient.Get.ScoreReportSucceeded -= HandleScoreReportSucceeded;
        CalletorClient.Get.ScoresRetrieveForPlayerSucceeded -= HandleScoreRetrieveSucceeded;
        CalletorClient.Get.ScoresRetrieveForPlayerFailed -= HandleLoadLeaderboardsFailed;
        CalletorClient.Get.ScoreRetrieveSucceeded -= HandleFilteredLeaderboardsLoaded;
        CalletorClient.Get.ScoreRetrieveFailed -= HandleFilteredLeaderboardsFailed;
    }

    /// <summary>
    /// Each text score is parsed with int.Parse, so "1500" under "weekly" becomes the entry weekly
    /// -&gt; 1500. Non-numeric text throws FormatException, and a value outside the int range
    /// throws OverflowException. Dictionary.Add throws ArgumentException when two results share a
    /// LeaderboardName. In each of these cases the event is not raised. An empty list still raises
    /// the event, with an empty dictionary.
    /// </summary>
    void HandleScoreRetrieveSucceeded( object sender, EventArgsScoresRetrieveForPlayer e )
    {
        Dictionary<string, LeaderboardScoreWithLoadStatus> scores = new Dictionary<string, LeaderboardScoreWithLoadStatus>();
        LeaderboardScoreWithLoadStatus score;
        int scoreInt;
        foreach( PlayerLeaderboardResult pr in e.List )
        {
            scoreInt = int.Parse(pr.Score);
            // The int constructor does not set LoadStatus, so these entries keep the enum's
            // default value.
            score = new LeaderboardScoreWithLoadStatus(scoreInt);
            scores.Add( pr.LeaderboardName, score );
        }
        PlayerLeaderboardsLoadedEventArgs t = new PlayerLeaderboardsLoadedEventArgs(scores);
        OnPlayerLeaderboardsLoaded( t );
    }

    void HandleScoreReportSucceeded( object sender, EventArgs e )
    {
        // The message is just e.ToString() of the client's event data, not text supplied by the
        // caller.
        OnPlayerReportWinSucceeded( new MessageEventArgs(e.ToString()) );
    }

    void HandleFilteredLeaderboardsLoaded( object sender, EventArgsScoreRetrieve e )
    {
        OnFilteredLeaderboardsLoaded( e.Leaderboard );
    }

    void HandleFilteredLeaderboardsFailed( object sender, EventArgsWebError e )
    {
        OnFilteredLeaderboardsFailed( e );
    }
    #endregion

    #region LoadFiltered Scores
    /// <summary>
    /// Paging and filter values are forwarded unchanged. The result arrives as a Leaderboard
    /// through HandleFilteredLeaderboardsLoaded.
    /// </summary>
    public void LoadFilteredScores( string leaderboardId, int start, int rows, TimeScope timeScope, SortOrder sortOrder, bool friendsOnly )
    {
        CalletorClient.Get.SendScoreRetrieve( leaderboardId, start, rows, timeScope, sortOrder, friendsOnly );
    }
    #endregion

    #region CallBackHandlers
    /// <summary>
    /// This is wired to ScoresRetrieveForPlayerFailed in AttachToEvents and forwards the web error
    /// unchanged as PlayerLeaderboardsLoadFailed.
    /// </summary>
    public void HandleLoadLeaderboardsFailed( object sender, EventArgsWebError e )
    {
        OnPlayerLoadLeaderboardsFailed( e );
    }
    #endregion
}
