using UnityEngine;

public class PurchaseButton : CalletorBehaviour
{	
	// ref to the sprite so we can set color, font etc
	private UISprite mButtonSprite;
	
	// used to determine if we have enough to actually complete the action (this is for byte purchases)
	private uint mPrice;
	
	// holds a reference to the purchase item, we need it for buying
	private PurchaseItem mPurchaseItem;
	
	// flags for the active and inactive color and background
	private Color mActiveColor = Color.white;	
	private Color mInactiveColor = new Color(1f, 1f, 1f, 0.25f);
	
	public uint Price 	           { get { return mPrice;              } set { mPrice = value;                 } }	
	public PurchaseItem PurchaseItem { get { return mPurchaseItem;     } set { mPurchaseItem = value;          } }
	
	/// <summary>
	/// Assigns the required references on awake.
	/// </summary>
	protected override void Awake()
	{
		mButtonSprite = gameObject.GetComponentInChildren<UISprite>();
		base.Awake();
	}
	
	/// <summary>
	/// Start is called just before any of the Update methods is called the first time.
	/// </summary>
	void Start ()
	{
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update ()
	{
	}

	void OnClick()
    {
        // Items with no purchase id are ignored.
        if (string.IsNullOrEmpty(mPurchaseItem.KPurchaseId))
        {
            return;
        }

        // An in-app item is paid only through the store, which this button does not reach.
        if (mPurchaseItem.Currency != Currency.Iap && mPurchaseItem.CanAfford())
        {
            // The label and button change straight after BuyItem, without waiting for a result.
            PurchaseManager.Get.BuyItem(mPurchaseItem.KPurchaseId);

            // mark the item as owned on the cost label
            GameObject.Find("ItemCostCreditsLabel").GetComponent<UILabel>().text = "OWNED";
			
			// update the screen because we have put the weapon to. (for weaponitemdesc)
			if(MarketMenuManager.Get.CurrentMarketScreenType == MarketMenuManager.MarketScreenType.WEAPONITEMDESCRIPTION)
			{
				MarketMenuManager.Get.UpdateWeaponryScreen();                
			}	
			
			// update the screen because we have put the weapon in the slot. (for codewalkerscreen)
			if(MarketMenuManager.Get.CurrentMarketScreenType == MarketMenuManager.MarketScreenType.CODEWALKERITEMDESCRIPTION)
			{
				MarketMenuManager.Get.CurrentMarketItemInfo.WeaponryViewRefreshAfterPurchase();
			}
			
			// hide the purchase button after buying
			HidePurchaseButton();
        }
        else if (mPurchaseItem.Currency == Currency.Bytes)
        {
            // Bytes or code credits each get their own message. Any other currency fails silently.
            MessageBox.Show(TextManager.Get.RequestText("POPUP_NOTENOUGHBYTES"), true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
        }
        else if (mPurchaseItem.Currency == Currency.CodingCredits)
        {
            MessageBox.Show(TextManager.Get.RequestText("POPUP_NOTENOUGHCC"), true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
        }
    }
	
	//
	// disables the purchase button in the weaponry screen
	//
	public void HidePurchaseButton()
	{
		// removes the functionality off the purchase
		mButtonSprite.color = mInactiveColor;
		
		// disable the purchase button
		transform.collider.enabled = false;
	}
	
	//
	// enables the purchase button in the weaponry screen
	//
	public void ShowPurchaseButton()
	{
		// restores the look of the purchase
		mButtonSprite.color = mActiveColor;
		
		// enable the purchase button
		transform.collider.enabled = true;		
	}
}
