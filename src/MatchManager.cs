/*
 * Awake keeps a single MatchManager in a static field. That instance forwards match actions,
 * queries and event subscriptions to a CalletorMatch held as IXPlatformMatch. The events use
 * custom accessors that add and remove handlers directly on that object, so subscribing before
 * Awake has created it throws. OnEnable and OnDisable attach and detach the object's own event
 * wiring, and only on the surviving instance. Besides forwarding, the class picks a matchmaking
 * region from a manual choice or the device's UTC offset, finds the local player or the opponent
 * among participants, records a resign for analytics, and drops LoadMatch calls while matches are
 * loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Proxy class for the match manager, performs some basic actions on match
/// </summary>
public class MatchManager : CalletorBehaviour
{
    public bool Debug2MinTimeout = false;
    private IXPlatformMatch mInterface;
    public delegate void ListMatchesEventHandler(object sender, ListMatchesEventArgs e);
    /// <summary>
    /// Adding or removing goes straight to mInterface, so mInterface must already exist and the
    /// sender is whatever the interface passes.
    /// </summary>
    public event ListMatchesEventHandler ListMatchesSucceeded
    {
        add { mInterface.ListMatchesSucceeded += value; }
        remove { mInterface.ListMatchesSucceeded -= value; }
    }
    /// <summary>
    /// Inside this class this nested delegate hides System.EventHandler, so every failure and
    /// cancel event uses it with plain EventArgs.
    /// </summary>
    public delegate void EventHandler(object sender, EventArgs e);
    public event EventHandler ListMatchesFailed
    {
        add { mInterface.ListMatchesFailed += value; }
        remove { mInterface.ListMatchesFailed -= value; }
    }
    public delegate void MatchListRequestsEventHandler(object sender, EventArgsMatchListRequests e);
    public event MatchListRequestsEventHandler MatchListRequestsSucceeded
    {
        add { mInterface.MatchListRequestsSucceeded += value; }
        remove { mInterface.MatchListRequestsSucceeded -= value; }
    }
    public event EventHandler MatchListRequestsFailed
    {
        add { mInterface.MatchListRequestsFailed += value; }
        remove { mInterface.MatchListRequestsFailed -= value; }
    }
    public delegate void MatchmakingEventHandler(object sender, MatchmakingEventArgs e);
    public event MatchmakingEventHandler MatchmakingSucceeded
    {
        add { mInterface.MatchmakingSucceeded += value; }
        remove { mInterface.MatchmakingSucceeded -= value; }
    }
    public event EventHandler MatchmakingFailed
    {
        add { mInterface.MatchmakingFailed += value; }
        remove { mInterface.MatchmakingFailed -= value; }
    }
    public event EventHandler MatchmakingCancelled
    {
        add { mInterface.MatchmakingCancelled += value; }
        remove { mInterface.MatchmakingCancelled -= value; }
    }

    public delegate void SendMoveEventHandler(object sender, SendMoveEventArgs e);
    public event SendMoveEventHandler SendMoveSucceeded
    {
        add { mInterface.SendMoveSucceeded += value; }
        remove { mInterface.SendMoveSucceeded -= value; }
    }
    public event EventHandler SendMoveFailed
    {
        add { mInterface.SendMoveFailed += value; }
        remove { mInterface.SendMoveFailed -= value; }
    }
    public delegate void LoadMatchEventHandler(object sender, LoadMatchEventArgs e);
    public event LoadMatchEventHandler LoadMatchSucceeded
    {
        add { mInterface.LoadMatchSucceeded += value; }
        remove { mInterface.LoadMatchSucceeded -= value; }
    }
    public event EventHandler LoadMatchFailed
    {
        add { mInterface.LoadMatchFailed += value; }
        remove { mInterface.LoadMatchFailed -= value; }
    }
    /// <summary>
    /// Assigned only by the first instance to run Awake; Get returns null until then.
    /// </summary>
    private static MatchManager mInstance = null;
    public static MatchManager Get
    {
        get { return mInstance; }
    }

    #region REGION STUFF
    /// <summary>
    /// GetRegion computes only Europe, Asia, America or NotSet. Every other value takes effect only
    /// when assigned through CurrentRegion. NotSet means no manual choice.
    /// </summary>
    public enum Regions
    {
        NotSet,
        Europe,
        Asia,
        America,
        Mercury,
        Venus,
        Mars,
        Jupiter,
        Saturn,
        Uranus,
        Neptune,
        Sandy1,
        Sandy2,
        Sandy3,
        Calletor1,
        Calletor2,
        Calletor3,
        Calletor4,
        Calletor5,
        Calletor6,
        Calletor7,
        Calletor8,
        Calletor9
    }
    private Regions mCurrentRegion;
    /// <summary>
    /// Reads and writes through mInstance rather than this, so setting it on any copy changes the
    /// surviving instance. It throws before Awake has run.
    /// </summary>
    public Regions CurrentRegion
    {
        get { return mInstance.mCurrentRegion; }
        set { mInstance.mCurrentRegion = value; }
    }
    #endregion REGION STUFF
    #region METHODS
    public static Regions GetRegion()
    {
        //if the user has set a region manually, override all and send them there!
        if (mInstance.mCurrentRegion != Regions.NotSet)
            return mInstance.mCurrentRegion;

        // Subtracting the UTC form of one local reading from that reading gives the local offset
        // as a TimeSpan. For example, UTC+9 gives 9.0 hours.
        var now = DateTime.Now;
        var timespan = now - now.ToUniversalTime();
        var totalhours = timespan.TotalHours;
        // The ranges leave gaps that fall through to NotSet. An offset of +4.5 hours is above 4
        // and below 5, and so are offsets above +12 or below -12, and offsets strictly between -2
        // and -1. For example, +5.5 gives Asia, while +4.5 gives NotSet.
        if (totalhours >= -1 && totalhours <= 4)
            return Regions.Europe;
        else if (totalhours >= 5 && totalhours <= 12)
            return Regions.Asia;
        else if (totalhours >= -12 && totalhours <= -2)
            return Regions.America;
        // NotSet is passed on unchanged when FindMatch uses this result.
        return Regions.NotSet;
    }
    /// <summary>
    /// Returns the first participant whose CalletorId differs from the local player id. An empty
    /// list, or one that holds only the local player, gives null. A null list throws.
    /// </summary>
    public static TurnBasedParticipant GetOpponent(List<TurnBasedParticipant> participants)
    {
        var players = participants;
        foreach (var p in players)
        {
            if (p.User.CalletorId != AuthenticationManager.Get.PlayerId)
                return p;
        }
        return null;
    }
    /// <summary>
    /// Returns the first participant whose CalletorId equals the local player id, or null when none
    /// matches.
    /// </summary>
    public static TurnBasedParticipant GetPlayer(List<TurnBasedParticipant> participants)
    {
        var players = participants;
        foreach (var p in players)
        {
            if (p.User.CalletorId == AuthenticationManager.Get.PlayerId)
                return p;
        }
        return null;
    }
    #endregion METHODS
    #region PROPERTIES
    public string OpponentId
    {
        get { return mInterface.OpponentId; }
    }
    public string OpponentAlias
    {
        get { return mInterface.OpponentAlias; }
    }
    public bool FirstParticipant
    {
        get { return mInterface.FirstParticipant; }
    }
    public int MatchesLost
    {
        get { return mInterface.MatchesLost; }
    }
    public int OpenMatches
    {
        get { return mInterface.OpenMatches; }
    }
    public TurnBasedMatch CurrentMatch
    {
        get { return mInterface.CurrentMatch; }
    }
    #endregion PROPERTIES
    #region ACTIONS
    /// <summary>
    /// base.Awake runs even for a duplicate. The duplicate is then destroyed at once and returns
    /// before touching mInstance or creating an interface.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // if an instance of this already exists, and it isn't this, then destroy self
        if (mInstance != null && mInstance != this)
        {
            Debug.Log("GcMatchManager - we were instantiating a second copy of GcMatchManager, so destroying this instance");
            DestroyImmediate(gameObject, true);
            return;
        }

        mInstance = this;
        // The region is reset to NotSet whenever an instance takes over, which drops any earlier
        // manual choice.
        mInstance.mCurrentRegion = Regions.NotSet;
        InitialiseInterface();
    }
    private void OnEnable()
    {
        // The check keeps a copy that is not the surviving instance from attaching, because only
        // the surviving instance has an interface.
        if (mInstance == this)
            AttachToEvents();
    }
    private void OnDisable()
    {
        if (mInstance == this)
            DetachFromEvents();
    }
    public void AttachToEvents()
    {
        mInterface.AttachToEvents();
    }
    public void DetachFromEvents()
    {
        mInterface.DetachFromEvents();
    }
    public void ListMatches()
    {
        mInterface.ListMatches();
    }
    public void ListRequests()
    {
        mInterface.ListRequests();
    }
    public void FindMatch()
    {
        // The region is recomputed on every search, so a manual change or a new UTC offset applies
        // to the next FindMatch.
        Regions region = MatchManager.GetRegion();
        mInterface.FindMatch(region);
    }
    public void CreateMatch(MatchData data, string friendId)
    {
        mInterface.CreateMatch(data, friendId);
    }
    public void JoinMatch(MatchData data)
    {
        mInterface.JoinMatch(data);
    }
    public void Decline(string matchId)
    {
        mInterface.Decline(matchId);
    }
    public void SendTurn(MatchData data)
    {
        mInterface.SendTurn(data);
    }
    public void SendEndMatch(MatchData data, bool matchWon)
    {
        mInterface.SendEndMatch(data, matchWon);
    }
    public void SendWon(MatchData data)
    {
        mInterface.SendWon(data);
    }
    public void SendResign(MatchData data)
    {
        // The resign is recorded with data.Turn before sending, whatever the outcome of the send.
        CalletorAnalytics.Resign(data.Turn);
        mInterface.SendResign(data);
    }
    public bool IsCurrentPlayersTurn()
    {
        return mInterface.IsCurrentPlayersTurn();
    }
    public bool IsCurrentPlayersTurn(MatchData data)
    {
        return mInterface.IsCurrentPlayersTurn(data);
    }
    public bool IsMatchOver()
    {
        return mInterface.IsMatchOver();
    }
    public bool HasOpponentResigned()
    {
        return mInterface.HasOpponentResigned();
    }
    public bool HasPlayerResigned()
    {
        return mInterface.HasPlayerResigned();
    }
    public void LoadMatch(TurnBasedMatch match)
    {
        // While matches are loading the call is dropped, not queued, so the caller has to request
        // the load again later.
        if (!IsLoadingMatches())
        {
            mInterface.LoadMatch(match);
        }
    }
    public bool IsLoadingMatches()
    {
        return mInterface.IsLoadingMatches();
    }
    #endregion ACTIONS
    #region PRIVATEMETHODS
    /// <summary>
    /// Called only from Awake on the surviving instance. Every event accessor, property and action
    /// depends on the mInterface set here.
    /// </summary>
    private void InitialiseInterface()
    {
        if (!HakitsuManager.RunningOnDevice)
            mInterface = new CalletorMatch();
        else
            mInterface = new CalletorMatch();
    }
    #endregion PRIVATEMETHODS
}
