using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

public class SignedInPlayerTests : SignedInTest
{
    [Fact]
    public void SignInWritesEncryptedSaveAndPurchasesThatReadBack()
    {
        GameServer.Account ada = SignUpAda();
        StartAndSignIn();

        Assert.Equal(ada.CalletorId, AuthenticationManager.Get.PlayerId);
        string[] files = PlayerFiles();
        Assert.Equal(2, files.Length);
        Assert.All(files, f => Assert.DoesNotContain("Version", File.ReadAllText(f)));
        string[] bots = PlayerManager.Get.CurrentSaveData.Robots.Select(r => r.Name).ToArray();
        Assert.Equal(4, bots.Length);
        EngineLoop.RunFrame();
        uint credits = PurchaseManager.Get.GetCurrentCodingCredits();

        ResetScene();
        StartAndSignIn();

        Assert.Equal(bots, PlayerManager.Get.CurrentSaveData.Robots.Select(r => r.Name));
        Assert.Equal(credits, PurchaseManager.Get.GetCurrentCodingCredits());
        Assert.Equal(files, PlayerFiles());
    }

    // Debug settings page: every public static method of Cheats is a row; tapping a row selects it
    // and the cheat button, a SendMessageOnClick to the list, runs it.
    [Fact]
    public void CheatPickedFromTheSettingsListRunsOnTheCheatButton()
    {
        SignUpAda();
        StartAndSignIn();
        Spawn<MatchManager>("MatchManager");
        uint credits = PurchaseManager.Get.GetCurrentCodingCredits();
        GameObject dojo = new GameObject("DojoSpecific");
        Child(Child(dojo, "GameMode"), "Popup List").AddComponent<UIPopupList>();
        Child(Child(dojo, "Regions"), "Popup List").AddComponent<UIPopupList>();
        GameObject row = new GameObject("CheatRow");
        Child(row, "Label").AddComponent<UILabel>();
        Child(row, "Background").AddComponent<UISlicedSprite>();
        row.AddComponent<CheatListViewItem>();
        UIGrid grid = Spawn<UIGrid>("CheatGrid", g => g.gameObject.AddComponent<CheatListView>());
        grid.gameObject.AddComponent<UIPanel>();
        Spawn<SettingPage>("SettingPage", p => { p.CheatItemPrefab = row; p.CheatUIGrid = grid; p.ColorListViewItemSelected = Color.red; p.PlayerId = Child(dojo, "PlayerId").AddComponent<UIInput>(); p.CalletorId = Child(dojo, "CalletorId").AddComponent<UIInput>(); });
        SendMessageOnClick cheatButton = Spawn<SendMessageOnClick>("CheatButton", b => b.Message = new Message { MethodName = "InvokeCheat", MessageRecipient = grid.gameObject });
        EngineLoop.RunFrame();

        CheatListViewItem[] rows = grid.GetComponentsInChildren<CheatListViewItem>();
        Assert.Equal(typeof(Cheats).GetMethods(BindingFlags.Public | BindingFlags.Static).Length, rows.Length);
        CheatListViewItem give = rows.Single(r => r.GetComponentInChildren<UILabel>().text == "Give1000CC");
        give.SendMessage("OnClick");
        cheatButton.SendMessage("OnClick");
        EngineLoop.RunFrame();

        Assert.Equal(Color.red, give.BackGround.color);
        Assert.Equal(credits + 1000, PurchaseManager.Get.GetCurrentCodingCredits());
        Assert.False(PurchaseManager.Get.TestAllItemsPurchased);
        Player player = Serialization.FromFile<Players>(Path.Combine(Application.persistentDataPath, "Players.xml")).PlayerList[0];
        string purchasesFile = Path.Combine(Application.persistentDataPath, player.PurchasesFilename);
        Assert.Equal(credits + 1000, PurchasesVersioning.FromFile(purchasesFile, true).CurrentCodingCredits);
    }

    // The save and purchases files, beside the login token.
    private static string[] PlayerFiles()
    {
        return Directory.GetFiles(Application.persistentDataPath, "*.enc").Where(f => !f.EndsWith("LoginToken.enc")).OrderBy(f => f).ToArray();
    }

    // An account on the web service stand-in, and the login token the game signs in with.
    private GameServer.Account SignUpAda()
    {
        GameServer.Account ada = StartServer().CreateAccount("ada@mail.test", Utils.Encrypt("pw"), "Ada");
        LoginToken.Create("ada@mail.test", Utils.Encrypt("pw"));
        return ada;
    }
}

public class VersioningTests : GameTest
{
    private const string OldBot =
        "<Robots><BotConfig><WeaponAttached xsi:type=\"RocketWeapon\"><WeaponFunctions>" +
        "<WeaponFunction><FunctionName>StrongPunch</FunctionName></WeaponFunction>" +
        "<WeaponFunction><FunctionName>Punch</FunctionName><MoveTypeName>AttackCode</MoveTypeName></WeaponFunction>" +
        "</WeaponFunctions></WeaponAttached></BotConfig></Robots>";

