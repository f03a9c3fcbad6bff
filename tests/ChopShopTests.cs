/*
 * Tests that drive the chop shop with taps by path after signing in and entering it through
 * ChopShopTest.EnterChopShop. The private Tap waits after each tap until the back button's
 * collider is on again, so each step acts on a settled screen. The first test changes the rig, a
 * part, a colour, a weapon and the name, then leaves. It checks the player's first saved robot,
 * then enters again and checks the shown state. The other tests start from a save with no rig
 * type, and from a bundle whose purchase ends in the network failure message.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ChopShopTests : ChopShopTest
{
    [Fact]
    public void ABotChangedInTheChopShopIsSavedOnLeavingAndShownOnTheNextVisit()
    {
        SignIn();
        EnterChopShop();

        // Switching to the second side tab and back is done in both rig tests; the second test
        // checks that the shown name survives it.
        Tap("SideTabs/SideTab2");
        Tap("SideTabs/SideTab1");
        Tap("RigSelection/Medium");
        Tap("LoadOut/Types/Parts");
        // Picks the first assigned cell whose part is not already in the active bot's loadout, so
        // the Contains check on the saved bot can only pass if the purchase was stored.
        GUILoadOutGridItem partCell = Find("LoadOut/Grid/Set0").GetComponentsInChildren<GUILoadOutGridItem>()
            .First(c => c.IsAssigned && !GUIChopShopBotSlotHandler.Get.GetActiveBotConfigReadOnly().FetchTheBotLoadOutConfigsList().Contains(c.BodyPartPrefabname));
        string part = partCell.BodyPartPrefabname;
        Tap("LoadOut/Grid/Set0/" + partCell.name);
        Tap("LoadOut/BtnBuy");
        Tap("LoadOut/Types/Colors");
        Tap("LoadOut/Grid/Set0/Cell0");
        Tap("LoadOut/BtnBuy");
        Tap("LoadOut/Types/Ranged");
        Tap("LoadOut/Grid/Set0/Cell0");
        Tap("LoadOut/BtnBuy");
        string shown = ShownName();
        Tap("NameSelect/Right");
        string name = ShownName();
        // The name must actually change for the later saved-name check to prove anything.
        Assert.NotEqual(shown, name);
        Tap("BackButton");

        // Checked while the loading scene is current and before the menu loads, so the save must
        // already be written by leaving.
        Assert.Equal("SlimLoadingScene", Application.loadedLevelName);
        Assert.Equal("MainMenu", HakitsuManager.Get.LevelToLoad);
        BotConfig saved = PlayerManager.Get.CurrentSaveData.Robots[0];
        Assert.Equal(BotType.Medium, saved.TheBotLoadOutConfigs.BotRigType);
        Assert.Contains(part, saved.FetchTheBotLoadOutConfigsList());
        Assert.Equal("SKIN_MEDIUM_1", saved.SkinPurchaseId);
        Assert.Equal("LASER_STANDARD", saved.WeaponAttached.PurchaseId);
        // The saved name, upper-cased, must equal the two labels joined by ShownName.
        Assert.Equal(name, saved.Name.ToUpper());

        // EnterChopShop taps a main menu button, so the menu scene must be loaded first.
        RunUntil(() => Application.loadedLevelName == "MainMenu");
        EnterChopShop();
        Assert.True(Find("RigSelection/Medium").GetComponent<UICheckbox>().isChecked);
        Assert.Contains(Find("Scene3D").GetComponentsInChildren<BotVisualsConfig>(), b => b.name.StartsWith("Medium"));
        Assert.Equal(name, ShownName());
    }

    // A bot saved with no rig type is taken as the heavy rig, under which its config is kept, so
    // the chop shop can be left.
    [Fact]
    public void ABotSavedWithNoRigTypeIsTakenAsHeavyAndTheChopShopIsLeft()
    {
        SignIn();
        // Set before entering so the shop reads the NotSet rig when it loads.
        PlayerManager.Get.CurrentSaveData.Robots[0].TheBotLoadOutConfigs.BotRigType = BotType.NotSet;
        EnterChopShop();
        string name = ShownName();
        Tap("SideTabs/SideTab2");
        Tap("SideTabs/SideTab1");
        Assert.Equal(name, ShownName());
        Assert.True(Find("RigSelection/Heavy").GetComponent<UICheckbox>().isChecked);

        Tap("BackButton");

        Assert.Equal("SlimLoadingScene", Application.loadedLevelName);
    }

    [Fact]
    public void ABundleTheStoreCannotSellShowsTheNetworkFailureInTheChopShopsMessageBox()
    {
        SignIn();
        EnterChopShop();

        Tap("LoadOut/Types/Bundles");
        GUILoadOutGridItem bundle = Find("LoadOut/Grid/Set0").GetComponentsInChildren<GUILoadOutGridItem>().First(c => c.AssignedLoadOutItemId == "BUNDLE_SUIT_MEDIUM_2");
        Tap("LoadOut/Grid/Set0/" + bundle.name);
        Tap("LoadOut/BtnBuy");

        // Message returns null unless the message box shows, so this also requires the box to be
        // open.
        Assert.Equal(Text("POPUP_NETWORKFAILURE"), Message());
    }

    private string ShownName()
    {
        // For example, labels "A" and "B" give "A B".
        return Find("NameSelect/First").GetComponent<UILabel>().text + " " + Find("NameSelect/Last").GetComponent<UILabel>().text;
    }

    // A tap, and the lift it raises, until the back button is on again.
    private void Tap(string path)
    {
        Host.Tap("ChopShop/" + path);
        // The frames run before the wait, so the collider check does not pass on its state from
        // before the tap.
        EngineLoop.RunFrames(2);
        RunUntil(() => Find("BackButton").GetComponent<BoxCollider>().enabled);
    }
}
