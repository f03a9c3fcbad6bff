// The chop shop scene (ChopShop2) with its skin and help managers, and the inspector values the
// scene gives: the slot tabs, rig and load-out check boxes tell their handlers, the name arrows, the
// grid's cells, the buy/equip button, the stats panel, the two lifts with their clips' events, the
// screenshot camera, the share button, the back button that sends OnBackButtonClicked and the
// message box.
using System.Linq;
using UnityEngine;

public static partial class Host
{
    /// <summary>
    /// Builds the ChopShop2 level. Root makes the shop root inactive, so the handlers added under
    /// it get Awake and OnEnable only when Activate(shop) runs near the end, after every field
    /// below is set. The three managers and the message box are switched on first, before any shop
    /// handler exists.
    /// </summary>
    static void ChopShopScene()
    {
        // Each of these is its own root, activated at once, so its Awake and OnEnable run before
        // the shop's objects are made.
        Activate(Root("GUIChopShopEventManager", typeof(GUIChopShopEventManager)));
        Activate(Root("BotSkinManager", typeof(BotSkinManager)));
        Activate(Root("HelpManager", typeof(HelpManager)));
        Activate(MessageBoxOn(UiRoot("MessageBox")));
        GameObject shop = Root("ChopShop");

        GameObject tabs = Child(shop, "SideTabs");
        // Four tabs, SideTab1 to SideTab4, each calling OnSideTab<n>Checked on the tabs object,
        // and only n == 1 starts checked. As Check makes the parent the radio root, the four form
        // one group. For n = 3 the box is SideTab3, sends OnSideTab3Checked and starts unchecked.
        UICheckbox[] slots = Enumerable.Range(1, 4).Select(n => Check(tabs, "SideTab" + n, "OnSideTab" + n + "Checked", n == 1)).ToArray();
        // The tab handler sits on the object the tabs report to, so it is the one that receives
        // their calls.
        GUIChopShopBotSideTabHandler side = tabs.AddComponent<GUIChopShopBotSideTabHandler>();
        side.SideTab1 = slots[0];
        side.SideTab2 = slots[1];
        side.SideTab3 = slots[2];
        side.SideTab4 = slots[3];
        side.BotPadLock = Child(tabs, "BotPadLock");
        side.CreditLabel = Child(tabs, "Credits").AddComponent<UILabel>();
        side.UnlockRequirement = Child(tabs, "Unlock").AddComponent<UILabel>();

        GameObject rigs = Child(shop, "RigSelection");
        GUIChopShopRigSelection rig = rigs.AddComponent<GUIChopShopRigSelection>();
        // Heavy and Medium share the rigs object as radio root and receiver, and neither starts
        // checked.
        rig.ChkBoxHeavy = Check(rigs, "Heavy", "OnClickHeavy");
        rig.ChkBoxMedium = Check(rigs, "Medium", "OnClickMedium");

        GameObject names = Child(shop, "NameSelect");
        GUIChopShopBotNameSelect nameSelect = names.AddComponent<GUIChopShopBotNameSelect>();
        nameSelect.LblFirstName = Child(names, "First").AddComponent<UILabel>();
        nameSelect.LblSurname = Child(names, "Last").AddComponent<UILabel>();
        // Each arrow sends its method to the names object, which holds the name selector.
        nameSelect.BtnRight = NameArrow(names, "Right", "PressedRightArrow");
        nameSelect.BtnLeft = NameArrow(names, "Left", "PressedLeftArrow");

        GameObject handler = Child(shop, "SlotHandler");
        GameObject back = Child(shop, "BackButton");
        // The slot handler takes the tab, rig and name components made above, so those must be
        // built first.
        GUIChopShopBotSlotHandler slotHandler = handler.AddComponent<GUIChopShopBotSlotHandler>();
        slotHandler.SideTabHandler = side;
        slotHandler.RigSelection = rig;
        slotHandler.NameSelection = nameSelect;
        slotHandler.BackButtonCollider = back.AddComponent<BoxCollider>();
        slotHandler.TopBarBackButton = back.AddComponent<UISprite>();
        // A click on the back button sends OnBackButtonClicked to the SlotHandler object, where
        // the slot handler lives.
        back.AddComponent<SendMessageOnClick>().Message = new Message { MethodName = "OnBackButtonClicked", MessageRecipient = handler };
        Button<TakeScreenShot>(shop, "ShareButton");

        GameObject loadOut = Child(shop, "LoadOut");
        GameObject types = Child(loadOut, "Types");
        GUILoadOutTypeSelection typeSelection = types.AddComponent<GUILoadOutTypeSelection>();
        // The five type boxes form one radio group on the types object, which also receives their
        // calls. None starts checked.
        typeSelection.ChkBoxBundles = Check(types, "Bundles", "OnClickBundles");
        typeSelection.ChkBoxColor = Check(types, "Colors", "OnClickColors");
        typeSelection.ChkBoxMelee = Check(types, "Melee", "OnClickMelee");
        typeSelection.ChkBoxParts = Check(types, "Parts", "OnClickParts");
        typeSelection.ChkBoxRanged = Check(types, "Ranged", "OnClickRanged");
        GameObject grid = Child(loadOut, "Grid");
        Child(grid, "Panel").AddComponent<UIDraggablePanel>();
        // One set, Set0, of 40 cells, Cell0 to Cell39. Each is a collider, a check box and a grid
        // item whose icon is its child sprite. These check boxes get no radio root or receiver
        // here.
        GameObject set = Child(grid, "Set0", typeof(LoadOutGridSet));
        for (int i = 0; i < 40; i++)
        {
            GameObject cell = Child(set, "Cell" + i, typeof(BoxCollider), typeof(UICheckbox));
            cell.AddComponent<GUILoadOutGridItem>().Icon = Child(cell, "Icon").AddComponent<UISprite>();
        }
        GameObject buy = Child(loadOut, "BtnBuy", typeof(BoxCollider), typeof(UIButton));
        Child(buy, "CreditIcon").AddComponent<UISprite>();
        Child(buy, "LblAmount").AddComponent<UILabel>();
        GameObject stats = Child(loadOut, "Stats");
        GUILoadOutStatsDisplay display = stats.AddComponent<GUILoadOutStatsDisplay>();
        display.LblItemName = Child(stats, "Name").AddComponent<UILabel>();
        display.LblItemDescription = Child(stats, "Description").AddComponent<UILabel>();
        display.LblUnlockRequirements = Child(stats, "Unlock").AddComponent<UILabel>();
        display.ItemIcon = Child(stats, "Icon").AddComponent<UISprite>();
        // The item background sprite is made but handed to no field of the display.
        Child(stats, "Sprite (ImageItemBackground)").AddComponent<UISprite>();
        display.PadLockIcon = Child(stats, "PadLock").AddComponent<UISprite>();
        // Five sliders, Slider0 to Slider4, each with a foreground sprite, a stats label and a
        // slider stats behaviour. The array's order sets the stat each one shows: 0 damage, 1
        // range, 2 drop-off, 3 AP, 4 splash.
        GUISliderStats[] sliders = Enumerable.Range(0, 5).Select(i =>
        {
            GameObject slider = Child(stats, "Slider" + i, typeof(UISlider));
            Child(slider, "Foreground").AddComponent<UISprite>();
            Child(slider, "StatsLabel").AddComponent<UILabel>();
            return slider.AddComponent<GUISliderStats>();
        }).ToArray();
        display.DamageSlider = sliders[0];
        display.RangeSlider = sliders[1];
        display.DropOffSlider = sliders[2];
        display.APSlider = sliders[3];
        display.SplashSlider = sliders[4];
        // The section handler ties the grid, buy button, stats display and type selection
        // together. The grid and buy behaviours are added only now, after their children exist.
        GUILoadOutSectionHandler section = loadOut.AddComponent<GUILoadOutSectionHandler>();
        section.LoadOutGrid = grid.AddComponent<GUILoadOutGrid>();
        section.BtnBuySelectedItem = buy.AddComponent<BtnBuyOrEquip>();
        section.StatsDisplay = display;
        section.TypeSelectionButtons = typeSelection;

        GameObject scene3D = Child(shop, "Scene3D");
        ChopShop3DSceneHandler handler3D = scene3D.AddComponent<ChopShop3DSceneHandler>();
        handler3D.BotRoot = Child(scene3D, "BotRoot");
        // The screenshot camera starts disabled, so it renders nothing until something turns it
        // on.
        Child(scene3D, "ScreenshotCamera").AddComponent<Camera>().enabled = false;
        // An empty array rather than null, so the handler sees zero lights.
        handler3D.BotEffectingLigts = new Light[0];
        // Two lifts, Lift0 and Lift1, with LiftId 0 and 1.
        handler3D.Lifts = Enumerable.Range(0, 2).Select(i =>
        {
            GameObject lift = Child(scene3D, "Lift" + i, typeof(Animation));
            // ChopShopLift's two clips, played at once: the lift rising from the basement brings the
            // new bot, which speaks as it arrives, and at its end makes itself the current lift.
            AnimationClip fromBasement = new AnimationClip { length = LiftTime };
            // Both events are set at LiftTime, the clip's last moment.
            fromBasement.AddEvent(new AnimationEvent { functionName = "PlayBotVocals", time = LiftTime });
            fromBasement.AddEvent(new AnimationEvent { functionName = "SetMeAsActiveLift", time = LiftTime });
            lift.animation.AddClip(fromBasement, "CS_Lift_UP_From_Basment");
            // The lift from the current floor lasts just as long but raises no event.
            lift.animation.AddClip(new AnimationClip { length = LiftTime }, "CS_Lift_UP_From_Current");
            ChopShopLift chopShopLift = lift.AddComponent<ChopShopLift>();
            chopShopLift.LiftId = i;
            return chopShopLift;
        }).ToArray();
        // One Managers object holds the audio source, sound handler, purchase manager and GUI
        // manager. GetComponent hands back the sound handler.
        ChopShopSFXHandler sfx = Child(shop, "Managers", typeof(AudioSource), typeof(ChopShopSFXHandler), typeof(ChopShopPurchaseManager), typeof(GUIChopShopManager)).GetComponent<ChopShopSFXHandler>();
        // The chained assignment gives all four sound fields the same IndexedAudio instance.
        sfx.LiftSound = sfx.EnterTheChopShop = sfx.LockedCLicked = sfx.SwitchItem = new IndexedAudio();
        Activate(shop);
        // Last, so that its Start, which loads the data and raises the load's end, runs after the
        // Start of the handlers that listen for it.
        Activate(Root("UIChopShopDataManager", typeof(UIChopShopDataManager)));
    }

    /// <summary>
    /// Seconds, as clip lengths and event times are: each lift clip lasts 2 and its events are set
    /// at 2.
    /// </summary>
    const float LiftTime = 2f;

    /// <summary>
    /// Button adds a collider and SendMessageOnClick under names, and Send aims that message at
    /// names with the method. The UIButton added on the same object is what gets returned.
    /// </summary>
    static UIButton NameArrow(GameObject names, string name, string method)
    {
        SendMessageOnClick arrow = Button<SendMessageOnClick>(names, name);
        Send(arrow, names, method);
        return arrow.gameObject.AddComponent<UIButton>();
    }

    /// <summary>
    /// A check box with a collider under the parent. The parent is its radio root, so boxes under
    /// one parent form a group, and the parent also receives functionName. It starts unchecked
    /// unless startsChecked is true.
    /// </summary>
    static UICheckbox Check(GameObject parent, string name, string functionName, bool startsChecked = false)
    {
        UICheckbox box = Child(parent, name, typeof(BoxCollider)).AddComponent<UICheckbox>();
        box.radioButtonRoot = parent.transform;
        box.eventReceiver = parent;
        box.functionName = functionName;
        box.startsChecked = startsChecked;
        return box;
    }
}
