using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Matches between two players (jobs 11-18, the server side of 22 and 23), each player signed in from
// Host.Boot() in turn against the web service stand-in.
public class MatchTests : GameTest
{
    private GameServer mServer;
    private readonly HashSet<string> mPlayed = new HashSet<string>();

    // Job 12: the lobby's create button, the new-game menu's start: an open match with the setup.
    [Fact]
    public void CreateOpensAnOpenMatchAndReturnsToTheLobby()
    {
        SignIn("Ada");
        Lobby();
        Tap("LobbyMenu/CreateGameButton");
        Assert.True(Showing("NewGameMenu"));

        Tap("NewGameMenu/StartButton");
        RunUntil(() => HakitsuManager.Get.CurrentMenu == Menu.MenuType.LobbyMenu);

        GameServer.GameMatch match = mServer.Matches.Single();
        Assert.Equal(TurnBasedMatchStatus.Open, match.Status);
        Assert.Equal(AuthenticationManager.Get.PlayerId, match.CurrentParticipant);
    }

    // Job 11: with no open match the join button says so; with Ada's open match Bob's join opens the
    // new-game menu on it.
    [Fact]
    public void JoinFindsTheOtherPlayersOpenMatch()
    {
        SignIn("Ada");
        Lobby();
        Tap("LobbyMenu/JoinGameButton");
        RunUntil(() => !HakitsuManager.Get.IsMatchMaking);
        Assert.Equal(Text("LOBBY_JOIN_NOMATCH"), Message());
        Create();

        SignIn("Bob");
        Lobby();
        Tap("LobbyMenu/JoinGameButton");
        RunUntil(() => Showing("NewGameMenu"));

        Assert.Equal(mServer.Matches.Single().MatchId, Setup().MatchId);
        Assert.False(Scene("NewGameMenu/LabelSelectArena").activeSelf);
    }

    // Job 14: Bob joins Ada's open match from the new-game menu; the match is under way, Ada to move.
    [Fact]
    public void SecondPlayerJoinsAndTheCreatorMovesFirst()
    {
        SignIn("Ada");
        string ada = AuthenticationManager.Get.PlayerId;
        Lobby();
        Create();

        SignIn("Bob");
        Lobby();
        Tap("LobbyMenu/JoinGameButton");
        RunUntil(() => Showing("NewGameMenu"));
        Tap("NewGameMenu/StartButton");
        RunUntil(() => HakitsuManager.Get.CurrentMenu == Menu.MenuType.LobbyMenu);

        GameServer.GameMatch match = mServer.Matches.Single();
        Assert.Equal(TurnBasedMatchStatus.InProgress, match.Status);
        Assert.Equal(ada, match.CurrentParticipant);
        Assert.Equal(2, MatchDataVersioning.FromByteArray(match.Payload).MatchConfig.Player.Count);
    }

    // Job 15: bots 3 and 2 of the four saved, the second arena (a drag on the carousel), an unlocked
    // coding style (the two above the rank stay locked and take no tap) and the other mode all reach
    // the match sent.
    [Fact]
    public void MatchSetupChosenInTheMenuIsSent()
    {
        SignIn("Ada");
        Lobby();
        Tap("LobbyMenu/CreateGameButton");
        Tap("NewGameMenu/LeftBot1/Bot");
        Tap("NewGameMenu/BotSelection/BotChoice3");
        Tap("NewGameMenu/LeftBot2/Bot");
        Tap("NewGameMenu/BotSelection/BotChoice2");
        Host.Drag("NewGameMenu/SelectArenaScrollPanel", -250f, 0f);
        Tap("NewGameMenu/CheatsCenterBottomAnchor/AutoCompleteBoost");
        Assert.Throws<InvalidOperationException>(() => Tap("NewGameMenu/CheatsCenterBottomAnchor/AutoComplete"));
        Tap("NewGameMenu/MatchMode/MatchModeButton");
        Tap("NewGameMenu/StartButton");
        RunUntil(() => mServer.Matches.Count == 1);

        MatchConfig config = MatchDataVersioning.FromByteArray(mServer.Matches[0].Payload).MatchConfig;
        List<BotConfig> saved = PlayerManager.Get.CurrentSaveData.Robots;
        Assert.Equal(new[] { saved[3].Name, saved[2].Name }, config.Player[0].Bots.Select(b => b.Name));
        Assert.Equal("rig_arena", config.ArenaName);
        Assert.Equal(CodingStyle.AutoCompleteBoost, config.Player[0].CodingStyle);
        Assert.Equal(MatchModes.Blitzkrieg, config.MatchMode);
    }

