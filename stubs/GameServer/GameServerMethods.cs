// Stand-in for the game's web service: the state it keeps (accounts, tokens, photos, friends, matches,
// scores, achievements) and one handler per method. Every handler runs under the server's one lock.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

public sealed partial class GameServer
{
    public sealed class Account
    {
        public string CalletorId, Email, Password, Username, FacebookId, GameCenterId, PhotoUrl;
        public LoginType LoginType;
        // Confirmed friends, requests this account made, accounts it blocked.
        public readonly HashSet<string> Friends = new HashSet<string>();
        public readonly HashSet<string> Asked = new HashSet<string>();
        public readonly HashSet<string> Blocked = new HashSet<string>();
        public readonly List<Achievement> Achievements = new List<Achievement>();
    }

    public sealed class Participant
    {
        public string CalletorId;
        public TurnBasedParticipantStatus Status;
        public TurnBasedMatchOutcome Outcome = TurnBasedMatchOutcome.InProgress;
        public DateTime LastTurn = DateTime.UtcNow;
    }

    public sealed class GameMatch
    {
        public string MatchId;
        public byte[] Payload;
        public TurnBasedMatchStatus Status;
        public readonly List<Participant> Participants = new List<Participant>();
        public string CurrentParticipant;
        public DateTime Created = DateTime.UtcNow;
        public string ReservedBy;
        public DateTime ReservedUntil;
    }

    public sealed class Score
    {
        public string CalletorId, Leaderboard, Value;
        public ScoreFormat Format;
        public DateTime Time = DateTime.UtcNow;
    }

    private static readonly HashSet<string> sWithoutToken = new HashSet<string> { "userInitialise", "passwordCreate", "passwordReset" };

    public readonly List<Account> Accounts = new List<Account>();
    public readonly Dictionary<string, string> Tokens = new Dictionary<string, string>();
    public readonly List<GameMatch> Matches = new List<GameMatch>();
    public readonly List<Score> Scores = new List<Score>();
    private readonly Dictionary<string, byte[]> mPhotos = new Dictionary<string, byte[]>();
    private readonly Dictionary<string, Func<Call, WebResponse>> mMethods;
    private int mNextId;

