using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The chop shop scene (ChopShop2) over a signed-in player, with the inspector values the scene gives:
// the slot tabs, rig and load-out check boxes tell their handlers, the grid's cells, the buy/equip
// button, the stats panel, the two lifts and the back button that sends OnBackButtonClicked.
public class ChopShopTests : GameTest
{
    private GameObject mShop;

    [Fact]
    public void ABotChangedInTheChopShopIsSavedOnLeavingAndShownOnTheNextVisit()
    {
        SignIn();
        Spawn<BotSkinManager>("BotSkinManager");
        Spawn<HelpManager>("HelpManager");
        EnterChopShop();

        Tap("RigSelection/Medium");
        Tap("LoadOut/Types/Parts");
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
        Find("NameSelect").GetComponent<GUIChopShopBotNameSelect>().PressedRightArrow();
        string name = Find("NameSelect/First").GetComponent<UILabel>().text + " " + Find("NameSelect/Last").GetComponent<UILabel>().text;
        Tap("BackButton");

        Assert.Equal("SlimLoadingScene", Application.loadedLevelName);
        Assert.Equal("MainMenu", HakitsuManager.Get.LevelToLoad);
        BotConfig saved = PlayerManager.Get.CurrentSaveData.Robots[0];
        Assert.Equal(BotType.Medium, saved.TheBotLoadOutConfigs.BotRigType);
        Assert.Contains(part, saved.FetchTheBotLoadOutConfigsList());
        Assert.Equal("SKIN_MEDIUM_1", saved.SkinPurchaseId);
        Assert.Equal("LASER_STANDARD", saved.WeaponAttached.PurchaseId);
        Assert.Equal(name, saved.Name.ToUpper());

        EnterChopShop();
        Assert.True(Find("RigSelection/Medium").GetComponent<UICheckbox>().isChecked);
        Assert.Contains(Find("Scene3D").GetComponentsInChildren<BotVisualsConfig>(), b => b.name.StartsWith("Medium"));
        Assert.Equal(name, (Find("NameSelect/First").GetComponent<UILabel>().text + " " + Find("NameSelect/Last").GetComponent<UILabel>().text));
    }

