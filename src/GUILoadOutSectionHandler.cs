/*
 * Runs the load-out part of the shop screen. It fills a grid with the items for the chosen tab,
 * shows the stats and the buy or equip button state for the clicked item, and carries out buying
 * and equipping. A static instance is set in Awake, and event subscriptions are made in Awake and
 * Start. Tab changes are ignored until the data-loading-complete event has set mIsDataInit.
 * mLastSelectedCsItem is set by OnClickLoadOutItem and then read by the buy button, the equip
 * step, the purchase-success handler and grid refreshes, so a click must come before any of those.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUILoadOutSectionHandler : CalletorBehaviour
{
    /// <summary>
    /// NotSelected is 0, so it is the default, and the other values follow as 1 to 5. RefreshGrid
    /// has no case for NotSelected, so that tab yields an empty grid.
    /// </summary>
    public enum SelectedLoadOutType
    {
        NotSelected = 0,
        Melee,
        Ranged,
        Parts,
        Colors,
        Bundles
    };

    /// <summary>
    /// These four widget references start as null here and are used without null checks, so they
    /// must be set before any handler or click method runs.
    /// </summary>
    public GUILoadOutGrid LoadOutGrid = null;
    public BtnBuyOrEquip BtnBuySelectedItem = null;
    public GUILoadOutStatsDisplay StatsDisplay = null;
    public GUILoadOutTypeSelection TypeSelectionButtons = null;

    /// <summary>
    /// Set by HandleChangeLoadOutTab and HandleReloadGrid, and read by the switch in RefreshGrid to
    /// choose which items fill the grid.
    /// </summary>
    SelectedLoadOutType mSelectedLoadOutTab = SelectedLoadOutType.NotSelected;
    /// <summary>
    /// Mirrors the last state passed to SetEnableStateWidgets, so HandleChangeCodeWalkerSlot can
    /// skip calls that would not change anything.
    /// </summary>
    bool mIsButtonsEnabled = false;
    /// <summary>
    /// Stays false until the loading-complete event fires, and HandleChangeLoadOutTab returns early
    /// while it is false.
    /// </summary>
    bool mIsDataInit = false;

    /// <summary>
    /// Null until the first item click, yet the buy and equip paths use it without a null check.
    /// </summary>
    CSLoadOutItem mLastSelectedCsItem;
    
    public SelectedLoadOutType SelectedLoadOutTab{
        get{ return mSelectedLoadOutTab; }
    }
    
    /// <summary>
    /// A later Awake overwrites this, so the last instance to wake is the one Get returns.
    /// </summary>
    static GUILoadOutSectionHandler mInstace;
    public static GUILoadOutSectionHandler Get
    {
        get{ return mInstace;}
    }

    protected override void Awake()
    {
        base.Awake();
        mInstace = this;
        // This subscription is made in Awake, ahead of the Start subscriptions, so a completion
        // raised between Awake and Start still sets the flag. The handler removes itself after the
        // first call.
        GUIChopShopEventManager.Get.ChopShopDataLoadingComplete += HandleChopShopDataLoadingComplete;
    }

    private void Start()
    {
        // These six subscriptions are paired one for one with the removals in OnDestroy.
        PurchaseManager.Get.PurchaseSucceeded += HandlePurchaseManagerGetPurchaseSucceeded;
        PurchaseManager.Get.PurchaseFailed += HandlePurchaseManagerGetPurchaseFailed;
        GUIChopShopEventManager.Get.ChangeCodeWalkerSlot += HandleChangeCodeWalkerSlot;
        GUIChopShopEventManager.Get.ChangeLoadOutTabType += HandleChangeLoadOutTab;
        GUIChopShopEventManager.Get.RefreshGrid += HandleRefreshGrid;
        GUIChopShopEventManager.Get.ReloadGrid += HandleReloadGrid;
    }

    private void OnDestroy()
    {
        // The loading-complete subscription is not removed here; its handler drops it once the
        // event fires.
        PurchaseManager.Get.PurchaseSucceeded -= HandlePurchaseManagerGetPurchaseSucceeded;
        PurchaseManager.Get.PurchaseFailed -= HandlePurchaseManagerGetPurchaseFailed;
        GUIChopShopEventManager.Get.ReloadGrid -= HandleReloadGrid;
        GUIChopShopEventManager.Get.RefreshGrid -= HandleRefreshGrid;
        GUIChopShopEventManager.Get.ChangeCodeWalkerSlot -= HandleChangeCodeWalkerSlot;
        GUIChopShopEventManager.Get.ChangeLoadOutTabType -= HandleChangeLoadOutTab;
    }

    public bool IsEquipped(CSLoadOutItem chopshopItem)
    {
        // The item categories are tested in order: weapon, skin, body part, then bundle. The first
        // one that matches decides the result, and an item that matches none counts as not
        // equipped.
        BotConfig ActiveConf = GUIChopShopManager.Get.Slotshandler.GetActiveBotConfigReadOnly();
        if (chopshopItem.IsWeapon())
        {    
            // A weapon counts as equipped if its purchase id matches either attach point,
            // WeaponAttached or WeaponAttachedRightHand.
            bool isEqupiped = (ActiveConf.WeaponAttached.PurchaseId == chopshopItem.KPurchaseId);
            isEqupiped |= (ActiveConf.WeaponAttachedRightHand.PurchaseId == chopshopItem.KPurchaseId);
            return isEqupiped;
        }
        else if (chopshopItem.IsSkin())
        {
            bool isEqupiped = (ActiveConf.SkinPurchaseId == chopshopItem.KPurchaseId);
            return isEqupiped;
        }
        else if (chopshopItem.ObjBodyPart != null)
        {
            // Body parts are matched by prefab name against every prefab name in the active
            // config, not by purchase id.
            string prefabName = chopshopItem.ObjBodyPart.PartMetaData.PrefabName;
            bool isEqupiped = IsBodyBodayPartEquipped(prefabName, ActiveConf);
            return isEqupiped;
        }
        else if (chopshopItem.IsBundle())
        {
            BundleMetaData bundleMeta = chopshopItem.ObjPurchaseItem.GetMetaData<BundleMetaData>();
            return IsBundleEquipped(bundleMeta, ActiveConf);
        }

        return false;
    }

    public void OnClickEmptyLoadOutItemSlot()
    {
        StatsDisplay.CleanStats();
    }

    public void OnClickLoadOutItem(CSLoadOutItem item)
    {
        // The stats and the stored selection are updated first, and the preview event is raised
        // before the button state is chosen.
        StatsDisplay.UpdateStatDisplay(item);
        mLastSelectedCsItem = item;
        
        GUIChopShopEventManager.Get.OnItemSelect(this, new PreviewItemToCodeWalkerEventArgs(item));
        
        // Owned items get the Equip or Equipped button. Unowned items get a locked, store-priced
        // or in-game-priced buy button. An unowned item with no purchase item keeps whatever
        // button state it had before.
        if (item.IsPurchased())
        {
            if (!IsEquipped(item))
            {
                BtnBuySelectedItem.ActivateEquipButton();
            }
            else
            {
                BtnBuySelectedItem.ActivateEquipedButton();
            }
        }
        else if (item.ObjPurchaseItem != null)
        {
            if (item.IsLocked())
            {
                string unlockBy = item.GetUnlockLockedRequirment();
                BtnBuySelectedItem.LockedButton(unlockBy);
            }
            else if (item.ObjPurchaseItem.Currency == Currency.Iap)
            {
                // Store purchases read their product from BundleMetaData.IapType, so an item paid
                // with Iap is expected to carry bundle metadata. The price shown is the store's
                // formatted string.
                BundleMetaData bundleMeta = item.ObjPurchaseItem.GetMetaData<BundleMetaData>();
                ProductDetails productDetails = IapManager.Get.GetProductDetails(bundleMeta.IapType);
                string price = productDetails.FormattedPrice;
                BtnBuySelectedItem.ActivateBuy(price);
            }
            else
            {
                BtnBuySelectedItem.ActivateBuy(item.ObjPurchaseItem.Price, item.ObjPurchaseItem.Currency);
            }
        }      
    }

    public void BuyOrEquipButtonPressed(BtnBuyOrEquip.ActiveButtonType mActiveType)
    {
        // The action depends on the state the button was last set to. Locked and Equipped only
        // play a sound.
        if (mActiveType == BtnBuyOrEquip.ActiveButtonType.Equip)
        {
            HandleEquipe();
            ChopShopSFXHandler.Get.PlayIndexedAudioClip(ChopShopSFXHandler.ChopShopSoundIds.EquipeItem);
        }
        else if (mActiveType == BtnBuyOrEquip.ActiveButtonType.Locked)
        {
            // Not available/pressable now.
            ChopShopSFXHandler.Get.PlayIndexedAudioClip(ChopShopSFXHandler.ChopShopSoundIds.CodeError);
        }
        else if (mActiveType == BtnBuyOrEquip.ActiveButtonType.Buy)
        {
            // A store purchase first checks that the device can pay and then that product data is
            // present. Otherwise it shows a message and plays the error sound.
            if (mLastSelectedCsItem.CurrencyType == Currency.Iap)
            {
                if (!IapManager.Get.CanMakePayments())
                {
                    MessageBox.Show(TextManager.Get.RequestText("POPUP_INAPPPURCHASESDISABLED"), 
                                    width: 600, 
                                    height: 180);
                    ChopShopSFXHandler.Get.PlayIndexedAudioClip(ChopShopSFXHandler.ChopShopSoundIds.CodeError);
                }
                else if (PurchaseManager.Get.GotProductData)
                {
                    Debug.Log(" ---- Hit this Line 00 ----");
                    ChopShopSFXHandler.Get.PlayIndexedAudioClip(ChopShopSFXHandler.ChopShopSoundIds.EquipeItem);
                    // Only a request is started here. The item is marked purchased and equipped
                    // later, in HandlePurchaseManagerGetPurchaseSucceeded, or an error is shown in
                    // HandlePurchaseManagerGetPurchaseFailed.
                    PurchaseManager.Get.Purchase(mLastSelectedCsItem.FetchInappType());
                }
                else
                {
                    MessageBox.Show(TextManager.Get.RequestText("POPUP_NETWORKFAILURE"), 
                                    width: 600, 
                                    height: 180);
                    ChopShopSFXHandler.Get.PlayIndexedAudioClip(ChopShopSFXHandler.ChopShopSoundIds.CodeError);
                }
            }
            else
            {       
                // In-game currency purchases return right away. On success the item is marked
                // purchased and then equipped in the same press.
                bool purchased = ChopShopPurchaseManager.Get.PurchaseItem( mLastSelectedCsItem );
                if (purchased)
                {
                    ChopShopSFXHandler.Get.PlayIndexedAudioClip(ChopShopSFXHandler.ChopShopSoundIds.EquipeItem);
                    mLastSelectedCsItem.SetPurchased();
                    HandleEquipe();
                }
                else
                {
                    ChopShopSFXHandler.Get.PlayIndexedAudioClip(ChopShopSFXHandler.ChopShopSoundIds.CodeError);
                }
            }
        }
        else if (mActiveType == BtnBuyOrEquip.ActiveButtonType.Equiped)
        {
            // No Action here!
            ChopShopSFXHandler.Get.PlayIndexedAudioClip(ChopShopSFXHandler.ChopShopSoundIds.EquipeItem);
        }
    }

    public void SetEnableStateWidgets(bool state)
    {
        // Toggles all four widgets together, records the state, and broadcasts it so other
        // listeners can follow.
        TypeSelectionButtons.SetEnabledButtons(state);
        LoadOutGrid.SetEnabledButtons(state);
        StatsDisplay.SetEnableStatDisplay(state);
        BtnBuySelectedItem.SetEnable(state);
        mIsButtonsEnabled = state;

		GUIChopShopEventManager.Get.OnWidgetDisable(new WidgetDisableEventArgs(state));
    }

    void HandleEquipe()
    {
        // Raises the equip event for the stored selection and switches the button to Equipped
        // without checking the item again.
        GUIChopShopEventManager.Get.OnItemEquip(this, new EquipeItemToCodeWalkerEventArgs(mLastSelectedCsItem));
        BtnBuySelectedItem.ActivateEquipedButton();
    }
    
    bool IsBundleEquipped(BundleMetaData bundleMeta, BotConfig ActiveConf)
    {
        // A bundle with no metadata, or with a bundle type other than Suit or Paint, counts as not
        // equipped.
        if (bundleMeta == null)
        {
            return false;
        }
        switch (bundleMeta.BundleType)
        {
            case BundleType.Suit:
                {            
                    // A Suit bundle describes a full bot config. It is loaded from a text asset
                    // under MarketPlace in Resources and deserialised on every call.
                    string bundlePath = "MarketPlace/" + bundleMeta.BotConfigFileName;
                    TextAsset marketPlaceBundleConfig = (TextAsset)Resources.Load(bundlePath, typeof(TextAsset));
                    BotConfig marketPlaceBundleBotConfig = Serialization.DeserialiseFromTextAsset<BotConfig>(marketPlaceBundleConfig);

                    // A different rig type or skin purchase id rules the suit out before any parts
                    // are compared.
                    if (marketPlaceBundleBotConfig.TheBotLoadOutConfigs.BotRigType != ActiveConf.TheBotLoadOutConfigs.BotRigType)
                    {
                        return false;
                    }

                    if (!ActiveConf.SkinPurchaseId.Equals(marketPlaceBundleBotConfig.SkinPurchaseId))
                    {
                        return false;
                    }

                    List<string> marketPlaceConfigList = marketPlaceBundleBotConfig.FetchTheBotLoadOutConfigsList();
                    // List.Remove drops only the first match, so these two slots are left out of
                    // the part comparison. For example, suit parts A, B, C, LowerRightArm and
                    // WeaponLeftArm reduce to A, B, C. Each of those must appear in the active
                    // config for the suit to count as equipped.
                    marketPlaceConfigList.Remove(marketPlaceBundleBotConfig.TheBotLoadOutConfigs.LowerRightArm);
                    marketPlaceConfigList.Remove(marketPlaceBundleBotConfig.TheBotLoadOutConfigs.WeaponLeftArm);
                    foreach (string prefabName in marketPlaceConfigList)
                    {
                        bool FoundMatch = false;
                        // The active list is fetched again for each suit part, and it is a name
                        // match only, so the slot a part sits in does not matter.
                        foreach (string activeBotPrefabName in ActiveConf.FetchTheBotLoadOutConfigsList())
                        {
                            if (prefabName == activeBotPrefabName)
                            {
                                FoundMatch = true;
                                break;
                            }
                        }
                        if (!FoundMatch)
                        {
                            return false;
                        }
                    }
                }
                return true;

            case BundleType.Paint:
                {
                    // A Paint bundle counts as equipped when any of its purchase ids equals the
                    // active skin id.
                    foreach (string bundlePurchaseId in bundleMeta.PurchaseIds)
                    {
                        if (bundlePurchaseId == ActiveConf.SkinPurchaseId)
                        {
                            return true;
                        }
                    }
                }
                return false;

            default:
                return false;
        }
    }

    bool IsBodyBodayPartEquipped(string prefabName, BotConfig ActiveConf)
    {
        // A linear scan over the active prefab names. prefabName must not be null, because Equals
        // is called on it.
        List<string> allActiveBotConfigPrefabNames = ActiveConf.FetchTheBotLoadOutConfigsList();
        foreach (string activeBotConfigPrefabName in allActiveBotConfigPrefabNames)
        {
            if (prefabName.Equals(activeBotConfigPrefabName))
            {
                return true;
            }
        }
        return false;
    }

    #region handlers
    private void HandlePurchaseManagerGetPurchaseSucceeded( object sender, PurchaseEventArgs e )
    {
		Debug.Log(" ----- Hit this Line 01 ------");
        // do a double check here.
        bool purchased = ChopShopPurchaseManager.Get.PurchaseItem(mLastSelectedCsItem);
        if (purchased)
        {
            mLastSelectedCsItem.SetPurchased();
			Debug.Log(" ----- Hit this Line 02 ------ " + mLastSelectedCsItem.KPurchaseId );
            HandleEquipe();
        }

		// The success event is raised whether or not the check above passed, and it always reports
		// GenericBundle.
		GUIChopShopEventManager.Get.OnPurchaseRequesdSuccess(this, new PurchaseRequesdSuccessEventArgs(PurchaseRequesdSuccessEventArgs.PurchasedType.GenericBundle));
    }

    private void HandlePurchaseManagerGetPurchaseFailed( object sender, EventArgs e )
    {
        // Every failure reported by the purchase manager gets the same network-failure message and
        // error sound.
        MessageBox.Show(TextManager.Get.RequestText("POPUP_NETWORKFAILURE"), 
                        width: 600, 
                        height: 180);
        ChopShopSFXHandler.Get.PlayIndexedAudioClip(ChopShopSFXHandler.ChopShopSoundIds.CodeError);
    }

    private void HandleChopShopDataLoadingComplete( object sender, EventArgs e )
    {
        mIsDataInit = true;
        // Unsubscribing here means the flag is set only once, even if loading completes again.
        GUIChopShopEventManager.Get.ChopShopDataLoadingComplete -= HandleChopShopDataLoadingComplete;
    }

    private void HandleChangeLoadOutTab(object sender, ChangeLoadOutTabEventArgs e)
    {
        // Do not populate grid if data is not loaded is.
        if (!mIsDataInit) return;

        // The new tab is recorded only after the data check passes, so a change requested too
        // early is dropped entirely.
        mSelectedLoadOutTab = e.cNextTabType;
        if (mSelectedLoadOutTab == SelectedLoadOutType.Ranged)
        {
            // Ranged highlights the WeaponAttached id, Melee the right-hand weapon id, and Colors
            // the skin id. Parts and Bundles highlight nothing.
            BotConfig ActiveConf = GUIChopShopManager.Get.Slotshandler.GetActiveBotConfigReadOnly();
            string activeWeaponItemId = ActiveConf.WeaponAttached.PurchaseId;
			RefreshGrid(activeWeaponItemId);
        }
        else if (mSelectedLoadOutTab == SelectedLoadOutType.Melee)
        {
            BotConfig ActiveConf = GUIChopShopManager.Get.Slotshandler.GetActiveBotConfigReadOnly();
            string activeMeleeItemId = ActiveConf.WeaponAttachedRightHand.PurchaseId;
            RefreshGrid( activeMeleeItemId );
        }
        else if (mSelectedLoadOutTab == SelectedLoadOutType.Colors)
        {
            BotConfig ActiveConf = GUIChopShopManager.Get.Slotshandler.GetActiveBotConfigReadOnly();
            string purchaseId = ActiveConf.SkinPurchaseId;
            RefreshGrid(purchaseId);
        }
        else
        {
            // no selcted item for this category at this time.
            RefreshGrid(string.Empty);
        }
    }
    
    private void RefreshGrid(string selectedItem = "")
    {
        // A null selection is turned into an empty string before it reaches PopulateGrid.
        if (selectedItem == null)
        {
            selectedItem = string.Empty;
        }
        // Melee, ranged, skin and part lists are looked up by the current bot type, while the
        // bundle list is shared by all bot types.
        BotType botType = GUIChopShopManager.Get.CurrentActiveBotType();
        List<CSLoadOutItem> objetsToBeDisplayed = new List<CSLoadOutItem>();

        switch (mSelectedLoadOutTab)
        {
            case SelectedLoadOutType.Melee:
            {
                List<PurchaseItem> purchaseweapons = UIChopShopDataManager.Get.AllMeleeWeapons[botType];
                foreach (PurchaseItem itemWeap in purchaseweapons)
                {
                    CSLoadOutItem item = new CSLoadOutItem();
                    item.ObjPurchaseItem = itemWeap;
                    objetsToBeDisplayed.Add(item);
                }
                // Stat slide bars are switched on only for the two weapon tabs and off for Colors,
                // Parts and Bundles. NotSelected leaves them as they were.
                StatsDisplay.SetActivateSlideBars(true);
            }
            break;

            case SelectedLoadOutType.Ranged:
            {
                List<PurchaseItem> purchaseweapons = UIChopShopDataManager.Get.AllRangedWeapons[botType];
                foreach (PurchaseItem itemWeap in purchaseweapons)
                {
                    CSLoadOutItem item = new CSLoadOutItem();
                    item.ObjPurchaseItem = itemWeap;
                    item.ObjBodyPart = null;
                    objetsToBeDisplayed.Add(item);
                }
                StatsDisplay.SetActivateSlideBars(true);
            }
            break;

            case SelectedLoadOutType.Colors:
            {
				List<PurchaseItem> purchaseableSkins = UIChopShopDataManager.Get.PurchasedSkins[botType];
                foreach (PurchaseItem skin in purchaseableSkins)
                {
                    CSLoadOutItem item = new CSLoadOutItem();
                    item.ObjPurchaseItem = skin;
                    item.ObjBodyPart = null;
                    objetsToBeDisplayed.Add(item);
                }
                StatsDisplay.SetActivateSlideBars(false);
            }
            break;

            case SelectedLoadOutType.Parts:
            {
                StatsDisplay.SetActivateSlideBars(false);
                List<UIChopShopDataManager.IndexedBodyPart> bodyParts = UIChopShopDataManager.Get.BodyParts[botType];
                foreach (UIChopShopDataManager.IndexedBodyPart bodyPart in bodyParts)
                {
                    CSLoadOutItem item = new CSLoadOutItem();
                    // Part items have a body part and no purchase item, which is why IsEquipped
                    // matches them by prefab name.
                    item.ObjBodyPart = bodyPart;
                    item.ObjPurchaseItem = null;
                    objetsToBeDisplayed.Add(item);
                }
            }
            break;

            case SelectedLoadOutType.Bundles:
            {
                StatsDisplay.SetActivateSlideBars(false);
                IList<PurchaseItem> bundles = UIChopShopDataManager.Get.BundlesList;
                foreach (PurchaseItem bundle in bundles)
                {
                    CSLoadOutItem item = new CSLoadOutItem();
                    item.ObjPurchaseItem = bundle;
                    item.ObjBodyPart = null;
                    objetsToBeDisplayed.Add(item);
                }
            }
            break;

            default:
                break;
        }

        // A fresh list of new items is handed over on every call, so purchase flags set on earlier
        // items are not carried into the rebuilt grid.
        LoadOutGrid.PopulateGrid(objetsToBeDisplayed, selectedItem);
    }

    private void HandleReloadGrid(object sender, ReloadGridEventArgs e)
    {
        // Forces the Parts tab without checking mIsDataInit. It passes the event's melee item id
        // as the highlighted selection and then moves the tab buttons to Parts.
        mSelectedLoadOutTab = SelectedLoadOutType.Parts;
        RefreshGrid(e.CurrentMeleeItemId);
        TypeSelectionButtons.SelectPartsTab();
    }

    private void HandleRefreshGrid(object sender, EventArgs e)
    {
        // Rebuilds the current tab and keeps the last clicked item highlighted, or highlights
        // nothing if no item has been clicked yet.
        if (mLastSelectedCsItem != null)
            RefreshGrid(mLastSelectedCsItem.KPurchaseId);
        else
            RefreshGrid(string.Empty);
    }

    private void HandleChangeCodeWalkerSlot(object sender, ChangeCodeWalkerEventArgs e)
    {
        // Only a mismatch triggers a change: a locked next slot while enabled disables the
        // widgets, and an unlocked one while disabled enables them. The other two cases do
        // nothing, so no repeated broadcast is raised.
        if (!e.IsNextSlotUnlocked && mIsButtonsEnabled)
        {
            SetEnableStateWidgets(false);
        }
        else if (e.IsNextSlotUnlocked && !mIsButtonsEnabled)
        {
            SetEnableStateWidgets(true);
        }
    }

    #endregion
}
