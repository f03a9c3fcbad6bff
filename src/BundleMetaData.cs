using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Bundle purchases consist of a number of purchases from the above catagories, 
/// bundled together into one purchase with a reduced rate
/// Should not contain PurchasesIds of a bundle if all of those pruchases have to be purchased together
/// each individual purchase item can be purchased seperately as well except bundle items individually
/// </summary>
public class BundleMetaData : PurchaseMetaData
{
    public string TextDescriptionId { get; set; }

    public string BotConfigFileName { get; set; }

    public string LargeImage { get; set; }

    public string PrefabName { get; set; }

    public BundleType BundleType { get; set; }

    public IapType IapType { get; set; }

    public List<string> PurchaseIds
    {
        get { return mPurchaseIds; }
        set { mPurchaseIds = value; }
    }

    public BundleMetaData()
    {
    }

    /// <summary>
    /// Must be called before GetMetaDataInBundle, which iterates mPurchaseItems and throws while it
    /// is null.
    /// </summary>
    public void SetPurchaseItems(IList<PurchaseItem> list)
    {
        mPurchaseItems = list;
    }

    /// <summary>
    /// Returns a read-only list of the metadata of type T among the linked items; items whose Data
    /// is another type are skipped.
    /// </summary>
    public IList<T> GetMetaDataInBundle<T>() where T : PurchaseMetaData
    {
        List<T> refDataList = new List<T>();

        foreach (PurchaseItem itemData in mPurchaseItems)
        {
            if (itemData.Data is T)
            {
                refDataList.Add((T)itemData.Data);
            }
        }
        return refDataList.AsReadOnly();
    }

    private List<string> mPurchaseIds = new List<string>();
    private IList<PurchaseItem> mPurchaseItems;
}
