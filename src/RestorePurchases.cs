/*
 * Restore button: a click asks PurchaseManager to restore purchases, and while enabled the button
 * reacts to each PurchaseSucceeded.
 */
using UnityEngine;

public class RestorePurchases : CalletorBehaviour
{
    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
    }

    void OnEnable()
    {
		PurchaseManager.Get.PurchaseSucceeded += HandlePurchaseSucceeded;
    }

    void OnDisable()
    {
		PurchaseManager.Get.PurchaseSucceeded -= HandlePurchaseSucceeded;
    }

    void OnClick()
    {
        PurchaseManager.Get.RestorePurchases();
    }

    void HandlePurchaseSucceeded(object sender, PurchaseEventArgs e)
	{
		// A restored remove-ads purchase turns ads off through HakitsuManager; any other type is
		// passed to BuyItem with the product id found for it.
		if (e.IapType == IapType.DisableAds)
		{
			HakitsuManager.Get.SetPlayerPurchaseAdEnable = false;
			return;
		}

		// find the prod
		string productId = PurchaseManager.Get.FindPurchaseIdFromIapType(e.IapType);
		PurchaseManager.Get.BuyItem(productId);
	}
}
