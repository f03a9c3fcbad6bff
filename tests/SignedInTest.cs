using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

// Tests that need a signed-in player: an account on the web service stand-in, the persistent
// managers, the sign-in.
public abstract class SignedInTest : GameTest
{
    // The persistent managers in boot order, then sign-in with the stored token until the save is
    // loaded. In the editor, so that a new player is not sent straight into the first bootcamp challenge.
    protected void StartAndSignIn()
    {
        Environment.SetEnvironmentVariable("GAME_EDITOR", "1");
        Spawn<HakitsuManager>("HakitsuManager");
        Spawn<TextManager>("TextManager");
        Spawn<WebTestHarness>("WebTestHarness");
        Spawn<WeaponManager>("WeaponManager");
        Spawn<NotificationsManager>("NotificationsManager");
        Spawn<AuthenticationManager>("AuthenticationManager");
        Spawn<IapManager>("IapManager");
        Spawn<PurchaseManager>("PurchaseManager");
        Spawn<PlayerManager>("PlayerManager");
        EngineLoop.RunFrame();
        AuthenticationManager.Get.Authenticate();
        for (int i = 0; i < 500 && PlayerManager.Get.CurrentSaveData == null; i++)
        {
            EngineLoop.RunFrame();
            Thread.Sleep(2);
        }
        Assert.NotNull(PlayerManager.Get.CurrentSaveData);
    }

    // The debug settings page, started: the game mode and region lists, and the list of cheats.
    protected static SettingPage BuildSettingPage()
    {
        GameObject dojo = new GameObject("DojoSpecific");
        Child(Child(dojo, "GameMode"), "Popup List").AddComponent<UIPopupList>();
        Child(Child(dojo, "Regions"), "Popup List").AddComponent<UIPopupList>();
        GameObject row = new GameObject("CheatRow");
        Child(row, "Label").AddComponent<UILabel>();
        Child(row, "Background").AddComponent<UISlicedSprite>();
        row.AddComponent<CheatListViewItem>();
        UIGrid grid = Spawn<UIGrid>("CheatGrid", g => g.gameObject.AddComponent<CheatListView>());
        grid.gameObject.AddComponent<UIPanel>();
        SettingPage page = Spawn<SettingPage>("SettingPage", p => { p.CheatItemPrefab = row; p.CheatUIGrid = grid; p.ColorListViewItemSelected = Color.red; p.PlayerId = Child(dojo, "PlayerId").AddComponent<UIInput>(); p.CalletorId = Child(dojo, "CalletorId").AddComponent<UIInput>(); });
        EngineLoop.RunFrame();
        return page;
    }

    // An account on the web service stand-in, and the login token the game signs in with.
    protected GameServer.Account SignUpAda()
    {
        GameServer.Account ada = StartServer().CreateAccount("ada@mail.test", Utils.Encrypt("pw"), "Ada");
        LoginToken.Create("ada@mail.test", Utils.Encrypt("pw"));
        return ada;
    }
}
