// Stand-in for the platform's in-app billing service: a store with no paid account behind it.
using System;
using System.Collections.Generic;

/// <summary>
/// Answers unpaid: a product-data request fails, a purchase fails and a restore finds only what was
/// bought here. Product data comes only after a test has called TestAnswerProductData, and a purchase
/// succeeds only after a test has called TestApproveNextPurchase for that product. Answers are given
/// at once, through the callbacks.
/// </summary>
public static class AppStore
{
    private static readonly HashSet<string> sApproved = new HashSet<string>();
    private static readonly HashSet<string> sOwned = new HashSet<string>();
    private static Dictionary<string, string> sPrices;

    /// <summary>
    /// Billing is available on this device; whether it gets paid is another matter.
    /// </summary>
    public static bool CanMakePayments()
    {
        return true;
    }

    /// <summary>
    /// On success the dictionary maps each product id to its formatted local price.
    /// </summary>
    public static void RequestProductData(string[] productIds, Action<Dictionary<string, string>> succeeded, Action<string> failed)
    {
        if (sPrices == null)
        {
            failed("No product data: the store has no billing account.");
            return;
        }
        succeeded(new Dictionary<string, string>(sPrices));
    }

    public static void Purchase(string productId, Action<string> succeeded, Action<string> failed)
    {
        if (sApproved.Remove(productId))
        {
            sOwned.Add(productId);
            succeeded(productId);
        }
        else
        {
            failed("Payment declined for " + productId);
        }
    }

    public static void RestorePurchases(Action<List<string>> finished)
    {
        finished(new List<string>(sOwned));
    }

    #region Test calls

    /// <summary>
    /// For tests only: the next purchase of productId is paid.
    /// </summary>
    public static void TestApproveNextPurchase(string productId)
    {
        sApproved.Add(productId);
    }

    /// <summary>
    /// For tests only: product data requests are answered with these prices, by product id.
    /// </summary>
    public static void TestAnswerProductData(Dictionary<string, string> prices)
    {
        sPrices = prices;
    }

    /// <summary>
    /// For tests only: forgets product data, approvals and owned products.
    /// </summary>
    public static void TestReset()
    {
        sPrices = null;
        sApproved.Clear();
        sOwned.Clear();
    }

    #endregion
}
