/*
 * Connects a turn-based match service, reached through CalletorClient, to MatchManager's events;
 * match payloads travel as Base64 strings of versioned MatchData. Callers start work through the
 * public send, list and load methods, and the client answers through callbacks wired in
 * AttachToEvents, which the handlers here turn into events. Most send replies end in
 * SendMoveSucceeded or SendMoveFailed. Each send method stores the SendMoveEventArgs that the next
 * success reports, so a second send issued before the first reply replaces them. A successful list
 * times out stale games, filters the list in place, recounts the stats and then raises the display
 * list, while match loads run one at a time under a pending flag.
 */
using P31RestKit;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Carries the match list handed to a match-list-request event; it holds the reference it is given.
/// </summary>
public class MatchListRequestEventArgs : EventArgs {
  #region Fields

  private List<Match> mMatches;
  #endregion

  #region Constructors

  public MatchListRequestEventArgs(List<Match> matches) {
    mMatches = matches;
  }
  #endregion

  #region Properties

  public List<Match> Matches {
    get { return mMatches; }
  }
  #endregion
}

/// <summary>
/// Carries a list of player ids for event handlers.
/// </summary>
public class ListPlayersEventArgs : EventArgs {
  #region Fields

  private IList<string> mPlayersId;
  #endregion

  #region Constructors

  public ListPlayersEventArgs(IList<string> playersId) {
    mPlayersId = playersId;
  }
  #endregion

  #region Properties

  public IList<string> PlayersId {
    get { return mPlayersId; }
  }
  #endregion
}

/// <summary>
/// Carries the decoded MatchData of a loaded match; HandleLoadMatchDataEvent passes null here when
/// the server payload is empty.
/// </summary>
public class LoadMatchEventArgs : EventArgs {
  #region Fields

  private MatchData mMatchData;
  #endregion

  #region Constructors

  public LoadMatchEventArgs(MatchData matchData) {
    mMatchData = matchData;
  }
  #endregion

  #region Properties

  public MatchData MatchData {
    get { return mMatchData; }
  }
  #endregion
}

/// <summary>
/// Matchmaking result; HandleMatchListOpenSucceeded always passes false as FirstParticipant, and
/// passes null data when no open match came back.
/// </summary>
public class MatchmakingEventArgs : EventArgs {
  #region Fields

  private bool mFirstParticipant;
  private MatchData mMatchData;
  #endregion

  #region Constructors

  public MatchmakingEventArgs(bool firstParicipant, MatchData data) {
    mFirstParticipant = firstParicipant;
    mMatchData = data;
  }
  #endregion

  #region Properties

  public bool FirstParticipant {
    get { return mFirstParticipant; }
  }

  public MatchData MatchData {
    get { return mMatchData; }
  }
  #endregion
}

/// <summary>
/// Server-side match record whose Payload is a Base64 string of versioned MatchData bytes.
/// </summary>
public class Match {
  public string MatchId { get; set; }
  public string Payload { get; set; }

  /// <summary>
  /// Decodes Payload from Base64, hands the bytes to MatchDataVersioning and stamps this record's
  /// MatchId onto the result. Convert.FromBase64String throws on a null or malformed Payload, so
  /// HandleLoadMatchDataEvent checks for null first; a null from versioning is returned as it is.
  /// </summary>
  public MatchData GetMatchData() {
    byte[] payloadBytes = Convert.FromBase64String(Payload);
    MatchData data = MatchDataVersioning.FromByteArray(payloadBytes);
    if (data != null) {
      data.MatchId = MatchId;
    }
    return data;
  }
}

/// <summary>
/// Turn-based match backend that forwards requests to CalletorClient and turns its callbacks into
/// MatchManager events. Most send calls report through the shared send-move success and failure
/// events rather than events of their own.
/// </summary>
public class CalletorMatch : IXPlatformMatch {
  #region Events

  /// <summary>
  /// Each event is raised by the matching On helper below, which first checks that there is a
  /// subscriber.
  /// </summary>
  public event MatchManager.ListMatchesEventHandler ListMatchesSucceeded;
  public event MatchManager.EventHandler ListMatchesFailed;
  public event MatchManager.MatchmakingEventHandler MatchmakingSucceeded;
  public event MatchManager.MatchListRequestsEventHandler MatchListRequestsSucceeded;
  public event MatchManager.EventHandler MatchListRequestsFailed;
  public event MatchManager.EventHandler MatchmakingFailed;
  public event MatchManager.EventHandler MatchmakingCancelled;
  public event MatchManager.SendMoveEventHandler SendMoveSucceeded;
  public event MatchManager.EventHandler SendMoveFailed;
  public event MatchManager.LoadMatchEventHandler LoadMatchSucceeded;
  public event MatchManager.EventHandler LoadMatchFailed;
  #endregion

