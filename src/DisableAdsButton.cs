/*
 * Shows a button that buys the ad-removal purchase and hides itself once the player's ad flag says
 * ads are off. Update polls until save data exists and then checks that flag once. The purchase
 * events, subscribed only while enabled, update the flag and the banner.
 */
using UnityEngine;

public class DisableAdsButton : CalletorBehaviour
{
	/// <summary>
	/// Set once save data is first seen, so the check in Update runs a single time.
	/// </summary>
	private bool mIsCurrentSaveData = false;
	
	protected override void Awake()
	{
		base.Awake();	
	}
	
	private void Update()
	{
		if(mIsCurrentSaveData == true || PlayerManager.Get == null || PlayerManager.Get.CurrentSaveData==null)
		{
			return;	
		}
		
		mIsCurrentSaveData = true;
		
		HideDisableAdsButton();	
	}

	private void OnEnable()
	{
		// With either manager absent, no handlers are attached; OnDisable skips detaching in the
		// same case.
		if(PurchaseManager.Get == null || IapManager.Get == null)
		{
			return;
		}
		
		PurchaseManager.Get.PurchaseSucceeded += HandlePurchaseManagerGetPurchaseSucceeded;
		PurchaseManager.Get.PurchaseFailed += HandlePurchaseManagerGetPurchaseFailed;
	}

	private void OnDisable()
	{
		if(PurchaseManager.Get == null || IapManager.Get == null)
		{
			return;
		}
		
		PurchaseManager.Get.PurchaseSucceeded -= HandlePurchaseManagerGetPurchaseSucceeded;
		PurchaseManager.Get.PurchaseFailed -= HandlePurchaseManagerGetPurchaseFailed;
	}

	private void OnClick()
	{
		// The checks run in order: payments allowed, then product data loaded. The purchase starts
		// only when both pass.
		if(IapManager.Get.CanMakePayments() == false)
		{
			MessageBox.Show(TextManager.Get.RequestText("POPUP_INAPPPURCHASESDISABLED"), true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
		}
		else if(PurchaseManager.Get.GotProductData == false)
		{
			MessageBox.Show(TextManager.Get.RequestText("POPUP_NETWORKFAILURE"), true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
		}
		else 
		{
			PurchaseManager.Get.Purchase(IapType.DisableAds);
		}
	}
	
	private void HandlePurchaseManagerGetPurchaseSucceeded (object sender, PurchaseEventArgs e)
	{
		AdMobComboManager.Get.DestroyBanner();		
		
		HakitsuManager.Get.SetPlayerPurchaseAdEnable = false;
		
		HideDisableAdsButton();
	}
	
	private void HandlePurchaseManagerGetPurchaseFailed (object sender, System.EventArgs e)
	{
		MessageBox.Show(TextManager.Get.RequestText("POPUP_NETWORKFAILURE"), true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
		HakitsuManager.Get.SetPlayerPurchaseAdEnable = true;
	}
	
	private void HideDisableAdsButton()
	{
		if(HakitsuManager.Get.IsPlayerPurchaseAdEnable() == false)
		{
			gameObject.SetActive(false);
		}
	}
}
