using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton over the scores service (CalletorLeaderboards). It keeps the local player's
/// score on every board, refreshed by LoadAllLeaderboards, and hands filtered pages to
/// LeaderboardUI. A board's id on the service is its Leaderboards name.
/// </summary>
public class LeaderboardsManager : CalletorBehaviour
{
    public delegate void PlayerLeaderboardsLoaded(object sender, PlayerLeaderboardsLoadedEventArgs e);
    public delegate void PlayerLoadLeaderboardsFailed(object sender, EventArgsWebError e);
    public delegate void ReportWinSucceeded(object sender, MessageEventArgs e);
    public delegate void ReportWinFailed(object sender, MessageEventArgs e);
    public delegate void FilteredLeaderboardsLoaded(object sender, Leaderboard e);
    public delegate void FilteredLeaderboardsFailed(object sender, EventArgsWebError e);

    /// <summary>
    /// The page order of LeaderboardUI, which wraps after ten boards, from HACKER_WINS back to
    /// TOTAL_WINS.
    /// </summary>
    public enum Leaderboards
    {
        TOTAL_WINS,
        COMPLETED_MATCHES,
        TOWN_ARENA_WINS,
        RIG_ARENA_WINS,
        ROCK_ARENA_WINS,
        FOUNDRY_ARENA_WINS,
        BEGINNER_WINS,
        JUNIOR_CODER_WINS,
        CODER_WINS,
        HACKER_WINS
    }

    /// <summary>
    /// Loaded is the default value, so a LeaderboardScoreWithLoadStatus built from a score counts
    /// as loaded.
    /// </summary>
    public enum LoadStatus
    {
        Loaded,
        NotLoaded
    }

    /// <summary>
    /// TextManager ids of the board titles, indexed by (int)Leaderboards.
    /// </summary>
    public static readonly string[] LeaderboardTextNames =
    {
        "LEADERBOARD_TOTAL_WINS",
        "LEADERBOARD_COMPLETED_MATCHES",
        "LEADERBOARD_TOWN_ARENA_WINS",
        "LEADERBOARD_RIG_ARENA_WINS",
        "LEADERBOARD_ROCK_ARENA_WINS",
        "LEADERBOARD_FOUNDRY_ARENA_WINS",
        "LEADERBOARD_BEGINNER_WINS",
        "LEADERBOARD_JUNIOR_CODER_WINS",
        "LEADERBOARD_CODER_WINS",
        "LEADERBOARD_HACKER_WINS"
    };

    #region Singleton

    private static LeaderboardsManager mInstance = null;
    private IXPlatformLeaderboards mInterface;

    public static LeaderboardsManager Get
    {
        get { return mInstance; }
    }

    #endregion

    /// <summary>
    /// Raised when the player's scores have been loaded.
    /// </summary>
    public event EventHandler LeaderboardsLoaded;

    private Dictionary<Leaderboards, LeaderboardScoreWithLoadStatus> mScores = new Dictionary<Leaderboards, LeaderboardScoreWithLoadStatus>();
    private bool mLogNextLoad = false;

    protected override void Awake()
    {
        Debug.Log("LeaderboardsManager.Awake()");
        base.Awake();

        if (mInstance != null && mInstance != this)
        {
            Debug.Log("LeaderboardsManager - we were instantiating a second copy of LeaderboardsManager, so destroying this instance");
            DestroyImmediate(gameObject, true);
            return;
        }

        DontDestroyOnLoad(this);
        mInstance = this;

        foreach (Leaderboards board in Enum.GetValues(typeof(Leaderboards)))
        {
            mScores[board] = new LeaderboardScoreWithLoadStatus();
        }

        InitialiseInterface();
    }

    /// <summary>
    /// The interface attaches to CalletorClient, which must have woken first.
    /// </summary>
    private void OnEnable()
    {
        if (mInstance == this)
        {
            mInterface.AttachToEvents();
        }
    }

    private void OnDisable()
    {
        if (mInstance == this)
        {
            mInterface.DetachFromEvents();
        }
    }

    #region Methods

    /// <summary>
    /// Loads the signed-in player's score on every board; LeaderboardsLoaded follows.
    /// </summary>
    public void LoadAllLeaderboards()
    {
        mInterface.LoadScoresForPlayer(AuthenticationManager.Get.PlayerId, null);
    }

    /// <summary>
    /// The page goes to LeaderboardUI.FilteredLeaderboardsLoaded.
    /// </summary>
    public void LoadFilteredLeaderboard(string leaderboardId, int start, int rows, TimeScope timeScope, bool friendsOnly)
    {
        mInterface.LoadFilteredScores(leaderboardId, start, rows, timeScope, SortOrder.HighToLow, friendsOnly);
    }