  #region Fields

  /// <summary>
  /// Set by LoadMatch; the turn, resign and end checks and SendEndMatch and SendWon read its
  /// participants.
  /// </summary>
  private TurnBasedMatch mCurrentMatch;
  /// <summary>
  /// Rebuilt from zero by UpdateMatchStats on every successful list.
  /// </summary>
  private int mMatchesWon = 0;
  private int mMatchesLost = 0;
  private int mOpenMatches = 0;
  private List<TurnBasedMatch> mMatchesBeingLoaded = new List<TurnBasedMatch>();
  /// <summary>
  /// True only while HandleLoadMatchesSuccess processes a list; ListMatches does nothing while it
  /// is set.
  /// </summary>
  private bool mHandleLoadMatches = false;
  /// <summary>
  /// True from LoadMatch until its success or failure callback arrives; it keeps loads one at a
  /// time and makes the load handlers ignore replies when no load is waiting.
  /// </summary>
  private bool mLoadMatchData = false;

  /// <summary>
  /// Result waiting for the next send-move success; the send methods set it and OnSendMoveSucceeded
  /// clears it.
  /// </summary>
  private SendMoveEventArgs mSendMoveEventArgs;
  #endregion

  #region Constructors

  public CalletorMatch() { }
  #endregion

  #region Properties

  /// <summary>
  /// Outside network play this returns a fixed placeholder id; in network play it reads the
  /// opponent of CurrentMatch.
  /// </summary>
  public string OpponentId {
    get {
      if ( HakitsuManager.Get.CurrentGameMode != HakitsuManager.GameMode.NetworkPlay ) {
        return "player_2_id";
      }

      TurnBasedParticipant opponent = MatchManager.GetOpponent( CurrentMatch.Participants );
      return opponent.User.CalletorId;
    }
  }

  /// <summary>
  /// Falls back to "Unknown" when the opponent is missing or has an empty id, and to "no match
  /// data" when no match is loaded.
  /// </summary>
  public string OpponentAlias {
    get {
      if ( HakitsuManager.Get.CurrentGameMode != HakitsuManager.GameMode.NetworkPlay ) {
        return "player_2";
      }

      if ( CurrentMatch != null ) {
        TurnBasedParticipant opponent = MatchManager.GetOpponent( CurrentMatch.Participants );
        if ( opponent != null && !string.IsNullOrEmpty( opponent.User.CalletorId ) ) {
          return opponent.User.Username;
        } else {
          return "Unknown";
        }
      }
      return "no match data";
    }
  }

  /// <summary>
  /// Always false here; the matchmaking events also report false.
  /// </summary>
  public bool FirstParticipant {
    get { return false; }
  }

  public int MatchesLost {
    get { return mMatchesLost; }
  }

  public int OpenMatches {
    get { return mOpenMatches; }
  }

  public TurnBasedMatch CurrentMatch {
    get { return mCurrentMatch; }
  }

  #endregion

  #region Private Methods

  public bool IsLoadingMatches() {
    return mMatchesBeingLoaded.Count > 0;
  }

  private void OnListMatchesSucceeded(ListMatchesEventArgs e) {
    if ( ListMatchesSucceeded != null ) {
      ListMatchesSucceeded( this, e );
    }
  }

  private void OnListMatchesFailed(EventArgs e) {
    if ( ListMatchesFailed != null ) {
      ListMatchesFailed( this, e );
    }
  }

  private void OnMatchmakingFailed(EventArgs e) {
    if ( MatchmakingFailed != null ) {
      MatchmakingFailed( this, e );
    }
  }

  private void OnMatchmakingCancelled(EventArgs e) {
    if ( MatchmakingCancelled != null ) {
      MatchmakingCancelled( this, e );
    }
  }

  private void OnMatchmakingSucceeded(MatchmakingEventArgs e) {
    if ( MatchmakingSucceeded != null ) {
      MatchmakingSucceeded( this, e );
    }
  }

  private void OnMatchListRequestsSucceeded( EventArgsMatchListRequests e ) {
    if ( MatchListRequestsSucceeded != null ) {
      MatchListRequestsSucceeded( this, e );
    }
  }

  private void OnMatchListRequestsFailed( EventArgs e ) {
    if ( MatchListRequestsFailed != null ) {
      MatchListRequestsFailed( this, e );
    }
  }

