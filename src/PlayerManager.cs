/*
 * Keeps local player records and the current player's store data for a Unity game. PlayerManager
 * is a scene-persistent singleton that loads a Players collection from Players.xml at Awake. It
 * selects the current player when AuthenticationManager reports success, and writes the file back
 * from Update whenever Players flags a pending save. PurchaseManager, a second singleton, reads
 * and changes PlayerManager.Get.CurrentPurchases for every query and purchase, so it needs a
 * current player to be set; it keeps its own dirty flag through GetNeedSave and ClearNeedSave.
 * PurchaseItem describes one store entry, and PurchaseMetaData is the serializable base of its
 * metadata.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using     System.IO;    // http://msdn.microsoft.com/en-us/library/system.io.file.aspx
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Singleton that owns the Players collection and its file and ties player selection to
/// authentication results.
/// </summary>
public class PlayerManager : CalletorBehaviour
{
    /// <summary>
    /// Same signature as System.EventHandler; PlayerLoaded is declared with this nested type, so
    /// subscribers must match it.
    /// </summary>
    public delegate void EventHandler(object sender, EventArgs e);

    /// <summary>
    /// Set by the first instance to run Awake; later instances see it non-null and destroy
    /// themselves.
    /// </summary>
    private static PlayerManager mInstance = null;

    /// <summary>
    /// Raised only from HandleAuthenticationSucceeded, and only when the bootcamp challenge is not
    /// started instead.
    /// </summary>
    public  event EventHandler   PlayerLoaded;
    public  bool                 DontEncrypt;

    /// <summary>
    /// Assigned in Awake through LoadPlayers, either from the file or as a fresh empty collection.
    /// </summary>
    private Players              mPlayers;
    private bool                 mPlayersNeedSave;

    /// <summary>
    /// Guards AttachToEvents and DetachFromEvents so handlers are added once and removed only when
    /// they were added.
    /// </summary>
    private bool                 mAttachedToEvents = false;
    /// <summary>
    /// Set true on authentication success and not reset anywhere here, not even when authentication
    /// later fails.
    /// </summary>
    private bool                 mPlayerLoaded = false;

    /// <summary>
    /// Builds a path relative to the project folder, for example "abc" gives
    /// "Assets/Resources/ChopShop/abc.xml".
    /// </summary>
    private static string FetchFileNameForSave(string parameter)
    {
        return string.Format("Assets/Resources/ChopShop/{0}.xml", parameter);
    }

    private void OnPlayerLoaded(EventArgs e)
    {
        // The event field is null when nobody has subscribed, so invoking it unchecked would
        // throw.
        if (PlayerLoaded != null)
        {
            PlayerLoaded(this, e);
        }
    }

    /// <summary>
    /// Null before any authentication success and after a failure has cleared the current player.
    /// </summary>
    public SaveData CurrentSaveData
    {
        get
        {
            if (mPlayers.GetCurrentPlayer () == null)
            {
                return null;
            }
            return mPlayers.GetCurrentPlayer ().SaveData;
        }
    }

    /// <summary>
    /// PurchaseManager dereferences this without a null check, so its methods need a current
    /// player.
    /// </summary>
    public Purchases CurrentPurchases
    {
        get
        {
            if (mPlayers.GetCurrentPlayer () == null)
            {
                return null;
            }
            return mPlayers.GetCurrentPlayer ().Purchases;
        }
    }

    public bool IsPlayerLoaded
    {
        get
        {
            return mPlayerLoaded;
        }
    }

    public static PlayerManager Get
    {
        get
        {
            return mInstance;
        }
    }

    /// <summary>
    /// Application.persistentDataPath is the per-platform folder that stays writable at runtime.
    /// </summary>
    private static string PlayersFilename
    {
        get
        {
            return CalletorPath.Combine(Application.persistentDataPath, "Players.xml");
        }
    }

    /// <summary>
    /// Order matters: the duplicate check runs before mInstance is touched, and LoadPlayers runs
    /// last so mPlayers is ready before the first Update.
    /// </summary>
    protected override void Awake()
    {
        Debug.Log("PlayerManager.Awake()");
        base.Awake();

        if (mInstance != null &&
            mInstance != this)
        {
            Debug.Log("PlayerManager - we were instantiating a second copy of PlayerManager, so destroying this instance");
            // Passing true for allowDestroyingAssets destroys the whole GameObject at once rather
            // than at frame end.
            DestroyImmediate(gameObject, true);
            return;
        }

        // Keeps the component alive across scene loads so the loaded players survive.
        DontDestroyOnLoad(this);
        mInstance = this;
        LoadPlayers();
    }

    void OnEnable()
    {
        // Needs AuthenticationManager.Get to be non-null by the time this component is enabled.
        AttachToEvents();                       // this is only called on first loaded scene. 
    }


    void OnDisable()
    {
        // Clears mAttachedToEvents, so a later OnEnable subscribes again.
        DetachFromEvents();
    }

    /// <summary>
    /// Writes the file at most once per frame, and then lets the current player run its own
    /// per-frame work.
    /// </summary>
    void Update()
    {
        if (mPlayers != null &&
            mPlayers.GetNeedSave() == true)
        {
            // The file is written before the flag is cleared, so a change is never marked done
            // without being saved.
            SavePlayers();
            mPlayers.ClearNeedSave();
        }

        if (mPlayers.GetCurrentPlayer() != null)
        {
            mPlayers.GetCurrentPlayer().Update();
        }
    }

    /// <summary>
    /// Accepts slots 0 to HakitsuManager.NumBots minus one and silently ignores any other slot. It
    /// needs a current player, and it does not mark anything for saving itself.
    /// </summary>
    public void SaveBotConfig(int slot, BotConfig config)
    {
        if (slot >= HakitsuManager.NumBots ||
            slot < 0)
        {
            return;
        }

        mPlayers.GetCurrentPlayer().SaveData.AddBot(slot, config);
    }

    public bool HavePlayer()
    {
        bool isValid = (mPlayers.GetCurrentPlayer () == null ? false : true);
        return isValid;
    }

    /// <summary>
    /// Renames only the first player whose Id matches, and writes the file straight away instead of
    /// waiting for Update; with no match, nothing changes.
    /// </summary>
    public void UpdateGCIDtoCalletorID (string gamecenterId, string calletorId)
    {
        foreach (Player player in mPlayers.PlayerList)
        {
            if (player.Id == gamecenterId)
            {
                player.Id = calletorId;
                SavePlayers();
                return;
            }
        }
    }

    private void AttachToEvents()
    {
        if (mAttachedToEvents == false)
        {
            // AuthenticationManager.Get must already exist; this only subscribes to the singleton
            // instance it returns.
            AuthenticationManager.Get.AuthenticationSucceeded += new AuthenticationManager.AuthenticationEventHandler(HandleAuthenticationSucceeded);
            AuthenticationManager.Get.AuthenticationFailed += new CalletorClient.EventHandlerError(HandleAuthenticationFailed);
            mAttachedToEvents = true;
        }
    }

    private void DetachFromEvents()
    {
        if (mAttachedToEvents == true)
        {
            // Removing a fresh delegate instance works because delegates compare equal when their
            // target and method match.
            AuthenticationManager.Get.AuthenticationSucceeded -= new AuthenticationManager.AuthenticationEventHandler(HandleAuthenticationSucceeded);
            AuthenticationManager.Get.AuthenticationFailed -= new CalletorClient.EventHandlerError(HandleAuthenticationFailed);
            mAttachedToEvents = false;
        }
    }
    
    /// <summary>
    /// Afterwards HavePlayer is false and CurrentSaveData and CurrentPurchases return null until
    /// the next success.
    /// </summary>
    private void HandleAuthenticationFailed(object sender, EventArgsWebError e)
    {
        mPlayers.ClearCurrentPlayer();// just being defensive ;)
    }

    /// <summary>
    /// Selects the stored player with e.PlayerId, or creates one; a newly created player is flagged
    /// for saving and written by the next Update.
    /// </summary>
    private void HandleAuthenticationSucceeded(object sender, AuthenticationEventArgs e)
    {
        mPlayers.SetCurrentPlayer(e.PlayerId);
        mPlayerLoaded = true;

        // When the "bootcamp" rating for entry 0 with CodeFinger is 0 on a device, bootcamp
        // challenge 1 starts and PlayerLoaded is not raised in that branch.
        if (HakitsuManager.Get.GetStarRating("bootcamp", 0, CodingStyle.CodeFinger) == 0 &&
            HakitsuManager.RunningOnDevice)
        {
            HakitsuManager.Get.PreviousMenu = Menu.MenuType.ChallengesMenu;
            ChallengeManager.Get.SetCodingStyle(CodingStyle.CodeFinger);
            ChallengeManager.Get.StartChallenge("bootcamp", 1);
        }
        else
        {
            OnPlayerLoaded(EventArgs.Empty);
        }

    }

    /// <summary>
    /// With no file, an empty collection is created and written at once, so the file exists on the
    /// next launch.
    /// </summary>
    private void LoadPlayers()
    {
        if (File.Exists(PlayersFilename) == false)
        {
            CreateNewPlayersFile();
            return;
        }

        mPlayers = Serialization.FromFile<Players> (PlayersFilename);
    }

    
    private void CreateNewPlayersFile()
    {
        mPlayers = new Players();
        SavePlayers();
    }

    /// <summary>
    /// Writes the whole collection each time; there is no partial update.
    /// </summary>
    private void SavePlayers()
    {
        Serialization.ToFile<Players> (mPlayers, PlayersFilename);
    }
}

/// <summary>
/// Holds every locally known player plus which one is current; only PlayerList is exposed as a read
/// and write property.
/// </summary>
public class Players
{

    public Players()
    {

    }

    /// <summary>
    /// The setter replaces the list reference itself; mList starts as an empty list, so a fresh
    /// Players can be searched at once.
    /// </summary>
    public List<Player> PlayerList
    {
        get
        {
            return mList;
        }
        set
        {
            mList = value;
        }
    }

    /// <summary>
    /// For a list [A, B], SetCurrentPlayer("B") reuses B and reinitialises it without flagging a
    /// save, while SetCurrentPlayer("C") makes [A, B, C] and sets mNeedSave.
    /// </summary>
    public void SetCurrentPlayer (string playerId)
    {
        Player player = GetPlayerById (playerId);

        if (player != null)
        {
            mCurrentPlayer = player;
            mCurrentPlayer.InitialisePlayer();
            return;
        }

        mCurrentPlayer = new Player (playerId);
        mCurrentPlayer.InitialisePlayer();
        mList.Add (mCurrentPlayer);
        mNeedSave = true;
    }

    public void ClearCurrentPlayer()
    {
        mCurrentPlayer = null;
    }

    public Player GetCurrentPlayer()
    {
        return mCurrentPlayer;
    }

    public bool GetNeedSave ()
    {
        return mNeedSave;
    }

    public void ClearNeedSave ()
    {
        mNeedSave = false;
    }

    /// <summary>
    /// Linear scan with string equality; when Ids repeat, the first match wins, and null means no
    /// match.
    /// </summary>
    private Player GetPlayerById (string playerId)
    {
        foreach (Player player in mList)
        {
            if (player.Id == playerId)
            {
                return player;
            }
        }

        return null;
    }

    private List<Player> mList = new List<Player> ();
    
    private Player mCurrentPlayer;

    private bool mNeedSave;
}

/// <summary>
/// One store entry; PurchaseManager keeps the originals in the current player's Purchases and
/// mostly hands out clones.
/// </summary>
public class PurchaseItem
{

    public PurchaseItem()
    {
    }

    /// <summary>
    /// The key that all PurchaseManager lookups compare against.
    /// </summary>
    public string KPurchaseId
    {
        get;
        set;
    }

    public PurchaseStatus Status
    {
        get;
        set;
    }

    public PurchaseItemType Type
    {
        get;
        set;
    }

    public Currency Currency
    {
        get;
        set;
    }

    /// <summary>
    /// Unsigned, and compared against the unsigned coding credit and byte balances in CanAfford and
    /// BuyItem.
    /// </summary>
    public uint Price
    {
        get;
        set;
    }

    public MarketplaceCategory Category
    {
        get;
        set;
    }

    public string Thumbnail
    {
        get;
        set;
    }

    /// <summary>
    /// Do NOT access this directly, your code WILL break
    /// Instead, use PurchaseItem.GetMetaData() method
    /// </summary>
    public PurchaseMetaData Data
    {
        get;
        set;
    }

    /// <summary>
    /// MemberwiseClone is shallow: a Status change on the clone leaves the stored item alone, but
    /// Data is the same metadata object, so changes to it reach the original.
    /// </summary>
    public PurchaseItem Clone()
    {
        return (PurchaseItem)MemberwiseClone();
    }

    /// <summary>
    /// For bundles, each call refills the bundle metadata with fresh clones of the items named in
    /// PurchaseIds, using PurchaseManager. The final cast throws InvalidCastException when Data is
    /// not a T, and a null Data returns null.
    /// </summary>
    public T GetMetaData<T>() where T : PurchaseMetaData
    {
        // Please refer to HUD-561.
        // Workaround of this Xaml issue. Manually inject PurchaseItems into BundleMetaData.
        if (Data is BundleMetaData)
        {
            BundleMetaData metaData             = (BundleMetaData)Data;
            List<PurchaseItem> bundlePurchases  = PurchaseManager.Get.GetBundlePurchaseItems(metaData.PurchaseIds);
            metaData.SetPurchaseItems(bundlePurchases);
        }

        return (T)Data;
    }

    /// <summary>
    /// Newly bought items count as purchased, as do items whose new flag was cleared.
    /// </summary>
    public bool IsPurchased()
    {
        return (Status == PurchaseStatus.NewlyPurchased || Status == PurchaseStatus.Purchased);
    }

    /// <summary>
    /// Free and Iap items return true without checking a balance; the other currencies need the
    /// price to be at most the balance, so a price of 50 with 50 credits is affordable.
    /// </summary>
    public bool CanAfford()
    {
        switch (Currency)
        {
            case global::Currency.Free:
                return true;
            case global::Currency.CodingCredits:
                return Price <= PurchaseManager.Get.GetCurrentCodingCredits();
            case global::Currency.Iap:
                return true;
            case global::Currency.Bytes:
                return Price <= PurchaseManager.Get.GetCurrentBytes();
            default:
                return false;
        }
    }
}

/// <summary>
/// Singleton for store queries and purchases; every operation works on
/// PlayerManager.Get.CurrentPurchases, so a current player must be set.
/// </summary>
public class PurchaseManager : CalletorBehaviour
{
    private static PurchaseManager mInstance = null;

    /// <summary>
    /// The only event this class raises itself, after HandlePurchaseSucceeded has set mNeedSave.
    /// </summary>
    public event IapManager.PurchaseEventHandler    PurchaseSucceeded;
    /// <summary>
    /// This and the next three events forward add and remove to IapManager.Get, so handlers attach
    /// to IapManager directly and it must exist when they subscribe.
    /// </summary>
    public event EventHandler                       PurchaseFailed
    {
        add { IapManager.Get.PurchaseFailed += value; }
        remove { IapManager.Get.PurchaseFailed -= value; }
    }
    public event EventHandler                       PurchaseCancelled
    {
        add { IapManager.Get.PurchaseCancelled  += value; }
        remove { IapManager.Get.PurchaseCancelled -= value; }
    }
    public event EventHandler                       ProductDataRequestSucceeded
    {
        add { IapManager.Get.ProductDataRequestSucceeded += value; }
        remove { IapManager.Get.ProductDataRequestSucceeded -= value; }
    }
    public event EventHandler                       ProductDataRequestFailed
    {
        add { IapManager.Get.ProductDataRequestFailed += value; }
        remove { IapManager.Get.ProductDataRequestFailed -= value; }
    }

    /// <summary>
    /// When true, GetPurchasedItemsByType returns every item of the asked type, whatever its
    /// status.
    /// </summary>
    public bool TestAllItemsPurchased;
    

    /// <summary>
    /// Starts true, so the first poll of GetNeedSave reports a pending save.
    /// </summary>
    private bool mNeedSave = true;
    /// <summary>
    /// Map from chassis type to suit parts; it is built only by GenerateCacheData, which
    /// FindSuitMetaData depends on.
    /// </summary>
    private Dictionary<BotType, List<SuitMetaData.PartMetaData>> mFilteredParts;

    private bool mAttachedToIapEvents = false;

    public static PurchaseManager Get
    {
        get { return mInstance; }
    }

    /// <summary>
    /// Heavy gives "Tank" and Medium gives "Scout"; every other type gives an empty string.
    /// </summary>
    public static string GetChassisName(BotType chassis)
    {
        switch (chassis)
        {
            case BotType.Heavy:
                return "Tank";
            case BotType.Medium:
                return "Scout";
            default:
                return string.Empty;
        }
    }

    private void OnPurchaseSucceeded(PurchaseEventArgs e)
    {
        if (PurchaseSucceeded != null)
        {
            PurchaseSucceeded(this, e);
        }
    }

    /// <summary>
    /// RequestProductData resets this to false before it asks IapManager for data.
    /// </summary>
    public bool GotProductData { get; set; }

    /// <summary>
    /// Same duplicate guard as PlayerManager; the surviving instance persists across scenes but
    /// loads nothing itself.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        Debug.Log("PurchaseManager.Awake()");

        if (mInstance != null &&
            mInstance != this)
        {
            Debug.Log("PurchaseManager - we were instantiating a second copy of PurchaseManager, so destroying this instance");
            DestroyImmediate(gameObject, true);
            return;
        }

        DontDestroyOnLoad(this);
        mInstance = this;
    }

    /// <summary>
    /// Subscribes in Start rather than Awake, so IapManager.Get only has to exist by the first
    /// frame.
    /// </summary>
    void Start()
    {
        AttachToIapEvents();
    }

    void OnDestroy()
    {
        DetachFromIapEvents();
    }

    /// <summary>
    /// Returns the first bundle whose IapType matches, or an empty string; each GetMetaData call on
    /// a bundle also refills its item clones.
    /// </summary>
    public string FindPurchaseIdFromIapType (IapType iapType)
    {
        foreach (PurchaseItem item in PlayerManager.Get.CurrentPurchases.Items)
        {
            if (item.Type == PurchaseItemType.Bundle)
            {
                BundleMetaData metaData = item.GetMetaData<BundleMetaData>();
                if (metaData.IapType == iapType)
                {
                    return item.KPurchaseId;
                }
            }
        }
        return string.Empty;
    }

    public void RestorePurchases()
    {
        IapManager.Get.RestorePurchases();
    }

    public bool IsNewlyBoughtItemsAvailable()
    {
        foreach (PurchaseItem item in PlayerManager.Get.CurrentPurchases.Items)
        {
            if (item.Status == PurchaseStatus.NewlyPurchased)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The read-only wrapper lists the stored originals rather than clones, so changes to an item's
    /// properties through it reach the player's data.
    /// </summary>
    public IList<PurchaseItem> GetLockedPurchaseItems()
    {
        List<PurchaseItem> lockedItems = new List<PurchaseItem>();

        foreach (PurchaseItem item in PlayerManager.Get.CurrentPurchases.Items)
        {
            if (item.Status == PurchaseStatus.Locked)
            {
                lockedItems.Add(item);
            }
        }

        return lockedItems.AsReadOnly();
    }

    public bool CanMakePayments()
    {
        return IapManager.Get.CanMakePayments();
    }

    public bool HaveProductData()
    {
        return IapManager.Get.HaveProductData();
    }

    public void RequestProductData()
    {
        GotProductData = false;
        IapManager.Get.RequestProductData();
    }

    public ProductDetails GetProductDetails(IapType iapType)
    {
        return IapManager.Get.GetProductDetails (iapType);
    }

    public void Purchase(IapType iapType)
    {
        IapManager.Get.Purchase(iapType);
    }

    /// <summary>
    /// A chassis missing from the cache gives null; otherwise the first part whose PrefabName
    /// matches exactly, case included, is returned. The new list made first is replaced by
    /// TryGetValue.
    /// </summary>
    public SuitMetaData.PartMetaData FindSuitMetaData(BotType typeOfBot, string gameObjectName)
    {
        List<SuitMetaData.PartMetaData> bots        = new List<SuitMetaData.PartMetaData>();
        bool success                                = mFilteredParts.TryGetValue(typeOfBot, out bots);

        if (success == false)
        {
            return null;
        }

        SuitMetaData.PartMetaData outPartData       = null;
        foreach (SuitMetaData.PartMetaData partData in bots)
        {
            if (partData.PrefabName.Equals(gameObjectName) == true)
            {
                outPartData                         = partData;
                return outPartData;
            }
        }

        return outPartData;
    }

    public bool GetNeedSave()
    {
        return mNeedSave;
    }

    public void ClearNeedSave()
    {
        mNeedSave = false;
    }
    
    /// <summary>
    /// Considers only Skin items; string.Compare returning 0 means equal under the current culture,
    /// and the match comes back as a clone.
    /// </summary>
    public PurchaseItem GetSkin(string kPurchaseId)
    {
        foreach (PurchaseItem item in PlayerManager.Get.CurrentPurchases.Items)
        {
            if (item.Type == PurchaseItemType.Skin)
            {
                if (string.Compare(item.KPurchaseId, kPurchaseId) == 0)
                {
                    PurchaseItem clone      = item.Clone();
                    return clone;
                }
            }
        }
        return null;
    }
    
    public uint GetCurrentCodingCredits()
    {
        return PlayerManager.Get.CurrentPurchases.CurrentCodingCredits;
    }
    
    /// <summary>
    /// In the default unchecked context, a uint sum past uint.MaxValue wraps around to a small
    /// value.
    /// </summary>
    public void GiveCodingCredits(uint amountToGive)
    {
        PlayerManager.Get.CurrentPurchases.CurrentCodingCredits += amountToGive;
        mNeedSave = true;
    }

    public void GiveBytesCheat(uint amountToGive)
    {
        PlayerManager.Get.CurrentPurchases.CurrentBytes += amountToGive;
        mNeedSave = true;
    }
    
    public uint GetCurrentBytes()
    {
        return PlayerManager.Get.CurrentPurchases.CurrentBytes;
    }
    
    /// <summary>
    /// Amounts above the byte balance are rejected with no change. For 10 bytes at a ConversionRate
    /// of 5, bytes drop by 10 and credits rise by 50; GiveCodingCredits sets mNeedSave.
    /// </summary>
    public void ConvertBytesToCodingCredits(uint bytes)
    {
        if (bytes > PlayerManager.Get.CurrentPurchases.CurrentBytes)
        {
            return;
        }

        // converts HowMany Bytes to Coding Credits
        PlayerManager.Get.CurrentPurchases.CurrentBytes -= bytes;
        GiveCodingCredits(HowManyCCForBytes(bytes));
    }

    /// <summary>
    /// Only the product; it checks no balance, and an overflowing product wraps as uint.
    /// </summary>
    public uint HowManyCCForBytes(uint bytes)
    {
        return bytes * PlayerManager.Get.CurrentPurchases.ConversionRate;
    }

    public uint GetConversionIncrements()
    {
        return PlayerManager.Get.CurrentPurchases.ConversionIncrements;
    }

    // we say rig, but this is a set of class weapons
    public IList<WeaponClassPurchaseDetail> GetWeaponClassPurchases()
    {
        // Until the medium bundle is owned, only the Heavy chassis weapon classes are listed. The
        // upgrade to version 3 removes the bundle and gives its items, so without it all are listed.
        PurchaseItem item = GetPurchaseItem("BUNDLE_MEDIUM_RIG");

        if (item == null || item.IsPurchased())
        {
            // Wraps the stored list itself, so entries are the originals, not clones.
            return PlayerManager.Get.CurrentPurchases.WeaponPurchaseDetails.AsReadOnly();
        }

        List<WeaponClassPurchaseDetail> outRig  = new List<WeaponClassPurchaseDetail>();
        foreach (WeaponClassPurchaseDetail wcpd in PlayerManager.Get.CurrentPurchases.WeaponPurchaseDetails)
        {
            if (wcpd.Chassis == BotType.Heavy)
            {
                outRig.Add(wcpd);
            }
        }

        return outRig.AsReadOnly();
    }

    /// <summary>
    /// Clones come out in the order of the Items list, not in the order of the class's PurchaseIds.
    /// </summary>
    public IList<PurchaseItem> GetWeaponPurchasesByClass(WeaponClassPurchaseDetail weaponClassDetail)
    {
        List<PurchaseItem> weapons      = GetClonedPurchaseItems(weaponClassDetail.PurchaseIds);
        return weapons.AsReadOnly();
    }

    /// <summary>
    /// Two passes: the first checks whether any chassis bundle in the category is owned. The second
    /// adds clones of chassis and paint bundles always, and suit bundles only when a chassis is
    /// owned. Every item in the category must carry BundleMetaData.
    /// </summary>
    public IList<PurchaseItem> GetItemsForSaleByCategory(MarketplaceCategory category)
    {
        List<PurchaseItem> itemsForSale     = new List<PurchaseItem>();
        bool hasPurchasedChassis            = false;

        foreach (PurchaseItem item in PlayerManager.Get.CurrentPurchases.Items)
        {
            if (item.Category == category)
            {
                BundleMetaData metaData     = item.GetMetaData<BundleMetaData>();
                // Example: a category holding a Purchased chassis, a paint and a suit returns all
                // three; with the chassis only Available, the suit is left out.
                if (metaData.BundleType == BundleType.Chassis && item.IsPurchased())
                {
                    hasPurchasedChassis = true;
                    break;
                }
            }
        }

        foreach (PurchaseItem item in PlayerManager.Get.CurrentPurchases.Items)
        {
            if (item.Category == category)
            {
                BundleMetaData metaData = item.GetMetaData<BundleMetaData>();
                switch (metaData.BundleType)
                {
                    case BundleType.Chassis:
                        PurchaseItem chasissCloneItem = item.Clone();
                        itemsForSale.Add(chasissCloneItem);
                        break;
                    case BundleType.Paint:
                        PurchaseItem paintCloneItem = item.Clone();
                        itemsForSale.Add(paintCloneItem);
                        break;
                    case BundleType.Suit:
                        if (hasPurchasedChassis)
                        {
                            PurchaseItem suitCloneItem = item.Clone();
                            itemsForSale.Add(suitCloneItem);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        return itemsForSale.AsReadOnly();
    }

    /// <summary>
    /// Only a Locked item changes: it becomes NewlyPurchased and may add credits. An unknown id or
    /// any other status leaves everything untouched, reward included.
    /// </summary>
    public void UnLockItem(string kPurchaseId, uint rewardingCodeCredis)
    {
        PurchaseItem item = GetPurchaseItem(kPurchaseId);

        if (item != null)
        {
            if (item.Status == PurchaseStatus.Locked)
            {
                item.Status = PurchaseStatus.NewlyPurchased;

                if (rewardingCodeCredis > 0)
                {
                    PlayerManager.Get.CurrentPurchases.CurrentCodingCredits += rewardingCodeCredis;
                }

                mNeedSave = true;
            }
        }
    }

    /// <summary>
    /// The id must exist. With too little balance, the method returns before anything changes;
    /// otherwise the price is deducted, so a price of 30 with 100 credits leaves 70. Free and Iap
    /// items deduct nothing.
    /// </summary>
    public void BuyItem(string kPurchaseId)
    {
        PurchaseItem item = GetPurchaseItem(kPurchaseId);

        switch (item.Currency)
        {
            case Currency.Free:
                break;
            case Currency.CodingCredits:
                if (item.Price > PlayerManager.Get.CurrentPurchases.CurrentCodingCredits)
                {
                    return;
                }
                PlayerManager.Get.CurrentPurchases.CurrentCodingCredits -= item.Price;
                CalletorAnalytics.BuyWithCC(kPurchaseId);
                break;
            case Currency.Iap:
                break;
            case Currency.Bytes:
                if (item.Price > PlayerManager.Get.CurrentPurchases.CurrentBytes)
                {
                    return;
                }
                PlayerManager.Get.CurrentPurchases.CurrentBytes -= item.Price;
                CalletorAnalytics.BuyWithBytes(kPurchaseId);
                break;
            default:
                break;
        }

        item.Status = PurchaseStatus.NewlyPurchased;
        if (item.Type == PurchaseItemType.Bundle)
        {
            // Casts Data directly instead of calling GetMetaData, so the bundle's cloned item list
            // is not refilled here; every contained id must exist.
            BundleMetaData metaData = (BundleMetaData)item.Data;
            foreach (string internalPurchaseId in metaData.PurchaseIds)
            {
                PurchaseItem internalItem = GetPurchaseItem(internalPurchaseId);
                internalItem.Status = PurchaseStatus.NewlyPurchased;
            }
        }

        if (item.Type == PurchaseItemType.Weapon)
        {
            // A bought weapon must belong to some weapon class, and AllOwned is set only once
            // every weapon in that class counts as purchased.
            WeaponClassPurchaseDetail        walkerSet  = GetWeaponClassPurchaseDetail(item.KPurchaseId);
            // set all owned?
            bool allOWned                               = true;
            foreach (string weaponId in walkerSet.PurchaseIds)
            {
                PurchaseItem weaponPurchaseItem         = GetPurchaseItem(weaponId);
                if (weaponPurchaseItem.IsPurchased () == false)
                {
                    allOWned                            = false;
                    break;
                }
            }

            if (allOWned)
            {
                walkerSet.AllOwned  = true;
            }
        }

        mNeedSave = true;
    }

    /// <summary>
    /// Moves a newly bought item to Purchased; the id must exist.
    /// </summary>
    public void SetPurchaseItemNotNew(string kPurchaseId)
    {
        PurchaseItem item = GetPurchaseItem(kPurchaseId);
        item.Status = PurchaseStatus.Purchased;
        mNeedSave = true;
    }

    /// <summary>
    /// Marks one suit part as no longer new through the suit metadata and returns whether it was
    /// found; mNeedSave is set either way.
    /// </summary>
    public bool SetPurchaseItemNotNew(string kPurchaseId, SuitMetaData.PartMetaData purchasedSuitItem)
    {
        PurchaseItem item = GetPurchaseItem(kPurchaseId);
        SuitMetaData data = item.GetMetaData<SuitMetaData>();
        bool foundItem = data.SetSubPartNotNew(purchasedSuitItem);

        mNeedSave = true;
        return foundItem;
    }

    public IList<PurchaseItem> GetPurchasedItemsByType(PurchaseItemType itemType)
    {
        List<PurchaseItem> outList = new List<PurchaseItem>();

        foreach (PurchaseItem item in PlayerManager.Get.CurrentPurchases.Items)
        {
            if (item.Type == itemType)
            {
                if (item.Status     == PurchaseStatus.Purchased ||
                    item.Status     == PurchaseStatus.NewlyPurchased ||
                    TestAllItemsPurchased   == true)
                {
                    PurchaseItem cloneItem      = item.Clone();
                    outList.Add(cloneItem);
                }
            }
        }

        return outList.AsReadOnly();
    }
    
    public IList<PurchaseItem> GetAllItemsByType(PurchaseItemType itemType)
    {
        List<PurchaseItem> outList = new List<PurchaseItem>();
        
        foreach (PurchaseItem item in PlayerManager.Get.CurrentPurchases.Items)
        {
            if (item.Type == itemType)
            {
                PurchaseItem cloneItem      = item.Clone();
                outList.Add(cloneItem);
            }
        }
        
        return outList.AsReadOnly();
    }

    /// <summary>
    /// Used by PurchaseItem.GetMetaData to fill bundles; unlike the other queries, it returns a
    /// modifiable list of clones.
    /// </summary>
    public List<PurchaseItem> GetBundlePurchaseItems(List <string> kPurchaseIds)
    {
        List<PurchaseItem> outList = GetClonedPurchaseItems(kPurchaseIds);    
    
        return outList;
    }

    /// <summary>
    /// Returns the shared metadata object of the first matching weapon, not a copy; every Weapon
    /// item must carry WeaponMetaData.
    /// </summary>
    public WeaponMetaData FindWeaponByPrefabName(string prefabName)
    {
        foreach (PurchaseItem item in PlayerManager.Get.CurrentPurchases.Items)
        {
            if (item.Type == PurchaseItemType.Weapon)
            {
                WeaponMetaData metaData = item.GetMetaData<WeaponMetaData>();
                if (metaData.PrefabName.Equals(prefabName))
                {
                    return metaData;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same search as FindWeaponByPrefabName but returns the item's id, or null when nothing
    /// matches.
    /// </summary>
    public string FindPurchaseIdPrefabName(string prefabName)
    {
        foreach (PurchaseItem item in PlayerManager.Get.CurrentPurchases.Items)
        {
            if (item.Type == PurchaseItemType.Weapon)
            {
                WeaponMetaData metaData = item.GetMetaData<WeaponMetaData>();
                if (metaData.PrefabName.Equals(prefabName))
                {
                    return item.KPurchaseId;
                }
            }
        }
        return null;
    }

    public bool IsWeaponPrefabName(string prefabName)
    {
        foreach (PurchaseItem item in PlayerManager.Get.CurrentPurchases.Items)
        {
            if (item.Type == PurchaseItemType.Weapon)
            {
                WeaponMetaData metaData = item.GetMetaData<WeaponMetaData>();
                if (metaData.PrefabName.Equals(prefabName))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Searches every function of every weapon and returns the first whose name matches exactly.
    /// </summary>
    public WeaponFunction GetWeaponFunctionByFunctionName(string name)
    {
        foreach (PurchaseItem item in PlayerManager.Get.CurrentPurchases.Items)
        {
            if (item.Type == PurchaseItemType.Weapon)
            {
                WeaponMetaData metaData = item.GetMetaData<WeaponMetaData>();
                foreach (WeaponFunction function in metaData.WeaponFunctions)
                {
                    if (function.FunctionName.Equals(name))
                    {
                        return function;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The public way to fetch one item; it returns a clone, so Status changes on it do not
    /// persist.
    /// </summary>
    public PurchaseItem GetPurchaseItemById(string purchaseId)
    {
        PurchaseItem item = GetPurchaseItem(purchaseId);

        if (item != null)
        {
            return item.Clone();
        }
        return null;
    }

    private void AttachToIapEvents()
    {
        if (mAttachedToIapEvents == false)
        {
            IapManager.Get.PurchaseSucceeded += new IapManager.PurchaseEventHandler(HandlePurchaseSucceeded);
            mAttachedToIapEvents = true;
        }
    }

    private void DetachFromIapEvents()
    {
        if (mAttachedToIapEvents == true)
        {
            IapManager.Get.PurchaseSucceeded -= new IapManager.PurchaseEventHandler(HandlePurchaseSucceeded);
            mAttachedToIapEvents = false;
        }
    }

    /// <summary>
    /// Marks the purchases dirty before re-raising, so subscribers that poll GetNeedSave see the
    /// change.
    /// </summary>
    private void HandlePurchaseSucceeded(object sender, PurchaseEventArgs e)
    {        
        mNeedSave = true;
        OnPurchaseSucceeded(e);
    }

    /// <summary>
    /// The only change it makes to data is giving each item that has metadata but no
    /// DescriptionTextId a placeholder id.
    /// </summary>
    public void DebugOutput (Purchases purchases)
    {
        foreach (WeaponClassPurchaseDetail wcpd in purchases.WeaponPurchaseDetails)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (string item in wcpd.PurchaseIds)
            {
                stringBuilder.Append(item);
                stringBuilder.Append(" ");
            }
        }

        foreach (PurchaseItem item in PlayerManager.Get.CurrentPurchases.Items)
        {
            if (item.Status == PurchaseStatus.Available &&
                item.Category != MarketplaceCategory.NotForIndividualSale &&
                item.Currency != global::Currency.Free)
            {
            }

            // Items without metadata skip the rest of the loop body.
            if (item.Data == null)
            {
                continue;
            }

            // Writes into the stored metadata, so the placeholder id persists with the next save.
            if (string.IsNullOrEmpty(item.Data.DescriptionTextId) == true)
            {
                item.Data.DescriptionTextId = "PURCHASE_ITEM_DESCRIPTION_PLACEHOLDER";
            }
            
            if (item.Status != PurchaseStatus.Unavaliable)
            {
            }

            switch (item.Type)
            {
                case PurchaseItemType.Weapon:
                    WeaponMetaData weapon = item.GetMetaData<WeaponMetaData>();
                    foreach (WeaponFunction function in weapon.WeaponFunctions)
                    {
                    }
                    break;
                case PurchaseItemType.Skin:
                    SkinMetaData skin = item.GetMetaData<SkinMetaData>();
                    break;
                case PurchaseItemType.Suit:
                    SuitMetaData suit = item.GetMetaData<SuitMetaData>();
                    break;
                case PurchaseItemType.Chassis:
                    ChassisMetaData chassis = item.GetMetaData<ChassisMetaData>();
                    break;
                case PurchaseItemType.Bundle:
                    BundleMetaData bundle = item.GetMetaData<BundleMetaData>();
                    StringBuilder stringBuilder = new StringBuilder();
                    foreach (string purchaseId in bundle.PurchaseIds)
                    {
                        stringBuilder.Append(purchaseId);
                        stringBuilder.Append(" ");
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Returns the first weapon class listing the id, or null when no class lists it.
    /// </summary>
    private WeaponClassPurchaseDetail GetWeaponClassPurchaseDetail(string kPurchaseId)
    {
        foreach (WeaponClassPurchaseDetail wcpd in PlayerManager.Get.CurrentPurchases.WeaponPurchaseDetails)
        {
            foreach (string purchaseId in wcpd.PurchaseIds)
            {
                if (purchaseId == kPurchaseId)
                {
                    return wcpd;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the stored original rather than a clone, which is why BuyItem and UnLockItem can
    /// change status through it; the first match wins.
    /// </summary>
    private PurchaseItem GetPurchaseItem(string kPurchaseId)
    {
        foreach (PurchaseItem item in PlayerManager.Get.CurrentPurchases.Items)
        {
            if (string.Compare(item.KPurchaseId, kPurchaseId) == 0)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Order follows Items: ids [B, A] against Items [A, B] give clones [A, B]. An id listed twice
    /// gives two clones.
    /// </summary>
    private List<PurchaseItem>GetClonedPurchaseItems(List <string> kPurchaseIds)
    {
        List<PurchaseItem> outList  = new List<PurchaseItem>();

        foreach (PurchaseItem item in PlayerManager.Get.CurrentPurchases.Items)
        {
            foreach (string purchaseId in kPurchaseIds)
            {
                if (string.Compare(item.KPurchaseId, purchaseId) == 0)
                {
                    PurchaseItem cloneItem      = item.Clone();
                    outList.Add(cloneItem);     
                }
            }
        }

        return outList;
    }

    /// <summary>
    /// Call this before FindSuitMetaData. It rebuilds the cache from the purchases passed in, with
    /// an empty list for each BotType except None.
    /// </summary>
    public void GenerateCacheData(Purchases purchases)
    {
        mFilteredParts  = new Dictionary<BotType, List<SuitMetaData.PartMetaData>>();

        foreach (BotType botType in System.Enum.GetValues(typeof(BotType)))
        {
            if (botType == BotType.None)
            {
                continue;
            }

            mFilteredParts.Add(botType, new List<SuitMetaData.PartMetaData>());
        }

        foreach (PurchaseItem item in purchases.Items)
        {
            if (item.Type == PurchaseItemType.Suit)
            {
                SuitMetaData suitMetaData   = item.GetMetaData<SuitMetaData>();

                foreach (SuitMetaData.PartMetaData partMetaData in suitMetaData.SubParts)
                {
                    // Each suit's parts go into the list of that suit's chassis type.
                    mFilteredParts[suitMetaData.Chassis].Add(partMetaData);
                }
            }
        }
    }
}

/// <summary>
/// XmlInclude tells XmlSerializer which derived types can appear where the abstract
/// PurchaseMetaData type is declared, such as PurchaseItem.Data.
/// </summary>
[Serializable]
[XmlInclude(typeof(SuitMetaData))]
[XmlInclude(typeof(SkinMetaData))]
[XmlInclude(typeof(WeaponMetaData))]
[XmlInclude(typeof(ChassisMetaData))]
[XmlInclude(typeof(BundleMetaData))]
[XmlInclude(typeof(CodeWalkerSlotMetaData))]
public abstract class PurchaseMetaData
{
    protected PurchaseMetaData() { }

    /// <summary>
    /// Holds a text id rather than display text; DebugOutput fills a placeholder when
    /// DescriptionTextId is empty.
    /// </summary>
    public string DisplayNameTextId
    {
        get;
        set;
    }

    public string DescriptionTextId
    {
        get;
        set;
    }
}
