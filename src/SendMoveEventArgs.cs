/*
 * Carries the outcome of sending a move: completion state, turn number, the local player's coding
 * style and the arena name. The public constructor logs all four values as a warning. Initialise
 * can later overwrite the turn, coding style and arena from a MatchData and leaves the completion
 * state alone; only the completion state has a public setter.
 */
using System;
using UnityEngine;

public class SendMoveEventArgs : EventArgs
{
    private MatchCompletionState mMatchCompletionState;
    private int mTurn;
    private CodingStyle mCodingStyle;
    private string mArenaName;
    private SendMoveEventArgs()
    {
        mMatchCompletionState = MatchCompletionState.MatchNotCompleted;
        mTurn = 0;
        mCodingStyle = CodingStyle.NotSet;
        mArenaName = string.Empty;
    }

    public SendMoveEventArgs(MatchCompletionState completionState, int turn, CodingStyle codingStyle, string arenaName)
    {
        Debug.LogWarning(completionState + " " + turn + " " + codingStyle + " " + arenaName);
        mMatchCompletionState = completionState;
        mTurn = turn;
        mCodingStyle = codingStyle;
        mArenaName = arenaName;
    }
    public MatchCompletionState MatchCompletionState
    {
        get { return mMatchCompletionState; }
        set { mMatchCompletionState = value; }
    }
    public int Turn
    {
        get { return mTurn; }
    }
    public CodingStyle CodingStyle
    {
        get { return mCodingStyle; }
    }
    public string ArenaName
    {
        get { return mArenaName; }
    }
    /// <summary>
    /// Both data and data.MatchConfig must be non-null. The coding style comes from the local
    /// player's side of the match.
    /// </summary>
    public void Initialise(MatchData data)
    {
        mTurn = data.Turn;
        mCodingStyle = data.GetCodingStyleForLocalPlayer();
        mArenaName = data.MatchConfig.ArenaName;
    }
}