    private void EnterChopShop()
    {
        Application.LoadLevel("ChopShop2");
        Spawn<GUIChopShopEventManager>("GUIChopShopEventManager");
        mShop = new GameObject("ChopShop");
        mShop.SetActive(false);

        GameObject tabs = Child(mShop, "SideTabs");
        UICheckbox[] slots = Enumerable.Range(1, 4).Select(n => Check(tabs, "SideTab" + n, "OnSideTab" + n + "Checked", n == 1)).ToArray();
        GUIChopShopBotSideTabHandler side = tabs.AddComponent<GUIChopShopBotSideTabHandler>();
        side.SideTab1 = slots[0];
        side.SideTab2 = slots[1];
        side.SideTab3 = slots[2];
        side.SideTab4 = slots[3];
        side.BotPadLock = Child(tabs, "BotPadLock");
        side.CreditLabel = Child(tabs, "Credits").AddComponent<UILabel>();
        side.UnlockRequirement = Child(tabs, "Unlock").AddComponent<UILabel>();

        GameObject rigs = Child(mShop, "RigSelection");
        GUIChopShopRigSelection rig = rigs.AddComponent<GUIChopShopRigSelection>();
        rig.ChkBoxHeavy = Check(rigs, "Heavy", "OnClickHeavy");
        rig.ChkBoxMedium = Check(rigs, "Medium", "OnClickMedium");

        GameObject names = Child(mShop, "NameSelect");
        GUIChopShopBotNameSelect nameSelect = names.AddComponent<GUIChopShopBotNameSelect>();
        nameSelect.LblFirstName = Child(names, "First").AddComponent<UILabel>();
        nameSelect.LblSurname = Child(names, "Last").AddComponent<UILabel>();
        nameSelect.BtnRight = Child(names, "Right").AddComponent<UIButton>();
        nameSelect.BtnLeft = Child(names, "Left").AddComponent<UIButton>();

        GameObject handler = Child(mShop, "SlotHandler");
        GameObject back = Child(mShop, "BackButton");
        GUIChopShopBotSlotHandler slotHandler = handler.AddComponent<GUIChopShopBotSlotHandler>();
        slotHandler.SideTabHandler = side;
        slotHandler.RigSelection = rig;
        slotHandler.NameSelection = nameSelect;
        slotHandler.BackButtonCollider = back.AddComponent<BoxCollider>();
        slotHandler.TopBarBackButton = back.AddComponent<UISprite>();
        back.AddComponent<SendMessageOnClick>().Message = new Message { MethodName = "OnBackButtonClicked", MessageRecipient = handler };

        GameObject loadOut = Child(mShop, "LoadOut");
        GameObject types = Child(loadOut, "Types");
        GUILoadOutTypeSelection typeSelection = types.AddComponent<GUILoadOutTypeSelection>();
        typeSelection.ChkBoxBundles = Check(types, "Bundles", "OnClickBundles");
        typeSelection.ChkBoxColor = Check(types, "Colors", "OnClickColors");
        typeSelection.ChkBoxMelee = Check(types, "Melee", "OnClickMelee");
        typeSelection.ChkBoxParts = Check(types, "Parts", "OnClickParts");
        typeSelection.ChkBoxRanged = Check(types, "Ranged", "OnClickRanged");
        GameObject grid = Child(loadOut, "Grid");
        Child(grid, "Panel").AddComponent<UIDraggablePanel>();
        GameObject set = Child(grid, "Set0");
        for (int i = 0; i < 40; i++)
        {
            GameObject cell = Child(set, "Cell" + i);
            cell.AddComponent<UICheckbox>();
            cell.AddComponent<GUILoadOutGridItem>().Icon = Child(cell, "Icon").AddComponent<UISprite>();
        }
        set.AddComponent<LoadOutGridSet>();
        GameObject buy = Child(loadOut, "BtnBuy");
        Child(buy, "CreditIcon").AddComponent<UISprite>();
        Child(buy, "LblAmount").AddComponent<UILabel>();
        buy.AddComponent<UIButton>();
        GameObject stats = Child(loadOut, "Stats");
        GUILoadOutStatsDisplay display = stats.AddComponent<GUILoadOutStatsDisplay>();
        display.LblItemName = Child(stats, "Name").AddComponent<UILabel>();
        display.LblItemDescription = Child(stats, "Description").AddComponent<UILabel>();
        display.LblUnlockRequirements = Child(stats, "Unlock").AddComponent<UILabel>();
        display.ItemIcon = Child(stats, "Icon").AddComponent<UISprite>();
        Child(stats, "Sprite (ImageItemBackground)").AddComponent<UISprite>();
        display.PadLockIcon = Child(stats, "PadLock").AddComponent<UISprite>();
        GUISliderStats[] sliders = Enumerable.Range(0, 5).Select(i =>
        {
            GameObject slider = Child(stats, "Slider" + i);
            Child(slider, "Foreground").AddComponent<UISprite>();
            Child(slider, "StatsLabel").AddComponent<UILabel>();
            slider.AddComponent<UISlider>();
            return slider.AddComponent<GUISliderStats>();
        }).ToArray();
        display.DamageSlider = sliders[0];
        display.RangeSlider = sliders[1];
        display.DropOffSlider = sliders[2];
        display.APSlider = sliders[3];
        display.SplashSlider = sliders[4];
        GUILoadOutSectionHandler section = loadOut.AddComponent<GUILoadOutSectionHandler>();
        section.LoadOutGrid = grid.AddComponent<GUILoadOutGrid>();
        section.BtnBuySelectedItem = buy.AddComponent<BtnBuyOrEquip>();
        section.StatsDisplay = display;
        section.TypeSelectionButtons = typeSelection;

        GameObject scene3D = Child(mShop, "Scene3D");
        ChopShop3DSceneHandler handler3D = scene3D.AddComponent<ChopShop3DSceneHandler>();
        handler3D.BotRoot = Child(scene3D, "BotRoot");
        handler3D.BotEffectingLigts = new Light[0];
        handler3D.Lifts = Enumerable.Range(0, 2).Select(i =>
        {
            GameObject lift = Child(scene3D, "Lift" + i);
            lift.AddComponent<Animation>();
            ChopShopLift chopShopLift = lift.AddComponent<ChopShopLift>();
            chopShopLift.LiftId = i;
            return chopShopLift;
        }).ToArray();
        GameObject managers = Child(mShop, "Managers");
        managers.AddComponent<AudioSource>();
        ChopShopSFXHandler sfx = managers.AddComponent<ChopShopSFXHandler>();
        sfx.LiftSound = sfx.EnterTheChopShop = sfx.LockedCLicked = sfx.SwitchItem = new IndexedAudio();
        managers.AddComponent<ChopShopPurchaseManager>();
        managers.AddComponent<GUIChopShopManager>();
        mShop.SetActive(true);
        EngineLoop.RunFrame();
        Spawn<UIChopShopDataManager>("UIChopShopDataManager");
        EngineLoop.RunFrames(2);
    }

    private static UICheckbox Check(GameObject parent, string name, string functionName, bool startsChecked = false)
    {
        UICheckbox box = Child(parent, name).AddComponent<UICheckbox>();
        box.radioButtonRoot = parent.transform;
        box.eventReceiver = parent;
        box.functionName = functionName;
        box.startsChecked = startsChecked;
        return box;
    }

    private GameObject Find(string path)
    {
        return mShop.transform.Find(path).gameObject;
    }

    // A tap; a lift that rises sends its animation's end event.
    private void Tap(string path)
    {
        Find(path).SendMessage("OnClick", SendMessageOptions.RequireReceiver);
        EngineLoop.RunFrames(2);
        if (!Find("BackButton").GetComponent<BoxCollider>().enabled)
        {
            Find("Scene3D/Lift0").SendMessage("SetMeAsActiveLift", SendMessageOptions.RequireReceiver);
        }
    }
}