    /// <summary>
    /// -1 until the board's score has been loaded.
    /// </summary>
    public int GetScore(Leaderboards board)
    {
        LeaderboardScoreWithLoadStatus score = mScores[board];
        if (score.LoadStatus != LoadStatus.Loaded)
        {
            return -1;
        }
        return score.Score;
    }

    public int GetTotalVictories()
    {
        return GetScore(Leaderboards.TOTAL_WINS);
    }

    public int GetNumCompletedMatches()
    {
        return GetScore(Leaderboards.COMPLETED_MATCHES);
    }

    /// <summary>
    /// A won match adds one to the total wins, the completed matches, the arena's board and the
    /// coding style's board.
    /// </summary>
    public void ReportWin(CodingStyle codingStyle, string arena)
    {
        AddOne(Leaderboards.TOTAL_WINS);
        AddOne(Leaderboards.COMPLETED_MATCHES);

        switch (arena)
        {
            case "town_arena":
                AddOne(Leaderboards.TOWN_ARENA_WINS);
                break;
            case "rig_arena":
                AddOne(Leaderboards.RIG_ARENA_WINS);
                break;
            case "rock_arena":
                AddOne(Leaderboards.ROCK_ARENA_WINS);
                break;
            case "Foundry_arena":
                AddOne(Leaderboards.FOUNDRY_ARENA_WINS);
                break;
        }

        switch (codingStyle)
        {
            case CodingStyle.FreeCoding:
                AddOne(Leaderboards.HACKER_WINS);
                break;
            case CodingStyle.AutoComplete:
                AddOne(Leaderboards.CODER_WINS);
                break;
            case CodingStyle.AutoCompleteBoost:
                AddOne(Leaderboards.JUNIOR_CODER_WINS);
                break;
            case CodingStyle.CodeFinger:
                AddOne(Leaderboards.BEGINNER_WINS);
                break;
        }
    }

    /// <summary>
    /// Adds one to the player's score on every board.
    /// </summary>
    public void CheatSubmit()
    {
        foreach (Leaderboards board in Enum.GetValues(typeof(Leaderboards)))
        {
            AddOne(board);
        }
    }

    /// <summary>
    /// Loads the player's scores and logs them.
    /// </summary>
    public void CheatLoad()
    {
        mLogNextLoad = true;
        LoadAllLeaderboards();
    }

    #endregion

    #region Private methods

    private void InitialiseInterface()
    {
        // As for authentication, every platform uses the web service.
        mInterface = new CalletorLeaderboards();
        mInterface.PlayerLeaderboardsLoaded += HandlePlayerLeaderboardsLoaded;
        mInterface.PlayerLeaderboardsLoadFailed += HandlePlayerLeaderboardsLoadFailed;
        mInterface.FilteredLeaderboardsLoaded += HandleFilteredLeaderboardsLoaded;
        mInterface.FilteredLeaderboardsFailed += HandleFilteredLeaderboardsFailed;
    }

    /// <summary>
    /// The score before it is loaded counts as 0.
    /// </summary>
    private void AddOne(Leaderboards board)
    {
        LeaderboardScoreWithLoadStatus score = mScores[board];
        score.Score = Math.Max(GetScore(board), 0) + 1;
        score.LoadStatus = LoadStatus.Loaded;
        mInterface.ReportScore(board.ToString(), score.Score);
    }

    /// <summary>
    /// A board missing from the reply has no score for the player yet, so it holds 0.
    /// </summary>
    private void HandlePlayerLeaderboardsLoaded(object sender, PlayerLeaderboardsLoadedEventArgs e)
    {
        foreach (Leaderboards board in Enum.GetValues(typeof(Leaderboards)))
        {
            LeaderboardScoreWithLoadStatus loaded;
            LeaderboardScoreWithLoadStatus score = mScores[board];
            score.Score = e.Scores.TryGetValue(board.ToString(), out loaded) ? loaded.Score : 0;
            score.LoadStatus = LoadStatus.Loaded;
            if (mLogNextLoad)
            {
                Debug.Log("LeaderboardsManager - " + board + ": " + score.Score);
            }
        }
        mLogNextLoad = false;

        if (LeaderboardsLoaded != null) LeaderboardsLoaded(this, EventArgs.Empty);
    }

    private void HandlePlayerLeaderboardsLoadFailed(object sender, EventArgsWebError e)
    {
        mLogNextLoad = false;
        Debug.Log("LeaderboardsManager - loading the player's scores failed: " + e.ErrorMessage);
    }

    private void HandleFilteredLeaderboardsLoaded(object sender, Leaderboard e)
    {
        if (LeaderboardUI.Get != null)
        {
            LeaderboardUI.Get.FilteredLeaderboardsLoaded(e);
        }
    }

    private void HandleFilteredLeaderboardsFailed(object sender, EventArgsWebError e)
    {
        Debug.Log("LeaderboardsManager - loading a leaderboard page failed: " + e.ErrorMessage);
    }

    #endregion
}
