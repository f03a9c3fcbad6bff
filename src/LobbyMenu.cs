/*
 * Collects the lobby data from two asynchronous requests, the match list and the request list, and
 * hands both to HakitsuBrowser once both have answered. RefreshLobby raises LobbyRefresh, resets
 * both ready flags and lists, and then starts both requests. Each response handler, on success or
 * failure, sets its own flag, and only the second to arrive calls PopulateMatchesTable. Because
 * the lists are cleared first, a failed request contributes an empty list instead of stale rows.
 * Initialise subscribes and triggers the first refresh, and OnDisable unsubscribes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LobbyMenu : Menu
{
    private bool mAttachedToEvents;

    /// <summary>
    /// Each flag is set when its list request answers, whether it succeeds or fails; the handler
    /// that finds the other flag already set builds the table.
    /// </summary>
    bool mListMatchesReady = false;
    bool mListRequestsReady = false;

    List<MatchDisplayInfo> mMatches = new List<MatchDisplayInfo>();
    List<MatchRequest> mRequests = new List<MatchRequest>();

    private enum RequestStatus
    {
        NotSent,
        Sent,
        Success,
        Fail
    }

    private static LobbyMenu mInstance = null;
    #region EventsCode

    public delegate void EventHandler(object sender, System.EventArgs e);

#pragma warning disable 0067

    /// <summary>
    /// Raised at the start of every RefreshLobby, before the flags are reset and the requests are
    /// sent.
    /// </summary>
    public event LobbyMenu.EventHandler LobbyRefresh;
#pragma warning restore

    public static LobbyMenu Get
    {
        get
        {
            return mInstance;
        }
    }
    #endregion // EventsCode
    protected override void Awake()
    {
        base.Awake();
        // Get returns the most recently awakened lobby menu.
        mInstance = this;


    }

    void OnEnable()
    {
        // The flag is cleared before the message is shown, so the message appears once each time
        // the flag is set.
        if (RewardsManager.Get.TriggerBonusOnEnterLobby)
        {
            RewardsManager.Get.TriggerBonusOnEnterLobby = false;
            RewardsManager.Get.ShowEntherTheLobbyMessage();
        }
    }

    void OnDisable()
    {
        DetachFromEvents();
    }

    public override void Initialise()
    {

        // Subscribes before the first refresh so that neither list response can arrive unheard.
        AttachToEvents();

        RefreshLobby();

        // hope for the best... if this fails, we'll never see it :)
        LeaderboardsManager.Get.LoadAllLeaderboards();
    }

    public void RefreshLobby()
    {
        LobbyRefresh(this, new System.EventArgs());
        mListMatchesReady = false;
        mListRequestsReady = false;
        mMatches.Clear();
        mRequests.Clear();

        MatchManager.Get.ListMatches();
        MatchManager.Get.ListRequests();

    }

    void AttachToEvents()
    {
        MatchManager.Get.ListMatchesSucceeded += HandleListMatchesSucceeded;
        MatchManager.Get.ListMatchesFailed += HandleListMatchesFailed;

        MatchManager.Get.MatchListRequestsSucceeded += HandleMatchListRequestsSucceeded;
        MatchManager.Get.MatchListRequestsFailed += HandleMatchListRequestsFailed;

        GcPlayerLoader.Get.ParticipantsLoaded += HandleParticipantsLoaded;
        GcPlayerLoader.Get.ParticipantsFailedToLoad += HandleParticipantsFailedToLoad;

        // This flag lets DetachFromEvents remove the handlers only after they have been added.
        mAttachedToEvents = true;
    }

    void DetachFromEvents()
    {
        if (mAttachedToEvents)
        {
            MatchManager.Get.ListMatchesSucceeded -= HandleListMatchesSucceeded;
            MatchManager.Get.ListMatchesFailed -= HandleListMatchesFailed;

            MatchManager.Get.MatchListRequestsSucceeded -= HandleMatchListRequestsSucceeded;
            MatchManager.Get.MatchListRequestsFailed -= HandleMatchListRequestsFailed;

            GcPlayerLoader.Get.ParticipantsLoaded -= HandleParticipantsLoaded;
            GcPlayerLoader.Get.ParticipantsFailedToLoad -= HandleParticipantsFailedToLoad;

            mAttachedToEvents = false;
        }
    }

    void HandleParticipantsLoaded(object sender, ListPlayersEventArgs e)
    {
    }

    void HandleParticipantsFailedToLoad(object sender, System.EventArgs e)
    {
    }
    void HandleListMatchesSucceeded(object sender, ListMatchesEventArgs e)
    {
        mListMatchesReady = true;

        List<MatchDisplayInfo> matches = e.Matches;
        // Sorts in place using MatchDisplayInfo's own ordering, so the event's list object itself
        // becomes mMatches.
        matches.Sort();

        mMatches = matches;

        if (mListRequestsReady)
        {
            HakitsuBrowser.Get.PopulateMatchesTable(mMatches, mRequests);
        }
    }

    void HandleListMatchesFailed(object sender, System.EventArgs e)
    {
        // A failure still counts as answered, so the table is built from whatever the other
        // request returned.
        mListMatchesReady = true;
        if (mListRequestsReady)
        {
            HakitsuBrowser.Get.PopulateMatchesTable(mMatches, mRequests);
        }

    }

    void HandleMatchListRequestsSucceeded(object sender, EventArgsMatchListRequests e)
    {
        mListRequestsReady = true;
        mRequests = e.Requests;

        if (mListMatchesReady)
        {
            HakitsuBrowser.Get.PopulateMatchesTable(mMatches, mRequests);
        }
    }

    void HandleMatchListRequestsFailed(object sender, System.EventArgs e)
    {
        mListRequestsReady = true;

        if (mListMatchesReady)
        {
            HakitsuBrowser.Get.PopulateMatchesTable(mMatches, mRequests);
        }
    }

}
