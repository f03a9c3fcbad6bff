using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Singleton for the market screens. It maps each screen type to a scene object found by name,
/// keeps one tab highlighted, and owns the browser that builds the current screen's rows.
/// </summary>
public class MarketMenuManager : CalletorBehaviour 
{
	// Static Methods & Variables
	///////////////////////////////////////////////////////////////////////////////////////////////////////
	
	// STATIC METHODS =======================================================================================
	
	//
	// gets the instance
	//
	private static MarketMenuManager mInstance = null;	
	public static MarketMenuManager Get
	{
		get { return mInstance; }
	}
	
	
	//
	// Overides awake
	//
	protected override void Awake()
	{		
		// The last instance to wake becomes the singleton. Other scripts reach it through Get, so
		// it is null until this Awake has run.
		mInstance = this;
		base.Awake();
	}
	
	////////////////////////////////////////////////////////////////////////////////////////////////////////
	// Enums
	////////////////////////////////////////////////////////////////////////////////////////////////////////
	   
    //
	// enum of menus in the marketplace
	//
    public enum MarketScreenType
    {
        None,
        HOME,
        WEAPONRY,
        CODEWALKERS,
        CODECREDITS,
        WEAPONITEMDESCRIPTION,
		CODEWALKERITEMDESCRIPTION,
		GADGETS,
		GETBYTES,
		CONVERTBYTES
    }
	
	//
	// enum the tabs in the marketplace
	//
	public enum MarketTabType
	{
		NONE,
		WEAPONRY,
		CODEWALKERS,
		GETBYTES
	}
	
	// PRIVATE MEMBERS ======================================================================================
	//
	// holds all the types and menus
	//
    private Dictionary<MarketScreenType, GameObject> mMenus = new Dictionary<MarketScreenType, GameObject>();
	
	//
	// Holds all the different sqaures
	//
	private Dictionary<MarketTabType, UISlicedSprite> mTabsMenu = new Dictionary<MarketTabType, UISlicedSprite>();
	
	//
	// which screen is currently active
	//
	public MarketScreenType CurrentMarketScreenType;	
	
	//
	// which tab is currently active
	//
	public MarketTabType CurrentMarketTabType;
	
	//
	// code credit buttons in viewport
	//
	private BuyBytesButton[] mBuyBytesButtons;
	
	//
	// the bot index used when adding a bot to a list
	//
	int mBotIndex = 0;
	
	//
	// config which we get from db in calletor2
	//
	MenuConfig mMenuConfig;
	
	//
	// Current weapon purchase detail
	//
	WeaponClassPurchaseDetail mCurrentPurchaseDetail;
	
	//
	// Current item in the list
	//
	PurchaseItem mCurrentmPurchaseItem;
			
	//
	// which screen we are currently on
	//
	MarketItemInfo mCurrentMarketItemInfo;
	
	//
	// item info dor the codewalker view
	//
	MarketItemInfo mCodeWalkerItemDescriptionScreenMarketItemInfo;
	
	//
	// holds the culled browser from last time so we can destoy all
	// the game objects
	//
	MarketPlaceBrowser mPreviousBrowser;
	
	//
	// the browser we are currently using
	//
	MarketPlaceBrowser mBrowser;
	
	//
	// holds the dictioanry with a corressponding ref to a bit in the stack of codewalkers
	//
	private Dictionary<int, GameObject> mMarketViewListBots = new Dictionary<int, GameObject>();
	
	////////////////////////////////////////////////////////////////////////////////////////////////////////
	// Names of the menus in the scene dont change these!
	////////////////////////////////////////////////////////////////////////////////////////////////////////
	const string mMarketPlaceCCLabelName 					= "MarketPlaceCodingCreditsLabel";
	const string mMarketPlaceBytesLabelName 				= "MarketPlaceBytesLabel";
	const string mHomeScreenName							= "HomeScreen";
	const string mConvertBytesToCCPopUpName					= "ConvertBytesToCCPopUp";
	const string mWeaponItemDescriptionScreenName 			= "WeaponItemDescriptionScreen";
	const string mCodeWalkerItemDescriptionScreenName 		= "CodeWalkerItemDescriptionScreen";
	const string mWeaponryScreenName 						= "WeaponryScreen";
	const string mCodewalkersScreenName 					= "CodewalkersScreen";
	const string mCodeCreditsScreenName 					= "CodeCreditsScreen";
	
