/*
 * Drives the market place scene through taps and checks what it lists, what purchases it allows
 * and what it saves. Each test starts from a reset store and a signed-in player who has just
 * opened the market from the main menu. The helpers find scene objects by path or by name, tap
 * them, and then run engine frames so that the screens can react before the asserts read labels,
 * sprites or the saved purchases file. Rows are read top first, sorted by their vertical position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The market place as a signed-in player enters it, from the main menu's button.
public class MarketPlaceTests : GameTest
{
    public MarketPlaceTests()
    {
        // Resets the store before the market opens, so each test starts from the unanswered store
        // that the refusals below rely on.
        AppStore.TestReset();
        OpenMarket();
    }

    [Fact]
    public void WeaponClassesAreListedOwnedFirstAndAClassShowsItsWeaponsOwnedOrNot()
    {
        List<MarketItemInfo> rows = Rows();
        // The first two rows are owned classes. The third, Rocket Launcher, hides its cost label
        // entirely, yet its description below shows one weapon owned and the light one priced at
        // 200.
        Assert.Equal(new[] { "Heavy Fist", "Medium Fist", "Rocket Launcher", "Chaintana", "Laser", "Combat Rifle" }, rows.Select(r => Label(r.gameObject, "ItemNameLabel").text));
        Assert.Equal("OWNED", Label(rows[0].gameObject, "ItemCostCreditsLabel").text);
        Assert.False(rows[2].transform.FindChild("ItemCostCreditsLabel").gameObject.activeSelf);

        OpenWeaponClass("Rocket Launcher");
        Assert.Equal("OWNED", Label(Screen("WeaponItemDescriptionScreen"), "ItemCostCreditsLabel").text);
        Centre("ROCKETLAUNCHER_LIGHT");
        Assert.Equal("200", Label(Screen("WeaponItemDescriptionScreen"), "ItemCostCreditsLabel").text);
        Assert.True(Screen("WeaponItemDescriptionScreen").transform.FindChild("PurchaseButton").collider.enabled);

        // The code walkers tab lists every bundle again on a second visit.
        for (int visit = 0; visit < 2; visit++)
        {
            Tap("CodewalkersTabSpriteContainer");
            Transform[] walkers = Walkers();
            Assert.Equal(new[] { "Scout suit 2 Parts Pack", "Extra paints", "Scout" }, walkers.Select(w => Label(w.gameObject, "ItemNameLabel").text));
            // A sprite name of null becomes an empty string so that the sequences can be compared;
            // only the owned Scout bundle has the owned background.
            Assert.Equal(new[] { "", "", "list_bgOwnedD" }, walkers.Select(w => w.FindChild("ItemBackgroundSprite").GetComponent<UISprite>().spriteName ?? ""));
            Tap("WeaponryTabSpriteContainer");
        }

        // A suit bundle's info names its parts: the suit in its part list and the paint beside it.
        Tap("CodewalkersTabSpriteContainer");
        Host.Tap(Walkers()[0].gameObject);
        // Two frames let the description screen open after the tap.
        EngineLoop.RunFrames(2);
        Assert.Equal("Scout suit 2", Label(Screen("CodeWalkerItemDescriptionScreen"), "ItemNameLabel").text);
        GameObject suit = Screen("ItemDescriptionSuitText");
        // The second part label holds the suit's name.
        Assert.Equal("Scout suit 2", suit.GetComponentsInChildren<UILabel>().Where(l => l.name == "CodeWalkerPartLabel").ElementAt(1).text);
        Assert.Equal("Scout paint 2", Label(suit, "ItemFunction1Label").text);
        Tap("CodeWalkerItemDescriptionScreen/PurchaseButton");
        // A store-only bundle is not bought from this button.
        Assert.False(PurchaseManager.Get.GetPurchaseItemById("BUNDLE_SUIT_MEDIUM_2").IsPurchased());

        Tap("CodeCreditsTabSpriteContainer");
        Assert.True(Screen("CodeCreditsScreen").activeSelf);
        Assert.False(Screen("WeaponItemDescriptionScreen").activeSelf);
        // The code credits tab replaces the weapon description screen and turns its tab green.
        Assert.Equal(Color.green, Screen("CodeCreditsTabSpriteContainer").GetComponent<UISlicedSprite>().color);

        // The upgrade to purchases version 3 takes the medium rig bundle out and gives its items.
        PlayerManager.Get.CurrentPurchases.Items.RemoveAll(i => i.KPurchaseId == "BUNDLE_MEDIUM_RIG");
        // The weaponry tab must still list the same six classes with that bundle gone.
        Tap("WeaponryTabSpriteContainer");
        Assert.Equal(6, Rows().Count);
    }

    [Fact]
    public void WeaponsAreBoughtWithCreditsOrBytesAndRefusedWhenTheBalanceIsShort()
    {
        // Of the 450 credits, the light launcher's 200 is spent, which leaves the 250 asserted
        // below; the electric launcher is refused.
        PlayerManager.Get.CurrentPurchases.CurrentCodingCredits = 450;
        OpenWeaponClass("Rocket Launcher");
        Centre("ROCKETLAUNCHER_LIGHT");
        Tap("PurchaseButton");
        Centre("ROCKETLAUNCHER_ELECTRIC");
        Tap("PurchaseButton");
        Tap("WeaponryTabSpriteContainer");
        OpenWeaponClass("Laser");
        Centre("LASER_HEAVY");
        Tap("PurchaseButton");
        EngineLoop.RunFrame();

        Assert.Equal(250u, PurchaseManager.Get.GetCurrentCodingCredits());
        Assert.Equal(15u, PurchaseManager.Get.GetCurrentBytes());
        Assert.Equal("You do not have enough coding credits.", Message());
        Purchases saved = SavedPurchases();
        Assert.Equal(250u, saved.CurrentCodingCredits);
        Assert.Equal(15u, saved.CurrentBytes);
        // The saved file must agree with the in-memory balances and with the item states, checked
        // one id at a time.
        Assert.Equal(new[] { true, false, true }, new[] { "ROCKETLAUNCHER_LIGHT", "ROCKETLAUNCHER_ELECTRIC", "LASER_HEAVY" }.Select(id => saved.Items.Single(i => i.KPurchaseId == id).IsPurchased()));
        Assert.True(saved.WeaponPurchaseDetails.Single(w => w.WeaponGroup == "Laser").AllOwned);
    }

    [Fact]
    public void TheUnpaidStoreRefusesAndOnlyAnApprovedPurchaseGivesItsBundleWhichARestoreGivesAgain()
    {
        // The code walkers tab's paint bundle is sold through the store only.
        Tap("CodewalkersTabSpriteContainer");
        Host.Tap(Walkers().Single(w => Label(w.gameObject, "ItemNameLabel").text == "Extra paints").gameObject);
        Tap("CodeWalkerItemDescriptionScreen/PurchaseButton");
        Assert.False(PurchaseManager.Get.GetPurchaseItemById("BUNDLE_PAINT_ENHANCED").IsPurchased());

        Tap("CodeCreditsTabSpriteContainer");
        Tap("InfiltratorButton");
        // Until the store has answered, its message appears and nothing is sold.
        Assert.Equal("The store could not be reached. Please try again later.", Message());
        // So is removing the ads: unpaid, its tap shows the store's message and the ads stay.
        Host.Tap("MessageBox");
        Assert.Null(Message());
        Tap("DisableAdsButton");
        Assert.Equal("The store could not be reached. Please try again later.", Message());
        Assert.True(HakitsuManager.Get.IsPlayerPurchaseAdEnable());

        // Once the store has product data, its price appears on the button.
        AppStore.TestAnswerProductData(new Dictionary<string, string> { { "Infiltrator", "1.99" } });
        Tap("CodeCreditsTabSpriteContainer");
        Assert.Equal("1.99", Label(Screen("InfiltratorButton"), "PriceLabel").text);
        Tap("InfiltratorButton");
        // A tap whose purchase is not approved grants nothing.
        Assert.False(PurchaseManager.Get.GetPurchaseItemById("BUNDLE_SUIT_MEDIUM_2").IsPurchased());
        AppStore.TestApproveNextPurchase("Infiltrator");
        Tap("InfiltratorButton");
        Assert.True(PurchaseManager.Get.GetPurchaseItemById("BUNDLE_SUIT_MEDIUM_2").IsPurchased());
        // An approved purchase grants the bundle and its suit, but not the separate paint bundle.
        Assert.True(PurchaseManager.Get.GetPurchaseItemById("SUIT_MEDIUM_2").IsPurchased());
        Assert.False(PurchaseManager.Get.GetPurchaseItemById("BUNDLE_PAINT_ENHANCED").IsPurchased());

        // A new device: the same account without its files.
        ResetScene();
        // Deleting the whole data folder removes the local save, so the bundle can only come back
        // through the restore.
        Directory.Delete(Application.persistentDataPath, true);
        OpenMarket();
        Tap("CodeCreditsTabSpriteContainer");
        Tap("RestoreButton");
        Assert.True(PurchaseManager.Get.GetPurchaseItemById("BUNDLE_SUIT_MEDIUM_2").IsPurchased());
        Assert.False(PurchaseManager.Get.GetPurchaseItemById("BUNDLE_PAINT_ENHANCED").IsPurchased());
    }

    [Fact]
    public void BytesConvertToCreditsAtTheRateOnceTheStoreHasAnswered()
    {
        Tap("CodeCreditsTabSpriteContainer");
        Tap("OpenConvertButton");
        // The convert pop-up stays closed while the store has not answered.
        Assert.False(Screen("ConvertBytesToCCPopUp").activeSelf);

        AppStore.TestAnswerProductData(new Dictionary<string, string> { { "Infiltrator", "1.99" } });
        Tap("CodeCreditsTabSpriteContainer");
        Tap("OpenConvertButton");
        Tap("PlusButton");
        Tap("PlusButton");
        Tap("MinusButton");
        Tap("PlusButton");
        // Three pluses and one minus leave two steps. Two steps of 5 bytes make 10 bytes, which
        // show as 100 credits at 10 credits a byte.
        Assert.Equal("10", Label(Screen("ConvertBytesToCCPopUp"), "AmountOfBytesLabel").text);
        Assert.Equal("100", Label(Screen("ConvertBytesToCCPopUp"), "AmountOfCCLabel").text);
        Tap("ConvertButton");

        Assert.Equal(10u, PurchaseManager.Get.GetCurrentBytes());
        // The balance started at 20 bytes and 500 credits, so 10 bytes were taken and 100 credits
        // were added.
        Assert.Equal(600u, PurchaseManager.Get.GetCurrentCodingCredits());
        Assert.False(Screen("ConvertBytesToCCPopUp").activeSelf);
    }

    private void OpenMarket()
    {
        SignIn();
        Host.Tap("MainMenu/MarketPlaceMenuButton");
        // Waits for the scene load, then runs one more frame so that the new scene's objects have
        // run before they are looked up.
        RunUntil(() => Application.loadedLevelName == "MarketPlace");
        EngineLoop.RunFrame();
    }

    // The code walkers list's rows, top first.
    private Transform[] Walkers()
    {
        // Enumerating a transform yields its direct children; a larger local y is higher on
        // screen, so sorting by descending y gives the top row first.
        return Screen("CodeWalkersGrid").transform.Cast<Transform>().OrderByDescending(t => t.localPosition.y).ToArray();
    }

    // The weaponry list's rows, top first.
    private static List<MarketItemInfo> Rows()
    {
        // Searches the whole loaded scene, and only the rows named WeaponInfoRow count.
        return UnityEngine.Object.FindObjectsOfType(typeof(MarketItemInfo)).Cast<MarketItemInfo>()
            .Where(r => r.name == "WeaponInfoRow").OrderByDescending(r => r.transform.localPosition.y).ToList();
    }

    private void OpenWeaponClass(string weaponGroup)
    {
        // Single throws when there is no row for the group, or more than one, so the test fails
        // here.
        Host.Tap(Rows().Single(r => r.Weapon.WeaponGroup == weaponGroup).gameObject);
        EngineLoop.RunFrames(2);
    }

    // The carousel snaps a weapon to the centre.
    private void Centre(string purchaseId)
    {
        // Calls the page change directly instead of dragging the carousel; the purchase id must
        // match exactly one container.
        Screen("WeaponItemDescriptionScreen").GetComponentsInChildren<ScrollPanelItemViewContainer>().Single(c => c.PurchaseItem.KPurchaseId == purchaseId).ChangePage();
    }

    private void Tap(string name)
    {
        Host.Tap(Screen(name));
        // Two frames give the tapped control time to switch its screens.
        EngineLoop.RunFrames(2);
    }

    private GameObject Screen(string name)
    {
        Transform path = Scene("MarketPlace").transform.Find(name);
        // A path relative to the scene root is tried first; otherwise the name is searched with
        // FindChild, so callers may pass either form.
        return path != null ? path.gameObject : CalletorBehaviour.FindChild(Scene("MarketPlace"), name);
    }

    private static UILabel Label(GameObject parent, string name)
    {
        return CalletorBehaviour.FindChild(parent, name).GetComponent<UILabel>();
    }

    private static Purchases SavedPurchases()
    {
        Player player = Serialization.FromFile<Players>(Path.Combine(Application.persistentDataPath, "Players.xml")).PlayerList[0];
        // The purchases file's name is read from the first player in Players.xml.
        return PurchasesVersioning.FromFile(Path.Combine(Application.persistentDataPath, player.PurchasesFilename), true);
    }
}