  /// <summary>
  /// Reports the stored send result, or a not-completed default with turn 0 when no send stored
  /// one, then clears it so a later success cannot report it again.
  /// </summary>
  private void OnSendMoveSucceeded() {
    if ( mSendMoveEventArgs == null ) {
      mSendMoveEventArgs = new SendMoveEventArgs( MatchCompletionState.MatchNotCompleted, 0, CodingStyle.NotSet, string.Empty );
    }
    if ( SendMoveSucceeded != null ) {
      SendMoveSucceeded( this, mSendMoveEventArgs );
    }
    mSendMoveEventArgs = null;
  }

  private void OnSendMoveFailed(EventArgs e) {
    if ( SendMoveFailed != null ) {
      SendMoveFailed( this, e );
    }
  }
  private void OnLoadMatchSucceeded(LoadMatchEventArgs e) {
    if ( LoadMatchSucceeded != null ) {
      LoadMatchSucceeded( this, e );
    }
  }

  private void OnLoadMatchFailed(EventArgs e) {
    if ( LoadMatchFailed != null ) {
      LoadMatchFailed( this, e );
    }
  }

  private void Update() {
    
  }

  /// <summary>
  /// Skipped while a previous list is still being processed; the reply comes back through
  /// HandleLoadMatchesSuccess or HandleLoadMatchesFailure.
  /// </summary>
  public void ListMatches() {
    if ( mHandleLoadMatches ) {
      return;
    }
    CalletorClient.Get.SendMatchList();
  }

  public void ListRequests() {
    CalletorClient.Get.SendMatchListRequests();
  }

  /// <summary>
  /// Asks for open matches; the reply reaches HandleMatchListOpenSucceeded, which raises
  /// matchmaking success.
  /// </summary>
  public void FindMatch(MatchManager.Regions region) {
    CalletorClient.Get.SendMatchListOpen( 1, 180 );
  }

  /// <summary>
  /// A null or empty friendId creates an open match, otherwise a request goes to that friend;
  /// either reply surfaces as a send-move event.
  /// </summary>
  public void CreateMatch(MatchData data, string friendId) {
    if ( string.IsNullOrEmpty( friendId ) ) {
      CalletorClient.Get.SendMatchCreate( data );
    } else {
      CalletorClient.Get.SendMatchRequest( friendId, data );
    }
  }

  /// <summary>
  /// Joins by the id stored in data; the join reply is reported as a send-move event.
  /// </summary>
  public void JoinMatch(MatchData data) {
    CalletorClient.Get.SendMatchJoin( data.MatchId, data );
  }

  public void Decline( string matchId ) {
    CalletorClient.Get.SendMatchDecline( matchId );
  }

  /// <summary>
  /// Null data is ignored and raises no event; otherwise a not-completed result with the turn,
  /// coding style and arena is stored before the turn is sent.
  /// </summary>
  public void SendTurn(MatchData data) {
    if ( data == null ) {
      return;
    }
    mSendMoveEventArgs = new SendMoveEventArgs( MatchCompletionState.MatchNotCompleted, data.Turn, DojoManager.Get.GetCodingStyle(), data.MatchConfig.ArenaName );
    CalletorClient.Get.SendTurn( data.MatchId, data );
  }

  /// <summary>
  /// Ends the match by sending an acknowledgement; the result stored here decides what that
  /// acknowledgement's success event reports. CurrentMatch must be set, since its participants are
  /// read.
  /// </summary>
  public void SendEndMatch( MatchData data, bool matchWon ) {
    byte[] oldMatchData = MatchDataVersioning.ToByteArray( data );
    TurnBasedParticipant player = MatchManager.GetPlayer( mCurrentMatch.Participants );
    TurnBasedParticipant opponent = MatchManager.GetOpponent( mCurrentMatch.Participants );
    if ( matchWon ) {
      CalletorAnalytics.MatchWon( data.Turn );
      // A win over an opponent who resigned is stored only after turn 6. At turn 4 this method
      // stores nothing and the success reports whatever is pending, or the not-completed default;
      // at turn 7 it reports MatchWon. A win without a resignation is always stored.
      if ( !HasOpponentResigned() || data.Turn > 6 ) {
        mSendMoveEventArgs = new SendMoveEventArgs( MatchCompletionState.MatchWon, data.Turn, DojoManager.Get.GetCodingStyle(), data.MatchConfig.ArenaName );
      }
    } else {
      CalletorAnalytics.MatchLost();
      mSendMoveEventArgs = new SendMoveEventArgs( MatchCompletionState.MatchLost, data.Turn, DojoManager.Get.GetCodingStyle(), data.MatchConfig.ArenaName );
    }
    // The acknowledgement's reply comes back through the shared send-move handlers.
    CalletorClient.Get.SendAcknowledgement(data.MatchId);
  }