	const string mWeaponryTabSpriteContainerName 	        = "WeaponryTabSpriteContainer";
	const string mCodewalkersTabSpriteContainerName 		= "CodewalkersTabSpriteContainer";
	const string mCodeCreditsTabSpriteContainerName			= "CodeCreditsTabSpriteContainer";
	
	// Properties
	///////////////////////////////////////////////////////////////////////////////////////////////////////
	//
	// get the current bot index we are using in the stack in the market(codewalker)
	//
	public int BotIndex 
	{
		get { return mBotIndex;}
		set { mBotIndex = value;}
	}
	
	//
	// get the current weapon purchase detail
	//
	public WeaponClassPurchaseDetail CurrentPurchaseDetail 
	{ 
		get { return mCurrentPurchaseDetail;} 
		set { mCurrentPurchaseDetail = value;}
	}
	
	//
	// get the current purchase
	//
	public PurchaseItem CurrentPurchaseItem 
	{ 
		get { return mCurrentmPurchaseItem;} 
		set { mCurrentmPurchaseItem = value;}
	}
	
	//
	// get the current screen type 
	//
	public MarketItemInfo CurrentMarketItemInfo 
	{ 
		get { return mCurrentMarketItemInfo;} 
		set { mCurrentMarketItemInfo = value;}
	}
	
	//
	// the item count of the dictionary
	//
	public Dictionary<int, GameObject> MarketViewListBots
	{
		get { return mMarketViewListBots;}
		set { mMarketViewListBots = value;}
	}
    
	
	// UNITY METHODS ========================================================================================	
	
	//
	// collects the menus and tabs and opens the weaponry screen
	//
	void Start ()
	{  
		// Cached once at Start. Buttons added later never get their price labels updated.
		mBuyBytesButtons = gameObject.GetComponentsInChildren<BuyBytesButton>();
		
		// listen for product data being returned
		PurchaseManager.Get.ProductDataRequestFailed += HandlePurchaseManagerGetProductDataRequestFailed;
		PurchaseManager.Get.ProductDataRequestSucceeded += HandlePurchaseManagerGetProductDataRequestSucceeded;
		AuthenticationManager.Get.AuthenticationSucceeded += HandleAuthenticationSucceeded;

		// Dictionary.Add throws on a duplicate key, so Start must run only once. A screen missing
		// from the scene is stored as null, and showing it later throws.
		GameObject temp = GameObject.Find(mHomeScreenName);						mMenus.Add(MarketScreenType.HOME, temp);
		temp = GameObject.Find(mConvertBytesToCCPopUpName); 					mMenus.Add(MarketScreenType.CONVERTBYTES, temp);	
		temp = GameObject.Find(mWeaponItemDescriptionScreenName);				mMenus.Add(MarketScreenType.WEAPONITEMDESCRIPTION, temp);
		temp = GameObject.Find(mCodeWalkerItemDescriptionScreenName);			mMenus.Add(MarketScreenType.CODEWALKERITEMDESCRIPTION, temp);
		temp = GameObject.Find(mWeaponryScreenName);							mMenus.Add(MarketScreenType.WEAPONRY, temp);	
		temp = GameObject.Find(mCodewalkersScreenName);							mMenus.Add(MarketScreenType.CODEWALKERS, temp);	
		temp = GameObject.Find(mCodeCreditsScreenName);							mMenus.Add(MarketScreenType.CODECREDITS, temp);
		
		// A missing tab object throws here, because GetComponent is called on the Find result
		// directly.
		UISlicedSprite temp2 = GameObject.Find(mWeaponryTabSpriteContainerName).GetComponent<UISlicedSprite>();			mTabsMenu.Add(MarketTabType.WEAPONRY, temp2);	
		temp2 = GameObject.Find(mCodewalkersTabSpriteContainerName).GetComponent<UISlicedSprite>();						mTabsMenu.Add(MarketTabType.CODEWALKERS, temp2);	
		temp2 = GameObject.Find(mCodeCreditsTabSpriteContainerName).GetComponent<UISlicedSprite>();						mTabsMenu.Add(MarketTabType.GETBYTES, temp2);	
		
		mCodeWalkerItemDescriptionScreenMarketItemInfo = GameObject.Find(mCodeWalkerItemDescriptionScreenName).GetComponent<MarketItemInfo>();
		// start in the weaponry screen in the menu and weaponry tab
		ShowMenuByType(MarketScreenType.WEAPONRY);
		// The screen is shown before the tab, and the tab only recolours sprites, so the two calls
		// can be swapped.
		ShowTabByType(MarketTabType.WEAPONRY);
	}

