/*
 * Wraps the store calls so that each answer is stored as an action in mPendingAnswers and run
 * later by Update, which raises the matching event. Prices from product data fill mProductDetails,
 * keyed by the IapType whose name equals the store's product id; ids that name no IapType are
 * dropped. Get returns null until Awake has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton over the platform's in-app store (AppStore). The store product id of an
/// IapType is its name. Store answers are raised as events on the next Update, never inside the
/// call that asked, so a caller may subscribe right after asking.
/// </summary>
public class IapManager : CalletorBehaviour
{
    public delegate void PurchaseEventHandler(object sender, PurchaseEventArgs e);

    #region Singleton

    private static IapManager mInstance = null;

    public static IapManager Get
    {
        get { return mInstance; }
    }

    #endregion

    #region Events

    public event PurchaseEventHandler PurchaseSucceeded;
    public event EventHandler PurchaseFailed;
    public event EventHandler PurchaseCancelled;
    public event EventHandler ProductDataRequestSucceeded;
    public event EventHandler ProductDataRequestFailed;

    #endregion

    private Dictionary<IapType, ProductDetails> mProductDetails = new Dictionary<IapType, ProductDetails>();
    /// <summary>
    /// Store callbacks only add actions here, and Update takes the list and replaces it with a new
    /// one.
    /// </summary>
    private List<Action> mPendingAnswers = new List<Action>();

    protected override void Awake()
    {
        Debug.Log("IapManager.Awake()");
        base.Awake();

        // A copy that arrives later, for example from a scene that is loaded again, finds
        // mInstance already set and destroys its own object, so the first instance stays. The
        // return keeps the copy from taking over mInstance.
        if (mInstance != null && mInstance != this)
        {
            Debug.Log("IapManager - we were instantiating a second copy of IapManager, so destroying this instance");
            DestroyImmediate(gameObject, true);
            return;
        }

        DontDestroyOnLoad(this);
        mInstance = this;
    }

    void Update()
    {
        // Answers queued while these run wait for the next frame.
        List<Action> answers = mPendingAnswers;
        // A fresh list is swapped in before the answers run, because an answer that starts a new
        // request adds to mPendingAnswers. Adding to the list being enumerated would throw.
        mPendingAnswers = new List<Action>();
        foreach (Action answer in answers)
        {
            answer();
        }
    }

    #region Methods

    public bool CanMakePayments()
    {
        return AppStore.CanMakePayments();
    }

    public bool HaveProductData()
    {
        // False again after a product data answer in which no id parses, because
        // HandleProductDataSucceeded clears the dictionary first.
        return mProductDetails.Count > 0;
    }

    public void RequestProductData()
    {
        List<string> productIds = new List<string>();
        foreach (IapType iapType in Enum.GetValues(typeof(IapType)))
        {
            // None has no store product, so it is never requested.
            if (iapType != IapType.None)
            {
                productIds.Add(iapType.ToString());
            }
        }

        // The success callback receives product ids paired with formatted price strings.
        AppStore.RequestProductData(productIds.ToArray(),
            prices => mPendingAnswers.Add(() => HandleProductDataSucceeded(prices)),
            error => mPendingAnswers.Add(() => HandleProductDataFailed(error)));
    }

    /// <summary>
    /// Without product data for the type, FormattedPrice is null.
    /// </summary>
    public ProductDetails GetProductDetails(IapType iapType)
    {
        ProductDetails details;
        mProductDetails.TryGetValue(iapType, out details);
        return details;
    }

    public void Purchase(IapType iapType)
    {
        AppStore.Purchase(iapType.ToString(),
            productId => mPendingAnswers.Add(() => HandlePurchaseSucceeded(productId)),
            error => mPendingAnswers.Add(() => HandlePurchaseFailed(error)));
    }

    /// <summary>
    /// Each restored product is raised as a PurchaseSucceeded.
    /// </summary>
    public void RestorePurchases()
    {
        AppStore.RestorePurchases(
            productIds => mPendingAnswers.Add(() => HandleRestoreFinished(productIds)));
    }

    #endregion

    #region Store answers

    private void HandleProductDataSucceeded(Dictionary<string, string> prices)
    {
        // The dictionary is cleared first, so each answer replaces the whole set instead of
        // merging with an older one.
        mProductDetails.Clear();
        foreach (KeyValuePair<string, string> price in prices)
        {
            IapType iapType;
            if (Enum.TryParse(price.Key, out iapType))
            {
                ProductDetails details = new ProductDetails();
                details.FormattedPrice = price.Value;
                mProductDetails[iapType] = details;
            }
        }

        // PurchaseManager clears this flag when it asks; nothing else sets it.
        if (PurchaseManager.Get != null)
        {
            PurchaseManager.Get.GotProductData = true;
        }

        if (ProductDataRequestSucceeded != null) ProductDataRequestSucceeded(this, EventArgs.Empty);
    }

    private void HandleProductDataFailed(string error)
    {
        Debug.Log("IapManager - product data request failed: " + error);
        if (ProductDataRequestFailed != null) ProductDataRequestFailed(this, EventArgs.Empty);
    }

    private void HandlePurchaseSucceeded(string productId)
    {
        IapType iapType;
        // An id that the store confirms but that names no IapType is raised as PurchaseFailed,
        // because PurchaseEventArgs needs an IapType.
        if (!Enum.TryParse(productId, out iapType))
        {
            HandlePurchaseFailed("Unknown product " + productId);
            return;
        }
        if (PurchaseSucceeded != null) PurchaseSucceeded(this, new PurchaseEventArgs(iapType));
    }

    private void HandlePurchaseFailed(string error)
    {
        Debug.Log("IapManager - purchase failed: " + error);
        if (PurchaseFailed != null) PurchaseFailed(this, EventArgs.Empty);
    }

    private void HandleRestoreFinished(List<string> productIds)
    {
        // Unrecognised ids are skipped here without a failure event, and an empty list raises
        // nothing.
        foreach (string productId in productIds)
        {
            IapType iapType;
            if (Enum.TryParse(productId, out iapType))
            {
                if (PurchaseSucceeded != null) PurchaseSucceeded(this, new PurchaseEventArgs(iapType));
            }
        }
    }

    #endregion
}