    // Version 0 files have no Version element; both older versions drop the weapon subclass.
    [Theory]
    [InlineData("", 1, 0)]
    [InlineData("<Version>1</Version>", 2, 1)]
    public void OldSaveDataIsUpgradedOnRead(string version, int functionsLeft, int tutorialsLeft)
    {
        string path = Path.Combine(TempFolder, "save.xml");
        File.WriteAllText(path, Xml("SaveData", version + "<TutorialWatchedList><TutorialType>Dojo</TutorialType></TutorialWatchedList>" + OldBot));

        SaveData save = SaveDataVersioning.FromFile(path, false);

        Assert.Equal(2, save.Version);
        Assert.Equal(functionsLeft, save.Robots[0].WeaponAttached.WeaponFunctions.Count);
        Assert.Equal("Punch", save.Robots[0].WeaponAttached.WeaponFunctions.Last().FunctionName);
        Assert.Equal(tutorialsLeft, save.TutorialWatchedList.Count);
        File.WriteAllText(path, Xml("SaveData", "<Version>3</Version>"));
        Assert.Null(SaveDataVersioning.FromFile(path, false));
    }

    [Theory]
    [InlineData("", 0)]
    [InlineData("<CurrentVersion>1</CurrentVersion>", 1)]
    [InlineData("<CurrentVersion>2</CurrentVersion>", 2)]
    public void OldMatchDataIsUpgradedOnRead(string version, int functionsLeft)
    {
        string bot = OldBot.Replace("Robots>", "CurrentBots>").Replace("BotConfig>", "BotState>").Replace("WeaponAttached", "Weapon");
        string xml = Xml("MatchData", version + "<MatchState>" + bot + "</MatchState>");

        MatchData data = MatchDataVersioning.FromByteArray(Serialization.ToByteArray(xml));

        Assert.Equal(version == "" ? 0 : 3, data.CurrentVersion);
        if (functionsLeft > 0)
        {
            List<WeaponFunction> functions = data.MatchState.CurrentBots[0].Weapon.WeaponFunctions;
            Assert.Equal(functionsLeft, functions.Count);
            Assert.Equal("RangedAttackCode", functions.Last().MoveTypeName);
        }
        Assert.Null(MatchDataVersioning.ToByteArray(new MatchData { CurrentVersion = 2 }));
    }

    // A version 0 catalogue: no Version, display names instead of text ids, the old punch and attack names.
    [Fact]
    public void OldPurchasesAreUpgradedThroughEveryVersion()
    {
        Spawn<HakitsuManager>("HakitsuManager");
        Spawn<TextManager>("TextManager");
        Spawn<RewardsManager>("RewardsManager");
        Spawn<AuthenticationManager>("AuthenticationManager");
        Spawn<PlayerManager>("PlayerManager");
        string xml = File.ReadAllText(Path.Combine(RepoRoot, "Resources", "Purchases.xml"));
        xml = Regex.Replace(xml, "<Version>.*?</Version>", "");
        xml = Regex.Replace(xml, "<DisplayNameTextId>(.*?)</DisplayNameTextId>", "<DisplayName>$1</DisplayName>");
        xml = xml.Replace("<MoveTypeName>RangedAttackCode</MoveTypeName>", "<MoveTypeName>AttackCode</MoveTypeName>");
        xml = new Regex("<WeaponFunctions>").Replace(xml, "<WeaponFunctions><WeaponFunction><FunctionName>StrongPunch</FunctionName></WeaponFunction>", 1);
        string path = Path.Combine(TempFolder, "purchases.xml");
        File.WriteAllText(path, xml);

        Purchases purchases = PurchasesVersioning.FromFile(path, false);

        Assert.DoesNotContain(purchases.Items, i => i.KPurchaseId == "BUNDLE_MEDIUM_RIG");
        PurchaseItem medium = purchases.Items.Single(i => i.KPurchaseId == "CHASSIS_MEDIUM");
        Assert.Equal(PurchaseStatus.Purchased, medium.Status);
        Assert.Equal(Currency.Free, medium.Currency);
        Assert.Equal("PURCHASES_DISPLAYNAME_CHASSIS_MEDIUM", medium.Data.DisplayNameTextId);
        string upgraded = Serialization.ObjectToString(purchases);
        Assert.DoesNotContain("StrongPunch", upgraded);
        Assert.DoesNotContain(">AttackCode<", upgraded);
        Assert.True(RewardsManager.Get.TriggerBonusOnEnterLobby);
    }

    private static string Xml(string root, string body)
    {
        return "<" + root + " xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" + body + "</" + root + ">";
    }
}