	//
	// Update is called once per frame
	//
	private void Update ()
	{		
	}
	
	
	//
	// OnEnable is called when the script becomes activated
	//
	void OnEnable()
	{
	}
	
	
	//
	// OnDisable call when the script becomes deactivate
	//
	void OnDisable()
	{
		// Disabling the market returns every pooled market bot, so bots are not left behind
		// outside the market.
		ClearBotDictionary();
	}
	
	void OnDestroy()
	{
		// Unregister our event handlers
        PurchaseManager.Get.ProductDataRequestFailed -= HandlePurchaseManagerGetProductDataRequestFailed;
        // After this point no purchase events reach a destroyed manager.
        PurchaseManager.Get.ProductDataRequestSucceeded -= HandlePurchaseManagerGetProductDataRequestSucceeded;
        AuthenticationManager.Get.AuthenticationSucceeded -= HandleAuthenticationSucceeded;
	}
	
	/// <summary>
	/// We want to hook into the authentication request even which keeps firing
	/// when we choose a new profile (that's where the problem is caused)
	/// </summary>
	void HandleAuthenticationSucceeded (object sender, AuthenticationEventArgs e)
	{
	}
	
	/// <summary>
	/// Shows a tab (sets the colour) by passing in the selected tab type
	/// </summary>
	public void ShowTabByType( MarketTabType tabType )
	{
		// loop through all squares
		foreach(KeyValuePair<MarketTabType, UISlicedSprite> kvp in mTabsMenu)
		{
			// set them to white
			kvp.Value.color = Color.white;		
		}
		
		// check the passed in tab type doesnt equal NONE
		if(tabType != MarketTabType.NONE)
		{
			// get the tab we want to change to green
			UISlicedSprite sprite = mTabsMenu[ tabType ];
			
			// set the colour to green
			sprite.color = Color.green;
		}
	}
	
	
	/// <summary>
	/// Only valid after a browser has been built: mBrowser is taken from the last shown menu, and
	/// its grid objects must still exist.
	/// </summary>
	public void UpdateWeaponryScreen()
	{
		mBrowser.RefreshWeaponryViewBrowserAfterPurchase();
	}
	
	/// <summary>
	/// a more generic menu to allow us to use the dictionary of menus
	/// this us for other menus i.e. PopUp
	/// </summary>
	public void ShowOneMenuByType( MarketScreenType menuType )
	{
		// Unlike ShowMenuByType, this leaves other menus open and does not rebuild anything. It is
		// meant for overlays such as the convert pop-up.
		mMenus[menuType].SetActive(true);
	}
	
	//
	//	finds the menu in the scene by gameobject name and turns it on
	//  passes in the menu type
	//
	public void ShowMenuByType( MarketScreenType menuType ) 
	{		
		// if the menu is changed hide all the menus 
		// (example weaponry to codewalkers)
		if(menuType != CurrentMarketScreenType)
		{
			// Re-showing the same screen keeps the other menus as they are, but the screen is
			// still rebuilt below.
			HideAllMenus();
		}
		
		// gets the game object by the type key
		GameObject menu = mMenus[ menuType ];
		
		//activates it
		menu.SetActive(true);	
		
		// Null for screens with no browser, such as the code walker description screen. Only
		// screens that use mBrowser in InitialiseMenuByType must have one.
		mBrowser = menu.GetComponentInChildren<MarketPlaceBrowser>();		
		
		// set the current screen type
		CurrentMarketScreenType = menuType;
		
		// initialise (go read from config file, get a group together,etc)
		InitialiseMenuByType();
	}
	 
	//
	// reinitialise the item view browser for labels
	//
	void HandlePurchaseManagerGetProductDataRequestSucceeded(object sender, System.EventArgs e)
	{
		// you receive new data after a purchase so you need to recall this
		RequestProductDataFromPurchaseManager();
	}
	
