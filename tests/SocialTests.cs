using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Friends, Facebook import, leaderboards, achievements, share and review, news (jobs 29-34), from
// the start against the web service stand-in.
public abstract class SocialTest : GameTest
{
    protected GameServer Server;
    protected GameServer.Account Player;

    // Ada, who has played here before, signed in on the main menu; the other players' accounts
    // (name@mail.test) are on the server too.
    protected GameServer.Account[] SignedIn(params string[] others)
    {
        Server = StartServer();
        Player = Server.CreateAccount("ada@mail.test", Utils.Encrypt("password1"), "Ada");
        GameServer.Account[] accounts = others.Select(n => Server.CreateAccount(n.ToLower() + "@mail.test", Utils.Encrypt("pw"), n)).ToArray();
        PlayedBefore(() => LoginToken.Create("ada@mail.test", Utils.Encrypt("password1")));
        Boot();
        RunUntil(() => Showing("MainMenu"));
        return accounts;
    }

    protected static string[] Rows(string table)
    {
        return Scene(table).GetComponentsInChildren<Transform>().Where(t => t.parent == Scene(table).transform).Select(t => t.name).ToArray();
    }
}

public class NewsTests : SocialTest
{
    // Job 34: the main menu's news button lists the items of Text/News_en in the news menu's table.
    [Fact]
    public void NewsButtonListsTheNewsFile()
    {
        SignedIn();

        Open(Menu.MenuType.NewsMenu);

        Assert.True(Showing("NewsMenu"));
        UINewsItem[] rows = Scene("NewsMenu/Table").GetComponentsInChildren<UINewsItem>();
        Assert.Equal(new[] { "Welcome", "New challenges" }, rows.Select(r => r.LblTitle.text));
        Assert.Equal("NewsIconChallenges", rows[1].Icon.spriteName);
    }
}

public class FriendsTests : SocialTest
{
    internal const string Select = "FriendsMenu/SelectFriendsScreen/Panel/Table";
    private const string Search = "FriendsMenu/SearchFriendsScreen/Panel/Table";

    // Job 29: the friends menu lists friends and requests; a search by name finds a player to ask,
    // and a search by email then shows the request as made.
    [Fact]
    public void FriendsListedAndPlayersFoundByNameOrEmailAreAsked()
    {
        GameServer.Account[] others = SignedIn("Bob", "Cy", "Dee");
        Player.Friends.Add(others[0].CalletorId);
        others[0].Friends.Add(Player.CalletorId);
        others[1].Asked.Add(Player.CalletorId);

        Open(Menu.MenuType.FriendsMenu);
        RunUntil(() => Rows(Select).Length == 2);
        Assert.Equal(new[] { "AcceptFriendRequestCy", "FriendBob" }, Rows(Select).OrderBy(r => r));

        Tap("FriendsMenu/SearchTab");
        Type("FriendsMenu/SearchFriendsScreen/SearchField", "Dee");
        Tap("FriendsMenu/SearchFriendsScreen/SearchButton");
        RunUntil(() => Rows(Search).SequenceEqual(new[] { "FriendRequest" }));
        Tap(Search + "/FriendRequest/FriendRequestButton");
        RunUntil(() => Player.Asked.Contains(others[2].CalletorId));

        EngineLoop.RunFrames(30);
        Type("FriendsMenu/SearchFriendsScreen/SearchField", "\b\b\bdee@mail.test");
        Tap("FriendsMenu/SearchFriendsScreen/SearchButton");
        RunUntil(() => Rows(Search).SequenceEqual(new[] { "FriendAlreadyRequested" }));
        Assert.Equal(Text("FRIENDS_AREADY_REQUESTED"), Scene(Search + "/FriendAlreadyRequested/FriendRequestButton").GetComponentInChildren<UILabel>().text);
    }