    private GameServer()
    {
        mMethods = new Dictionary<string, Func<Call, WebResponse>>
        {
            // Accounts
            { "passwordCreate", c => { c.Token = NewToken(CreateAccount(c["email"], c["pw"], c["name"])); return new PasswordCreateResponse(); } },
            { "userInitialise", UserInitialise },
            { "passwordReset", PasswordReset },
            { "passwordChange", c => { CheckPassword(c, "oldPassword"); c.Caller.Password = c["newPassword"]; return new PasswordChangeResponse(); } },
            { "emailChange", EmailChange },
            { "photoSet", PhotoSet },
            { "findByCalletorId", c => new FindByCalletorIdResponse { User = UserOf(c, Need(a => a.CalletorId == c["calletorId"], WebError.NoUserWithThisName)) } },
            { "findByEmail", c => new FindByEmailResponse { User = UserOf(c, Need(a => Same(a.Email, c["email"]), WebError.NoUserWithThisEmail)), Email = c["email"] } },
            { "findByFacebookId", c => new FindByFacebookIdResponse { User = UserOf(c, Need(a => a.FacebookId != null && a.FacebookId == c["facebookId"], WebError.NoUserWithThisName)) } },
            { "findByGameCenterId", c => new FindByGameCenterIdResponse { User = UserOf(c, Need(a => a.GameCenterId != null && a.GameCenterId == c["gameCenterId"], WebError.NoUserWithThisName)) } },
            { "findByUsername", FindByUsername },
            // Friends
            { "friendsList", c => new FriendsListResponse { List = Users(c, a => c.Caller.Friends.Contains(a.CalletorId)) } },
            { "friendListRequests", c => new FriendListRequestsResponse { List = Users(c, a => a.Asked.Contains(c.Caller.CalletorId)) } },
            { "friendListPending", c => new FriendListPendingResponse { List = Users(c, a => c.Caller.Asked.Contains(a.CalletorId)) } },
            { "friendAdd", FriendAdd },
            { "friendConfirm", FriendConfirm },
            { "friendRemove", c => { Unfriend(c.Caller, Friend(c)); return new FriendRemoveResponse { FriendId = c["friendId"] }; } },
            { "friendBlock", c => { Account f = Friend(c); Unfriend(c.Caller, f); c.Caller.Blocked.Add(f.CalletorId); return new FriendBlockResponse { FriendId = f.CalletorId }; } },
            { "friendsFind", FriendsFind },
            { "friendsImport", FriendsImport },
            // Matches
            { "matchCreate", c => new MatchCreateResponse { MatchId = NewMatch(c, TurnBasedMatchStatus.Open).MatchId } },
            { "matchRequest", MatchRequest },
            { "matchListOpen", MatchListOpen },
            { "matchListRequests", MatchListRequests },
            { "matchJoin", MatchJoin },
            { "matchDecline", MatchDecline },
            { "matchesList", MatchesList },
            { "matchLoad", c => new MatchLoadResponse { Match = ToMatch(FindMatch(c)) } },
            { "sendTurn", SendTurn },
            { "sendWin", c => new SendWinResponse { MatchId = Finish(c, TurnBasedMatchOutcome.Won, true) } },
            { "sendResign", c => new SendResignResponse { MatchId = Finish(c, TurnBasedMatchOutcome.Resigned, false) } },
            { "sendAcknowledgement", SendAcknowledgement },
            { "sendTimeout", SendTimeout },
            { "devMatchDelete", c => { Matches.Remove(FindMatch(c)); return new DevMatchDeleteResponse { MatchId = c["matchId"] }; } },
            { "devMatchDeleteAll", c => { Matches.RemoveAll(m => Find(m, c.Caller) != null); return new DevMatchDeleteAllResponse(); } },
            // Scores and achievements
            { "scoreReport", ScoreReport },
            { "scoreRetrieve", ScoreRetrieve },
            { "scoresRetrieveForPlayer", ScoresRetrieveForPlayer },
            { "achievementsReport", AchievementsReport },
            { "achievementsLoad", c => new AchievementsLoadResponse { List = c.Caller.Achievements.ToList() } },
            { "achievementsReset", c => { c.Caller.Achievements.Clear(); return new AchievementsResetResponse(); } },
        };
    }

    #region Accounts

    // The password is kept as posted (the client's MD5 hex).
    public Account CreateAccount(string email, string password, string username)
    {
        lock (mLock)
        {
            CheckEmail(email, null);
            if (username == null || !Regex.IsMatch(username, "^[a-zA-Z0-9_.-]+$"))
            {
                throw new WebFault(WebError.UsernameIsNotAcceptable, "User name is not acceptable");
            }
            if (Accounts.Any(a => Same(a.Username, username)))
            {
                throw new WebFault(WebError.UsernameExists, "User name exists");
            }
            return AddAccount(LoginType.Calletor, username, a => { a.Email = email; a.Password = password; });
        }
    }

    private WebResponse UserInitialise(Call c)
    {
        Account account;
        if (c["facebookId"] != null)
        {
            account = Accounts.Find(a => a.FacebookId == c["facebookId"]) ?? AddAccount(LoginType.Facebook, c["facebookName"], a => { a.FacebookId = c["facebookId"]; a.PhotoUrl = c["facebookPhotoUrl"]; });
        }
        else if (c["gameCenterId"] != null)
        {
            account = Accounts.Find(a => a.GameCenterId == c["gameCenterId"]) ?? AddAccount(LoginType.GameCenter, c["gameCenterName"], a => a.GameCenterId = c["gameCenterId"]);
        }
        else
        {
            account = Need(a => Same(a.Email, c["email"]) && a.Password == c["pw"], WebError.NoUserWithEmailPasswordPair);
        }
        c.Token = NewToken(account);
        return new UserInitialiseResponse { CalletorId = account.CalletorId, Username = account.Username, PhotoUrl = account.PhotoUrl };
    }