	//
	// display error message
	//
	void HandlePurchaseManagerGetProductDataRequestFailed(object sender, System.EventArgs e)
	{
        Debug.Log("HandlePurchaseManagerGetProductDataRequestFailed");		
		MessageBox.Show(TextManager.Get.RequestText("POPUP_NETWORKFAILURE"), true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
	}
	
	//
	//	initialises the current active screen to load the correct files
	//	also in here are any region specific changes for the item view info page etc
	//
    void InitialiseMenuByType()
    {
		// if this is not the first time we have called this and we have moved screens
		// we want to delete any remanence of that screen gameobject
		if(mPreviousBrowser != null) // make sure its not the first time you come here
		{
			// Rows from the previous screen are destroyed only when the next screen is shown. The
			// current browser's rows stay alive until then.
			mPreviousBrowser.DestroyAllGameObjects();
		}
		// If the same browser is shown again, it is kept as the previous browser, so its old rows
		// are destroyed on the next visit before they are rebuilt.
		mPreviousBrowser = mBrowser;
		
        // get rid of the bots in the buys(if any)
        ClearBotDictionary();		
		
        // Screens not listed here, such as HOME and CONVERTBYTES, are only activated and not
        // built.
        switch ( CurrentMarketScreenType )
        {
		// builds the weaponry screen
		case MarketScreenType.WEAPONRY:
			mBrowser.BuildWeaponryListBrowser();
		break;
		
		// builds the item screen view
		case MarketScreenType.WEAPONITEMDESCRIPTION:
			mBrowser.BuildWeaponryViewBrowser();
			// Must run after the views are built, because Initialise collects the containers
			// created by BuildWeaponryViewBrowser.
			ScrollPanelItemViewManager.Get.Initialise();
		break;
			
		// builds the codewlaker list
        case MarketScreenType.CODEWALKERS:
			mBrowser.BuildCodeWalkerListBrowser();
        break;
			
		// builds the codewalker view
		case MarketScreenType.CODEWALKERITEMDESCRIPTION:
			// Needs CurrentPurchaseItem set beforehand, which MarketTabButton does. Only bundles
			// fill the info panel, and other types leave it as it was.
			switch(mCurrentmPurchaseItem.Type)
			{
				case PurchaseItemType.Bundle:
					mCodeWalkerItemDescriptionScreenMarketItemInfo.CodeWalkerViewInitialiseMarketInfo( mCurrentmPurchaseItem );
				break;
			}
		break;

        case MarketScreenType.CODECREDITS:
            // as the products could have come back while we were browsing the market
            // we need to request the product data incase we have more than we started with
            RequestProductDataFromPurchaseManager();
        break;

        default:
        break;
        }
    }


    /// <summary>
    /// This is also called from the success handler. It asks the store again only when
    /// HaveProductData is false, so each success only refreshes the labels.
    /// </summary>
    void RequestProductDataFromPurchaseManager()
    {
        // if we have the data update the price labels, otherwise ask the store for it
        if (PurchaseManager.Get.HaveProductData())
        {
            foreach (BuyBytesButton buyBytesButton in mBuyBytesButtons)
            {
                buyBytesButton.UpdatePriceLabel();
            }      
        }
        else
        {
            PurchaseManager.Get.RequestProductData();
        }
    }

	//
	//	finds the menu in the scene by gameobject name and turns it on
	//  passes in the menu type
	//
	void ShowMenuByType( MarketScreenType menuType, Vector2 position) 
	{		
		// gets the game object by the type key
		GameObject menu = mMenus[ menuType ];
		
		// activates it
		menu.SetActive(true);	
        // position it
        menu.transform.position = position;
	}
	
	//
	// hides a menu by the type key
	//
	public void HideMenuByType(MarketScreenType menuType)
	{
		// turns a menu off by the type key
		mMenus[menuType].SetActive(false);
	}
    
	//
    //  hides all the marketplace menus
    //
    void HideAllMenus()
    {
        // go around all the keys in the dictionary
        foreach (KeyValuePair<MarketScreenType, GameObject> kvp in mMenus)
        {
            // hides the menu
			kvp.Value.SetActive(false);
        }
    }

    /// <summary>
    /// clears the entire bot list
    /// </summary>
    void ClearBotDictionary()
    {
		// This assumes the keys are 0..Count-1. A missing key throws KeyNotFoundException. Pool
		// names follow the same index, for example MarketBot0 and MarketBot1.
		for(int i = 0; i < mMarketViewListBots.Count; i++)
		{
			if(mMarketViewListBots[i] != null)
			{
				// teleport the bot away
				BotPool.Get.ReleaseBot("MarketBot" + i);
			}
		}
        mMarketViewListBots.Clear();
    }
};