  /// <summary>
  /// Sends the resignation first. A loss is stored only from turn 6 on, whoever's turn it is, so a
  /// resignation at turn 5 reports the default not-completed result.
  /// </summary>
  public void SendResign(MatchData data) {
    CalletorClient.Get.SendResign(data.MatchId );

 
    if ( IsCurrentPlayersTurn() ) {
      if ( data.Turn >= 6 ) {
        mSendMoveEventArgs = new SendMoveEventArgs( MatchCompletionState.MatchLost, data.Turn, DojoManager.Get.GetCodingStyle(), data.MatchConfig.ArenaName );
      }
    } else {
      if ( data.Turn >= 6 ) {
        mSendMoveEventArgs = new SendMoveEventArgs( MatchCompletionState.MatchLost, data.Turn, DojoManager.Get.GetCodingStyle(), data.MatchConfig.ArenaName );
      }
    }
  }

  /// <summary>
  /// Stores a win result and sends the win together with the match data; CurrentMatch must be set.
  /// </summary>
  public void SendWon( MatchData data ) {
    TurnBasedParticipant player = MatchManager.GetPlayer(mCurrentMatch.Participants);
    mSendMoveEventArgs = new SendMoveEventArgs( MatchCompletionState.MatchWon, data.Turn, DojoManager.Get.GetCodingStyle(), data.MatchConfig.ArenaName );
    CalletorClient.Get.SendWin(data.MatchId, data);
  }

  /// <summary>
  /// False when no match is loaded or it has no current participant; otherwise compares the current
  /// participant with the signed-in player id.
  /// </summary>
  public bool IsCurrentPlayersTurn() {
    bool isTurn = mCurrentMatch != null && mCurrentMatch.CurrentParticipant != null && mCurrentMatch.CurrentParticipant == AuthenticationManager.Get.PlayerId;

    return isTurn;
  }

  /// <summary>
  /// Same test, but against the id carried in the match data instead of CurrentMatch.
  /// </summary>
  public bool IsCurrentPlayersTurn( MatchData data ) {
    return (data.CurrentPlayerId == AuthenticationManager.Get.PlayerId);
  }

  /// <summary>
  /// Requires a loaded match; true only for Ended status.
  /// </summary>
  public bool IsMatchOver() {
    bool MatchOver = mCurrentMatch.TurnBasedMatchStatus == TurnBasedMatchStatus.Ended;

    return MatchOver;
  }

  /// <summary>
  /// False when no match is loaded or it has no opponent entry.
  /// </summary>
  public bool HasOpponentResigned() {
    if(mCurrentMatch == null) {
      return false;
    }
    TurnBasedParticipant opponent = MatchManager.GetOpponent(mCurrentMatch.Participants);
    if(opponent == null) {
      return false;
    }
    return (opponent.TurnBasedMatchOutcome == TurnBasedMatchOutcome.Resigned);
  }

  /// <summary>
  /// Unlike HasOpponentResigned, this expects a player entry to exist once a match is loaded.
  /// </summary>
  public bool HasPlayerResigned() {
    if ( mCurrentMatch == null ) {
      return false;
    }
    TurnBasedParticipant player = MatchManager.GetPlayer( mCurrentMatch.Participants );
    return ( player.TurnBasedMatchOutcome == TurnBasedMatchOutcome.Resigned );
  }

  /// <summary>
  /// Ignores the call while another load is pending. The match becomes current before the request,
  /// so the failure path in HandleLoadMatchDataEvent can delete it by id.
  /// </summary>
  public void LoadMatch( TurnBasedMatch match ) {
    if ( mLoadMatchData ) {
      return;
    }
    mLoadMatchData = true;
    SetCurrentMatch( match );
    CalletorClient.Get.SendMatchLoad( match.MatchId );
  }

