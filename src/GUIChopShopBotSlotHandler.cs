/*
 * Holds per-slot bot state for the chop shop and coordinates the side tabs, rig selector and name
 * selector around it. Each of the four slots keeps a dictionary from rig type to BotConfig, its
 * current rig type and a name pair, all indexed by the slot cast to int and filled from
 * HakitsuManager when the data-loading event fires. Selecting an item builds a deep-cloned preview
 * config and applies it to the shown bot; only a matching equip event writes that preview into the
 * slot's dictionary. Slot, rig and loadout-tab changes reapply stored configs, and leaving the
 * screen saves every slot through PlayerManager before loading the menu. The file also defines
 * event argument types for loadout-tab changes and purchases.
 */
using System;
using System.Collections;
using Holoville.HOTween;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Carries the loadout tab being switched to and the one being left.
/// </summary>
public class ChangeLoadOutTabEventArgs : EventArgs
{
    public readonly GUILoadOutSectionHandler.SelectedLoadOutType cPreviousTab;
    public readonly GUILoadOutSectionHandler.SelectedLoadOutType cNextTabType;

    public ChangeLoadOutTabEventArgs ( GUILoadOutSectionHandler.SelectedLoadOutType nextTabType, GUILoadOutSectionHandler.SelectedLoadOutType previousTab )
    {
        cNextTabType = nextTabType;
        cPreviousTab = previousTab;
    }
}

public class PurchaseRequesdSuccessEventArgs : EventArgs
{
    public enum PurchasedType { Weapon, GenericBundle, SkinBundle, CodewalkerSlot, Skin }
    public readonly PurchaseRequesdSuccessEventArgs.PurchasedType Purchased;

    public PurchaseRequesdSuccessEventArgs(PurchaseRequesdSuccessEventArgs.PurchasedType _Purchased)
    {
        Purchased = _Purchased;
    }

    /// <summary>
    /// Classifies an item: weapon as Weapon, paint bundle as SkinBundle, any other bundle as
    /// GenericBundle, skin as Skin. An item matching none leaves Purchased at its default, the
    /// first member Weapon; CodewalkerSlot comes only through the other constructor.
    /// </summary>
    public PurchaseRequesdSuccessEventArgs( CSLoadOutItem _csItem )
    {
        CSLoadOutItem item = _csItem;
        
        if( item.IsWeapon() )
        {
            Purchased = PurchaseRequesdSuccessEventArgs.PurchasedType.Weapon;
        }
        else if( item.IsBundle() )
        {
            BundleMetaData meta = item.ObjPurchaseItem.GetMetaData<BundleMetaData>();
            if( meta.BundleType == BundleType.Paint )
            {
                Purchased = PurchaseRequesdSuccessEventArgs.PurchasedType.SkinBundle;
            }
            else
            {
                Purchased = PurchaseRequesdSuccessEventArgs.PurchasedType.GenericBundle;
            }
        }
        else if( item.IsSkin() )
        {
            Purchased = PurchaseRequesdSuccessEventArgs.PurchasedType.Skin;
        }
    }
}

public class GUIChopShopBotSlotHandler : CalletorBehaviour
{
    /// <summary>
    /// Number of slots; sizes every per-slot array and list, so bot indexes from HakitsuManager
    /// must stay below it.
    /// </summary>
    private const int cNoOfTabs = 4;
    /// <summary>
    /// Resources path prefix for suit bundle config files.
    /// </summary>
    private const string ResourcesDirectryPrefix = "MarketPlace/";

    public GUIChopShopBotSideTabHandler SideTabHandler;
    public GUIChopShopRigSelection RigSelection;
    public GUIChopShopBotNameSelect NameSelection;

    public CodeWalkerSlot InitialSelectedSlot;

    public Collider BackButtonCollider;
    public UISprite TopBarBackButton;
   
    /// <summary>
    /// Name pair per slot, replaced by the name arrows through UpdateNamePair and saved as each
    /// bot's name.
    /// </summary>
    private BotNamePair[] mCodeWalkerSlotsBotNames;
    private bool mIsInit= false;

    /// <summary>
    /// One dictionary per slot mapping rig type to that rig's config, so switching away from a rig
    /// and back within a slot returns the config last stored for it.
    /// </summary>
    private List<Dictionary<BotType, BotConfig>> mCodeWalkerSlotBotConfigs;
    