    // Job 29, the asked player's side: accepting makes both friends, rejecting and blocking (after
    // the confirmation popup) drop the request from both players' lists.
    [Fact]
    public void RequestsAreAcceptedRejectedOrBlocked()
    {
        GameServer.Account[] others = SignedIn("Bob", "Cy", "Dee");
        foreach (GameServer.Account other in others)
        {
            other.Asked.Add(Player.CalletorId);
        }
        Open(Menu.MenuType.FriendsMenu);
        RunUntil(() => Rows(Select).Length == 3);

        Tap(Select + "/AcceptFriendRequestBob/AcceptFriendButton");
        RunUntil(() => Rows(Select).OrderBy(r => r).SequenceEqual(new[] { "AcceptFriendRequestCy", "AcceptFriendRequestDee", "FriendBob" }));
        Assert.Contains(Player.CalletorId, others[0].Friends);
        Assert.Contains(others[0].CalletorId, Player.Friends);

        foreach (string row in new[] { "AcceptFriendRequestCy/RejectFriendButton", "AcceptFriendRequestDee/BlockFriendButton" })
        {
            Tap(Select + "/" + row);
            Assert.True(Showing("RetryCancelPopUp"));
            Tap("RetryCancelPopUp/RetryButton");
        }
        RunUntil(() => Rows(Select).SequenceEqual(new[] { "FriendBob" }));
        Assert.Empty(others[1].Asked.Concat(others[2].Asked).Concat(Player.Friends.Where(f => f != others[0].CalletorId)));
        Assert.Contains(others[2].CalletorId, Player.Blocked);
    }
}

public class FacebookImportTests : SocialTest
{
    // Job 30: a Facebook player's import button finds the accounts of their Facebook friends and
    // makes them friends, listed in the friends menu.
    [Fact]
    public void FacebookFriendsWithAccountsAreImportedAndListed()
    {
        Environment.SetEnvironmentVariable("FACEBOOK_USER_ID", "fb-1");
        Environment.SetEnvironmentVariable("FACEBOOK_USER_NAME", "Ada Lovelace");
        Environment.SetEnvironmentVariable("FACEBOOK_FRIEND_IDS", "fb-2, fb-3,fb-9");
        Server = StartServer();
        PlayedBefore(() => LoginToken.CreateFromFacebook(new FacebookUserData { Id = "fb-1", Name = "Ada Lovelace" }));
        Player = Server.Accounts.Single();
        foreach (string name in new[] { "Bob", "Cy", "Dee" })
        {
            Server.CreateAccount(name + "@mail.test", "pw", name).FacebookId = name == "Dee" ? null : "fb-" + (name.Length);
        }
        Boot();
        RunUntil(() => Showing("MainMenu"));

        Open(Menu.MenuType.FriendsMenu);
        Assert.True(CalletorBehaviour.FindChild(Scene("FriendsMenu"), "AddFriends (FB/GC)").activeSelf);
        Host.Tap(CalletorBehaviour.FindChild(Scene("FriendsMenu"), "FacebookButton"));
        RunUntil(() => Rows(FriendsTests.Select).Length == 2);

        Environment.SetEnvironmentVariable("FACEBOOK_FRIEND_IDS", null);
        Assert.Equal(new[] { "FriendBob", "FriendCy" }, Rows(FriendsTests.Select).OrderBy(r => r));
        Assert.Equal(2, Player.Friends.Count);
    }
}


