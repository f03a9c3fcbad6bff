/*
 * Writes old-format save, match and purchase XML, then checks that each versioning reader upgrades
 * it on read. Newer versions are refused: reading such a save gives null, and so does writing such
 * match data. The purchases test rolls the shipped catalogue back to its first format and checks
 * the items and flags that the upgrade leaves.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

public class VersioningTests : GameTest
{
    /// <summary>
    /// A bot whose weapon carries an xsi:type subclass and two functions: a StrongPunch, and a
    /// Punch with the AttackCode move type.
    /// </summary>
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
        // A version 0 file ends up with one function and no tutorials; a version 1 file keeps both
        // functions and its tutorial.
        File.WriteAllText(path, Xml("SaveData", version + "<TutorialWatchedList><TutorialType>Dojo</TutorialType></TutorialWatchedList>" + OldBot));

        SaveData save = SaveDataVersioning.FromFile(path, false);

        Assert.Equal(2, save.Version);
        Assert.Equal(functionsLeft, save.Robots[0].WeaponAttached.WeaponFunctions.Count);
        Assert.Equal("Punch", save.Robots[0].WeaponAttached.WeaponFunctions.Last().FunctionName);
        Assert.Equal(tutorialsLeft, save.TutorialWatchedList.Count);
        File.WriteAllText(path, Xml("SaveData", "<Version>3</Version>"));
        // A version above 2 is not read and gives null.
        Assert.Null(SaveDataVersioning.FromFile(path, false));
    }

    [Theory]
    [InlineData("", 0)]
    [InlineData("<CurrentVersion>1</CurrentVersion>", 1)]
    [InlineData("<CurrentVersion>2</CurrentVersion>", 2)]
    public void OldMatchDataIsUpgradedOnRead(string version, int functionsLeft)
    {
        // Renames the save's elements into the match state's shape, so that the same bot is used
        // here.
        string bot = OldBot.Replace("Robots>", "CurrentBots>").Replace("BotConfig>", "BotState>").Replace("WeaponAttached", "Weapon");
        string xml = Xml("MatchData", version + "<MatchState>" + bot + "</MatchState>");

        MatchData data = MatchDataVersioning.FromByteArray(Serialization.ToByteArray(xml));

        // A file with no version stays at 0, while versions 1 and 2 both become 3.
        Assert.Equal(version == "" ? 0 : 3, data.CurrentVersion);
        if (functionsLeft > 0)
        {
            List<WeaponFunction> functions = data.MatchState.CurrentBots[0].Weapon.WeaponFunctions;
            Assert.Equal(functionsLeft, functions.Count);
            // The attack move type becomes RangedAttackCode.
            Assert.Equal("RangedAttackCode", functions.Last().MoveTypeName);
        }
        // Writing match data at version 2 gives null.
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
        // The purchases read needs these managers in the scene; the rewards flag is checked at the
        // end.
        Spawn<PlayerManager>("PlayerManager");
        string xml = File.ReadAllText(Path.Combine(RepoRoot, "Resources", "Purchases.xml"));
        xml = Regex.Replace(xml, "<Version>.*?</Version>", "");
        // Restores the old display-name element in place of the text id.
        xml = Regex.Replace(xml, "<DisplayNameTextId>(.*?)</DisplayNameTextId>", "<DisplayName>$1</DisplayName>");
        xml = xml.Replace("<MoveTypeName>RangedAttackCode</MoveTypeName>", "<MoveTypeName>AttackCode</MoveTypeName>");
        // The count argument 1 changes only the first WeaponFunctions list, so that one
        // StrongPunch has to be removed by the upgrade.
        xml = new Regex("<WeaponFunctions>").Replace(xml, "<WeaponFunctions><WeaponFunction><FunctionName>StrongPunch</FunctionName></WeaponFunction>", 1);
        string path = Path.Combine(TempFolder, "purchases.xml");
        File.WriteAllText(path, xml);

        Purchases purchases = PurchasesVersioning.FromFile(path, false);

        // The upgrade removes the medium rig bundle and leaves its chassis free and purchased.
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
        // Declares the xsi prefix so that the xsi:type attributes in the bodies parse.
        return "<" + root + " xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" + body + "</" + root + ">";
    }
}
