using UnityEngine;

/// <summary>
/// Controls individual weapon items in the container
/// </summary>
public class ScrollPanelItemViewContainer : CalletorBehaviour
{
	// flags for the changing of the dots depending on which screen we are on
	private const string mDotSelected = "selectedPage";
	/// <summary>
	/// Sprite names in the NGUI atlas.
	/// </summary>
	private const string mDotUnSelected = "unselectedPage";

	// holds a reference to the game object so we can change the colour
	GameObject mDotGameObject;

	// holds a reference to the sprite so we can change the colour
	UISprite mDotSprite;
	
    [IgnoreValidation]
	// the identifing key that we must include
	public int ContainerId;
	
	[IgnoreValidation]
	// holds a ref to the purchase item (instead of the purchase item)
	public PurchaseItem PurchaseItem;	

	// holds a reference to the current item
	private MarketItemInfo mCurrentItemInfo;
	
	// makes sure the first frame has been rendered
	// starts on the initialisation of this object after the first frame
	bool mIsFirstFrame = true;
	
	// Assigns the required references.
	void OnEnable ()
	{
		// used to show the dots for the weaponry.
		mCurrentItemInfo = GameObject.Find("WeaponItemDescriptionScreen").GetComponent<MarketItemInfo>();
	}
	
	/// <summary>
	/// When disabled, the dots reset so container 0 shows as selected.
	/// </summary>
	void OnDisable()
	{
		// dot sprite override for the first item
		if(ContainerId == 0)
		{
			ChangeSprite( mDotSelected );		
		}
		else
		{
			ChangeSprite( mDotUnSelected );
		}
	}
	
	// update because start doesnt get called
	void Update ()
	{
		// so start doesnt get called too early
		if(mIsFirstFrame)
		{
			mIsFirstFrame = false;
			// This runs on the first Update, after all containers are created. The dot objects,
			// DotWeaponryGameObject0 and so on, must exist by then.
			Initialise();
		}
	}
	
	// hides every other weapon set dot as unselectedPages
	public void DisableDot()
	{
		ChangeSprite( mDotUnSelected );
	}
	
	// changes the dot and updates the label for the item we are viewing at present
	public void ChangePage()
	{
		SelectedPage();
			
		mCurrentItemInfo.WeaponryViewRefreshMarketInfo( this.PurchaseItem );
	}
	
	// initialises the dots
	void Initialise()
	{
		InitialiseDots();		
	}
	
	//finds the container in teh heirachy and shows the dots
	void InitialiseDots()
	{
		mDotGameObject = GameObject.Find("DotWeaponryGameObject" + ContainerId);		
		mDotSprite = mDotGameObject.GetComponent<UISprite>();
	}	
	
	/// <summary>
	/// changes the dot
	/// </summary>
	void SelectedPage()
	{
		ChangeSprite( mDotSelected );
	}
	
	/// <summary>
	/// assigns the correct dot
	/// </summary>
	/// <param name='spriteName'>
	/// Sprite name.
	/// </param>
	void ChangeSprite(string spriteName)
	{		
        // Skips this until InitialiseDots has run.
        if (mDotSprite) mDotSprite.spriteName = spriteName;
	}    
}