public class LeaderboardTests : SocialTest
{
    // Job 31: the lobby shows the player's wins; the leaderboards menu ranks each player's best
    // reported score, ten a page, over all time, a month, a day or among friends.
    [Fact]
    public void BoardsRankReportedScoresByTimeRangeFriendsAndPage()
    {
        GameServer.Account[] others = SignedIn(Enumerable.Range(0, 11).Select(i => "P" + i).ToArray());
        for (int i = 0; i < others.Length; i++)
        {
            Server.Scores.Add(new GameServer.Score { CalletorId = others[i].CalletorId, Leaderboard = "TOTAL_WINS", Value = (2 * i + 1).ToString() });
        }
        Server.Scores[10].Time = DateTime.UtcNow.AddDays(-2);
        Server.Scores[9].Time = DateTime.UtcNow.AddDays(-40);
        Server.Scores.Add(new GameServer.Score { CalletorId = Player.CalletorId, Leaderboard = "TOTAL_WINS", Value = "3" });
        Player.Friends.Add(others[0].CalletorId);

        Open(Menu.MenuType.LobbyMenu);
        RunUntil(() => Scene("LobbyMenu/VictoriesLabel").GetComponent<UILabel>().text == "3");
        RunCheat("AddScoreToTotalWins");
        RunUntil(() => Server.Scores.Any(s => s.CalletorId == Player.CalletorId && s.Leaderboard == "TOTAL_WINS" && s.Value == "4"));
        Open(Menu.MenuType.Leaderboards);
        RunUntil(() => Board().Length == 10 && Board()[7] == "8 ADA 4");
        Assert.Equal("TOTAL WINS", Scene("Leaderboards/Title").GetComponent<UILabel>().text);
        Assert.Equal("1 P8 17", Board()[0]);
        // The first three places pulse (gold, silver, bronze); the fourth does not.
        EngineLoop.RunFrames(10);
        Assert.Equal(new[] { true, true, true, false }, Scene("Leaderboards/EntriesPanel/Entries").GetComponentsInChildren<LeaderboardEntry>().Take(4).Select(e => e.Highlight.alpha > 0f));

        Tap("Leaderboards/ButtonTableHistory");
        RunUntil(() => Board()[9] == "10 ADA 4");
        Assert.Equal(new[] { "1 P10 21", "2 P9 19", "3 P8 17" }, Board().Take(3));
        GameObject panel = Scene("Leaderboards/EntriesPanel");
        panel.transform.localPosition = new Vector3(0f, 800f, 0f);
        EngineLoop.RunFrame();
        panel.transform.localPosition = new Vector3(0f, 300f, 0f);
        RunUntil(() => Board().SequenceEqual(new[] { "11 P1 3", "12 P0 1" }));

        Tap("Leaderboards/ButtonTableMonth");
        RunUntil(() => Board().Length == 10 && Board()[1] == "2 P8 17");
        Tap("Leaderboards/ButtonTableHistory");
        Tap("Leaderboards/FriendsOnly");
        RunUntil(() => Board().SequenceEqual(new[] { "1 ADA 4", "2 P0 1" }));
    }

    private static string[] Board()
    {
        return Scene("Leaderboards/EntriesPanel/Entries").GetComponentsInChildren<LeaderboardEntry>()
            .Select(e => e.Position.text + " " + e.UserName.text + " " + e.Score.text).ToArray();
    }
}

public class AchievementTests : SocialTest
{
    // Job 32: starting a match reports the start achievements, which are sent and then listed in
    // the achievements menu with their progress, points and totals.
    [Fact]
    public void StartedMatchIsReportedAndListedWithItsProgress()
    {
        SignedIn();
        Open(Menu.MenuType.LobbyMenu);
        Tap("LobbyMenu/CreateGameButton");
        Tap("NewGameMenu/StartButton");
        RunUntil(() => Player.Achievements.Count == 2);
        Assert.Equal(new[] { "START_MATCH_1 100", "START_MATCH_10 10" }, Player.Achievements.Select(a => a.Name + " " + a.PercentageComplete).OrderBy(a => a));

        Open(Menu.MenuType.Achievements);
        AchievementsEntry[] entries = Scene("Achievements/Entries").GetComponentsInChildren<AchievementsEntry>();
        Assert.Equal(15, entries.Length);
        Assert.Equal(new[] { "Tap to win", "Five up" }, entries.Take(2).Select(e => e.Title.text));
        Assert.Equal(new[] { 1f, 0.1f }, new[] { entries[3], entries[4] }.Select(e => e.Progress.fillAmount));
        Assert.Equal("Start 10 matches.", entries[4].Description.text);
        Assert.Equal("1/15", Scene("Achievements/Total").GetComponent<UILabel>().text);
        Assert.Equal("10", Scene("Achievements/Points").GetComponent<UILabel>().text);

        // In the next run they are loaded at sign-in: the menu's totals are right on its first
        // opening and a match started counts on from the first run's progress.
        ResetScene();
        Boot();
        RunUntil(() => PlayerManager.Get.IsPlayerLoaded && AchievementsManager.Get.AchievementsList.Count == 2);
        Open(Menu.MenuType.Achievements);
        Assert.Equal("1/15", Scene("Achievements/Total").GetComponent<UILabel>().text);
        Assert.Equal("10", Scene("Achievements/Points").GetComponent<UILabel>().text);
        Open(Menu.MenuType.LobbyMenu);
        Tap("LobbyMenu/CreateGameButton");
        Tap("NewGameMenu/StartButton");
        RunUntil(() => Player.Achievements.Any(a => a.Name == "START_MATCH_10" && a.PercentageComplete == 20));
    }
}