  /// <summary>
  /// Routes the create, join, win, turn, acknowledgement, resign and decline replies to the shared
  /// send-move handlers. Handlers added with += stack, so calling this twice without
  /// DetachFromEvents raises each event twice.
  /// </summary>
  public void AttachToEvents() {
    CalletorClient.Get.MatchCreateSucceeded += HandleEndTurnWithNextParticipantFinishedEvent;
    CalletorClient.Get.MatchCreateFailed += HandleEndTurnWithNextParticipantFailedEvent;

    CalletorClient.Get.MatchJoinSucceeded += HandleEndTurnWithNextParticipantFinishedEvent;
    CalletorClient.Get.MatchJoinFailed += HandleEndTurnWithNextParticipantFailedEvent;

    CalletorClient.Get.MatchListRequestsSucceeded += HandleMatchListRequestsSucceeded;
    CalletorClient.Get.MatchListRequestsFailed += HandleMatchListRequestsFailed;

    CalletorClient.Get.MatchesListSucceeded += HandleLoadMatchesSuccess;
    CalletorClient.Get.MatchesListFailed += HandleLoadMatchesFailure;

    CalletorClient.Get.MatchListOpenSucceeded +=HandleMatchListOpenSucceeded;
    CalletorClient.Get.MatchListOpenFailed +=HandleMatchListOpenFailed;

    CalletorClient.Get.MatchLoadSucceeded += HandleLoadMatchDataEvent;
    CalletorClient.Get.MatchLoadFailed += HandleLoadMatchDataFailedEvent;

    CalletorClient.Get.SendWinSucceeded += HandleEndTurnWithNextParticipantFinishedEvent;
    CalletorClient.Get.SendWinFailed += HandleEndTurnWithNextParticipantFailedEvent;

    CalletorClient.Get.SendTurnSucceeded += HandleEndTurnWithNextParticipantFinishedEvent;
    CalletorClient.Get.SendTurnFailed += HandleEndTurnWithNextParticipantFailedEvent;

    CalletorClient.Get.SendAcknowledgementSucceeded += HandleEndTurnWithNextParticipantFinishedEvent;
    CalletorClient.Get.SendAcknowledgementFailed += HandleEndTurnWithNextParticipantFailedEvent;

    CalletorClient.Get.SendResignSucceeded += HandleEndTurnWithNextParticipantFinishedEvent;
    CalletorClient.Get.SendResignFailed += HandleEndTurnWithNextParticipantFailedEvent;

    CalletorClient.Get.MatchRequestSucceeded += HandleMatchRequestSucceeded;
    CalletorClient.Get.MatchRequestFailed += HandleMatchRequestFailed;

    CalletorClient.Get.MatchDeclineSucceeded += HandleEndTurnWithNextParticipantFinishedEvent;
    CalletorClient.Get.MatchDeclineFailed += HandleEndTurnWithNextParticipantFailedEvent;
  }

  public void DetachFromEvents() {
    CalletorClient.Get.MatchCreateSucceeded -= HandleEndTurnWithNextParticipantFinishedEvent;
    CalletorClient.Get.MatchCreateFailed -= HandleEndTurnWithNextParticipantFailedEvent;
    
    CalletorClient.Get.MatchJoinSucceeded -= HandleEndTurnWithNextParticipantFinishedEvent;
    CalletorClient.Get.MatchJoinFailed -= HandleEndTurnWithNextParticipantFailedEvent;

    CalletorClient.Get.MatchListRequestsSucceeded -= HandleMatchListRequestsSucceeded;
    CalletorClient.Get.MatchListRequestsFailed -= HandleMatchListRequestsFailed;

    CalletorClient.Get.MatchesListSucceeded -= HandleLoadMatchesSuccess;
    CalletorClient.Get.MatchesListFailed -= HandleLoadMatchesFailure;

    CalletorClient.Get.MatchListOpenSucceeded -= HandleMatchListOpenSucceeded;
    CalletorClient.Get.MatchListOpenFailed -= HandleMatchListOpenFailed;

    CalletorClient.Get.SendWinSucceeded -= HandleEndTurnWithNextParticipantFinishedEvent;
    CalletorClient.Get.SendWinFailed -= HandleEndTurnWithNextParticipantFailedEvent;

    CalletorClient.Get.SendTurnSucceeded -= HandleEndTurnWithNextParticipantFinishedEvent;
    CalletorClient.Get.SendTurnFailed -= HandleEndTurnWithNextParticipantFailedEvent;

    CalletorClient.Get.SendAcknowledgementSucceeded -= HandleEndTurnWithNextParticipantFinishedEvent;
    CalletorClient.Get.SendAcknowledgementFailed -= HandleEndTurnWithNextParticipantFailedEvent;

    CalletorClient.Get.SendResignSucceeded -= HandleEndTurnWithNextParticipantFinishedEvent;
    CalletorClient.Get.SendResignFailed -= HandleEndTurnWithNextParticipantFailedEvent;

    CalletorClient.Get.MatchRequestSucceeded -= HandleMatchRequestSucceeded;
    CalletorClient.Get.MatchRequestFailed -= HandleMatchRequestFailed;

    CalletorClient.Get.MatchDeclineSucceeded -= HandleEndTurnWithNextParticipantFinishedEvent;
    CalletorClient.Get.MatchDeclineFailed -= HandleEndTurnWithNextParticipantFailedEvent;
  }

  /// <summary>
  /// Drops matches whose display status is Unknown before raising the list.
  /// </summary>
  private void LoadMatchDisplayInfo(List<TurnBasedMatch> matches) {
    List<MatchDisplayInfo> displayMatches = new List<MatchDisplayInfo>();

    foreach(TurnBasedMatch match in matches) {
      MatchDisplayInfo tempDisplayMatch = new MatchDisplayInfo(match);

      if ( tempDisplayMatch.MatchStatus != HakitsuStatus.Unknown ) {
        displayMatches.Add(tempDisplayMatch);
      }
    }

    ListMatchesEventArgs args = new ListMatchesEventArgs(displayMatches);
    OnListMatchesSucceeded(args );
  }

