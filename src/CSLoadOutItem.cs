/// <summary>
/// One entry of the chop-shop load-out grid: a purchase item (weapon, skin or bundle) or a body part
/// from an owned suit. Callers set one of the two and leave the other null.
/// </summary>
public class CSLoadOutItem
{
    public PurchaseItem ObjPurchaseItem { get; set; }

    public UIChopShopDataManager.IndexedBodyPart ObjBodyPart { get; set; }

    /// <summary>
    /// Body parts come with a suit already owned, so they count as free.
    /// </summary>
    public Currency CurrencyType
    {
        get
        {
            if (ObjPurchaseItem != null)
            {
                return ObjPurchaseItem.Currency;
            }
            return Currency.Free;
        }
    }

    /// <summary>
    /// The id the grid knows the item by: the purchase id, or for a body part its prefab name,
    /// since the parts of one suit share the suit's purchase id.
    /// </summary>
    public string KPurchaseId
    {
        get
        {
            if (ObjPurchaseItem != null)
            {
                return ObjPurchaseItem.KPurchaseId;
            }
            if (ObjBodyPart != null)
            {
                return ObjBodyPart.PartMetaData.PrefabName;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// The icon's sprite name: the item's thumbnail or the part's thumbnail.
    /// </summary>
    public string Sprite
    {
        get
        {
            if (ObjPurchaseItem != null)
            {
                return ObjPurchaseItem.Thumbnail;
            }
            if (ObjBodyPart != null)
            {
                return ObjBodyPart.PartMetaData.PartThumbnail;
            }
            return string.Empty;
        }
    }

    public bool IsBundle()
    {
        return ObjPurchaseItem != null && ObjPurchaseItem.Type == PurchaseItemType.Bundle;
    }

    public bool IsWeapon()
    {
        return ObjPurchaseItem != null && ObjPurchaseItem.Type == PurchaseItemType.Weapon;
    }

    public bool IsSkin()
    {
        return ObjPurchaseItem != null && ObjPurchaseItem.Type == PurchaseItemType.Skin;
    }

    public bool IsUnassigned()
    {
        return ObjPurchaseItem == null && ObjBodyPart == null;
    }

    /// <summary>
    /// Locked items are unlocked by rewards, not bought.
    /// </summary>
    public bool IsLocked()
    {
        return ObjPurchaseItem != null && ObjPurchaseItem.Status == PurchaseStatus.Locked;
    }

    /// <summary>
    /// A purchase item is owned once bought, new or not; a body part comes with its owned suit.
    /// </summary>
    public bool IsPurchased()
    {
        return ObjPurchaseItem != null ? ObjPurchaseItem.IsPurchased() : ObjBodyPart != null;
    }

    /// <summary>
    /// The grid holds copies of the stored items, so a purchase is also marked here, the way
    /// PurchaseManager.BuyItem marks the stored item.
    /// </summary>
    public void SetPurchased()
    {
        if (ObjPurchaseItem != null)
        {
            ObjPurchaseItem.Status = PurchaseStatus.NewlyPurchased;
        }
    }

    /// <summary>
    /// The store product of a bundle; IapType.None for anything else.
    /// </summary>
    public IapType FetchInappType()
    {
        if (IsBundle())
        {
            return ObjPurchaseItem.GetMetaData<BundleMetaData>().IapType;
        }
        return IapType.None;
    }

    public string GetUnlockLockedRequirment()
    {
        return RewardsManager.Get.GetUnlockRequirement(KPurchaseId);
    }
}