    // Sets a new random password; the mail that would carry it goes to standard output.
    private WebResponse PasswordReset(Call c)
    {
        Account account = Need(a => Same(a.Email, c["email"]), WebError.NoUserWithThisEmail);
        string password = Guid.NewGuid().ToString("N").Substring(0, 8);
        account.Password = Utils.Encrypt(password);
        Console.WriteLine("Password reset mail to " + account.Email + ": " + password);
        return new PasswordResetResponse();
    }

    private WebResponse EmailChange(Call c)
    {
        CheckPassword(c, "password");
        CheckEmail(c["newEmail"], c.Caller);
        c.Caller.Email = c["newEmail"];
        return new EmailChangeResponse { NewEmail = c.Caller.Email };
    }

    private WebResponse PhotoSet(Call c)
    {
        string key = c.Caller.CalletorId + "-" + (++mNextId);
        mPhotos[key] = c.Files.TryGetValue("photo", out byte[] photo) ? photo : new byte[0];
        c.Caller.PhotoUrl = c.BaseUrl + "photo/" + key;
        return new PhotoSetResponse { PhotoUrl = c.Caller.PhotoUrl };
    }

    private WebResponse FindByUsername(Call c)
    {
        string name = c["username"] ?? string.Empty;
        List<User> found = Users(c, a => a.Username != null && a.Username.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0);
        if (found.Count == 0)
        {
            throw new WebFault(WebError.NoUserWithThisName, "No user with this name");
        }
        return new FindByUsernameResponse { List = found.Take(int.Parse(c["rows"] ?? "10")).ToList() };
    }

    private Account AddAccount(LoginType loginType, string username, Action<Account> setup)
    {
        Account account = new Account { CalletorId = (++mNextId).ToString(), Username = username, LoginType = loginType };
        setup(account);
        Accounts.Add(account);
        return account;
    }

    private string NewToken(Account account)
    {
        string token = Guid.NewGuid().ToString("N");
        if (account != null)
        {
            Tokens[token] = account.CalletorId;
        }
        return token;
    }

    private Account SignedIn(string token)
    {
        if (token == null || !Tokens.ContainsKey(token))
        {
            throw new WebFault(WebError.Unknown, "Invalid security token");
        }
        return Accounts.Find(a => a.CalletorId == Tokens[token]);
    }

