/*
 * Gives the game one shared object for every request it makes to its web service, and turns each
 * reply into an event on that object. Nothing is stored between calls, so sends are independent
 * and their results arrive only through the events, never as return values. Some inputs are
 * prepared here before sending: typed passwords go through Utils.Encrypt, a photo is read from
 * disk, match data becomes bytes through MatchDataVersioning, and a leaderboard time scope becomes
 * a day count. Not every send reports back. The timeout and dev-delete sends attach no handlers,
 * and the score and achievement reports attach only a success handler, so some outcomes never
 * reach subscribers.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Client facade of the game's web service. Each SendX creates its WebMethod, re-raises that
/// method's Succeeded and Failed through this client's events (with the client as sender) and
/// sends the request.
/// </summary>
public class CalletorClient
{
    #region Singleton

    /// <summary>
    /// Null until Get is first read. After that the same instance serves every caller, since
    /// nothing in this class resets it.
    /// </summary>
    private static CalletorClient sInstance = null;

    public static CalletorClient Get
    {
        get
        {
            // The null check makes repeated reads of Get return one shared instance. Subscribers
            // must attach to that instance, because the events live on it.
            if (sInstance == null)
            {
                sInstance = new CalletorClient();
            }
            return sInstance;
        }
    }

    /// <summary>
    /// Private so that Get is the only way to obtain a client, which keeps all subscriptions on one
    /// object.
    /// </summary>
    private CalletorClient()
    {
    }

    #endregion

    #region Delegates

    /// <summary>
    /// Inside this class, this nested delegate hides System.EventHandler. The events declared with
    /// it, and the matching Raise overload, use this type, which has the same (object, EventArgs)
    /// shape.
    /// </summary>
    public delegate void EventHandler(object sender, EventArgs e);
    /// <summary>
    /// Every Failed event uses this delegate, so all failures carry EventArgsWebError whatever the
    /// request was.
    /// </summary>
    public delegate void EventHandlerError(object sender, EventArgsWebError e);
    public delegate void EventHandlerMessage(object sender, EventArgsMessage e);
    public delegate void EventHandlerFindUser(object sender, EventArgsFindUser e);
    public delegate void EventHandlerFindUsers(object sender, EventArgsFindUsers e);
    public delegate void EventHandlerFriendsList(object sender, EventArgsFriendsList e);
    public delegate void EventHandlerMatchesList(object sender, EventArgsMatchesList e);
    public delegate void EventHandlerMatchListOpen(object sender, EventArgsMatchListOpen e);
    public delegate void EventHandlerMatchListRequests(object sender, EventArgsMatchListRequests e);
    public delegate void EventHandlerMatchLoad(object sender, EventArgsMatchLoad e);
    public delegate void EventHandlerScoreRetrieve(object sender, EventArgsScoreRetrieve e);
    public delegate void EventHandlerScoresRetrieveForPlayer(object sender, EventArgsScoresRetrieveForPlayer e);
    public delegate void EventHandlerUserInitialise(object sender, EventArgsUserInitialise e);
    public delegate void EventHandlerAchievementsLoad(object sender, AchievementsLoadedEventArgs e);

    #endregion

    #region Events

    /// <summary>
    /// Events come in Succeeded/Failed pairs per kind of request, and the sender is always this
    /// client. If two sends of the same kind overlap, a subscriber can tell their replies apart
    /// only from the event data.
    /// </summary>
    public event EventHandlerUserInitialise UserInitialiseSucceeded;
    public event EventHandlerError UserInitialiseFailed;
    public event EventHandler PasswordCreateSucceeded;
    public event EventHandlerError PasswordCreateFailed;
    public event EventHandler PasswordChangeSucceeded;
    public event EventHandlerError PasswordChangeFailed;
    public event EventHandler PasswordResetSucceeded;
    public event EventHandlerError PasswordResetFailed;
    public event EventHandlerMessage EmailChangeSucceeded;
    public event EventHandlerError EmailChangeFailed;
    public event EventHandlerMessage PhotoSetSucceeded;
    public event EventHandlerError PhotoSetFailed;

    /// <summary>
    /// The id, email and Facebook lookups reply with a single-user EventArgsFindUser, while the
    /// username search replies with EventArgsFindUsers.
    /// </summary>
    public event EventHandlerFindUser FindByCalletorIdSucceeded;
    public event EventHandlerError FindByCalletorIdFailed;
    public event EventHandlerFindUser FindByEmailSucceeded;
    public event EventHandlerError FindByEmailFailed;
    public event EventHandlerFindUser FindByFacebookIdSucceeded;
    public event EventHandlerError FindByFacebookIdFailed;
    public event EventHandlerFindUsers FindByUsernameSucceeded;
    public event EventHandlerError FindByUsernameFailed;
    public event EventHandlerMessage FriendAddSucceeded;
    public event EventHandlerError FriendAddFailed;
    public event EventHandlerMessage FriendBlockSucceeded;
    public event EventHandlerError FriendBlockFailed;
    public event EventHandlerMessage FriendConfirmSucceeded;
    public event EventHandlerError FriendConfirmFailed;
    public event EventHandlerMessage FriendRemoveSucceeded;
    public event EventHandlerError FriendRemoveFailed;
    /// <summary>
    /// The friends list, pending list, requests list and Facebook friend search all reply with
    /// EventArgsFriendsList and differ only in which request was sent.
    /// </summary>
    public event EventHandlerFriendsList FriendsListSucceeded;
    public event EventHandlerError FriendsListFailed;
    public event EventHandlerFriendsList FriendListPendingSucceeded;
    public event EventHandlerError FriendListPendingFailed;
    public event EventHandlerFriendsList FriendListRequestsSucceeded;
    public event EventHandlerError FriendListRequestsFailed;
    public event EventHandlerFriendsList FriendsFindSucceeded;
    public event EventHandlerError FriendsFindFailed;
    public event EventHandler FriendsImportSucceeded;
    public event EventHandlerError FriendsImportFailed;

    public event EventHandlerMatchesList MatchesListSucceeded;
    public event EventHandlerError MatchesListFailed;
    public event EventHandlerMatchListOpen MatchListOpenSucceeded;
    public event EventHandlerError MatchListOpenFailed;
    public event EventHandlerMatchListRequests MatchListRequestsSucceeded;
    public event EventHandlerError MatchListRequestsFailed;
    public event EventHandlerMatchLoad MatchLoadSucceeded;
    public event EventHandlerError MatchLoadFailed;
    public event EventHandlerMessage MatchCreateSucceeded;
    public event EventHandlerError MatchCreateFailed;
    public event EventHandlerMessage MatchRequestSucceeded;
    public event EventHandlerError MatchRequestFailed;
    public event EventHandlerMessage MatchJoinSucceeded;
    public event EventHandlerError MatchJoinFailed;
    public event EventHandlerMessage MatchDeclineSucceeded;
    public event EventHandlerError MatchDeclineFailed;
    /// <summary>
    /// Turn, win, resign and acknowledgement each report success with an EventArgsMessage.
    /// </summary>
    public event EventHandlerMessage SendTurnSucceeded;
    public event EventHandlerError SendTurnFailed;
    public event EventHandlerMessage SendWinSucceeded;
    public event EventHandlerError SendWinFailed;
    public event EventHandlerMessage SendResignSucceeded;
    public event EventHandlerError SendResignFailed;
    public event EventHandlerMessage SendAcknowledgementSucceeded;
    public event EventHandlerError SendAcknowledgementFailed;

    /// <summary>
    /// Score and achievement reports have only a Succeeded event, and their senders attach no
    /// failure handler, so a failed report raises nothing here.
    /// </summary>
    public event EventHandler ScoreReportSucceeded;
    public event EventHandlerScoreRetrieve ScoreRetrieveSucceeded;
    public event EventHandlerError ScoreRetrieveFailed;
    public event EventHandlerScoresRetrieveForPlayer ScoresRetrieveForPlayerSucceeded;
    public event EventHandlerError ScoresRetrieveForPlayerFailed;
    public event EventHandler AchievementReportSucceeded;
    public event EventHandlerAchievementsLoad AchievementsLoadSucceeded;
    public event EventHandlerError AchievementsLoadFailed;
    public event EventHandler AchievementsResetSucceeded;
    public event EventHandlerError AchievementsResetFailed;

    #endregion

    #region Account

    /// <summary>
    /// Takes an already encrypted password, unlike SendPasswordChange and SendEmailChange, which
    /// encrypt here; a plain password passed in would be sent as it is.
    /// </summary>
    public void SendUserInitialise(string email, string encryptedPassword)
    {
        NewUserInitialise().Send(email, encryptedPassword);
    }

    public void SendUserInitialiseFb(FacebookUserData data)
    {
        NewUserInitialise().SendFb(data);
    }

    public void SendUserInitialiseGC(GameCenterUserData data)
    {
        NewUserInitialise().SendGC(data);
    }

    /// <summary>
    /// Shared by the email, Facebook and Game Center sign-ins, so all three raise
    /// UserInitialiseSucceeded or UserInitialiseFailed. Only the Send variant called on the result
    /// differs.
    /// </summary>
    UserInitialise NewUserInitialise()
    {
        UserInitialise method = new UserInitialise();
        // The request's own sender is discarded and Raise substitutes this client, so handlers
        // always see the client as sender.
        method.Succeeded += (sender, e) => Raise(UserInitialiseSucceeded, e);
        method.Failed += (sender, e) => Raise(UserInitialiseFailed, e);
        return method;
    }

    /// <summary>
    /// As with sign-in, the password must arrive already encrypted; the email and username are
    /// passed through unchanged.
    /// </summary>
    public void SendPasswordCreate(string email, string encryptedPassword, string username)
    {
        PasswordCreate method = new PasswordCreate();
        method.Succeeded += (sender, e) => Raise(PasswordCreateSucceeded, e);
        method.Failed += (sender, e) => Raise(PasswordCreateFailed, e);
        method.Send(email, encryptedPassword, username);
    }

    // The profile screen passes the typed passwords; the service takes them hashed like the ones
    // sent at sign-in.
    public void SendPasswordChange(string oldPassword, string newPassword)
    {
        PasswordChange method = new PasswordChange();
        method.Succeeded += (sender, e) => Raise(PasswordChangeSucceeded, e);
        method.Failed += (sender, e) => Raise(PasswordChangeFailed, e);
        method.Send(Utils.Encrypt(oldPassword), Utils.Encrypt(newPassword));
    }

    public void SendPasswordReset(string email)
    {
        PasswordReset method = new PasswordReset();
        method.Succeeded += (sender, e) => Raise(PasswordResetSucceeded, e);
        method.Failed += (sender, e) => Raise(PasswordResetFailed, e);
        method.Send(email);
    }

    public void SendEmailChange(string newEmail, string password)
    {
        EmailChange method = new EmailChange();
        method.Succeeded += (sender, e) => Raise(EmailChangeSucceeded, e);
        method.Failed += (sender, e) => Raise(EmailChangeFailed, e);
        // Only the password is encrypted; the new email is sent as typed.
        method.Send(newEmail, Utils.Encrypt(password));
    }

    public void SendPhotoSet(string pathToJPG)
    {
        PhotoSet method = new PhotoSet();
        method.Succeeded += (sender, e) => Raise(PhotoSetSucceeded, e);
        method.Failed += (sender, e) => Raise(PhotoSetFailed, e);
        // The whole file is read synchronously before anything is sent. If the path cannot be
        // read, File.ReadAllBytes throws here and neither photo event is raised.
        method.Send(File.ReadAllBytes(pathToJPG));
    }

    #endregion

    #region Friends

    public void SendFindByCalletorId(string calletorId)
    {
        FindByCalletorId method = new FindByCalletorId();
        method.Succeeded += (sender, e) => Raise(FindByCalletorIdSucceeded, e);
        method.Failed += (sender, e) => Raise(FindByCalletorIdFailed, e);
        method.Send(calletorId);
    }

    public void SendFindByEmail(string email)
    {
        FindByEmail method = new FindByEmail();
        method.Succeeded += (sender, e) => Raise(FindByEmailSucceeded, e);
        method.Failed += (sender, e) => Raise(FindByEmailFailed, e);
        method.Send(email);
    }

    public void SendFindByFacebookId(string facebookId)
    {
        FindByFacebookId method = new FindByFacebookId();
        method.Succeeded += (sender, e) => Raise(FindByFacebookIdSucceeded, e);
        method.Failed += (sender, e) => Raise(FindByFacebookIdFailed, e);
        method.Send(facebookId);
    }

    /// <summary>
    /// maxResults is forwarded as given, with no check here.
    /// </summary>
    public void SendFindByUsername(string username, int maxResults)
    {
        FindByUsername method = new FindByUsername();
        method.Succeeded += (sender, e) => Raise(FindByUsernameSucceeded, e);
        method.Failed += (sender, e) => Raise(FindByUsernameFailed, e);
        method.Send(username, maxResults);
    }

    public void SendFriendAdd(string friendId)
    {
        FriendAdd method = new FriendAdd();
        method.Succeeded += (sender, e) => Raise(FriendAddSucceeded, e);
        method.Failed += (sender, e) => Raise(FriendAddFailed, e);
        method.Send(friendId);
    }

    public void SendFriendBlock(string friendId)
    {
        FriendBlock method = new FriendBlock();
        method.Succeeded += (sender, e) => Raise(FriendBlockSucceeded, e);
        method.Failed += (sender, e) => Raise(FriendBlockFailed, e);
        method.Send(friendId);
    }

    public void SendFriendConfirm(string friendId)
    {
        FriendConfirm method = new FriendConfirm();
        method.Succeeded += (sender, e) => Raise(FriendConfirmSucceeded, e);
        method.Failed += (sender, e) => Raise(FriendConfirmFailed, e);
        method.Send(friendId);
    }

    public void SendFriendRemove(string friendId)
    {
        FriendRemove method = new FriendRemove();
        method.Succeeded += (sender, e) => Raise(FriendRemoveSucceeded, e);
        method.Failed += (sender, e) => Raise(FriendRemoveFailed, e);
        method.Send(friendId);
    }

    public void SendFriendsList()
    {
        FriendsList method = new FriendsList();
        method.Succeeded += (sender, e) => Raise(FriendsListSucceeded, e);
        method.Failed += (sender, e) => Raise(FriendsListFailed, e);
        method.Send();
    }

    public void SendFriendListPending()
    {
        FriendListPending method = new FriendListPending();
        method.Succeeded += (sender, e) => Raise(FriendListPendingSucceeded, e);
        method.Failed += (sender, e) => Raise(FriendListPendingFailed, e);
        method.Send();
    }

    public void SendFriendListRequests()
    {
        FriendListRequests method = new FriendListRequests();
        method.Succeeded += (sender, e) => Raise(FriendListRequestsSucceeded, e);
        method.Failed += (sender, e) => Raise(FriendListRequestsFailed, e);
        method.Send();
    }

    public void SendFriendsFindFacebook(List<string> facebookIds)
    {
        FriendsFind method = new FriendsFind();
        method.Succeeded += (sender, e) => Raise(FriendsFindSucceeded, e);
        method.Failed += (sender, e) => Raise(FriendsFindFailed, e);
        // Uses the request's SendFindFacebook entry, which takes the list of Facebook ids. Results
        // come back as a friends list on FriendsFindSucceeded.
        method.SendFindFacebook(facebookIds);
    }

    public void SendFriendsImport(List<string> calletorIds)
    {
        FriendsImport method = new FriendsImport();
        method.Succeeded += (sender, e) => Raise(FriendsImportSucceeded, e);
        method.Failed += (sender, e) => Raise(FriendsImportFailed, e);
        method.Send(calletorIds);
    }

    #endregion

    #region Matches

    public void SendMatchList()
    {
        MatchesList method = new MatchesList();
        method.Succeeded += (sender, e) => Raise(MatchesListSucceeded, e);
        method.Failed += (sender, e) => Raise(MatchesListFailed, e);
        method.Send();
    }

    public void SendMatchListOpen(int maxResults, int reserveDuration)
    {
        MatchListOpen method = new MatchListOpen();
        method.Succeeded += (sender, e) => Raise(MatchListOpenSucceeded, e);
        method.Failed += (sender, e) => Raise(MatchListOpenFailed, e);
        method.Send(maxResults, reserveDuration);
    }

    public void SendMatchListRequests()
    {
        MatchListRequests method = new MatchListRequests();
        method.Succeeded += (sender, e) => Raise(MatchListRequestsSucceeded, e);
        method.Failed += (sender, e) => Raise(MatchListRequestsFailed, e);
        method.Send();
    }

    public void SendMatchLoad(string matchId)
    {
        MatchLoad method = new MatchLoad();
        method.Succeeded += (sender, e) => Raise(MatchLoadSucceeded, e);
        method.Failed += (sender, e) => Raise(MatchLoadFailed, e);
        method.Send(matchId);
    }

    public void SendMatchCreate(MatchData data)
    {
        MatchCreate method = new MatchCreate();
        method.Succeeded += (sender, e) => Raise(MatchCreateSucceeded, e);
        method.Failed += (sender, e) => Raise(MatchCreateFailed, e);
        // The match is converted to bytes by MatchDataVersioning at call time, so changes made to
        // data after this call are not part of the request. Request, join, turn and win use the
        // same conversion.
        method.Send(MatchDataVersioning.ToByteArray(data));
    }

    public void SendMatchRequest(string opponentId, MatchData data)
    {
        MatchRequestMessage method = new MatchRequestMessage();
        method.Succeeded += (sender, e) => Raise(MatchRequestSucceeded, e);
        method.Failed += (sender, e) => Raise(MatchRequestFailed, e);
        // Sends the opponent id together with the match bytes, whereas create sends only the
        // match.
        method.Send(opponentId, MatchDataVersioning.ToByteArray(data));
    }

    public void SendMatchJoin(string matchId, MatchData data)
    {
        MatchJoin method = new MatchJoin();
        method.Succeeded += (sender, e) => Raise(MatchJoinSucceeded, e);
        method.Failed += (sender, e) => Raise(MatchJoinFailed, e);
        // Join, turn and win send the match id with the match bytes; decline, resign and
        // acknowledgement send the id alone.
        method.Send(matchId, MatchDataVersioning.ToByteArray(data));
    }

    public void SendMatchDecline(string matchId)
    {
        MatchDecline method = new MatchDecline();
        method.Succeeded += (sender, e) => Raise(MatchDeclineSucceeded, e);
        method.Failed += (sender, e) => Raise(MatchDeclineFailed, e);
        method.Send(matchId);
    }

    public void SendTurn(string matchId, MatchData data)
    {
        SendTurn method = new SendTurn();
        method.Succeeded += (sender, e) => Raise(SendTurnSucceeded, e);
        method.Failed += (sender, e) => Raise(SendTurnFailed, e);
        method.Send(matchId, MatchDataVersioning.ToByteArray(data));
    }

    public void SendWin(string matchId, MatchData data)
    {
        SendWin method = new SendWin();
        method.Succeeded += (sender, e) => Raise(SendWinSucceeded, e);
        method.Failed += (sender, e) => Raise(SendWinFailed, e);
        method.Send(matchId, MatchDataVersioning.ToByteArray(data));
    }

    public void SendResign(string matchId)
    {
        SendResign method = new SendResign();
        method.Succeeded += (sender, e) => Raise(SendResignSucceeded, e);
        method.Failed += (sender, e) => Raise(SendResignFailed, e);
        method.Send(matchId);
    }

    public void SendAcknowledgement(string matchId)
    {
        SendAcknowledgement method = new SendAcknowledgement();
        method.Succeeded += (sender, e) => Raise(SendAcknowledgementSucceeded, e);
        method.Failed += (sender, e) => Raise(SendAcknowledgementFailed, e);
        method.Send(matchId);
    }

    /// <summary>
    /// Fire and forget: no handlers are attached, so the caller learns nothing about the outcome.
    /// The two dev deletes below work the same way.
    /// </summary>
    public void SendTimeout(string matchId)
    {
        new SendTimeout().Send(matchId);
    }

    public void SendDevMatchDelete(string matchId)
    {
        new DevMatchDelete().Send(matchId);
    }

    public void SendDevMatchDeleteAll()
    {
        new DevMatchDeleteAll().Send();
    }

    #endregion

    #region Scores and achievements

    public void SendScoreReport(string leaderboardName, int score)
    {
        ScoreReport method = new ScoreReport();
        method.Succeeded += (sender, e) => Raise(ScoreReportSucceeded, e);
        // The score is sent as text tagged ScoreFormat.Integer; for example, 1500 goes as "1500".
        method.Send(leaderboardName, ScoreFormat.Integer, score.ToString());
    }

    public void SendScoreRetrieve(string leaderboardName, int start, int rows, TimeScope timeScope, SortOrder sortOrder, bool friendsOnly)
    {
        ScoreRetrieve method = new ScoreRetrieve();
        method.Succeeded += (sender, e) => Raise(ScoreRetrieveSucceeded, e);
        method.Failed += (sender, e) => Raise(ScoreRetrieveFailed, e);
        // The TimeScope is reduced to a day count before sending; for example, TimeScope.Month
        // becomes 30.
        method.Send(leaderboardName, start, rows, NumDays(timeScope), sortOrder, friendsOnly);
    }

    // ScoreRetrieve takes a day count, where 0 means no time limit.
    static int NumDays(TimeScope timeScope)
    {
        switch (timeScope)
        {
            case TimeScope.Today:
                return 1;
            case TimeScope.Month:
                return 30;
            // Every scope other than Today and Month maps to 0, the unlimited range.
            default:
                return 0;
        }
    }

    public void SendScoresRetrieveForPlayer()
    {
        ScoresRetrieveForPlayer method = new ScoresRetrieveForPlayer();
        method.Succeeded += (sender, e) => Raise(ScoresRetrieveForPlayerSucceeded, e);
        method.Failed += (sender, e) => Raise(ScoresRetrieveForPlayerFailed, e);
        method.Send();
    }

    public void SendAchievementReport(string achievementName, float percentageComplete)
    {
        AchievementsReport method = new AchievementsReport();
        method.Succeeded += (sender, e) => Raise(AchievementReportSucceeded, e);
        // percentageComplete is forwarded unchanged, with no range enforced here.
        method.Send(achievementName, percentageComplete);
    }

    public void SendAchievementsLoad()
    {
        AchievementsLoad method = new AchievementsLoad();
        method.Succeeded += (sender, e) => Raise(AchievementsLoadSucceeded, e);
        method.Failed += (sender, e) => Raise(AchievementsLoadFailed, e);
        method.Send();
    }

    public void SendAchievementsReset()
    {
        AchievementsReset method = new AchievementsReset();
        method.Succeeded += (sender, e) => Raise(AchievementsResetSucceeded, e);
        method.Failed += (sender, e) => Raise(AchievementsResetFailed, e);
        method.Send();
    }

    #endregion

    #region Raising

    // The handler is read when the reply arrives, so subscriptions made after the send still hear
    // it.
    void Raise(EventHandler handler, EventArgs e)
    {
        // A null handler means nobody is subscribed, so the reply is dropped without error.
        if (handler != null) handler(this, e);
    }

    /// <summary>
    /// One overload is needed per delegate type, because each event has its own delegate type. The
    /// lambdas in the SendX methods pick the overload from the event they name.
    /// </summary>
    void Raise(EventHandlerError handler, EventArgsWebError e)
    {
        if (handler != null) handler(this, e);
    }

    void Raise(EventHandlerMessage handler, EventArgsMessage e)
    {
        if (handler != null) handler(this, e);
    }

    void Raise(EventHandlerFindUser handler, EventArgsFindUser e)
    {
        if (handler != null) handler(this, e);
    }

    void Raise(EventHandlerFindUsers handler, EventArgsFindUsers e)
    {
        if (handler != null) handler(this, e);
    }

    void Raise(EventHandlerFriendsList handler, EventArgsFriendsList e)
    {
        if (handler != null) handler(this, e);
    }

    void Raise(EventHandlerMatchesList handler, EventArgsMatchesList e)
    {
        if (handler != null) handler(this, e);
    }

    void Raise(EventHandlerMatchListOpen handler, EventArgsMatchListOpen e)
    {
        if (handler != null) handler(this, e);
    }

    void Raise(EventHandlerMatchListRequests handler, EventArgsMatchListRequests e)
    {
        if (handler != null) handler(this, e);
    }

    void Raise(EventHandlerMatchLoad handler, EventArgsMatchLoad e)
    {
        if (handler != null) handler(this, e);
    }

    void Raise(EventHandlerScoreRetrieve handler, EventArgsScoreRetrieve e)
    {
        if (handler != null) handler(this, e);
    }

    void Raise(EventHandlerScoresRetrieveForPlayer handler, EventArgsScoresRetrieveForPlayer e)
    {
        if (handler != null) handler(this, e);
    }

    void Raise(EventHandlerUserInitialise handler, EventArgsUserInitialise e)
    {
        if (handler != null) handler(this, e);
    }

    void Raise(EventHandlerAchievementsLoad handler, AchievementsLoadedEventArgs e)
    {
        if (handler != null) handler(this, e);
    }

    #endregion
}
