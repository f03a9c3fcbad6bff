/*
 * Migrates a saved purchases XML file forward from whatever Version it records to version 4, and
 * writes files stamped with that version. FromFile reads the text, finds the first Version
 * element, then runs a loop in which each case upgrades the data by one version and increments the
 * counter. A version-0 file therefore passes through every step from 0 to 3 before the final case
 * deserializes and returns it. Steps 0 and 1 edit the XmlDocument directly. Step 2 deserializes
 * it, edits the objects through the private helpers and serializes them back into the same
 * document, while step 3 only grants a reward.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public abstract class PurchasesVersioning 
{
    /// <summary>
    /// Target of every migration and the Version that ToFile writes; the case labelled with it in
    /// FromFile is the one that returns data, so raising it needs a numbered step for the old
    /// value.
    /// </summary>
    private const int mCurrentSupportedVersion = 4;
    
    public static void ToFile(Purchases purchases, string path, bool encrypt)
    {
        // Stamping the current version before writing means the next FromFile goes straight to the
        // final case and runs no migration steps.
        purchases.Version = mCurrentSupportedVersion;
        Serialization.ToFile<Purchases>(purchases, path, encrypt);
    }

    public static Purchases FromFile(string path, bool encrypt)
    {
        // The encrypt flag is passed to Serialization.ReadFile unchanged; the text must be
        // well-formed XML or LoadXml below throws.
        string fileText = Serialization.ReadFile(path, encrypt);

        // used for dynamic Versioning 
        XmlDocument toEvolve = new XmlDocument();
        // With no resolver, LoadXml does not fetch external DTDs or entities that the file
        // references.
        toEvolve.XmlResolver = null;
        toEvolve.LoadXml(fileText);
        // The whole document is searched in order and only the first Version element counts;
        // int.Parse throws if its text is not a whole number, and a file with no Version element
        // is treated as version 0.
        XmlNodeList versions = toEvolve.GetElementsByTagName("Version");
        int version = -1;
        if (versions.Count == 0)
        {
            version = 0;
        }
        else
        {
            foreach (XmlNode node in versions)
            {
                version = int.Parse(node.InnerText);
                break;
            }
        }
        // Each pass handles the current version and increments it, e.g. a file at 2 runs case 2,
        // then 3, then 4, which returns; a Version above 4 skips the loop entirely.
        while (version <= mCurrentSupportedVersion)
        {
            switch (version)
            {
                case 0:

                    // in version one we had a none shooting attack "Strong punch"  
                    XmlNodeList sPunches = toEvolve.GetElementsByTagName("WeaponFunctions");
                    // Removes every WeaponFunction whose FunctionName child is exactly
                    // StrongPunch, detaching it from its WeaponFunctions parent.
                    foreach (XmlNode fNodes in sPunches)
                    {
                        XmlNodeList functions = fNodes.SelectNodes("WeaponFunction");
                        foreach (XmlNode node in functions)
                        {
                            XmlNodeList names = node.SelectNodes("FunctionName");
                            foreach (XmlNode name in names)
                            {
                                if (string.Compare(name.InnerXml, "StrongPunch") == 0)
                                {
                                    node.ParentNode.RemoveChild(node);
                                }
                            }
                        }
                    }
                    // in version 1 we called the ranged lockon weapons Dual function
                    // in version 2 this became BaseRangedAp
                    XmlNodeList statTypes = toEvolve.GetElementsByTagName("StatType");
                    // The enum still has both DualFunctionBaseAndAp and BaseRangeAndAp, so the
                    // text deserializes either way; after the rename FetchStatDescription uses the
                    // single-function layout.
                    foreach (XmlNode node in statTypes)
                    {
                        if (string.Compare(node.InnerText, "DualFunctionBaseAndAp") == 0)
                        {
                            node.InnerText = "BaseRangeAndAp";
                        }
                    }

                    // The break only leaves the switch, so the while loop goes on to run case 1 on
                    // the same document.
                    version++;
                    break;
                case 1:
                    // fixing version up to string usage for most display names
                    Debug.Log("Purchase Versioning from 1 to 2");
                    // Both helpers edit toEvolve in place, so their changes carry into the later
                    // steps.
                    ReplaceMetaDataDisplayNameWithTextId(toEvolve);
                    RenameAttackCode(toEvolve);


                    Purchases purchases = Serialization.FromString<Purchases>(toEvolve.OuterXml);

                    purchases.Version = mCurrentSupportedVersion;
                    version++;

                    break;

                case 2:
                    Debug.Log("Purchase Versioning from 2 to 3");
                   
                    // From version 2 the document is loaded into Purchases objects so the helpers
                    // below can edit typed items; FindAndSetLockedItems runs after
                    // RemoveMediumRigBundle, so any weapon that the rig bundle listed is already
                    // Purchased and is not locked.
                    Purchases p = Serialization.FromString<Purchases>(toEvolve.OuterXml);
                    
                    RemoveMediumRigBundle(p);
                    UpdatePaints(p);
                    AddChopshopCodewalkerSlots(p);
                    SetCurrencyOfInitialFreeItems(p);
                    AddBundlesTumbnails(p);
                    FindAndSetLockedItems(p);
                    UpdateWeaponTextIds(p);

                    // The coroutine keeps a reference to p and edits it only once the player has
                    // loaded; the next line serializes p as it stands at that moment.
                    HakitsuManager.Get.DoCoroutine(IEnuUpdateBundles(p));
                    // Writing p back into toEvolve lets the final case deserialize from the
                    // document like the other paths; p's Version is left as it was read, so the
                    // returned object carries the file's old Version until ToFile stamps 4.
                    string r = Serialization.ObjectToString<Purchases>(p);
                    toEvolve.LoadXml(r);
                    version++;

                    break;
                case 3:
                    // Step 3 changes no data: it queues a 750 coding-credit award with its
                    // localized message for the next lobby entry. It runs on every load of a
                    // version-3 file, so only saving the result with ToFile stops it from
                    // repeating.
                    string text = TextManager.Get.RequestText("SERVERS_UPDATED_AWORD_CC");
                    RewardsManager.Get.SetAwordCodingCreditsOnEnterLobby(text, 750);
                    version++;
                    break;
                case mCurrentSupportedVersion:

                    // Final deserialization of the migrated document, and the only path that
                    // returns a non-null Purchases.
                    Purchases purchasesReturn = Serialization.FromString<Purchases>(toEvolve.OuterXml);
                    return purchasesReturn;
                
                default:
                    // Reached only for a negative version, because the loop condition already
                    // excludes values above 4.
                    return null;


            }
        }
        // Reached when the file's Version is above 4.
        return null;
    }

    /// <summary>
    /// Sets the fire and electric variants of each weapon to Locked unless the player already owns
    /// them (Purchased or NewlyPurchased); every other item and status is left untouched.
    /// </summary>
    private static void FindAndSetLockedItems(Purchases originalData)
    {
        foreach (PurchaseItem item in originalData.Items)
        {
            switch (item.KPurchaseId)
            {
                case "ROCKETLAUNCHER_ELECTRIC":
                case "ROCKETLAUNCHER_FIRE":
                case "LASER_ELECTRIC":
                case "LASER_FIRE":
                case "CHAINTANA_ELECTRIC":
                case "CHAINTANA_FIRE":
                case "MAUL_ELECTRIC":
                case "MAUL_FIRE":
                case "POUNDER_ELECTRIC":
                case "POUNDER_FIRE":
                case "GATLINGGUN_ELECTRIC":
                case "GATLINGGUN_FIRE":
                case "COMBATRIFLE_ELECTRIC":
                case "COMBATRIFLE_FIRE":
                case "FLAMETHROWER_ELECTRIC":
                case "FLAMETHROWER_FIRE":
                case "RAILGUN_ELECTRIC":
                case "RAILGUN_FIRE":
                case "LASERAXE_ELECTRIC":
                case "LASERAXE_FIRE":
                case "POWERSAW_FIRE":
                case "POWERSAW_ELECTRIC":
                    if (item.Status != PurchaseStatus.NewlyPurchased &&
                        item.Status != PurchaseStatus.Purchased)
                    {
                        item.Status = PurchaseStatus.Locked;
                    }
                    break;


                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Points every weapon item's info panel at the generic description text id, overwriting any
    /// other value; items for which GetMetaData&lt;WeaponMetaData&gt; gives null are skipped.
    /// </summary>
    private static void UpdateWeaponTextIds(Purchases originalData)
    {
        foreach (PurchaseItem item in originalData.Items)
        {
            if (item.Type == PurchaseItemType.Weapon)
            {
                WeaponMetaData md = item.GetMetaData<WeaponMetaData>();
                if (md != null)
                {
                    md.InfoPanelWeaponTextId = "MENU_WEAPON_DESCRIPTION_GENERIC";
                }
            }
        }
    }

    /// <summary>
    /// Checks once per frame, at the end of the frame, until PlayerManager reports the player
    /// loaded, then applies the bundle currency update to the Purchases it was given.
    /// </summary>
    private static IEnumerator IEnuUpdateBundles(Purchases originalData)
    {
        while (!PlayerManager.Get.IsPlayerLoaded)
        {
            
            yield return new WaitForEndOfFrame();
        }
        UpdateBundlesToIapFromBytes(originalData);
        
        yield return 1;
    }

    /// <summary>
    /// Moves five bundles to IAP currency and tags each with its IapType, setting IapType only when
    /// Data is a BundleMetaData; for three suits it clears the new flag on their sub parts.
    /// </summary>
    private static void UpdateBundlesToIapFromBytes(Purchases originalData)
    {
        foreach (PurchaseItem item in originalData.Items)
        {
            switch (item.KPurchaseId)
            {
                     case "BUNDLE_SUIT_MEDIUM_2":
                        item.Currency = Currency.Iap;
                        if (item.Data is BundleMetaData)
                        {
                            ((BundleMetaData)item.Data).IapType = IapType.Infiltrator;
                        }
                        break;
                    case "BUNDLE_SUIT_MEDIUM_4":
                        item.Currency = Currency.Iap;
                        if (item.Data is BundleMetaData)
                        {
                            ((BundleMetaData)item.Data).IapType = IapType.Sentinel;
                        }
                        break;
                    case "BUNDLE_SUIT_MEDIUM_3":
                        item.Currency = Currency.Iap;
                        if (item.Data is BundleMetaData)
                        {
                            ((BundleMetaData)item.Data).IapType = IapType.Leviathan;
                        }
                        break;
                    case "BUNDLE_PAINT_ENHANCED":
                        item.Currency = Currency.Iap;
                        if (item.Data is BundleMetaData)
                        {
                            ((BundleMetaData)item.Data).IapType = IapType.Enhanced;
                        }
                        break;
                     case "BUNDLE_PAINT_CAMOUFLAGE":
                        item.Currency = Currency.Iap;
                        if (item.Data is BundleMetaData)
                        {
                            ((BundleMetaData)item.Data).IapType = IapType.Military;
                        }
                        break;

                     case "SUIT_MEDIUM_4":
                     case "SUIT_HEAVY_2":
                     case "SUIT_HEAVY_1":
                     {
                         if (item.Data is SuitMetaData)
                         {
                             foreach (SuitMetaData.PartMetaData md in ((SuitMetaData)item.Data).SubParts)
                             {
                                 ((SuitMetaData)item.Data).SetSubPartNotNew(md);
                             }
                         }
                         break;
                     }
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Removes the DisplayName element from every PurchaseItem's Data. Where no DisplayNameTextId
    /// exists yet, it adds one copied from the bundled PurchasesV2 resource, matched by
    /// KPurchaseId.
    /// </summary>
    private static void ReplaceMetaDataDisplayNameWithTextId(XmlDocument xmlDocument)
    {
        // It resolves the mapping of PurchaseId to Display Name by loading up the dev data 
        // and copying from this data
        TextAsset ta = (TextAsset)Resources.Load("Versioning/PurchasesV2", typeof(TextAsset));
        Purchases p = Serialization.DeserialiseFromTextAsset<Purchases>(ta);

        Dictionary<string, XmlNode> purchaseNameTable = new Dictionary<string, XmlNode>();
        // load document
        string originalText = Serialization.ObjectToString<Purchases>(p);
        XmlDocument originalDocument = new XmlDocument();
        originalDocument.LoadXml(originalText);

        // Select list of PurchaseItem nodes and loop through them
        // Mapping a billing Id to a Display Name
        XmlNodeList purchaseList = originalDocument.GetElementsByTagName("PurchaseItem");
        // The table maps each KPurchaseId to its DisplayNameTextId node; Dictionary.Add throws if
        // the resource repeats an id, and the stored node is null for an item without that
        // element.
        foreach (XmlNode purchase in purchaseList)
        {

            XmlNode purchaseNameNode = purchase.SelectSingleNode("KPurchaseId");
            XmlNode dataNode = purchase.SelectSingleNode("Data");

            XmlNode textId = dataNode.SelectSingleNode("DisplayNameTextId");
            purchaseNameTable.Add(purchaseNameNode.InnerText, textId);
        }


        // Select list of PurchaseItem nodes and loop through them
        XmlNodeList purchases = xmlDocument.GetElementsByTagName("PurchaseItem");
        foreach (XmlNode purchase in purchases)
        {
            XmlNode purchaseNameNode = purchase.SelectSingleNode("KPurchaseId");
            XmlNode dataNode = purchase.SelectSingleNode("Data");

            XmlNode textIdNode = dataNode.SelectSingleNode("DisplayNameTextId");
            // Every item's Data must contain a DisplayName element, since the removal below
            // dereferences it without a null check.
            XmlNode displayNameNode = dataNode.SelectSingleNode("DisplayName");

            // get rid of it - no replacement
            displayNameNode.ParentNode.RemoveChild(displayNameNode);

            // Items that already have a DisplayNameTextId keep it, and ids missing from the
            // reference table get none.
            if (textIdNode == null)
            {
                // Lookup the PurchaseId in the Dictionary and create a new node as a child of Data 
                XmlNode textIdRefNode = null;
                bool found = purchaseNameTable.TryGetValue(purchaseNameNode.InnerText, out textIdRefNode);

                if (found)
                {

                    // A node from originalDocument cannot be appended to xmlDocument, so a new
                    // element with the same name and text is created in the target document.
                    XmlNode newTextId = xmlDocument.CreateElement(textIdRefNode.Name);
                    newTextId.InnerText = textIdRefNode.InnerText;
                    dataNode.AppendChild(newTextId);

                }

            }


        }

    }

    /// <summary>
    /// Renames every MoveTypeName element whose text is exactly AttackCode to RangedAttackCode,
    /// anywhere in the document.
    /// </summary>
    private static void RenameAttackCode(XmlDocument xmlDocument)
    {
        XmlNodeList functions = xmlDocument.GetElementsByTagName("MoveTypeName");
        foreach (XmlNode node in functions)
        {
            if (node.InnerText == "AttackCode")
            {
                node.InnerText = "RangedAttackCode";
            }
        }
    }

    /// <summary>
    /// Dissolves the BUNDLE_MEDIUM_RIG bundle: every item it lists becomes Free, Purchased and
    /// uncategorised, and then the bundle item itself is removed from Items.
    /// </summary>
    private static void RemoveMediumRigBundle(Purchases originalData)
    {
        PurchaseItem mRigItem = null;
        // Find Medium Rig Bundle

        foreach (PurchaseItem item in originalData.Items)
        {
            if (item.KPurchaseId == "BUNDLE_MEDIUM_RIG")
            {
                mRigItem = item;
                break;
            }
        }

        if (mRigItem != null)
        {
            // extract Ids from it
            BundleMetaData md = (BundleMetaData)mRigItem.Data;
            // The bundle's Data must be a BundleMetaData or the cast above throws; each listed id
            // updates every item that carries that id, not just the first.
            foreach (string id in md.PurchaseIds)
            {
                // set them all free for this build
                foreach (PurchaseItem item in originalData.Items)
                {
                    if (item.KPurchaseId == id)
                    {
                        item.Currency = Currency.Free;
                        item.Status = PurchaseStatus.Purchased;
                        item.Category = MarketplaceCategory.NotSet;
                    }
                }
            }
        }
        else
        {
            // With no bundle the error is logged, and the Remove below is passed null, which
            // removes nothing unless Items holds a null entry.
            Debug.LogError("Can not find the medium bundle in current version of purchases.xml");
        }

        // remove rig bundle to prevent User from seeing it
        originalData.Items.Remove(mRigItem);

    }

    /// <summary>
    /// Makes the starting weapons, both fists and the four heavy suits Free; other items keep their
    /// currency, and Status is not changed here.
    /// </summary>
    private static void SetCurrencyOfInitialFreeItems(Purchases originalData)
    {
        foreach (PurchaseItem item in originalData.Items)
        {
            switch (item.KPurchaseId)
            {

                case "MAUL_STANDARD":
                    item.Currency = Currency.Free;
                    break;

                case "COMBATRIFLE_STANDARD":
                    item.Currency = Currency.Free;
                    break;

                case "LASER_STANDARD":
                    item.Currency = Currency.Free;
                    break;

                case "FIST_MEDIUM":
                    item.Currency = Currency.Free;
                    break;

                case "FIST_HEAVY":
                    item.Currency = Currency.Free;
                    break;

                case "SUIT_HEAVY_1":
                    item.Currency = Currency.Free;
                    break;
                case "SUIT_HEAVY_2":
                    item.Currency = Currency.Free;
                    break;
                case "SUIT_HEAVY_3":
                    item.Currency = Currency.Free;
                    break;
                case "SUIT_HEAVY_4":
                    item.Currency = Currency.Free;
                    break;

                case "ROCKETLAUNCHER_STANDARD":
                    item.Currency = Currency.Free;
                    break;

                case "CHAINTANA_STANDARD":
                    item.Currency = Currency.Free;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Returns early if an item with id CODE_WALKER_SLOT_01 already exists. Otherwise it appends
    /// four Codewalker slot items at 20 Bytes each, all marked Purchased.
    /// </summary>
    private static void AddChopshopCodewalkerSlots(Purchases originalData)
    {
        // check if slots are installed
        foreach (PurchaseItem item in originalData.Items)
        {
            if (item.KPurchaseId == "CODE_WALKER_SLOT_01")
            {
                Debug.Log("Slot data is already Available");
                return;
            }
        }
        // then add the slot purchase items as we change versions
        int max = 4;
        // Example for i = 3: id CODE_WALKER_SLOT_3, text id PURCHASES_DISPLAYNAME_CWSLOT_03 and
        // SlotId parsed from Slot3; the id has no leading zero but the text id has one.
        for (int i = 1; i <= max; i++)
        {
            PurchaseItem item = new PurchaseItem();
            item.KPurchaseId = "CODE_WALKER_SLOT_" + i;
            item.Currency = Currency.Bytes;
            item.Price = 20;
            item.Type = PurchaseItemType.CodeWalkerSlot;
            if (i == 1 || i == 2)
            {
                item.Status = PurchaseStatus.Purchased;
            }
            else
            {
                // No longer on sale
                item.Status = PurchaseStatus.Purchased;
            }

            item.Data = new CodeWalkerSlotMetaData();
            item.Data.DisplayNameTextId = "PURCHASES_DISPLAYNAME_CWSLOT_0" + i;

            // Enum.Parse throws an ArgumentException if CodeWalkerSlot has no member with this
            // name.
            string groupedInCatagoryId = "Slot" + i;
            ((CodeWalkerSlotMetaData)item.Data).SlotId =
            (CodeWalkerSlot)System.Enum.Parse(typeof(CodeWalkerSlot), groupedInCatagoryId);

            originalData.Items.Add(item);
        }
    }   

    /// <summary>
    /// Sets the thumbnail names of the five bundles that UpdateBundlesToIapFromBytes moves to IAP,
    /// then gives COMBATRIFLE_ELECTRIC its display name text id.
    /// </summary>
    private static void AddBundlesTumbnails(Purchases originalData)
    {
        foreach (PurchaseItem item in originalData.Items)
        {
            if (item.KPurchaseId == "BUNDLE_SUIT_MEDIUM_2")
            {
                item.Thumbnail = "infiltrator";
            }
            else if (item.KPurchaseId == "BUNDLE_SUIT_MEDIUM_4")
            {
                item.Thumbnail = "sentinel";
            }
            else if (item.KPurchaseId == "BUNDLE_SUIT_MEDIUM_3")
            {
                item.Thumbnail = "leviathan";
            }
            else if (item.KPurchaseId == "BUNDLE_PAINT_ENHANCED")
            {
                item.Thumbnail = "enhancedPaint";
            }
            else if (item.KPurchaseId == "BUNDLE_PAINT_CAMOUFLAGE")
            {
                item.Thumbnail = "camoPaint";
            }
                
        }

        foreach (PurchaseItem item in originalData.Items)
        {
            if (item.KPurchaseId == "COMBATRIFLE_ELECTRIC")
            {
                ((WeaponMetaData)item.GetMetaData<WeaponMetaData>()).DisplayNameTextId
                    = "PURCHASES_DISPLAYNAME_WEP_COMBAT_RIFLE_ELECTRIC";
            }
        }
    }

    // the purpose is to reset currency of the skins and to update their description text ids
    private static void UpdatePaints(Purchases originalData)
    {
        Purchases newData;
     
        // PurchasesV3 is loaded from Resources only to read the newer DescriptionTextId of each
        // skin.
        TextAsset newAssetData = (TextAsset)Resources.Load("Versioning/PurchasesV3", typeof(TextAsset));
        newData = Serialization.DeserialiseFromTextAsset<Purchases>(newAssetData);

        // update the purchases items in place
        foreach (PurchaseItem oldItem in originalData.Items)
        {
            if (oldItem.Type == PurchaseItemType.Skin)
            {
                // Trace: SKIN_HEAVY_3 is set to Bytes at i = 1 and 2, then to Free at i = 3, and
                // the loop breaks; an id outside SKIN_MEDIUM_1..5 and SKIN_HEAVY_1..5 ends as
                // Bytes after all five passes.
                for (int i = 1; i <= 5; i ++)
                {
                    string mediumIndex = "SKIN_MEDIUM_" + i;
                    string heavyIndex = "SKIN_HEAVY_" + i;
                    if (oldItem.KPurchaseId == mediumIndex || oldItem.KPurchaseId == heavyIndex)
                    {
                        oldItem.Currency = Currency.Free;
                        break;
                    }
                    oldItem.Currency = Currency.Bytes;

                }
                // The old description is overwritten from every V3 item with the same id, so the
                // last duplicate wins; skins absent from V3 keep their current text id.
                SkinMetaData oldSkinMetaData =  oldItem.GetMetaData<SkinMetaData>();

                bool found = false;
                // seek by Id
                foreach (PurchaseItem newItem in newData.Items)
                {
                    if (newItem.KPurchaseId == oldItem.KPurchaseId)
                    {
                        found = true;
                        SkinMetaData newSkinMetaData =  newItem.GetMetaData<SkinMetaData>();
                        oldSkinMetaData.DescriptionTextId = newSkinMetaData.DescriptionTextId;
                    }
                }
              
            }
        }
    }
}
