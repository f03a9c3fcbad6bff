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

    // Signs the player in from Boot() with the stored token (an account on the stand-in, made once).
    private void SignIn(string name)
    {
        if (mServer == null)
        {
            mServer = StartServer();
        }
        string email = name.ToLower() + "@mail.test";
        if (mPlayed.Add(name))
        {
            mServer.CreateAccount(email, Utils.Encrypt("pw"), name);
            PlayedBefore(() => LoginToken.Create(email, Utils.Encrypt("pw")));
        }
        else
        {
            ResetScene();
            LoginToken.Create(email, Utils.Encrypt("pw"));
        }
        Host.Boot();
        RunUntil(() => AuthenticationManager.Get.IsAuthenticated() && HakitsuManager.Get.CurrentMenu == Menu.MenuType.MainMenu);
    }

    // The lobby, once both lists have come back.
    private void Lobby()
    {
        MenuManager.Get.ChangeMenuTo(Menu.MenuType.LobbyMenu);
        RunUntil(() => Ready("mListMatchesReady") && Ready("mListRequestsReady"));
    }

    private static bool Ready(string flag)
    {
        return (bool)typeof(LobbyMenu).GetField(flag, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(LobbyMenu.Get);
    }
}