    // Valid, and not the address of another account.
    private void CheckEmail(string email, Account owner)
    {
        if (email == null || !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
        {
            throw new WebFault(WebError.EmailAdressIsInvalid, "Email address is invalid");
        }
        if (Accounts.Any(a => a != owner && Same(a.Email, email)))
        {
            throw new WebFault(WebError.UserAlreadyExists, "User already exists");
        }
    }

    private static void CheckPassword(Call c, string field)
    {
        if (c.Caller.Password == null || c.Caller.Password != c[field])
        {
            throw new WebFault(WebError.PasswordNotMatch, "Password does not match");
        }
    }

    private Account Need(Predicate<Account> match, WebError error)
    {
        Account account = Accounts.Find(match);
        if (account == null)
        {
            throw new WebFault(error, "No such user");
        }
        return account;
    }

    private Account ById(string calletorId)
    {
        return Need(a => a.CalletorId == calletorId, WebError.NoUserWithThisName);
    }

    private static bool Same(string a, string b)
    {
        return a != null && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }

    private static User UserOf(Call c, Account a)
    {
        return new User(a.CalletorId, a.Username, a.PhotoUrl, a.LoginType) { IsFriend = c.Caller != null && c.Caller.Friends.Contains(a.CalletorId) };
    }

    // Accounts the caller has not blocked.
    private List<User> Users(Call c, Predicate<Account> match)
    {
        return Accounts.Where(a => match(a) && !c.Caller.Blocked.Contains(a.CalletorId)).Select(a => UserOf(c, a)).ToList();
    }

    #endregion

    #region Friends

    private Account Friend(Call c)
    {
        Account friend = ById(c["friendId"]);
        if (friend == c.Caller)
        {
            throw new WebFault(WebError.Unknown, "That is the caller");
        }
        return friend;
    }

    private WebResponse FriendAdd(Call c)
    {
        Account friend = Friend(c);
        if (friend.Blocked.Contains(c.Caller.CalletorId))
        {
            throw new WebFault(WebError.FriendIsBlocked, "Friend is blocked");
        }
        if (c.Caller.Friends.Contains(friend.CalletorId))
        {
            throw new WebFault(WebError.IsAlreadyFriend, "Is already a friend");
        }
        c.Caller.Asked.Add(friend.CalletorId);
        return new FriendAddResponse { FriendId = friend.CalletorId };
    }

    private WebResponse FriendConfirm(Call c)
    {
        Account friend = Friend(c);
        if (!friend.Asked.Contains(c.Caller.CalletorId))
        {
            throw new WebFault(WebError.Unknown, "No friend request from that user");
        }
        Befriend(c.Caller, friend);
        return new FriendConfirmResponse { FriendId = friend.CalletorId };
    }

    private WebResponse FriendsFind(Call c)
    {
        HashSet<string> facebookIds = Split(c["facebookIds"]);
        HashSet<string> gameCenterIds = Split(c["gameCenterIds"]);
        return new FriendsFindResponse { List = Users(c, a => a != c.Caller && (facebookIds.Contains(a.FacebookId ?? string.Empty) || gameCenterIds.Contains(a.GameCenterId ?? string.Empty))) };
    }

    private WebResponse FriendsImport(Call c)
    {
        foreach (Account friend in Accounts.Where(a => a != c.Caller && Split(c["calletorIds"]).Contains(a.CalletorId)).ToList())
        {
            Befriend(c.Caller, friend);
        }
        return new FriendsImportResponse();
    }

    private static void Befriend(Account a, Account b)
    {
        Unfriend(a, b);
        a.Friends.Add(b.CalletorId);
        b.Friends.Add(a.CalletorId);
    }

    // Drops the friendship and the requests either way.
    private static void Unfriend(Account a, Account b)
    {
        a.Friends.Remove(b.CalletorId);
        b.Friends.Remove(a.CalletorId);
        a.Asked.Remove(b.CalletorId);
        b.Asked.Remove(a.CalletorId);
    }

    private static HashSet<string> Split(string list)
    {
        return new HashSet<string>((list ?? string.Empty).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0));
    }

    #endregion

    #region Matches

    // The caller is the first participant and moves first.
    private GameMatch NewMatch(Call c, TurnBasedMatchStatus status)
    {
        GameMatch match = new GameMatch { MatchId = "M" + (++mNextId), Payload = Payload(c), Status = status, CurrentParticipant = c.Caller.CalletorId };
        match.Participants.Add(new Participant { CalletorId = c.Caller.CalletorId, Status = TurnBasedParticipantStatus.Active });
        Matches.Add(match);
        return match;
    }

    private WebResponse MatchRequest(Call c)
    {
        Account opponent = ById(c["opponentId"]);
        GameMatch match = NewMatch(c, TurnBasedMatchStatus.Requested);
        match.Participants.Add(new Participant { CalletorId = opponent.CalletorId, Status = TurnBasedParticipantStatus.Invited });
        match.CurrentParticipant = opponent.CalletorId;
        return new MatchRequestResponse { OpponentId = opponent.CalletorId };
    }

