using UnityEngine;

/// <summary>
/// Tab or item button. It sets the tab highlight and the purchase context, then shows its screen.
/// </summary>
public class MarketTabButton : CalletorBehaviour
{	
	public MarketMenuManager.MarketScreenType screenType;
	
	//
	// work out (for the tabs) what screen we are on
	//
    void OnClick()
    {
		switch ( screenType )
		{
		
		// weaponry
		case MarketMenuManager.MarketScreenType.WEAPONITEMDESCRIPTION:
			// Must be set before ShowMenuByType, because building the weapon view reads
			// CurrentPurchaseDetail.
			MarketMenuManager.Get.CurrentPurchaseDetail = gameObject.GetComponent<MarketItemInfo>().Weapon;
			ShowTabByType(MarketMenuManager.MarketTabType.WEAPONRY);
		break;
			
		// codewalkers
		case MarketMenuManager.MarketScreenType.CODEWALKERITEMDESCRIPTION:			
			
			// we need to update the codewalker item itno
			MarketMenuManager.Get.CurrentMarketItemInfo = gameObject.GetComponent<MarketItemInfo>();
			
			// we cant refresh the market item info because we dont know us which screen wers on
			// so we need to save the currentmarkeitiminfo obj that we want
			
			// in other words if we buy something on the item screen we need to get
			// refreshed on the main browser, where as if we buy in the item view we need to change the info
			// we would have to have something saved in the weaponitemview
			MarketMenuManager.Get.CurrentPurchaseItem = gameObject.GetComponent<MarketItemInfo>().Item;
			// Must be set before ShowMenuByType, because the description screen reads
			// CurrentPurchaseItem.
			ShowTabByType(MarketMenuManager.MarketTabType.CODEWALKERS);
		break;
		
		// getbytes
		case MarketMenuManager.MarketScreenType.CODECREDITS:
			ShowTabByType(MarketMenuManager.MarketTabType.GETBYTES);
		break;
		
		//weaponery
		case MarketMenuManager.MarketScreenType.WEAPONRY:
			ShowTabByType(MarketMenuManager.MarketTabType.WEAPONRY);
		break;
			
		// codewalkers
		case MarketMenuManager.MarketScreenType.CODEWALKERS:
			ShowTabByType(MarketMenuManager.MarketTabType.CODEWALKERS);
		break;
		
		default:
			// do nothing
		break;					
		}
		
		// show the correct corresponding menu
		MarketMenuManager.Get.ShowMenuByType( this.screenType );
	}
	
	// shows the tab that corresponds
	void ShowTabByType( MarketMenuManager.MarketTabType type )
	{
		MarketMenuManager.Get.ShowTabByType( type );
	}
}
