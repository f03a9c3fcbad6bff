using UnityEngine;

/// <summary>
/// manages all the purchase requests in chop shop and alert the relevant components
/// </summary>
public class ChopShopPurchaseManager : CalletorBehaviour
{
	//* data for the classi
	
	/// <summary>
	/// Item id in the data file that can tell what code walker slot will get unlocked this item
	/// </summary>
	private const string cPrefixOfCodeWalkerSlotId = "CODE_WALKER_SLOT_";
	
	
	//* internal class stuff
	
	static ChopShopPurchaseManager mInstance;    
	
	//* define the singleton
	public static ChopShopPurchaseManager Get
	{ 
		get { return mInstance; }
	}
	
	protected override void Awake ()
	{
		base.Awake ();
		mInstance = this;
	}
	
	protected void Start()
	{		
		// Runs LateStart two seconds after Start.
		Invoke("LateStart", 2.0f);
	
	}
	
	void LateStart()
	{
	}
	
	
	/// <summary>
	/// Purchases a code walker slot
	/// </summary>
	/// <returns>
	/// if we were able to atempt a purchase
	/// </returns>
	/// <param name='slotToUnlock'>
	/// Slot to unlock
	/// </param>
	public bool PurchaseCodeWalkerSlot(CodeWalkerSlot slotToUnlock)
	{
		string kpurchaseIdToUnlockSlot = string.Empty;
		PurchaseItem purchase = null;
		
		foreach(PurchaseItem item in UIChopShopDataManager.Get.CodeWalkerSlots)
		{
			CodeWalkerSlotMetaData tmpData = item.GetMetaData<CodeWalkerSlotMetaData>();
			// If several items match the slot, the last one wins; if none match, purchase stays
			// null and the CanAfford call below throws.
			if (tmpData.SlotId == slotToUnlock)
			{
				purchase = item;
				kpurchaseIdToUnlockSlot = item.KPurchaseId;
			}
		}
		
		if (purchase.CanAfford ())
		{
			// The purchase is requested first, then listeners are told, and true means only that
			// it was attempted.
			PurchaseManager.Get.BuyItem(kpurchaseIdToUnlockSlot);
			                       
			PurchaseRequesdSuccessEventArgs.PurchasedType type = PurchaseRequesdSuccessEventArgs.PurchasedType.CodewalkerSlot; 			                        
			
			PurchaseRequesdSuccessEventArgs receivedData = new PurchaseRequesdSuccessEventArgs(type);			    
			GUIChopShopEventManager.Get.OnPurchaseRequesdSuccess(this, receivedData);
			return true;
		}
		else
		{
			this.ShowCanNotAffordBanner( purchase.Currency );
		}
		
		return false;
	}
	
	/// <summary>
	/// Purchases the item.
	/// </summary>
	/// <returns>
	/// The item.
	/// </returns>
	/// <param name='item'>
	/// If item is to be purchased and the player can actually afford the purchase (will handle credit changes)
	/// then it returns true.
	/// If player can not afford return false.
	/// If the item was already purchased it returns false.
	/// </param>
	
	public bool PurchaseItem(CSLoadOutItem item)
	{
		//* Check for either if user already owns that or cannot purchase that.
		if (item.IsPurchased() || item.ObjPurchaseItem == null || item.ObjPurchaseItem.Status != PurchaseStatus.Available)
		{
			return false;		
		}
		
		PurchaseItem purItem = item.ObjPurchaseItem;
		
		
		if (item.ObjPurchaseItem.CanAfford() == false )
		{
			//* Player does not have the enough currency for this purchase.
			
			this.ShowCanNotAffordBanner(purItem.Currency);
			
			return false;
		}
		
		
		// Items that are neither bundles nor weapons return false even when affordable, and
		// nothing is bought.
		if (item.IsBundle() || item.IsWeapon())
		{
			PurchaseManager.Get.BuyItem(item.ObjPurchaseItem.KPurchaseId);		    
			PurchaseRequesdSuccessEventArgs receivedData = new PurchaseRequesdSuccessEventArgs(item);
			GUIChopShopEventManager.Get.OnPurchaseRequesdSuccess(this, receivedData);
			return true;
			
		}
			
		return false;
	}
	
	
	
	private void ShowCanNotAffordBanner(Currency cur)
	{ 
		// Other currencies show no popup, so the player gets no feedback.
		if(cur == Currency.Bytes)
		{					
			// Player does not have enough bytes
			MessageBox.Show(TextManager.Get.RequestText("POPUP_NOTENOUGHBYTES"), true, false , Vector3.zero, MessageBox.Anchor.Center, 600, 180);
		}
		else if (cur == Currency.CodingCredits)
		{
			// Player does not have enough credits
			MessageBox.Show(TextManager.Get.RequestText("POPUP_NOTENOUGHCC"), true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
			
		}
	}
}
