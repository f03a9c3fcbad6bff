/*
 * Event data mapping leaderboard names to scores. The constructor stores the caller's dictionary
 * reference, not a copy, so later changes to that dictionary are visible to handlers.
 */
using System;
using System.Collections.Generic;


public class PlayerLeaderboardsLoadedEventArgs : EventArgs
{
    private Dictionary<string, LeaderboardScoreWithLoadStatus> mScores;
    public PlayerLeaderboardsLoadedEventArgs( Dictionary<string, LeaderboardScoreWithLoadStatus> scores )
    {
        mScores = scores;
    }

    public Dictionary<string, LeaderboardScoreWithLoadStatus> Scores
    {
        get
        {
            return mScores;
        }
    }
}
