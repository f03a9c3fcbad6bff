/*
 * Fills a label with the store's formatted price for the remove-ads purchase. Each enable asks
 * PurchaseManager for product data, and the success handler copies the DisableAds price into the
 * label. Both handlers detach both subscriptions, so each request is answered at most once.
 */
using UnityEngine;

public class RemoveAddsPrice : CalletorBehaviour
{
    private UILabel mLabel;
    
    protected override void Awake()
    {
        base.Awake();
        mLabel = gameObject.GetComponent<UILabel>();
    }
    
    // Use this for initialization
    void OnEnable()
    {
        // Without either manager nothing is requested and the label keeps its current text.
        if (PurchaseManager.Get == null || IapManager.Get == null)
        {
			return;
        }

		PurchaseManager.Get.RequestProductData();
		PurchaseManager.Get.ProductDataRequestSucceeded += HandlePurchaseManagerGetProductDataRequestSucceeded;
		PurchaseManager.Get.ProductDataRequestFailed += HandlePurchaseManagerGetProductDataRequestFailed;
    }

	void HandlePurchaseManagerGetProductDataRequestFailed (object sender, System.EventArgs e)
	{
		PurchaseManager.Get.ProductDataRequestSucceeded -= HandlePurchaseManagerGetProductDataRequestSucceeded;
		PurchaseManager.Get.ProductDataRequestFailed -= HandlePurchaseManagerGetProductDataRequestFailed;
	}

	void HandlePurchaseManagerGetProductDataRequestSucceeded (object sender, System.EventArgs e)
	{
		PurchaseManager.Get.ProductDataRequestSucceeded -= HandlePurchaseManagerGetProductDataRequestSucceeded;
		PurchaseManager.Get.ProductDataRequestFailed -= HandlePurchaseManagerGetProductDataRequestFailed;
		
		ProductDetails adProdDetails = PurchaseManager.Get.GetProductDetails(IapType.DisableAds);
		// A null price leaves the previous label text in place.
		if (adProdDetails.FormattedPrice == null)
		{
			return;
		}
    	mLabel.text = adProdDetails.FormattedPrice.ToString();
	}
}