public class DojoAchievementTests : DojoTest
{
    // Job 32 in the Dojo: a valid line typed and a hack of the core are reported to the server.
    [Fact]
    public void AValidLineAndAHackAreReported()
    {
        GameServer.Account ada = Ada();
        Boot();
        RunUntil(() => PlayerManager.Get.IsPlayerLoaded);
        MatchData match = NewMatch(CodingStyle.FreeCoding);
        match.MatchState.CurrentBots[0].GridPosition = new Vector2Serializable(4, 1);
        PlayInDojo(match);

        Tap(Ui<SelectBot>("BotButtons/Bot0"));
        TypeLine(4, "Hack();");
        EngineLoop.RunFrame();
        Tap(Ui<ExecuteButton>("RightPanel/Content/Execute"));
        RunUntil(() => ada.Achievements.Count == 4);

        Assert.Equal(new[] { "CODE_LINES_FREE_CODING_100 1", "CODE_LINES_FREE_CODING_1000 0.1", "HACK_1 100", "HACK_25 4" },
            ada.Achievements.Select(a => a.Name + " " + a.PercentageComplete.ToString(System.Globalization.CultureInfo.InvariantCulture)).OrderBy(a => a));
    }
}

public class ReviewTests : DojoTest
{
    // Job 33: sending the turn that makes it the third asks for a review once; the pop-up's problem
    // answer leads to the feedback mail.
    [Fact]
    public void ThirdTurnSentPopsUpTheReviewWhoseProblemAnswerMailsFeedback()
    {
        SendTheThirdTurn();
        Assert.True(PlayerManager.Get.CurrentSaveData.FirstAskForReview);

        EtceteraAndroid.Mail = null;
        Tap(Ui<SendMessageOnClick>("Review/ReviewPopup/ProblemButton"));
        Tap(Ui<SendMessageOnClick>("Review/NegativeReview/EmailButton"));
        Assert.True(Ui("Review/NegativeReview").activeSelf);
        Assert.Equal("support@gamestudio.example", EtceteraAndroid.Mail[0]);
        Assert.Contains("Version: " + HakitsuManager.VersionNumber, EtceteraAndroid.Mail[2]);
    }

    // The review pop-up's like answer, then its review button, asks for the store review.
    [Fact]
    public void ReviewPopupsLikeAnswerAsksForTheStoreReview()
    {
        SendTheThirdTurn();
        EtceteraAndroid.Review = null;
        Tap(Ui<SendMessageOnClick>("Review/ReviewPopup/LikeButton"));
        Tap(Ui<SendMessageOnClick>("Review/PositiveReview/ReviewButton"));
        Assert.Equal(new[] { Text("REVIEW_TITLE"), Text("REVIEW_MSG") }, EtceteraAndroid.Review);
    }

    // A pass-and-play match at its second turn, played and sent, until the review pop-up shows.
    private void SendTheThirdTurn()
    {
        SignIn();
        PassAndPlay();
        MatchData match = NewMatch(CodingStyle.FreeCoding);
        match.Turn = 2;
        PlayInDojo(match);
        Assert.False(Ui("Review/ReviewPopup").activeSelf);

        PlayOneStep();
        RunUntil(() => Ui("Review/ReviewPopup").activeSelf);
    }
}

public class ShareTests : ChopShopTest
{
    // Job 33: the chop shop's share button writes the screenshot camera's picture, half the screen's
    // size, to fb.png and asks Facebook's share dialog to post it with the bot's name.
    [Fact]
    public void ShareButtonWritesTheScreenshotAndAsksTheShareDialog()
    {
        SignIn();
        EnterChopShop();
        Prime31.FacebookCombo.ShareDialog = null;

        Host.Tap(Find("ShareButton"));

        string file = Path.Combine(Application.persistentDataPath, "fb.png");
        Texture2D photo = new Texture2D();
        Assert.True(photo.LoadImage(File.ReadAllBytes(file)));
        Assert.Equal(new[] { 640, 360 }, new[] { photo.width, photo.height });
        Assert.Equal(Application.persistentDataPath + "/fb.png", Prime31.FacebookCombo.ShareDialog["picture"]);
        Assert.Contains(GUIChopShopBotSlotHandler.Get.GetActiveBotConfigsName(), (string)Prime31.FacebookCombo.ShareDialog["caption"]);
    }
}