    // Job 13: a friend row's tap opens the new-game menu for that friend; start sends the invitation.
    [Fact]
    public void FriendRowChallengesThatFriend()
    {
        SignIn("Bob");
        string bob = AuthenticationManager.Get.PlayerId;
        SignIn("Ada");
        GameObject row = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("FriendsMenu/Friend"));
        row.GetComponent<FriendRequestedUI>().Initialise(new User(bob, "Bob", null, LoginType.Calletor));

        Host.Tap(row);
        Tap("NewGameMenu/StartButton");
        RunUntil(() => mServer.Matches.Count == 1);

        Assert.Equal(TurnBasedMatchStatus.Requested, mServer.Matches[0].Status);
        Assert.Equal(bob, mServer.Matches[0].CurrentParticipant);
    }

    // Job 17: Bob declines one of Ada's two invitations (gone from his lobby; the server drops it from
    // both lists) and accepts the other into the new-game menu.
    [Fact]
    public void InvitationIsAcceptedOrDeclined()
    {
        SignIn("Bob");
        string bob = AuthenticationManager.Get.PlayerId;
        SignIn("Ada");
        Invite(bob);
        Invite(bob);

        SignIn("Bob");
        Lobby();
        Assert.Equal(new[] { "Ada", "Ada" }, Requests());
        Tap("LobbyMenu/EntriesScrollPanel/DragPanel/Container/Request1/DeclineButton");
        RunUntil(() => mServer.Matches[1].Status == TurnBasedMatchStatus.Declined && Requests().Length == 1);
        Tap("LobbyMenu/EntriesScrollPanel/DragPanel/Container/Request0/AcceptButton");
        Assert.True(Showing("NewGameMenu"));
        Assert.Equal(mServer.Matches[0].MatchId, Setup().MatchId);
    }

    // Job 16: each row's state from both lists, and a match stale for over two minutes timed out.
    [Fact]
    public void LobbyRowsShowEachMatchState()
    {
        SignIn("Bob");
        string bob = AuthenticationManager.Get.PlayerId;
        SignIn("Ada");
        Lobby();
        Create();
        Invite(bob);
        Create();
        Create();
        Create();
        SignIn("Bob");
        Join(2);
        Join(3);
        Join(4);
        SignIn("Ada");
        Play(3, m => MatchManager.Get.SendWon(m));
        Play(4, m => MatchManager.Get.SendTurn(m));
        mServer.Matches[4].Created = DateTime.UtcNow.AddMinutes(-3);
        mServer.Matches[4].Participants.ForEach(p => p.LastTurn = DateTime.UtcNow.AddMinutes(-3));
        MatchManager.Get.Debug2MinTimeout = true;
        Lobby();
        RunUntil(() => mServer.Matches[4].Status == TurnBasedMatchStatus.Ended);
        Assert.Equal(new[] { Text("MATCH_MATCHMAKING"), Text("MATCH_VICTORIOUS"), Text("MATCH_YOURTURN") }.OrderBy(t => t), Rows());

        SignIn("Bob");
        Play(3, m => MatchManager.Get.SendEndMatch(m, false));
        Lobby();
        Assert.Equal(new[] { "Ada" }, Requests());
        Assert.Equal(new[] { Text("MATCH_INVITED"), Text("MATCH_OPPONENTTURN"), Text("MATCH_DEFEATED") }.OrderBy(t => t), Rows());
    }

    // Job 18 and the server side of 22/23: a row's tap loads the match through the loading scene to
    // the Dojo; the turn sent there goes to Ada, whose resign makes Bob the victor.
    [Fact]
    public void RowOpensTheMatchInTheDojoAndTurnsPassToTheOther()
    {
        SignIn("Ada");
        Lobby();
        Create();
        SignIn("Bob");
        Join(0);
        SignIn("Ada");
        string ada = AuthenticationManager.Get.PlayerId;
        Lobby();
        Tap("LobbyMenu/EntriesScrollPanel/DragPanel/Container/Entry 0 Container");
        RunUntil(() => Application.loadedLevelName == "Dojo");
        Assert.Equal(mServer.Matches[0].MatchId, HakitsuManager.Get.CurrentMatchData.MatchId);

        MatchManager.Get.SendTurn(HakitsuManager.Get.CurrentMatchData);
        RunUntil(() => mServer.Matches[0].CurrentParticipant != ada);
        SignIn("Bob");
        Play(0, m => MatchManager.Get.SendResign(m));
        SignIn("Ada");
        Lobby();
        Assert.Equal(new[] { Text("MATCH_YOURTURN") }, Rows());
        Play(0, m => MatchManager.Get.SendEndMatch(m, true));
        Lobby();
        Assert.Equal(new[] { Text("MATCH_VICTORIOUS") }, Rows());
    }

    // The signed-in player creates an open match from the lobby's create button.
    private void Create()
    {
        int count = mServer.Matches.Count;
        Tap("LobbyMenu/CreateGameButton");
        Start(() => mServer.Matches.Count == count + 1);
    }

    // As a friend row's tap does.
    private void Invite(string friendId)
    {
        int count = mServer.Matches.Count;
        MenuManager.Get.EnterNewGameMenu(null, true, friendId);
        Start(() => mServer.Matches.Count == count + 1);
    }

    // The signed-in player joins that open match of the other player, as the join button does.
    private void Join(int index)
    {
        MenuManager.Get.EnterNewGameMenu(ToMatch(mServer.Matches[index]).GetMatchData(), true);
        Start(() => mServer.Matches[index].Status == TurnBasedMatchStatus.InProgress);
    }

    // The new-game menu's start, until the reply has taken the player back to the lobby.
    private void Start(Func<bool> sent)
    {
        Tap("NewGameMenu/StartButton");
        RunUntil(() => sent() && HakitsuManager.Get.CurrentMenu == Menu.MenuType.LobbyMenu);
    }

    private static Match ToMatch(GameServer.GameMatch match)
    {
        return new Match { MatchId = match.MatchId, Payload = Convert.ToBase64String(match.Payload) };
    }

    // Loads the match as a lobby row does and sends from it as the Dojo does, once the reply is in.
    private void Play(int index, Action<MatchData> send)
    {
        string id = mServer.Matches[index].MatchId;
        DateTime before = mServer.Matches[index].Participants.Max(p => p.LastTurn);
        Lobby();
        MatchData loaded = null;
        MatchManager.Get.LoadMatchSucceeded += (sender, e) => loaded = e.MatchData;
        MatchManager.Get.LoadMatch(LobbyRow(id));
        RunUntil(() => loaded != null);
        Dojo();
        send(loaded);
        RunUntil(() => mServer.Matches[index].Participants.Max(p => p.LastTurn) > before);
    }

    // The Dojo's manager, whose coding style the sends report; its turn stages are not run here.
    private static void Dojo()
    {
        if (DojoManager.Get == null)
        {
            new GameObject("DojoManager").AddComponent<DojoManager>().enabled = false;
        }
    }

    private static TurnBasedMatch LobbyRow(string matchId)
    {
        foreach (LoadMatchOnClick row in Scene("LobbyMenu/EntriesScrollPanel/DragPanel/Container").GetComponentsInChildren<LoadMatchOnClick>())
        {
            TurnBasedMatch match = (TurnBasedMatch)typeof(LoadMatchOnClick).GetField("mMatch", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(row);
            if (match.MatchId == matchId)
            {
                return match;
            }
        }
        return null;
    }

    // The match rows' state labels (in name order: rows of the same second sort either way) and the
    // invitation rows' names.
    private static string[] Rows()
    {
        return Scene("LobbyMenu/EntriesScrollPanel/DragPanel/Container").GetComponentsInChildren<LoadMatchOnClick>()
            .Select(r => r.transform.Find("battleReadyButton/battleReadyLabel").GetComponent<UILabel>().text).OrderBy(t => t).ToArray();
    }

    private static string[] Requests()
    {
        return Scene("LobbyMenu/EntriesScrollPanel/DragPanel/Container").GetComponentsInChildren<AnswerInvite>()
            .Select(r => r.transform.Find("UsernameLabel").GetComponent<UILabel>().text).ToArray();
    }

    private static MatchData Setup()
    {
        return (MatchData)typeof(NewGameMenu).GetField("mInitialMatchData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(NewGameMenu.Get);
    }

    // Signs the player in from Boot() with the stored token (an account on the stand-in, made once).
    private void SignIn(string name)
    {
        if (mServer == null)
        {
            mServer = StartServer();
        }
        string email = name.ToLower() + "@mail.test";
        ResetScene();
        if (mPlayed.Add(name))
        {
            mServer.CreateAccount(email, Utils.Encrypt("pw"), name);
            PlayedBefore(() => LoginToken.Create(email, Utils.Encrypt("pw")));
        }
        else
        {
            LoginToken.Create(email, Utils.Encrypt("pw"));
        }
        Boot();
        RunUntil(() => AuthenticationManager.Get.IsAuthenticated() && HakitsuManager.Get.CurrentMenu == Menu.MenuType.MainMenu);
    }

    // The lobby, once both lists have come back.
    private void Lobby()
    {
        Open(Menu.MenuType.LobbyMenu);
        RunUntil(() => Ready("mListMatchesReady") && Ready("mListRequestsReady"));
    }

    private static bool Ready(string flag)
    {
        return (bool)typeof(LobbyMenu).GetField(flag, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(LobbyMenu.Get);
    }
}
