using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests : GameTest
{
    [Fact]
    public void Explore()
    {
        GameServer server = StartServer();
        GameServer.Account ada = server.CreateAccount("ada@mail.test", Utils.Encrypt("pw"), "Ada");
        SignIn("ada@mail.test");
        MenuManager.Get.ChangeMenuTo(Menu.MenuType.LobbyMenu);
        EngineLoop.RunFrames(5);
        Tap("LobbyMenu/CreateGameButton");
        EngineLoop.RunFrames(5);
    }

    private void SignIn(string email)
    {
        PlayedBefore(() => LoginToken.Create(email, Utils.Encrypt("pw")));
        Host.Boot();
        RunUntil(() => AuthenticationManager.Get.IsAuthenticated() && HakitsuManager.Get.CurrentMenu == Menu.MenuType.MainMenu);
    }
}