    // Open matches of others that nobody else holds; the caller holds them for `reserve` seconds.
    private WebResponse MatchListOpen(Call c)
    {
        DateTime now = DateTime.UtcNow;
        List<GameMatch> open = Matches.Where(m => m.Status == TurnBasedMatchStatus.Open && m.Participants.Count == 1 && Find(m, c.Caller) == null && Free(m, c.Caller, now))
            .Take(int.Parse(c["rows"] ?? "1")).ToList();
        foreach (GameMatch match in open)
        {
            match.ReservedBy = c.Caller.CalletorId;
            match.ReservedUntil = now.AddSeconds(int.Parse(c["reserve"] ?? "0"));
        }
        return new MatchListOpenResponse { List = open.Select(ToMatch).ToList() };
    }

    private WebResponse MatchListRequests(Call c)
    {
        List<MatchRequest> requests = Matches.Where(m => m.Status == TurnBasedMatchStatus.Requested && m.CurrentParticipant == c.Caller.CalletorId)
            .Select(m => new MatchRequest { Match = ToMatch(m), User = UserOf(c, ById(m.Participants[0].CalletorId)) }).ToList();
        return new MatchListRequestsResponse { List = requests };
    }

    // From Open (not held by another) or Requested (the caller is the invitee); the payload says who moves.
    private WebResponse MatchJoin(Call c)
    {
        GameMatch match = FindMatch(c);
        Participant me = Find(match, c.Caller);
        if (match.Status == TurnBasedMatchStatus.Open && me == null && Free(match, c.Caller, DateTime.UtcNow))
        {
            me = new Participant { CalletorId = c.Caller.CalletorId };
            match.Participants.Add(me);
        }
        else if (match.Status != TurnBasedMatchStatus.Requested || me == null || me.Status != TurnBasedParticipantStatus.Invited)
        {
            throw new WebFault(WebError.Unknown, "The match cannot be joined");
        }
        match.Payload = Payload(c);
        me.Status = TurnBasedParticipantStatus.Active;
        me.LastTurn = DateTime.UtcNow;
        match.Status = TurnBasedMatchStatus.InProgress;
        match.CurrentParticipant = MatchDataVersioning.FromByteArray(match.Payload).CurrentPlayerId;
        return new MatchJoinResponse { MatchId = match.MatchId };
    }

    private WebResponse MatchDecline(Call c)
    {
        GameMatch match = FindMatch(c);
        Participant me = Me(match, c);
        me.Status = TurnBasedParticipantStatus.Declined;
        me.LastTurn = DateTime.UtcNow;
        match.Status = TurnBasedMatchStatus.Declined;
        return new MatchDeclineResponse { MatchId = match.MatchId };
    }

    // The caller's matches with any action in the last `days` days.
    private WebResponse MatchesList(Call c)
    {
        DateTime from = c["days"] == null ? DateTime.MinValue : DateTime.UtcNow.AddDays(-int.Parse(c["days"]));
        List<TurnBasedMatch> list = Matches.Where(m => Find(m, c.Caller) != null && m.Status != TurnBasedMatchStatus.Declined && m.Participants.Max(p => p.LastTurn) >= from)
            .Select(m => ToTurnBasedMatch(c, m)).ToList();
        return new MatchesListResponse { List = list };
    }

    private WebResponse SendTurn(Call c)
    {
        GameMatch match = FindMatch(c);
        Participant me = Me(match, c);
        if (match.Status != TurnBasedMatchStatus.InProgress || match.CurrentParticipant != me.CalletorId)
        {
            throw new WebFault(WebError.Unknown, "It is not the caller's turn");
        }
        match.Payload = Payload(c);
        Moved(match, me);
        return new SendTurnResponse { MatchId = match.MatchId };
    }

    // sendWin (with the last payload) and sendResign: the caller's outcome, the opponent to move. The
    // match stays in progress until the opponent acknowledges.
    private string Finish(Call c, TurnBasedMatchOutcome outcome, bool withPayload)
    {
        GameMatch match = FindMatch(c);
        Participant me = Me(match, c);
        if (withPayload)
        {
            match.Payload = Payload(c);
        }
        me.Outcome = outcome;
        Moved(match, me);
        return match.MatchId;
    }