    /// <summary>
    /// Rig type currently chosen for each slot, used as the key to find the slot's active config.
    /// </summary>
    private BotType[] mSlotsBotType;
    
    /// <summary>
    /// Preview built by HandleSelectItem or replaced in HandleEquipeItem; stored into the slot only
    /// on equip.
    /// </summary>
    private BotConfig mPreveiwingConfig;
    /// <summary>
    /// Item behind the current preview; HandleEquipeItem acts only when the equipped item is this
    /// same reference.
    /// </summary>
    private CSLoadOutItem mLastAppliedItem;

    /// <summary>
    /// Makes the first unlocked slot change apply its config with false and every later one with
    /// true.
    /// </summary>
    private bool mIsThisFirstTime = true;

    /// <summary>
    /// Asks the data manager about the slot checked in the side tabs at the moment of reading, not
    /// a cached value.
    /// </summary>
    public bool IsCurrentSlotLocked
    {
        get
        {
            CodeWalkerSlot selectedSlot = SideTabHandler.FetchSelectedSlot();
            bool flag = UIChopShopDataManager.Get.IsCodewalkerSlotUnlock(selectedSlot);
            
            return !flag;
        }
    }

    public CodeWalkerSlot SelectedSideTab
    {
        get
        {
            CodeWalkerSlot currentSlot = SideTabHandler.FetchSelectedSlot();
            return currentSlot;
        }
    }

    private static GUIChopShopBotSlotHandler mInstance;
    /// <summary>
    /// Set in Awake, so the most recently awakened instance is returned.
    /// </summary>
    public static GUIChopShopBotSlotHandler Get
    {
        get { return mInstance; }
    }

    /// <summary>
    /// Every slot starts with an empty config dictionary and a NotSet rig type; real values arrive
    /// in HandleChopShopDataLoadingComplete.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        mInstance = this;
        mSlotsBotType = new BotType[cNoOfTabs];
        mCodeWalkerSlotBotConfigs = new List<Dictionary<BotType, BotConfig>>();
        for (int i = 0; i < cNoOfTabs; i++)
        {
            mCodeWalkerSlotBotConfigs.Add(new Dictionary<BotType, BotConfig>());
            mSlotsBotType[i] = BotType.NotSet;
        }

