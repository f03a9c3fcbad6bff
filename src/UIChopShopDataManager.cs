/*
 * Caches the player's chop-shop catalogue behind a static instance set in Awake: owned chassis,
 * codewalker slot unlock states, weapons split into melee and ranged per chassis, owned suit parts
 * and skins per chassis, bundles, bot names and default bot configs. Start subscribes to purchase
 * events and starts a coroutine that waits until a player exists and PurchaseManager is available.
 * LoadData then fills every cache in a fixed order and raises the data-load-complete event. Later
 * successful purchases rebuild only the caches that purchase kind can change. Refreshes replace
 * the per-chassis dictionaries with new ones, so a caller holding an old reference keeps the old
 * contents.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIChopShopDataManager : CalletorBehaviour
{
   private const string cBotAnimationData = "MarketPlace/ChopShopBotAnimation";

   /// <summary>
   /// BotNameVersioning hands bot configs whose names are longer than this many characters to
   /// PlayerManager.SaveBotConfig.
   /// </summary>
   private const int cMaxPosiibleLengthOfNameLength = 7;
   
   /// <summary>
   /// LoadDefaultBots appends the BotType name to this prefix, so a type named X loads
   /// "MarketPlace/MarketplaceBot_X".
   /// </summary>
   private const string sPreText01 = "MarketPlace/MarketplaceBot_";

   /// <summary>
   /// Set by the most recent Awake.
   /// </summary>
   private static UIChopShopDataManager mInstance;

   /// <summary>
   /// RefreshParts creates an empty list for every BotType except NotSet, so a lookup by any other
   /// type finds a list even when nothing is owned.
   /// </summary>
   private Dictionary<BotType, List<IndexedBodyPart>> mBodyParts;

   private Dictionary<BotType, List<PurchaseItem>> mAllWeaponsRanged;

   private Dictionary<BotType, List<PurchaseItem>> mAllWeaponsMelee;

   /// <summary>
   /// Holds every codewalker-slot item from PurchaseManager, owned or not.
   /// </summary>
   private IList<PurchaseItem> mCodeWalkerSlots;

   /// <summary>
   /// Snapshot of the owned chassis taken at the last refresh; IndexOfChassis searches it.
   /// </summary>
   private IList<PurchaseItem> mPurchasedChassisList;

   /// <summary>
   /// Holds Skins
   /// </summary>
   private Dictionary<BotType, List<PurchaseItem>> mPurchasedSkins;

   /// <summary>
   /// Indexed by the CodeWalkerSlot value cast to int, which is how IsCodewalkerSlotUnlock and
   /// FetchCreditToUnlockCodeWalkerSlot read it.
   /// </summary>
   private List<IndexedCodeWalkerSlot> mIsCodewalkerSlotPurchased;

   private BotNameData mBotNameData;

   private IList<PurchaseItem> mBundlesList;

   /// <summary>
   /// LoadDefaultBots fills this once, with one deserialised config per BotType except NotSet.
   /// </summary>
   private Dictionary<BotType, BotConfig> mDefaultBotConfigs;

   /// <summary>
   /// Melee and ranged maxima are computed only in LoadData, so purchases that refresh weapons
   /// leave both unchanged.
   /// </summary>
   private WeaponStatsSet mMeleeStats;

   private WeaponStatsSet mRangedStats;

   /// <summary>
   /// Deserialised in Start from the cBotAnimationData text asset.
   /// </summary>
   private BotWeaponShowOffAnim mRigsWeaponShowOffAnimations;

   public enum LoadOutType
   {
       Melee = 0,
       Ranged = 1,
       Parts = 2,
       Colors = 3,
       Bundles = 4
   }

   public IList<PurchaseItem> PurchasedChassisList
   {
       get
       {
            return this.mPurchasedChassisList;
        }
   }

   /// <summary>
   /// Unlike PurchasedChassisList, this is queried from PurchaseManager on every access and covers
   /// all chassis items, not only owned ones.
   /// </summary>
   public IList<PurchaseItem> PossibleChassisList
   {
       get
       {
            return PurchaseManager.Get.GetAllItemsByType(PurchaseItemType.Chassis);
       }
   }

   public IList<PurchaseItem> CodeWalkerSlots
   {
       get
       {
            return this.mCodeWalkerSlots;
        }
   }

   public List<IndexedCodeWalkerSlot> IsCodewalkerSlotPurchased
   {
       get
       {
           return this.mIsCodewalkerSlotPurchased;
        }
   }

   public BotNameData BotNameData
   {
       get
       {
            return this.mBotNameData;
        }
   }

   public Dictionary<BotType, List<IndexedBodyPart>> BodyParts
   {
       get
       {
            return this.mBodyParts;
        }
   }

   public Dictionary<BotType, List<PurchaseItem>> AllRangedWeapons
   {
       get
       {
           return this.mAllWeaponsRanged;
        }
   }

   public Dictionary<BotType, List<PurchaseItem>> AllMeleeWeapons
   {
       get
       {
          return this.mAllWeaponsMelee;
        }
   }

   public Dictionary<BotType, List<PurchaseItem>> PurchasedSkins
   {
       get
       {
           return this.mPurchasedSkins;
        }
   }

   public IList<PurchaseItem> BundlesList
   {
       get
       {
            return this.mBundlesList;
        }
   }

   public WeaponStatsSet MeleeStats
   {
       get
       {
           return this.mMeleeStats;
        }
   }

   public WeaponStatsSet RangedStats
   {
       get
       {
            return this.mRangedStats;
        }
   }

   public BotWeaponShowOffAnim RigsWeaponShowOffAnimations
   {
       get
       {
            return this.mRigsWeaponShowOffAnimations;
       }
   }

   /// <summary>
   /// Null until some instance's Awake has run.
   /// </summary>
   public static UIChopShopDataManager Get
   {
       get
       {
            return mInstance;
        }
   }

   protected override void Awake()
   {
       base.Awake();

       mInstance = this;
   }

   protected void Start()
   {
       GUIChopShopEventManager.Get.PurchaseSuccessed += HandlePurchaseSuccessed;

       // Must exist before StartCoroutine, because a coroutine runs up to its first yield at once.
       // When the player and PurchaseManager are already ready, LoadData and LoadDefaultBots run
       // inside that call.
       mDefaultBotConfigs = new Dictionary<BotType, BotConfig>();

       StartCoroutine(LoadDataIEnu());

       TextAsset animationConfig = (TextAsset)Resources.Load(cBotAnimationData, typeof(TextAsset));

       mRigsWeaponShowOffAnimations = Serialization.DeserialiseFromTextAsset<BotWeaponShowOffAnim>(animationConfig);
    }

   private void OnDestroy()
   {
       // Removes the handler added in Start, so the event manager stops calling into a destroyed
       // object.
       GUIChopShopEventManager.Get.PurchaseSuccessed -= HandlePurchaseSuccessed;
   }
   
   /// <summary>
   /// TryGetValue overwrites cOut with the default value of BotConfig when the type has no entry
   /// (NotSet, for example), so the BotConfig created first is never returned.
   /// </summary>
   public BotConfig FetchMarketPlaceDefaultBots(BotType cNewBotType)
   {
       BotConfig cOut = new BotConfig();

        bool found = this.mDefaultBotConfigs.TryGetValue(cNewBotType, out cOut);
       
        return cOut;
   }

   /// <summary>
   /// Matches by KPurchaseId rather than by reference, so a different PurchaseItem object with the
   /// same id still resolves; returns -1 when no owned chassis has that id.
   /// </summary>
   public int IndexOfChassis(PurchaseItem _item)
   {
       for (int i = 0; i < this.mPurchasedChassisList.Count; i++)
       {
            if (_item.KPurchaseId == this.mPurchasedChassisList[i].KPurchaseId)
            {
               return i;
            }
       }

       return -1;
   }

   /// <summary>
   /// The slot value is used directly as a list index, so mIsCodewalkerSlotPurchased must have an
   /// entry at that position or List indexing throws ArgumentOutOfRangeException.
   /// </summary>
   public bool IsCodewalkerSlotUnlock(CodeWalkerSlot destSlot)
   {
       return IsCodewalkerSlotPurchased[(int)destSlot].IsUnLoked;
   }

   /// <summary>
   /// Uses the same indexing as IsCodewalkerSlotUnlock but returns the stored price instead of the
   /// unlocked flag.
   /// </summary>
   public uint FetchCreditToUnlockCodeWalkerSlot(CodeWalkerSlot destSlot)
   {
            return IsCodewalkerSlotPurchased[(int)destSlot].Price;
   }

   public uint FetchCodeCreditAvailable()
   {
       return PurchaseManager.Get.GetCurrentCodingCredits();
   }

   public uint FetchBytesAvailable()
   {
       return PurchaseManager.Get.GetCurrentBytes();
   }

    /// <summary>
    /// Merges every chassis's list of the chosen kind and keeps, for each weapon's first function,
    /// the largest AP cost, damage, drop-off, range and splash. Fields start at zero, so a stat
    /// whose values are all zero or negative stays 0. Damages of 10, 25 and 15 give
    /// MaxPossibleDamage 25. Any kind other than Melee reads the ranged lists.
    /// </summary>
    private WeaponStatsSet PopulateWeaponStatSet(WeaponStatsSet.WeaponType range)
    {
        WeaponStatsSet cToReturn = new WeaponStatsSet();

        List<PurchaseItem> cTemp = null;

        if (range == WeaponStatsSet.WeaponType.Melee)
        {
            cTemp = new List<PurchaseItem>();

            foreach (var item in mAllWeaponsMelee)
            {
                cTemp.AddRange(item.Value);
            }
        }
        else
        {
            cTemp = new List<PurchaseItem>();
            
            foreach (var item in mAllWeaponsRanged)
            {
                cTemp.AddRange(item.Value);
            }
        }

        foreach (PurchaseItem metaDataParts in cTemp)
        {
            WeaponMetaData cMetaData = metaDataParts.GetMetaData<WeaponMetaData>();

            if (cMetaData.WeaponFunctions[0].ActionPointCost > cToReturn.MaxPossibleAP)
            {
                cToReturn.MaxPossibleAP = cMetaData.WeaponFunctions[0].ActionPointCost;
            }

            if (cMetaData.WeaponFunctions[0].Damage > cToReturn.MaxPossibleDamage)
            {
                cToReturn.MaxPossibleDamage = cMetaData.WeaponFunctions[0].Damage;
            }

            if (cMetaData.WeaponFunctions[0].DamageDropOff > cToReturn.MaxPossibleDropOff)
            {
                cToReturn.MaxPossibleDropOff = cMetaData.WeaponFunctions[0].DamageDropOff;
            }

            if (cMetaData.WeaponFunctions[0].Range > cToReturn.MaxPossibleRange)
            {
                cToReturn.MaxPossibleRange = cMetaData.WeaponFunctions[0].Range;
            }

            if (cMetaData.WeaponFunctions[0].SplashDamage > cToReturn.MaxPossibleSplash)
            {
                cToReturn.MaxPossibleSplash = cMetaData.WeaponFunctions[0].SplashDamage;
            }

        }

        return cToReturn;
    }

    /// <summary>
    /// Called once from LoadData. The dictionary is never cleared, so a second call would make Add
    /// throw on the first repeated BotType.
    /// </summary>
    private void LoadDefaultBots()
    {
        foreach (BotType botType in Enum.GetValues(typeof(BotType)))
        {
            if (botType == BotType.NotSet)
            {
                continue;
            }

            string cPath = sPreText01+ botType;

            TextAsset codeWalkerConfig = (TextAsset)Resources.Load(cPath, typeof(TextAsset));

            BotConfig cDefaultBotPart = Serialization.DeserialiseFromTextAsset<BotConfig>(codeWalkerConfig);
        
            mDefaultBotConfigs.Add(botType, cDefaultBotPart);
        }
    }

   /// <summary>
   /// Rebuilds the map with an empty list for every BotType except NotSet, then files each owned
   /// skin under the chassis named in its SkinMetaData. Each skin's chassis must therefore be a
   /// BotType other than NotSet.
   /// </summary>
   private void RefreshSkins() 
   { 
    //  FETCH skins purchased from manger
    mPurchasedSkins = new Dictionary<BotType, List<PurchaseItem>>();

    IList<PurchaseItem> skinsPurchased = PurchaseManager.Get.GetPurchasedItemsByType(PurchaseItemType.Skin);

    foreach (BotType botType in Enum.GetValues(typeof(BotType)))
    {
        if (botType == BotType.NotSet)
        {
            continue;
        }
        mPurchasedSkins.Add(botType, new List<PurchaseItem>());
    }

    foreach (PurchaseItem purchasedItem in skinsPurchased)
    {

        if (purchasedItem.Type == PurchaseItemType.Skin)
        {
             SkinMetaData cSkinPart = purchasedItem.GetMetaData<SkinMetaData>();
            mPurchasedSkins[cSkinPart.Chassis].Add(purchasedItem);
        }
    }
}

   /// <summary>
   /// A weapon purchase refreshes weapons. A generic bundle refreshes bundles, weapons, parts and
   /// skins. A skin bundle refreshes bundles and skins. A codewalker slot refreshes slot data. Any
   /// other kind leaves the caches unchanged.
   /// </summary>
   private void HandlePurchaseSuccessed(object sender, PurchaseRequesdSuccessEventArgs e)
   {
       switch (e.Purchased)
       {
           case PurchaseRequesdSuccessEventArgs.PurchasedType.Weapon:
               {
                   RefreshWeapons();
                   break;
               }
           case PurchaseRequesdSuccessEventArgs.PurchasedType.GenericBundle:
               {
                   RefreshBundles();
                   RefreshWeapons();
                   RefreshParts();
                   RefreshSkins();
                   break;
               }
           case PurchaseRequesdSuccessEventArgs.PurchasedType.SkinBundle:
               {
                   RefreshBundles();
                   RefreshSkins();
                   break;
               }
           case PurchaseRequesdSuccessEventArgs.PurchasedType.CodewalkerSlot:
               {
                   RefreshPurchasedCodeWalkerSlotData();
                   break;
               }
           default:
               {
                   break;
               }
       }
   }

    /// <summary>
    /// Checks once per frame, at end of frame, until PlayerManager reports a player and
    /// PurchaseManager.Get is non-null, then loads everything once; the last yield only ends the
    /// coroutine.
    /// </summary>
    private System.Collections.IEnumerator LoadDataIEnu()
    {
        while (!PlayerManager.Get.HavePlayer()  || PurchaseManager.Get == null)
       {
           yield return new WaitForEndOfFrame();
       }

        LoadData();

       yield return true;
    }

   /// <summary>
   /// RefreshWeapons must run before the two PopulateWeaponStatSet calls, which read the melee and
   /// ranged dictionaries. Every cache is filled before OnDataLoadCompleate, so listeners see
   /// complete data.
   /// </summary>
   private void LoadData()
   {
       RefreshPurchasedChassisData();

       RefreshPurchasedCodeWalkerSlotData();

       RefreshWeapons();

       RefreshParts();

       RefreshSkins();  
            
       RefreshBundles();

       LoadBotNameList();

       LoadDefaultBots();
      
       // VERSION THE CHASSIS TO USE ONLY 7 CHARACTERS 
       BotNameVersioning();

       mMeleeStats = PopulateWeaponStatSet(WeaponStatsSet.WeaponType.Melee);

       mRangedStats = PopulateWeaponStatSet(WeaponStatsSet.WeaponType.Range);

       // EVENT CALLED WHEN DATA LOAD ARE DONE ON THIS SCRIPT
       GUIChopShopEventManager.Get.OnDataLoadCompleate(this, EventArgs.Empty);

       HelpManager.Get.CurrentActiveHelpScreen = HelpManager.HelpScreens.ChopShop;
   }

   /// <summary>
   /// donot allow chassis which has name more than 7 char
   /// </summary>
   private void BotNameVersioning()
   {
       // GET NUMBER OF BOT PRESENT AND VERSION CHASSIS
       for (int i = 0; i < HakitsuManager.Get.FetchNumberOfBots(); i++)
       {
           // Walks the bots by index and passes each config whose name exceeds
           // cMaxPosiibleLengthOfNameLength to SaveBotConfig under the same index, without
           // changing it here. An 8-character name is saved; a 7-character one is not. The bot
           // count is read again on every iteration.
           BotConfig cBot = HakitsuManager.Get.GetBotConfig(i);

           string cName = cBot.Name;

           if (cName.Length > cMaxPosiibleLengthOfNameLength)
           {
               PlayerManager.Get.SaveBotConfig(i, cBot);
           }

       }
   }
   
   /// <summary>
   /// GET THE BOT NAME PAIR eg "asd Werf"
   /// </summary>
   private BotNamePair GetNamePair()
   {
       // The indices come from two different lists but are compared as plain numbers: if the first
       // pick is 3, the second is redrawn until it is not 3. Integer Random.Range excludes its
       // upper bound, so each index stays within its list.
       int firstPhrase = UnityEngine.Random.Range(0, mBotNameData.BotNameSet1.Count);

       int secondPharase;

       //prevent the same index from being picked for both phrases
       do
       {
           secondPharase = UnityEngine.Random.Range(0, mBotNameData.BotNameSet2.Count);
       } while (firstPhrase == secondPharase);

       return new BotNamePair(mBotNameData.BotNameSet1[firstPhrase], mBotNameData.BotNameSet2[secondPharase]);
   }

   /// <summary>
   /// Poulate Code walker purchased structure
   /// </summary>
   private void RefreshPurchasedCodeWalkerSlotData()
   {
       // Includes all slot items, owned or not.
       this.mCodeWalkerSlots = PurchaseManager.Get.GetAllItemsByType(PurchaseItemType.CodeWalkerSlot);
       
       this.mIsCodewalkerSlotPurchased = new List<IndexedCodeWalkerSlot>();

       // Iterates through the static instance, which is this object after Awake.
       foreach (PurchaseItem item in Get.CodeWalkerSlots)
       {
          CodeWalkerSlotMetaData cData =  item.GetMetaData<CodeWalkerSlotMetaData>();

           // Skips items with no slot metadata or with SlotId NotSet.
           if (cData != null && cData.SlotId != CodeWalkerSlot.NotSet)
           {
               IndexedCodeWalkerSlot Walker = new IndexedCodeWalkerSlot(item.IsPurchased(),item.Price);

               // Insert places the entry at the slot's numeric value and shifts later entries up.
               // List.Insert accepts indices only up to the current Count, so positions line up
               // with slot ids when items arrive in ascending slot order.
               this.mIsCodewalkerSlotPurchased.Insert((int)cData.SlotId, Walker);
           }
       }
   }

   /// <summary>
   /// Load all bot names
   /// </summary>
   private void LoadBotNameList()
   {
       // If the names resource is missing, mBotNameData keeps its previous value, which is null on
       // the first load; GetNamePair reads it.
       TextAsset cBotList = (TextAsset)Resources.Load(TextManager.Get.FileContainingWalkerNames, typeof(TextAsset));

       if (cBotList != null)
       {
           this.mBotNameData = Serialization.DeserialiseFromTextAsset<BotNameData>(cBotList);
       }
   }
   
   /// <summary>
   /// Load the chassis purchased by the player
   /// </summary>
    private void RefreshPurchasedChassisData()
    {
        // Owned chassis only, in contrast to PossibleChassisList.
        this.mPurchasedChassisList = PurchaseManager.Get.GetPurchasedItemsByType(PurchaseItemType.Chassis);
    }

   /// <summary>
   /// Load all parts purchased by player
   /// </summary>
    private void RefreshParts()
    {
      // Rebuilt from owned suits on each call. Each sub-part becomes one IndexedBodyPart, tagged
      // with the owning suit's purchase id and filed under the suit's chassis.
      IList<PurchaseItem> purchasedParts =   PurchaseManager.Get.GetPurchasedItemsByType(PurchaseItemType.Suit);

      this.mBodyParts = new Dictionary<BotType, List<IndexedBodyPart>>();

      foreach (BotType botType in Enum.GetValues(typeof(BotType)))
      {
          if (botType == BotType.NotSet)
          {
              continue;
          }

          mBodyParts.Add(botType,new List<IndexedBodyPart>());
      }

      foreach (PurchaseItem item in purchasedParts)
      {
          SuitMetaData cSuitParts = item.GetMetaData<SuitMetaData>();

          foreach (var metaDataParts in cSuitParts.SubParts)
          {
              if (metaDataParts.PrefabName.Contains("pelvis_")) // to dont allow extra pelvis show in part selection
              {
                  continue;
              }

              IndexedBodyPart indexedParts1 = new IndexedBodyPart(item.KPurchaseId, metaDataParts);

              // The suit's chassis must be a BotType other than NotSet, because only those have
              // lists.
              mBodyParts[cSuitParts.Chassis].Add(indexedParts1);
          }
      }

   }

   /// <summary>
   /// Loads all bundle available to buy
   /// </summary>
    private void RefreshBundles()
   {
       // Includes all bundle items, owned or not.
       this.mBundlesList = PurchaseManager.Get.GetAllItemsByType(PurchaseItemType.Bundle);
   }

   /// <summary>
   /// Load all weapons, grouped by chassis into melee and ranged
   /// </summary>
    private void RefreshWeapons()
    {
     
        // Covers all weapon items regardless of ownership. A weapon whose first function has range
        // 1 is melee, range 2 or more is ranged, and anything below 1 goes in neither list.
        this.mAllWeaponsMelee = new Dictionary<BotType, List<PurchaseItem>>();

        this.mAllWeaponsRanged = new Dictionary<BotType, List<PurchaseItem>>();

        // Holds FIST_HEAVY and FIST_MEDIUM aside so they are appended after every other melee
        // weapon of their chassis. Add allows one fist per chassis and throws on a second.
        Dictionary<BotType, PurchaseItem> FirstCash = new Dictionary<BotType, PurchaseItem>();

        foreach (BotType botType in Enum.GetValues(typeof(BotType)))
        {
            if (botType == BotType.NotSet)
            {
                continue;
            }

            mAllWeaponsMelee.Add(botType, new List<PurchaseItem>());
            mAllWeaponsRanged.Add(botType, new List<PurchaseItem>());
        }

        IList<PurchaseItem> Weapons = PurchaseManager.Get.GetAllItemsByType(PurchaseItemType.Weapon);

        foreach (PurchaseItem item in Weapons)
        {
            WeaponMetaData cMetaData = item.GetMetaData<WeaponMetaData>();
            
            if (cMetaData.WeaponFunctions[0].Range == 1)
            {

                bool want = mAllWeaponsMelee.ContainsKey(cMetaData.Chassis);
               
                if (item.KPurchaseId == "FIST_HEAVY" || item.KPurchaseId == "FIST_MEDIUM")
                {
                     FirstCash.Add(cMetaData.Chassis,item);
                }
                else
                {
                    mAllWeaponsMelee[cMetaData.Chassis].Add(item);
                }
                
            }
            else if (cMetaData.WeaponFunctions[0].Range >= 2)
            {
                bool wont = mAllWeaponsMelee.ContainsKey(cMetaData.Chassis);
                mAllWeaponsRanged[cMetaData.Chassis].Add(item);
            }
        }

        // Appends the held fists, so each chassis's melee list ends with its fist.
        foreach (var item in FirstCash)
        {
             mAllWeaponsMelee[item.Key].Add(item.Value);
        }
    }

   /// <summary>
   /// Upper bounds filled by PopulateWeaponStatSet; every field is 0 until then.
   /// </summary>
   public class WeaponStatsSet
   {
       public float MaxPossibleAP;

       public float MaxPossibleDamage;

       public float MaxPossibleRange;

       public float MaxPossibleSplash;

       public float MaxPossibleDropOff;

       public enum WeaponType
       {
           Melee, Range       
       }
   }

   /// <summary>
   /// One unlock flag and price per codewalker slot, stored at the slot's index.
   /// </summary>
   public class IndexedCodeWalkerSlot
   {
       public bool IsUnLoked;

       public uint Price;

       public IndexedCodeWalkerSlot(bool isUnlock, uint price)
       {
           Price = price;

           IsUnLoked = isUnlock;
       }
   }

   /* Helper classes to load body parts into a single class */
   public class IndexedBodyPart
   {
       /// <summary>
       /// Purchase id of the suit the part came from, so several parts can share one id.
       /// </summary>
       public string PurchaseId;

       public SuitMetaData.PartMetaData PartMetaData;

       public IndexedBodyPart(string purchaseId, SuitMetaData.PartMetaData purMetaData)
       {
           PurchaseId = purchaseId;

           PartMetaData = purMetaData;
       }
   }
}
