// The market place scene (MarketPlace): the screens and tabs MarketMenuManager finds by name, the
// weapon carousel, the bundle screen's texts, the get-bytes screen's buttons (disable ads among them),
// the convert pop-up and the message box.
using UnityEngine;

public static partial class Host
{
    /// <summary>
    /// Builds the bot skin manager, the message box and the whole market tree, then activates the
    /// market root only after every screen, label and button under it has been added.
    /// </summary>
    static void MarketScene()
    {
        // These two stand on their own and are activated at once, before the market exists.
        Activate(Root("BotSkinManager", typeof(BotSkinManager)));
        Activate(MessageBoxOn(UiRoot("MessageBox")));

        // Every screen, pop-up and tab below hangs under this root, which carries
        // MarketMenuManager.
        GameObject market = UiRoot("MarketPlace", typeof(MarketMenuManager));
        Child(market, "HomeScreen");
        // The convert pop-up gets its plus and minus sprites and its two amount labels, and three
        // buttons of one class whose ConvertBytesToCCType picks the action.
        GameObject convert = Child(market, "ConvertBytesToCCPopUp", typeof(ConvertBytesToCCManager));
        foreach (string name in new[] { "PlusIconButtonBox", "PlusIconButtonSprite", "MinusIconButtonBox", "MinusIconButtonSprite" })
        {
            Child(convert, name).AddComponent<UISprite>();
        }
        Child(convert, "AmountOfBytesLabel").AddComponent<UILabel>();
        Child(convert, "AmountOfCCLabel").AddComponent<UILabel>();
        // The fourth use of this button class, OPEN_BYTE_CONVERSION_SCREEN, sits on the bytes
        // screen, not in the pop-up.
        Button<ConvertBytesToCodingCreditsButton>(convert, "PlusButton").ConvertBytesToCCType = ConvertBytesToCodingCreditsButton.ConvertBytesToCodingCreditsType.PLUS_BYTES;
        Button<ConvertBytesToCodingCreditsButton>(convert, "MinusButton").ConvertBytesToCCType = ConvertBytesToCodingCreditsButton.ConvertBytesToCodingCreditsType.MINUS_BYTES;
        Button<ConvertBytesToCodingCreditsButton>(convert, "ConvertButton").ConvertBytesToCCType = ConvertBytesToCodingCreditsButton.ConvertBytesToCodingCreditsType.CONVERT_BYTES;

        // The weapon screen carries item info, a browser and the scroll view manager together on
        // one object.
        GameObject view = Child(market, "WeaponItemDescriptionScreen", typeof(MarketItemInfo), typeof(MarketPlaceBrowser), typeof(ScrollPanelItemViewManager));
        foreach (string name in new[] { "ItemNameLabel", "ItemCostCreditsLabel", "ItemFunction1Label" })
        {
            Child(view, name).AddComponent<UILabel>();
        }
        Child(view, "ItemCostCreditsSprite", typeof(UISprite), typeof(PurchaseCurrencyIcon));
        // The BoxCollider lets NGUI send presses to the purchase button.
        Child(view, "PurchaseButton", typeof(UISprite), typeof(BoxCollider), typeof(PurchaseButton));
        // The carousel takes presses and drags on its area, handing the drags to its panel, whose grid
        // holds the weapons.
        UIDragPanelContents area = Child(view, "WeaponViewArea", typeof(BoxCollider), typeof(UIDragPanelContents), typeof(MoveContainerItemViewToCenter)).GetComponent<UIDragPanelContents>();
        area.draggablePanel = Child(view, "WeaponViewPanel", typeof(UIDraggablePanel)).GetComponent<UIDraggablePanel>();
        // The grid goes under the panel's object, not under the screen, so it moves with the
        // panel.
        Child(area.draggablePanel.gameObject, "WeaponViewGrid");
        // Three dot sprites, named with suffixes 0, 1 and 2.
        for (int i = 0; i < 3; i++)
        {
            Child(view, "DotWeaponryGameObject" + i).AddComponent<UISprite>();
        }

        // Unlike the weapon screen, the bundle screen carries MarketItemInfo alone, with no
        // browser or carousel.
        GameObject bundle = Child(market, "CodeWalkerItemDescriptionScreen", typeof(MarketItemInfo));
        Child(bundle, "Item3dView");
        foreach (string name in new[] { "ItemNameLabel", "ItemCodeWalkerClassLabel", "ItemDescriptionLabel", "ItemCostCreditsLabel" })
        {
            Child(bundle, name).AddComponent<UILabel>();
        }
        // Each kind of bundle shows its own text, with the labels MarketItemInfo writes there: a
        // chassis its weapon and paint; a suit its first part in the second part label and its second
        // as the function; a paint bundle its second paint.
        string[][] texts = {
            new[] { "ItemDescriptionCodeWalkerText", "ItemWeaponLabel", "CodeWalkerPartLabel" },
            new[] { "ItemDescriptionSuitText", "ItemFunction1Label", "CodeWalkerPartLabel", "CodeWalkerPartLabel" },
            new[] { "ItemDescriptionPaintText", "CodeWalkerPartLabel" } };
        // The first name of each array names the block and the rest become labels under it; the
        // paint array, for example, gives ItemDescriptionPaintText with one CodeWalkerPartLabel.
        foreach (string[] text in texts)
        {
            GameObject block = Child(bundle, text[0]);
            for (int i = 1; i < text.Length; i++)
            {
                Child(block, text[i]).AddComponent<UILabel>();
            }
        }
        Child(bundle, "ItemCostCreditsSprite", typeof(UISprite), typeof(PurchaseCurrencyIcon));
        Child(bundle, "PurchaseButton", typeof(UISprite), typeof(BoxCollider), typeof(PurchaseButton));
        // Both browsing screens carry MarketPlaceBrowser; only the codewalkers screen gets a grid
        // child here.
        Child(market, "WeaponryScreen").AddComponent<MarketPlaceBrowser>();
        Child(Child(market, "CodewalkersScreen", typeof(MarketPlaceBrowser)), "CodeWalkersGrid");
        GameObject bytes = Child(market, "CodeCreditsScreen");
        // The byte pack has a collider, a price label as its child and a BuyBytesButton set to
        // IapType.Infiltrator.
        GameObject pack = Child(bytes, "InfiltratorButton", typeof(BoxCollider));
        Child(pack, "PriceLabel").AddComponent<UILabel>();
        pack.AddComponent<BuyBytesButton>().InappType = IapType.Infiltrator;
        Button<RestorePurchases>(bytes, "RestoreButton");
        // The price label hangs under the disable-ads button's own object.
        Child(Button<DisableAdsButton>(bytes, "DisableAdsButton").gameObject, "RemoveAddsPrice", typeof(UILabel), typeof(RemoveAddsPrice));
        Button<ConvertBytesToCodingCreditsButton>(bytes, "OpenConvertButton").ConvertBytesToCCType = ConvertBytesToCodingCreditsButton.ConvertBytesToCodingCreditsType.OPEN_BYTE_CONVERSION_SCREEN;

        // Tabs and screen types pair by index, so index 1 joins CodewalkersTabSpriteContainer to
        // CODEWALKERS; the loop runs over tabs.Length, so a new tab needs a screen type at the
        // same index.
        string[] tabs = { "WeaponryTabSpriteContainer", "CodewalkersTabSpriteContainer", "CodeCreditsTabSpriteContainer" };
        MarketMenuManager.MarketScreenType[] screens = { MarketMenuManager.MarketScreenType.WEAPONRY, MarketMenuManager.MarketScreenType.CODEWALKERS, MarketMenuManager.MarketScreenType.CODECREDITS };
        for (int i = 0; i < tabs.Length; i++)
        {
            Child(market, tabs[i], typeof(BoxCollider), typeof(UISlicedSprite)).AddComponent<MarketTabButton>().screenType = screens[i];
        }
        Activate(market);
    }
}