  /// <summary>
  /// The order matters: TimeoutMatches first sends timeouts and acknowledgements and drops those
  /// matches, RemoveUnwantedMatches then filters what is left, and the stats and display use the
  /// final list. Both filters rewrite the list in place, so args.Matches already holds the filtered
  /// matches.
  /// </summary>
  private void HandleLoadMatchesSuccess(object sender, EventArgsMatchesList args) {
    mHandleLoadMatches = true;
    List<TurnBasedMatch> matches = args.Matches;
    TimeoutMatches(matches);
    RemoveUnwantedMatches(matches);
    UpdateMatchStats(matches);
    LoadMatchDisplayInfo(args.Matches);
    mHandleLoadMatches = false;
  }

  private void HandleMatchListOpenFailed(object sender, EventArgsWebError e) {
    HakitsuManager.ShowGenericErrorMessages(e.ErrorId);
    OnMatchmakingFailed( new EventArgs() );
  }

  /// <summary>
  /// Picks the last open match in the reply; an empty reply still raises success, with null data.
  /// </summary>
  private void HandleMatchListOpenSucceeded(object sender, EventArgsMatchListOpen e) {
    if ( e.Matches.Count > 0 ) {
      MatchData data = e.Matches[e.Matches.Count - 1].GetMatchData();
      OnMatchmakingSucceeded( new MatchmakingEventArgs( false, data ) );
    } else {
      OnMatchmakingSucceeded( new MatchmakingEventArgs( false, null ) );
    }
  }

  private void HandleMatchListRequestsFailed(object sender, EventArgsWebError e) {
    HakitsuManager.ShowGenericErrorMessages(e.ErrorId);
    OnMatchListRequestsFailed( EventArgs.Empty );
  }

  private void HandleMatchListRequestsSucceeded( object sender, EventArgsMatchListRequests e ) {
    OnMatchListRequestsSucceeded( e );
  }

  private void HandleLoadMatchesFailure(object sender, EventArgsWebError args) {
    HakitsuManager.ShowGenericErrorMessages(args.ErrorId);
    OnListMatchesFailed( EventArgs.Empty );
  }

  private void HandleEndMatchInTurnWithMatchDataFailedEvent(string obj) {
    OnSendMoveFailed( EventArgs.Empty );
  }

  private void HandlEndMatchInTurnWithMatchDataFinishedEvent() {
    OnSendMoveSucceeded();
  }

  private void HandleMatchRequestSucceeded( object sender, EventArgsMessage e ) {
    OnSendMoveSucceeded();
  }

  private void HandleMatchRequestFailed( object sender, EventArgsWebError e ) {
    HakitsuManager.ShowGenericErrorMessages( e.ErrorId );
    OnSendMoveFailed( EventArgs.Empty );
  }

  /// <summary>
  /// Shared success handler for most client send operations.
  /// </summary>
  private void HandleEndTurnWithNextParticipantFinishedEvent(object sender, EventArgsMessage e) {
    OnSendMoveSucceeded();
  }

  private void HandleParticipantQuitInTurnFinishedEvent() {
    OnSendMoveSucceeded();
  }

  /// <summary>
  /// Shows the client's error and raises send-move failure; the stored send result is left as it
  /// is.
  /// </summary>
  private void HandleEndTurnWithNextParticipantFailedEvent( object sender, EventArgsWebError e ) {
    HakitsuManager.ShowGenericErrorMessages( e.ErrorId );
    OnSendMoveFailed( EventArgs.Empty );
  }

  private void HandleParticipantQuitInTurnFailedEvent(string obj) {
    OnSendMoveFailed( EventArgs.Empty );
  }

  private void HandleParticipantQuitOutOfTurnFinishedEvent() {
    OnSendMoveSucceeded();
  }

  private void HandleParticipantQuitOutOfTurnFailedEvent(string obj) {
    OnSendMoveFailed( EventArgs.Empty );
  }

  private void HandleMatchmakerCancelled() {
    OnMatchmakingCancelled( EventArgs.Empty );
  }

  private void HandleMatchmakerPlayerQuit(TurnBasedMatch obj) {
    OnMatchmakingCancelled( EventArgs.Empty );
  }

  private void HandleMatchmakerFailed(string obj) {
    OnMatchmakingFailed( EventArgs.Empty );
  }