    // Ends the match: the caller won if the opponent resigned, timed out or lost (or the caller had won).
    private WebResponse SendAcknowledgement(Call c)
    {
        GameMatch match = FindMatch(c);
        Participant me = Me(match, c);
        Participant other = match.Participants.Find(p => p != me);
        bool won = me.Outcome == TurnBasedMatchOutcome.Won || (other != null && (other.Outcome == TurnBasedMatchOutcome.Resigned || other.Outcome == TurnBasedMatchOutcome.TimedOut || other.Outcome == TurnBasedMatchOutcome.Lost));
        me.Outcome = won ? TurnBasedMatchOutcome.Won : TurnBasedMatchOutcome.Lost;
        me.LastTurn = DateTime.UtcNow;
        match.Status = TurnBasedMatchStatus.Ended;
        match.CurrentParticipant = null;
        return new SendAcknowledgementResponse { MatchId = match.MatchId };
    }

    // The participant whose turn it is times out; the caller wins.
    private WebResponse SendTimeout(Call c)
    {
        GameMatch match = FindMatch(c);
        Participant me = Me(match, c);
        Participant late = match.Participants.Find(p => p != me && p.CalletorId == match.CurrentParticipant);
        if (late == null)
        {
            throw new WebFault(WebError.Unknown, "The opponent is not to move");
        }
        late.Outcome = TurnBasedMatchOutcome.TimedOut;
        me.Outcome = TurnBasedMatchOutcome.Won;
        me.LastTurn = DateTime.UtcNow;
        match.Status = TurnBasedMatchStatus.Ended;
        match.CurrentParticipant = null;
        return new SendTimeoutResponse { MatchId = match.MatchId };
    }

    // The caller acted now; the opponent is to move.
    private static void Moved(GameMatch match, Participant me)
    {
        me.LastTurn = DateTime.UtcNow;
        Participant other = match.Participants.Find(p => p != me);
        match.CurrentParticipant = other == null ? null : other.CalletorId;
    }

    // The posted match data, which must read back as MatchData.
    private static byte[] Payload(Call c)
    {
        c.Files.TryGetValue("payload", out byte[] payload);
        MatchData data = null;
        try
        {
            data = MatchDataVersioning.FromByteArray(payload);
        }
        catch (Exception)
        {
        }
        if (data == null)
        {
            throw new WebFault(WebError.Unknown, "The payload is not match data");
        }
        return payload;
    }

    private GameMatch FindMatch(Call c)
    {
        GameMatch match = Matches.Find(m => m.MatchId == c["matchId"]);
        if (match == null)
        {
            throw new WebFault(WebError.Unknown, "No match with that id");
        }
        return match;
    }

    private static Participant Find(GameMatch match, Account account)
    {
        return match.Participants.Find(p => p.CalletorId == account.CalletorId);
    }

    private static Participant Me(GameMatch match, Call c)
    {
        Participant me = Find(match, c.Caller);
        if (me == null)
        {
            throw new WebFault(WebError.Unknown, "The caller is not in that match");
        }
        return me;
    }

    private static bool Free(GameMatch match, Account account, DateTime now)
    {
        return match.ReservedBy == null || match.ReservedBy == account.CalletorId || match.ReservedUntil < now;
    }

    private static Match ToMatch(GameMatch match)
    {
        return new Match { MatchId = match.MatchId, Payload = Convert.ToBase64String(match.Payload) };
    }

    private TurnBasedMatch ToTurnBasedMatch(Call c, GameMatch match)
    {
        TurnBasedMatch result = new TurnBasedMatch { MatchId = match.MatchId, TurnBasedMatchStatus = match.Status, CreationDateTime = Stamp(match.Created), CurrentParticipant = match.CurrentParticipant };
        result.Participants = match.Participants.Select(p => new TurnBasedParticipant { User = UserOf(c, ById(p.CalletorId)), TurnBasedParticipantStatus = p.Status, LastTurnDateTime = Stamp(p.LastTurn), TurnBasedMatchOutcome = p.Outcome }).ToList();
        return result;
    }