        mCodeWalkerSlotsBotNames = new BotNamePair[cNoOfTabs];
    }

    private void OnDestroy()
    {
        GUIChopShopEventManager.Get.SelectItem -= HandleSelectItem;
        GUIChopShopEventManager.Get.EquipeItem -= HandleEquipeItem;
        GUIChopShopEventManager.Get.ChangeCodeWalkerSlot -= HandleChangeCodeWalkerSlot;
        GUIChopShopEventManager.Get.ChangeLoadOutTabType -= HandleChangeLoadOutTabType;
        GUIChopShopEventManager.Get.ChangeCodeWalkerRig -= HandleChangeCodeWalkerRig;
        GUIChopShopEventManager.Get.ChopShopDataLoadingComplete -= HandleChopShopDataLoadingComplete;
        GUIChopShopEventManager.Get.LiftAnimationIsStarted -= HandleLiftAnimationsStarted;
        GUIChopShopEventManager.Get.LiftAnimationIsFinished -= HandleLiftAnimationIsFinished;
    }

    /// <summary>
    /// Handlers are added in Start, and OnDestroy removes each of them.
    /// </summary>
    protected void Start()
    {
        GUIChopShopEventManager.Get.SelectItem += HandleSelectItem;
        GUIChopShopEventManager.Get.EquipeItem += HandleEquipeItem;
        GUIChopShopEventManager.Get.ChangeCodeWalkerSlot += HandleChangeCodeWalkerSlot;
        GUIChopShopEventManager.Get.ChangeLoadOutTabType += HandleChangeLoadOutTabType;
        GUIChopShopEventManager.Get.ChangeCodeWalkerRig += HandleChangeCodeWalkerRig;
        GUIChopShopEventManager.Get.ChopShopDataLoadingComplete += HandleChopShopDataLoadingComplete;
        GUIChopShopEventManager.Get.LiftAnimationIsStarted += HandleLiftAnimationsStarted;
        GUIChopShopEventManager.Get.LiftAnimationIsFinished += HandleLiftAnimationIsFinished;
    }

    /// <summary>
    /// Buys the checked slot through ChopShopPurchaseManager; on failure nothing here changes.
    /// </summary>
    public void PurchaseCurrentSlot()
    {
        CodeWalkerSlot currentSlot = SideTabHandler.FetchSelectedSlot();
        bool isSlotUnlocked = UIChopShopDataManager.Get.IsCodewalkerSlotUnlock(currentSlot);
        bool result = ChopShopPurchaseManager.Get.PurchaseCodeWalkerSlot(currentSlot);
        
        if(result)
        {
            SideTabHandler.DeactivePadLock();
            int currentSlotIndex = (int)SideTabHandler.FetchSelectedSlot();
            BotConfig config;
            // Takes the config stored for the slot's rig type; the slot's rig type is then reset
            // from that config's own BotRigType, and the name selector shows the slot's stored
            // name.
            mCodeWalkerSlotBotConfigs[currentSlotIndex].TryGetValue(mSlotsBotType[currentSlotIndex],out config);
            
            NameSelection.SetName(mCodeWalkerSlotsBotNames[currentSlotIndex]);
            mSlotsBotType[currentSlotIndex] = config.TheBotLoadOutConfigs.BotRigType;
            RigSelection.SetBotType(mSlotsBotType[currentSlotIndex], true);
            SideTabHandler.SetPurchaseSuccessSlot(currentSlot);
            GUIChopShopManager.Get.ApplyConfigOnBot(config, true);
            GUILoadOutSectionHandler.Get.SetEnableStateWidgets(true);
        }
    }
        
    /// <summary>
    /// Rig type of the checked slot, indexed by the slot's int value.
    /// </summary>
    public BotType FetchActiveBotType()
    {
        CodeWalkerSlot currentSlot = SideTabHandler.FetchSelectedSlot();
        return (mSlotsBotType[(int)currentSlot]);
    }
    
    public BotConfig GetActiveBotConfigReadOnly()
    {
        BotConfig botConfig;
        BotConfig copyConfig;
        
        CodeWalkerSlot slot = SideTabHandler.FetchSelectedSlot();
        Dictionary<BotType, BotConfig> botTypeToConfigDict = mCodeWalkerSlotBotConfigs[(int)slot];
        // The rig type stored for the slot chooses which of its configs is copied.
        bool flag = botTypeToConfigDict.TryGetValue(mSlotsBotType[(int)slot], out botConfig);
        
        // We need to create a new config var so that if we wish to
        // apply this same config back on to the actual codewalker, 
        // we can actually update the model. Otherwise botConfig and
        // copyConfig share the same reference, and we wont be able
        // to properly update the models.
        copyConfig = botConfig.DeepCloneConfigOnly();

        return copyConfig;
    }
    
    /// <summary>
    /// Called by the name selector's arrows; the pair is filed under whichever tab is checked at
    /// that moment.
    /// </summary>
    public void UpdateNamePair(BotNamePair newNamePair)
    {
        CodeWalkerSlot currentSlot = SideTabHandler.FetchSelectedSlot();
        mCodeWalkerSlotsBotNames[(int)currentSlot] = newNamePair;
    }

    /// <summary>
    /// Freezes tabs, name arrows, rig buttons and the back button while the lift animation plays.
    /// </summary>
    private void HandleLiftAnimationsStarted( object sender, EventArgs e )
    {
        SideTabHandler.SetActiveSlots(false);
        NameSelection.SetEnableNameButtons(false);
        RigSelection.SetEnableRigButtons(false);

        DeActivateBackButton();
    }

    private void HandleLiftAnimationIsFinished( object sender, EventArgs e )
    {
        // Name and rig controls come back only for an unlocked slot; tabs and the back button
        // always return.
        if( !GUIChopShopBotSlotHandler.Get.IsCurrentSlotLocked )
        {
            NameSelection.SetEnableNameButtons(true);
            RigSelection.SetEnableRigButtons(true);
        }
        SideTabHandler.SetActiveSlots(true);

        ActivateBackButton();
    }

    /// <summary>
    /// A rig seen for the first time in this slot gets the data manager's default config, cached in
    /// the slot's dictionary so later edits to it survive switching away and back.
    /// </summary>
    private void HandleChangeCodeWalkerRig( object sender, ChangeRigEventArgs e )
    {
        CodeWalkerSlot currentSlot = SideTabHandler.FetchSelectedSlot();
        Dictionary<BotType, BotConfig> slotBotConfigs = mCodeWalkerSlotBotConfigs[(int) currentSlot];
        
        BotConfig currentBotConfig = null;
        bool flag = slotBotConfigs.TryGetValue(e.cNewBotType, out currentBotConfig);
        
        if (!flag)
        {
            currentBotConfig = UIChopShopDataManager.Get.FetchMarketPlaceDefaultBots(e.cNewBotType);
            mCodeWalkerSlotBotConfigs[(int)currentSlot].Add(e.cNewBotType, currentBotConfig);
        }

        // The slot's stored name is shown and copied onto the config, so the new rig carries the
        // same name.
        NameSelection.SetName(mCodeWalkerSlotsBotNames[(int)currentSlot]);
        currentBotConfig.Name = mCodeWalkerSlotsBotNames[(int)currentSlot].ToString();
        GUIChopShopManager.Get.ApplyConfigOnBot(currentBotConfig, true);
        // The rig type is recorded only after the config is applied.
        mSlotsBotType[(int)currentSlot] = e.cNewBotType;
    }

    private void HandleChangeLoadOutTabType( object sender, ChangeLoadOutTabEventArgs e )
    {
        CodeWalkerSlot currentSlot = SideTabHandler.FetchSelectedSlot();
        Dictionary<BotType, BotConfig> botTypeToConfigDict = mCodeWalkerSlotBotConfigs[(int)currentSlot];
        // Returns the shown bot to the stored config for the slot's current rig, replacing any
        // preview still shown; the indexer throws KeyNotFoundException if that rig has no stored
        // config.
        BotConfig currentBotConfig = botTypeToConfigDict[mSlotsBotType[(int)currentSlot]];
        GUIChopShopManager.Get.ApplyConfigOnBot( currentBotConfig, false );
        RigSelection.SetBotType(mSlotsBotType[(int)currentSlot], true);
    }
    
    /// <summary>
    /// All work runs before the single yield, so one coroutine step saves every bot. Each bot index
    /// takes the config stored for that slot's current rig, rebuilds its actions and name, and
    /// hands it to PlayerManager.
    /// </summary>
    public IEnumerator SaveBotData()
    {   
        for ( int index = 0; index < HakitsuManager.Get.FetchNumberOfBots(); index++)
        {
            BotConfig btConfigTmp = HakitsuManager.Get.GetBotConfig(index);
            Dictionary<BotType, BotConfig> botConfigDict = mCodeWalkerSlotBotConfigs[index];
            BotConfig configedBotConfiged = botConfigDict[mSlotsBotType[index]];
            btConfigTmp = configedBotConfiged;
            // Actions are recreated, not added to: with two left-hand functions and one right-hand
            // function the list ends with three entries, the left ones first.
            btConfigTmp.Actions = new List<BotAction>();
            
            foreach (WeaponFunction func in btConfigTmp.WeaponAttached.WeaponFunctions)
            {
                BotAction act = new BotAction(func.FunctionName, func.FunctionArgs.Count, func.ActionPointCost);
                btConfigTmp.Actions.Add(act);
            }
            
            foreach (WeaponFunction func in btConfigTmp.WeaponAttachedRightHand.WeaponFunctions)
            {
                BotAction act = new BotAction(func.FunctionName, func.FunctionArgs.Count, func.ActionPointCost);
                btConfigTmp.Actions.Add(act);
            }

            btConfigTmp.Name = mCodeWalkerSlotsBotNames[index].ToString();

            PlayerManager.Get.SaveBotConfig(index, btConfigTmp);
        }
        yield return (true);
    }
    
    /// <summary>
    /// Returns the checked slot's name as text, or an empty string when the slot's int value is -1.
    /// </summary>
    public string GetActiveBotConfigsName()
    {
        int selectedTabIndex = (int) SideTabHandler.FetchSelectedSlot();
        if (selectedTabIndex != -1)
        {
            return mCodeWalkerSlotsBotNames[selectedTabIndex].ToString();
        }
            
        return string.Empty;
    }

    /// <summary>
    /// A NotSet rig type is stored as Heavy, the same key the slot's config is filed under.
    /// </summary>
    private void HandleChopShopDataLoadingComplete(object sender, System.EventArgs e)
    {
        // Fills each slot from HakitsuManager's bot at the same index; Dictionary.Add throws if
        // this runs a second time for a slot, since the rig key is already present.
        for (int index = 0; index < HakitsuManager.Get.FetchNumberOfBots(); index++)
        {
            BotConfig btConfig = HakitsuManager.Get.GetBotConfig(index);
            BotType btType = btConfig.TheBotLoadOutConfigs.BotRigType;

            mSlotsBotType[index] = btType;
            
            if (btType == BotType.NotSet)
            {
                btType = BotType.Heavy;
                mSlotsBotType[index] = btType;
            }
            
            mCodeWalkerSlotBotConfigs[index].Add(btType, btConfig);
            // The name pair is built from the config's stored name string.
            mCodeWalkerSlotsBotNames[index] = new BotNamePair(btConfig.Name);
        }
        
        // Hides the tab padlocks of slot items already bought; only slots 3 and 4 are handled.
        foreach (PurchaseItem every in UIChopShopDataManager.Get.CodeWalkerSlots)
        {
            CodeWalkerSlotMetaData meta = every.GetMetaData<CodeWalkerSlotMetaData>();
            if (every.IsPurchased())
            {
                if (meta.SlotId == CodeWalkerSlot.Slot3)
                {
                    SideTabHandler.SetPurchaseSuccessSlot(CodeWalkerSlot.Slot3);
                }
                else if (meta.SlotId == CodeWalkerSlot.Slot4)
                {
                    SideTabHandler.SetPurchaseSuccessSlot(CodeWalkerSlot.Slot4);
                }
            }
        }
        // With no slot recorded yet, this makes the side tabs select slot 1 without raising the
        // change event; the back button is enabled afterwards.
        SideTabHandler.SendMessage("OnSideTab1Checked");
        mIsInit = true;
        ActivateBackButton();
    }

    /// <summary>
    /// The back button is enabled through its collider and shown white; DeActivateBackButton greys
    /// it and disables the collider.
    /// </summary>
    private void ActivateBackButton()
    {
        BackButtonCollider.enabled = true;
        TopBarBackButton.color = Color.white;
    }
    
    private void DeActivateBackButton()
    {
        BackButtonCollider.enabled = false;
        TopBarBackButton.color = Color.grey;
    }

    /// <summary>
    /// The back button's tap, sent by the scene: the slots' bots are saved, the chop shop's pooled
    /// bots released and the menu loaded.
    /// </summary>
    private IEnumerator OnBackButtonClicked()
    {
        // Each step waits for the one before: slots are saved before the 3D scene unloads, and the
        // menu loads only after both finish.
        yield return StartCoroutine(SaveBotData());
        yield return StartCoroutine(ChopShop3DSceneHandler.Get.OnSceneUnload());
        HakitsuManager.Get.LoadLevelAsync(HakitsuManager.Scene.Menu);
    }
    
    /// <summary>
    /// For an unlocked slot, the slot's name, config, rig selector and item grid (reloaded for the
    /// config's head prefab) are refreshed; for a locked slot only its stored config is shown.
    /// </summary>
    private void HandleChangeCodeWalkerSlot(object sender, ChangeCodeWalkerEventArgs e)
    {
        int index = (int)e.cNewSlot;
        if (e.IsNextSlotUnlocked)
        {
            BotConfig botConfig;
            bool flag = mCodeWalkerSlotBotConfigs[index].TryGetValue(mSlotsBotType[index],out botConfig);
            
            // The name is shown only when the slot has a config stored for its rig type.
            if (flag)
            {
                NameSelection.SetName(mCodeWalkerSlotsBotNames[index]);
            }

            // The first unlocked change applies with false and clears the flag; every later one
            // applies with true.
            if (!mIsThisFirstTime)
            {
                GUIChopShopManager.Get.ApplyConfigOnBot(botConfig, true);
            }
            else
            {
                GUIChopShopManager.Get.ApplyConfigOnBot(botConfig, false);
                mIsThisFirstTime = false;
            }
            RigSelection.SetBotType (mSlotsBotType[(int)e.cNewSlot], true);
            string mHeadPrefab = botConfig.TheBotLoadOutConfigs.Head;
            GUIChopShopEventManager.Get.OnReloadGrid(this, new ReloadGridEventArgs(mHeadPrefab));
        }
        else
        {
            BotConfig botConfig;
            bool flag = mCodeWalkerSlotBotConfigs[index].TryGetValue(mSlotsBotType[index],out botConfig);
            GUIChopShopManager.Get.ApplyConfigOnBot(botConfig, true);
        }
    }

    /// <summary>
    /// Builds a preview on a deep clone of the slot's stored config, so nothing stored changes
    /// until HandleEquipeItem; unassigned items are ignored.
    /// </summary>
    private void HandleSelectItem(object sender, PreviewItemToCodeWalkerEventArgs e)
    {
        CSLoadOutItem newSelectedItem = e.NewSelectedItem;
        if (!e.NewSelectedItem.IsUnassigned() )
        {
            BotConfig botConfig;
            BotConfig copyConfig;

            CodeWalkerSlot slot = SideTabHandler.FetchSelectedSlot();
            Dictionary<BotType, BotConfig> botDict = mCodeWalkerSlotBotConfigs[(int)slot];
            bool flag = botDict.TryGetValue(mSlotsBotType[(int)slot], out botConfig);
            copyConfig = botConfig.DeepCloneConfigOnly();

            if (newSelectedItem.IsSkin())
            {
                // This is a skin
                string purchaseIdKey = e.NewSelectedItem.ObjPurchaseItem.KPurchaseId;
                // For a skin, only the clone's skin id changes and the bot is recoloured.
                copyConfig.SkinPurchaseId = purchaseIdKey;
                GUIChopShopManager.Get.ConfigColor(purchaseIdKey);
            }
            else if( newSelectedItem.IsBundle() )
            {
                // This is a bundle
                PurchaseItem purchaseItem = e.NewSelectedItem.ObjPurchaseItem;
                // The bundle may replace copyConfig outright, which is why it is passed by ref.
                SelectBundle(purchaseItem, ref copyConfig);            
            }
            else
            {
                // This is a weapon or bodypart
                string purchaseableName = string.Empty;

                if (newSelectedItem.IsWeapon())
                {
                    WeaponMetaData weaponMetaData = e.NewSelectedItem.ObjPurchaseItem.GetMetaData<WeaponMetaData>();
                    purchaseableName = weaponMetaData.PrefabName;
                }
                else if (newSelectedItem.ObjBodyPart != null)
                {
                    // The clone, still matching the stored config, is applied before the body part
                    // is swapped in.
                    GUIChopShopManager.Get.ApplyConfigOnBot(copyConfig, false);
                    purchaseableName = e.NewSelectedItem.ObjBodyPart.PartMetaData.PrefabName;
                }
                else
                {
                    // An item that is neither weapon nor body part leaves the previous preview and
                    // last item as they were.
                    return;
                }
                // EquipePart gets the clone by ref and may update or replace it.
                GUIChopShopManager.Get.EquipePart(purchaseableName, ref copyConfig);
            }
            
            // Recorded so that equipping this same item later stores this preview.
            mPreveiwingConfig = copyConfig;
            mLastAppliedItem = e.NewSelectedItem;
        }
    }

    /// <summary>
    /// Selects the bundle.
    /// Prescondition: btConfig has to be updated since this bundle was previously selected.
    ///         Orelse switching rigs doesnt work.
    /// </summary>
    /// <param name='perItem'>
    /// Per item.
    /// </param>
    /// <param name='btConfig'>
    /// Bt config.
    /// </param>
    private void SelectBundle(PurchaseItem perItem, ref BotConfig btConfig)
    {
        // Shows the slot's stored config first, so every bundle preview starts from it.
        CodeWalkerSlot slot = SideTabHandler.FetchSelectedSlot();
        Dictionary<BotType, BotConfig> botTypeToConfigDict = mCodeWalkerSlotBotConfigs[(int)slot];
        BotConfig currentBotConfig = botTypeToConfigDict[mSlotsBotType[(int)slot]];
        GUIChopShopManager.Get.ApplyConfigOnBot( currentBotConfig, false );
        BundleMetaData meta = perItem.GetMetaData<BundleMetaData>();
        
        switch (meta.BundleType)
        {
        case BundleType.Suit:

            // Suit: the bundle's config file is loaded from Resources under MarketPlace/,
            // deserialised and used as the whole preview, and the rig selector switches to the
            // suit's rig.
            string s = ResourcesDirectryPrefix + meta.BotConfigFileName;
            TextAsset asset = (TextAsset)Resources.Load(s, typeof(TextAsset));
            BotConfig response = Serialization.DeserialiseFromTextAsset<BotConfig>(asset);
            RigSelection.SetBotType(response.TheBotLoadOutConfigs.BotRigType, true);
            btConfig = response;
            
            GUIChopShopManager.Get.ApplyConfigOnBot( btConfig, false );
            break;
        case BundleType.Paint:
            // Paint: picks the first purchase id that contains the rig name upper-cased, else the
            // first id; with a Heavy rig and ids PAINT_LIGHT and PAINT_HEAVY, PAINT_HEAVY is used.
            // PurchaseIds must hold at least one id.
            string skinPurchaseId = meta.PurchaseIds[0];
            string rigName = btConfig.TheBotLoadOutConfigs.BotRigType.ToString().ToUpper();
            bool found = false;

            foreach (string each in meta.PurchaseIds)
            {
                if (each.Contains(rigName))
                {
                    skinPurchaseId = each;
                    found = true;
                    break;
                }
            }

            btConfig.SkinPurchaseId = skinPurchaseId;
            GUIChopShopManager.Get.ConfigColor( skinPurchaseId );

            // The rig selector is updated only if it shows a different rig.
            BotType responseWithType = btConfig.TheBotLoadOutConfigs.BotRigType;
            if (responseWithType != RigSelection.SelectedBotType)
            {
                RigSelection.SetBotType(responseWithType, true);
            }
            break;
        // Chassis bundles change nothing beyond showing the stored config at the start.
        case BundleType.Chassis:
            break;
        }
    }

    /// <summary>
    /// Commits the preview only when the equipped item is the same reference as the last previewed
    /// one; other equip events are ignored.
    /// </summary>
    private void HandleEquipeItem(object sender, EquipeItemToCodeWalkerEventArgs e)
    {
        if (mLastAppliedItem == e.SelectedItem)
        {
            CodeWalkerSlot slot = SideTabHandler.FetchSelectedSlot();
            Dictionary<BotType, BotConfig> botTypeToConfigDict = mCodeWalkerSlotBotConfigs[(int)slot];
            
            if (mLastAppliedItem.IsBundle())
            {
                BundleMetaData meta = mLastAppliedItem.ObjPurchaseItem.GetMetaData<BundleMetaData>();
                
                if (meta.BundleType == BundleType.Suit)
                {
                    // A suit is reloaded from its file instead of being taken from the preview.
                    BotConfig storedConfig = botTypeToConfigDict[mSlotsBotType[(int)slot]];
                    
                    string s = ResourcesDirectryPrefix + meta.BotConfigFileName;
                    TextAsset asset = (TextAsset)Resources.Load(s, typeof(TextAsset));
                    
                    BotConfig responseConfig = Serialization.DeserialiseFromTextAsset<BotConfig>(asset);
                    
                    // Same rig: the suit keeps the weapons already stored for this rig. Different
                    // rig: the suit's own weapons name the arm models and the slot switches to the
                    // suit's rig, so the config is filed under that rig below.
                    if (responseConfig.TheBotLoadOutConfigs.BotRigType == storedConfig.TheBotLoadOutConfigs.BotRigType)
                    {
                        responseConfig.WeaponAttached = storedConfig.WeaponAttached;
                        responseConfig.WeaponAttachedRightHand = storedConfig.WeaponAttachedRightHand;
                        responseConfig.TheBotLoadOutConfigs.WeaponLeftArm = storedConfig.TheBotLoadOutConfigs.WeaponLeftArm;
                        responseConfig.TheBotLoadOutConfigs.LowerRightArm = storedConfig.TheBotLoadOutConfigs.LowerRightArm;
                    }
                    else
                    {
                        responseConfig.TheBotLoadOutConfigs.WeaponLeftArm = responseConfig.WeaponAttached.ModelName;
                        responseConfig.TheBotLoadOutConfigs.LowerRightArm = responseConfig.WeaponAttachedRightHand.ModelName;
                        mSlotsBotType[(int)slot] = responseConfig.TheBotLoadOutConfigs.BotRigType;
                    }

                    GUIChopShopManager.Get.ApplyConfigOnBot( responseConfig, false );
                    mPreveiwingConfig = responseConfig;
                }
            }

            // Stores the preview under the slot's current rig, replacing any config there, then
            // refreshes the rig selector and signals that the equip is done.
            BotType type = mSlotsBotType[(int)slot];

            if ( botTypeToConfigDict.ContainsKey(type) )
            {
                botTypeToConfigDict[mSlotsBotType[(int)slot]] = mPreveiwingConfig;
            }
            else
            {
                botTypeToConfigDict.Add(type, mPreveiwingConfig);
            }
            
            RigSelection.SetBotType(type, true);
            GUIChopShopEventManager.Get.OnEquipeItemDone(EventArgs.Empty);
        }
    }
}