  /// <summary>
  /// Acts only while a load is pending, and clears the flag before reporting.
  /// </summary>
  private void HandleLoadMatchDataFailedEvent( object sender, EventArgsWebError args ) {
    if ( !mLoadMatchData ) {
      return;
    }
    mLoadMatchData = false;

    HakitsuManager.ShowGenericErrorMessages( args.ErrorId );
    OnLoadMatchFailed( EventArgs.Empty );
  }

  private void HandleLoadMatchDataEvent( object sender, EventArgsMatchLoad args) {
    if ( !mLoadMatchData ) {
      return;
    }
    mLoadMatchData = false;

    // A null payload counts as a failure, while an empty one is passed on as a success with null
    // data.
    if (args.Match.Payload == null ) {
      HakitsuManager.ShowGenericErrorMessages( WebError.Http );
      OnLoadMatchFailed( EventArgs.Empty );
      return;
    } 

    if ( args.Match.Payload.Length == 0 ) {
      OnLoadMatchSucceeded( new LoadMatchEventArgs( null ) );
      return;
    }

    // When the payload does not decode, the match is deleted on the server by the id of
    // CurrentMatch, which LoadMatch set, before the failure is raised.
    MatchData data = args.Match.GetMatchData();
    if ( data == null ) {
      HakitsuManager.ShowGenericErrorMessages( WebError.Http );
      CalletorClient.Get.SendDevMatchDelete( mCurrentMatch.MatchId );
      OnLoadMatchFailed( EventArgs.Empty );
    } else {
      OnLoadMatchSucceeded( new LoadMatchEventArgs( data ) );
    }
  }

  /// <summary>
  /// Builds two fixed matches, "match 0" and "match 1". Each pairs the signed-in player with
  /// "player 0" or "player 1" and gives both sides bot configs 0 and 1.
  /// </summary>
  private ListMatchesResponse GenerateDummyListMatchesResponse() {
    ListMatchesResponse response = new ListMatchesResponse();

    for ( int i = 0; i < 2; ++i ) {
      MatchData match = new MatchData();
      match.MatchConfig = new MatchConfig();

      match.MatchId = string.Format( "match {0}", i );
      match.MatchState = new MatchState();

      PlayerConfig player1 = new PlayerConfig();
      player1.PlayerId = AuthenticationManager.Get.PlayerId;
      player1.Bots.Add( HakitsuManager.Get.GetBotConfigByIndex( 0 ).Clone() );
      player1.Bots.Add( HakitsuManager.Get.GetBotConfigByIndex( 1 ).Clone() );
      match.MatchConfig.Player.Add( player1 );

      PlayerConfig player2 = new PlayerConfig();
      player2.PlayerId = string.Format( "player {0}", i );

      player2.Bots.Add( HakitsuManager.Get.GetBotConfigByIndex( 0 ).Clone() );
      player2.Bots.Add( HakitsuManager.Get.GetBotConfigByIndex( 1 ).Clone() );
      match.MatchConfig.Player.Add( player2 );

      response.Matches.Add( match );
    }

    return response;
  }

  void SetCurrentMatch(TurnBasedMatch match) {
    mCurrentMatch = match;
  }

  /// <summary>
  /// Example: a list with one Won match, one Resigned match and one InProgress match whose current
  /// participant is the player gives won 1, lost 1, open 1. Lost, TimedOut and Resigned count as
  /// losses; other outcomes count toward neither total.
  /// </summary>
  void UpdateMatchStats( List<TurnBasedMatch> matches ) {
    mMatchesWon = 0;
    mMatchesLost = 0;
    mOpenMatches = 0;

    foreach ( TurnBasedMatch match in matches ) {
      TurnBasedParticipant player = MatchManager.GetPlayer( match.Participants );
      if ( player.TurnBasedMatchOutcome == TurnBasedMatchOutcome.Won ) {
        mMatchesWon++;
      } else if ( player.TurnBasedMatchOutcome == TurnBasedMatchOutcome.Lost
         || player.TurnBasedMatchOutcome == TurnBasedMatchOutcome.TimedOut
         || player.TurnBasedMatchOutcome == TurnBasedMatchOutcome.Resigned ) {
        mMatchesLost++;
      }

      bool isTurn = match.CurrentParticipant != null && match.CurrentParticipant == AuthenticationManager.Get.PlayerId;
      if ( ( match.TurnBasedMatchStatus == TurnBasedMatchStatus.InProgress )
        && ( isTurn ) ) {
        mOpenMatches++;
      }
    }
  }