    private static string Stamp(DateTime time)
    {
        return time.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    #endregion

    #region Scores and achievements

    private WebResponse ScoreReport(Call c)
    {
        Score score = new Score { CalletorId = c.Caller.CalletorId, Leaderboard = c["leaderboardName"], Value = c["score"], Format = Enum.Parse<ScoreFormat>(c["scoreFormat"] ?? "Integer") };
        Number(score);
        Scores.Add(score);
        return new ScoreReportResponse();
    }

    // Each player's best score on the board within the window, ranked from 1; Start counts from 0.
    private WebResponse ScoreRetrieve(Call c)
    {
        string name = c["leaderboardName"];
        bool lowFirst = c["sortOrder"] == SortOrder.LowToHigh.ToString();
        bool friendsOnly = c["friendsOnly"] == bool.TrueString;
        DateTime from = c["timeScope"] == null ? DateTime.MinValue : DateTime.UtcNow.AddDays(-int.Parse(c["timeScope"]));
        List<Score> best = Scores.Where(s => s.Leaderboard == name && s.Time >= from && (!friendsOnly || s.CalletorId == c.Caller.CalletorId || c.Caller.Friends.Contains(s.CalletorId)))
            .OrderBy(s => lowFirst ? Number(s) : -Number(s)).GroupBy(s => s.CalletorId).Select(g => g.First()).ToList();
        List<LeaderboardResult> ranked = best.Select((s, i) => new LeaderboardResult { User = UserOf(c, ById(s.CalletorId)), Score = s.Value, Position = i + 1 }).ToList();
        Leaderboard board = new Leaderboard { Name = name, Format = best.Count > 0 ? best[0].Format : ScoreFormat.Integer, Start = int.Parse(c["start"] ?? "0"), Rows = int.Parse(c["rows"] ?? "0"), FriendsOnly = friendsOnly };
        board.Results = ranked.Skip(board.Start).Take(board.Rows).ToList();
        LeaderboardResult mine = ranked.Find(r => r.User.CalletorId == c.Caller.CalletorId);
        board.PlayerResult = mine == null ? null : new PlayerResult { LeaderboardResult = mine };
        return new ScoreRetrieveResponse { Leaderboard = board };
    }

    // The caller's highest score on each board.
    private WebResponse ScoresRetrieveForPlayer(Call c)
    {
        List<PlayerLeaderboardResult> list = Scores.Where(s => s.CalletorId == c.Caller.CalletorId).OrderBy(s => -Number(s)).GroupBy(s => s.Leaderboard)
            .Select(g => new PlayerLeaderboardResult { LeaderboardName = g.Key, Format = g.First().Format, Score = g.First().Value }).ToList();
        return new ScoresRetrieveForPlayerResponse { List = list };
    }

    private static double Number(Score score)
    {
        return double.Parse(score.Value, CultureInfo.InvariantCulture);
    }

    // Keeps the highest percentage reported; the client writes it in the invariant culture.
    private WebResponse AchievementsReport(Call c)
    {
        float percentage = float.Parse(c["percentageComplete"], CultureInfo.InvariantCulture);
        Achievement achievement = c.Caller.Achievements.Find(a => a.Name == c["achievementName"]);
        if (achievement == null)
        {
            achievement = new Achievement { Name = c["achievementName"] };
            c.Caller.Achievements.Add(achievement);
        }
        achievement.PercentageComplete = Math.Max(achievement.PercentageComplete, percentage);
        achievement.Complete = achievement.PercentageComplete >= 100f;
        return new AchievementsReportResponse { Achievement = achievement };
    }

    #endregion
}