  /// <summary>
  /// Keeps a match unless it is Declined, a Requested match waiting on someone else, an Ended match
  /// whose later last-turn time of the two participants is more than 21 days old, or any match with
  /// a TimedOut participant.
  /// </summary>
  void RemoveUnwantedMatches( List<TurnBasedMatch> matches ) {
    List<TurnBasedMatch> newList = new List<TurnBasedMatch>();
    foreach ( TurnBasedMatch match in matches ) {
      bool matchIsValid = true;

      if ( match.TurnBasedMatchStatus == TurnBasedMatchStatus.Ended ) {
        TurnBasedParticipant player = MatchManager.GetPlayer( match.Participants );
        TurnBasedParticipant opponent = MatchManager.GetOpponent( match.Participants );
        if ( opponent != null && player != null ) {
          // Times use the invariant yyyy/MM/dd HH:mm:ss format and are compared with UtcNow;
          // ParseExact throws on any other format. The later of the two turns is used: if one side
          // last moved 30 days ago and the other 10 days ago, 10 days counts and the match stays.
          DateTime oppLastTurn = DateTime.ParseExact( player.LastTurnDateTime, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture );
          DateTime plyLastTurn = DateTime.ParseExact( opponent.LastTurnDateTime, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture );
          oppLastTurn = DateTime.Compare( plyLastTurn, oppLastTurn ) > 0 ? plyLastTurn : oppLastTurn;
          TimeSpan timeSinceLastAction = DateTime.UtcNow - oppLastTurn;
          if ( timeSinceLastAction.TotalDays > 21 ) {
            continue;
          }
        }
      } else if ( match.TurnBasedMatchStatus == TurnBasedMatchStatus.Declined ) {
        continue;
      } else if ( match.TurnBasedMatchStatus == TurnBasedMatchStatus.Requested ) {
        if ( match.CurrentParticipant != AuthenticationManager.Get.PlayerId ) {
          continue;
        }
      }

      // Ended matches with a missing participant skip the age check but still face this test.
      foreach ( TurnBasedParticipant p in match.Participants ) {
        if ( p != null && p.TurnBasedMatchOutcome == TurnBasedMatchOutcome.TimedOut ) {
          matchIsValid = false;
          break;
        }
      }
      if ( matchIsValid ) {
        newList.Add( match );
      }
    }

    matches.Clear();
    matches.AddRange( newList );

  }

  /// <summary>
  /// Only InProgress matches with both participants are checked; all other matches are kept. If the
  /// opponent timed out, the player's side acknowledges it and the match is dropped. When it is not
  /// the player's turn and the wait is too long, a timeout is sent and the match is dropped.
  /// </summary>
  void TimeoutMatches( List<TurnBasedMatch> matches ) {
    List<TurnBasedMatch> newList = new List<TurnBasedMatch>();
    foreach ( TurnBasedMatch match in matches ) {
      bool skipMatch = false;
      if ( match.TurnBasedMatchStatus != TurnBasedMatchStatus.InProgress ) {
        skipMatch = true;
      }

      TurnBasedParticipant player = MatchManager.GetPlayer( match.Participants );
      TurnBasedParticipant opponent = MatchManager.GetOpponent( match.Participants );
      if ( opponent == null || player == null ) {
        skipMatch = true;
      }

      bool keepMatch = true;
      if ( !skipMatch ) {
        if ( opponent.TurnBasedMatchOutcome == TurnBasedMatchOutcome.TimedOut ) {
          CalletorAnalytics.MatchLostTimeout();
          CalletorClient.Get.SendAcknowledgement(match.MatchId  );
          keepMatch = false;
        } else {
          bool isTurn = match.CurrentParticipant == AuthenticationManager.Get.PlayerId;
          if ( !isTurn ) {

            DateTime creationTime = DateTime.ParseExact( match.CreationDateTime, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture );
            DateTime oppLastTurn = DateTime.ParseExact( player.LastTurnDateTime, "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture );
            // The wait runs from the later of creation time and the player's own last turn.
            // Example: created 20 days ago with the player's last turn 15 days ago gives 15 days,
            // above 14, so the match is timed out. With Debug2MinTimeout set, more than 2 minutes
            // is enough, since && binds tighter than ||.
            oppLastTurn = DateTime.Compare( creationTime, oppLastTurn ) > 0 ? creationTime : oppLastTurn;
            TimeSpan timeSinceLastAction = DateTime.UtcNow - oppLastTurn;
            if ( timeSinceLastAction.TotalDays > 14 ||  MatchManager.Get.Debug2MinTimeout && timeSinceLastAction.TotalMinutes > 2) {
              CalletorAnalytics.MatchWonTimeout();
              CalletorClient.Get.SendTimeout(match.MatchId  );
              keepMatch = false;
            }
          }
        }
      }
      if ( keepMatch ) {
        newList.Add( match );
      }
    }

    matches.Clear();
    matches.AddRange( newList );
  }
  #endregion
}
