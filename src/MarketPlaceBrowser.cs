using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Builds the rows for one market screen. It keeps every object it creates in a list so the manager
/// can destroy them when the screen changes.
/// </summary>
public class MarketPlaceBrowser : CalletorBehaviour 
{	
	//
	// holds a reference to the current item
	//
	MarketItemInfo mCurrentItemInfo;
		
	//
	//	holds a reference the grid we just loaded up
	//
	GameObject mLoadedGameObject;
	
	//
	// holds a reference to the transform
	//
	Transform mGridTransform;
	
	//
	// holds a temporary reference to the game objects which we should delete after we leave
	//
	List<GameObject> mTemporaryGameObjects = new List<GameObject>(); // so it can be destroyed
	
	public void RefreshWeaponryViewBrowserAfterPurchase()
	{
		// This must return the same weapons in the same order as the last build, because
		// mTemporaryGameObjects[count] is matched to them by position.
		IList<PurchaseItem> weaponPurchaseList = PurchaseManager.Get.GetWeaponPurchasesByClass(MarketMenuManager.Get.CurrentPurchaseDetail);
			
		// create the items in weapon view
        int count = 0;
		foreach (PurchaseItem weapon in weaponPurchaseList)
		{
			switch(weapon.Type)
			{
			case PurchaseItemType.Weapon:
				
				// get the container we lability to add clas
				ScrollPanelItemViewContainer temp = mTemporaryGameObjects[count].GetComponent<ScrollPanelItemViewContainer>();
				
				// add the purchase item reference
				temp.PurchaseItem = weapon;
				
				// update the view
				mCurrentItemInfo.WeaponryViewRefreshAfterPurchase();				
				
				count ++;
			break;
			}
		}        
	}
	
	//
	// builds a list of weaponry items (when a user selects a specific set of weapons for a specific weaponclass)
	//
	public void BuildWeaponryViewBrowser()
	{		
		// adds a little more each time
		float itemXCoord = 0.0f;
		// Each weapon is placed 500 units to the right of the previous one: 0, 500, 1000 and so
		// on.
		float itemXChange = 500.0f;
		
		// get the grid transform
		mGridTransform = FindChild("WeaponViewGrid").transform;
		
		// Returns a list of weapon players have purchased filtered by the same weapon class
		IList<PurchaseItem> weaponPurchaseList = PurchaseManager.Get.GetWeaponPurchasesByClass(MarketMenuManager.Get.CurrentPurchaseDetail);
			
		// get the market item view info which we need to overlay info
		mCurrentItemInfo = GameObject.Find("WeaponItemDescriptionScreen").GetComponent<MarketItemInfo>();
		
		// create the items in weapon view
        int count = 0;
		// CurrentPurchaseItem ends up as the last weapon in the list, not the centred one.
		foreach (PurchaseItem weapon in weaponPurchaseList)
		{
			// update this so we can get the correct item when we try to buy it
			MarketMenuManager.Get.CurrentPurchaseItem = weapon;
			
			switch(weapon.Type)
			{
			case PurchaseItemType.Weapon:
				
				//  get the correct item
				WeaponMetaData data = weapon.GetMetaData<WeaponMetaData>();
				
				//get the model object that we want to instaniate
				UnityEngine.Object loadedWeaponItem = Resources.Load("UIWeaponSet/" + data.PrefabName);
	
				// loaded the game object 
				GameObject loadedWeapon = Instantiate(loadedWeaponItem) as GameObject;
				
				// set its name so we can find it in the hierarchy when we delete it
                loadedWeapon.name = "WeaponItem";				
				
				// set it as child
				loadedWeapon.transform.parent = mGridTransform;
				
				// initial set x and set y, set z at -2
				loadedWeapon.transform.localPosition = new Vector3( itemXCoord, 0, 0);
				
				// rotate it so it faces the camera
				loadedWeapon.transform.Rotate( new Vector3(0,330,0));
				
				// set the correct size
				loadedWeapon.transform.localScale = new Vector3( 100, 100, 100);
								
				// add the temporary items to the sacrfifcial list
				mTemporaryGameObjects.Add(loadedWeapon);
				
				// we need to add a mono component to the panel so we can read it in during the 
				ScrollPanelItemViewContainer container = loadedWeapon.AddComponent<ScrollPanelItemViewContainer>();
				
				// add the purchase item reference
				container.PurchaseItem = weapon;

				// update the view
				mCurrentItemInfo.InitialiseMarketInfoWeaponryView( weapon );

                // have to set the container id here other dot
                container.ContainerId = count;
                // Ids count weapons only, starting at 0. The carousel and the dots rely on ids
                // running 0..n-1 with no gaps.
                count ++;
				
				// change position next time so box w from last time doesnt bump into box from last time
				itemXCoord += itemXChange;
			break;
			}
		}
	}
	
	//
	// builds a list of weaponry items  to choice from(main menu > weaponry)
	//
	public void BuildWeaponryListBrowser()
	{	
		// get the meta database for purchase items
		IList<WeaponClassPurchaseDetail> items = PurchaseManager.Get.GetWeaponClassPurchases();
		
		// Owned classes are placed first in the list, then unowned ones.
		List<WeaponClassPurchaseDetail> playerHasWeapon = new List<WeaponClassPurchaseDetail>();
		List<WeaponClassPurchaseDetail> playerDoesntHaveWeapon = new List<WeaponClassPurchaseDetail>();
		
		// create a list of weaponry which the player has not unlocked yet
		foreach(WeaponClassPurchaseDetail weaponDetail in items)
		{
			switch(weaponDetail.WeaponGroup)
			{
			case "Shoulder":
				if(ProfileManager.Instance.Current.CurrentUser.Shoulders == null || 
					ProfileManager.Instance.Current.CurrentUser.Shoulders.Name != weaponDetail.WeaponGroup)
				{
					playerDoesntHaveWeapon.Add(weaponDetail);
				}
				else
				{
					playerHasWeapon.Add(weaponDetail);
				}
			break;
				
			case "Hand":
				if(ProfileManager.Instance.Current.CurrentUser.Hands == null || 
					ProfileManager.Instance.Current.CurrentUser.Hands.Name != weaponDetail.WeaponGroup)
				{
					playerDoesntHaveWeapon.Add(weaponDetail);	
				}
				else
				{
					playerHasWeapon.Add(weaponDetail);	
				}	
			break;
				
			case "Vehicle":
				if(ProfileManager.Instance.Current.CurrentUser.Vehicles == null || 
					ProfileManager.Instance.Current.CurrentUser.Vehicles.Name != weaponDetail.WeaponGroup)
				{
					playerDoesntHaveWeapon.Add(weaponDetail);	
				}
				else
				{
					playerHasWeapon.Add(weaponDetail);	
				}
			break;
				
			case "Disposable":
				
				// Either slot may hold the disposable, and an empty slot holds none.
				if((ProfileManager.Instance.Current.CurrentUser.SlotA == null || 
					ProfileManager.Instance.Current.CurrentUser.SlotA.Name != weaponDetail.WeaponGroup) && 
					(ProfileManager.Instance.Current.CurrentUser.SlotB == null || 
					ProfileManager.Instance.Current.CurrentUser.SlotB.Name != weaponDetail.WeaponGroup))
				{
					playerDoesntHaveWeapon.Add(weaponDetail);	
				}
				else
				{					
					playerHasWeapon.Add(weaponDetail);
				}
			break;

			// The data's weapon groups (Laser, Chaintana ...) name no slot, so a class is owned as
			// a whole, as BuyItem records it.
			default:
				(weaponDetail.AllOwned ? playerHasWeapon : playerDoesntHaveWeapon).Add(weaponDetail);
			break;
			}
		}
		
		// position we can move the grid or list to
		float itemYCoord = 0.0f;
		
		// the change to the previous position
		float itemYChange = 155.0f;
		
		// so we know which weapon is which so on teh weaponry move we can go to the right one
		// so we can remove the weapons that the player already has
		int weaponryViewIndex = 0;
		
		// weapons the player has bought
		foreach(WeaponClassPurchaseDetail wepDetail in playerHasWeapon)
		{
			// instatniate the game object
			var loadedObject = Resources.Load("MarketPlace/MarketWeaponry");
			
			// These rows get no parent, so their localPosition is a world position.
			var loadedGameObject = Instantiate(loadedObject) as GameObject;
			
			// set its name so we can clean up when we leave
			loadedGameObject.name = "WeaponInfoRow";
			
			// jsut make sure the scale is nomral
			loadedGameObject.transform.localScale = new Vector3(1 ,1 ,1);
			
			// get the weaponry item info to set the 
			MarketItemInfo weaponItemInfo = loadedGameObject.GetComponent<MarketItemInfo>();
			
			// update the weaponry item
			weaponItemInfo.InitialiseMarketInfoWeaponryList(wepDetail);
					
			// its just a list at the moment so its not hierarchical
			loadedGameObject.transform.localPosition = new Vector3( 0, itemYCoord, 0);
			
			// add the temporary items to the sacrfifcial list
			mTemporaryGameObjects.Add(loadedGameObject);

			// The rows step down by 155: 0, -155, -310, and so on.
			itemYCoord -= itemYChange;

			// The index carries on across both lists, so it matches the on-screen order.
			weaponryViewIndex ++;
		}
		
		// go through the weapons they havent bought yet
		foreach(WeaponClassPurchaseDetail wepDetail in playerDoesntHaveWeapon)
		{
			// instatniate the game object
			var loadedObject = Resources.Load("MarketPlace/MarketWeaponry");
			
			var loadedGameObject = Instantiate(loadedObject) as GameObject;
			
			// set its name so we can clean up when we leave
			loadedGameObject.name = "WeaponInfoRow";
			
			// jsut make sure the scale is nomral
			loadedGameObject.transform.localScale = new Vector3(1 ,1 ,1);

			// get the weaponry item info to set the 
			MarketItemInfo weaponItemInfo = loadedGameObject.GetComponent<MarketItemInfo>();
			
			// update the weaponry item
		    weaponItemInfo.InitialiseMarketInfoWeaponryList(wepDetail);
			
			// its not hierarchical yet so its fine
			loadedGameObject.transform.localPosition = new Vector3( 0, itemYCoord, 0);
			
			mTemporaryGameObjects.Add(loadedGameObject);
			
			itemYCoord -= itemYChange;
			
			weaponryViewIndex ++;
		}			
	}
	
	//
	// build a list of codewalkers for the market place menu
	//
	public void BuildCodeWalkerListBrowser()
	{	
		// reset the count to 0 each time
		MarketMenuManager.Get.BotIndex = 0;
		
		// Unbought code walkers go at the top, and owned ones below them, with a step of 160.
		IList<PurchaseItem> items = PurchaseManager.Get.GetItemsForSaleByCategory(MarketplaceCategory.CodeWalker);
		
		// codewalkers that the player has bought
		List<PurchaseItem> playerHasBoughtItem = new List<PurchaseItem>();
		
		// which of the codewalers the player has not bought
		List<PurchaseItem> playerHasNotBoughtItem = new List<PurchaseItem>();
		
		foreach(PurchaseItem codewalker in items)
		{
			if(codewalker.Status == PurchaseStatus.Purchased || codewalker.Status == PurchaseStatus.NewlyPurchased)
			{
				// add to the player has bought list
				playerHasBoughtItem.Add(codewalker);	
			}
			else
			{
				// add to the player doesnt have list (need to be bought)
				playerHasNotBoughtItem.Add(codewalker);
			}
		}
		
		// position we can move the grid or list to
		float itemYCoord = 0.0f;
		
		// selection of code walkers to choose from		
		const string NextCodeWalkerPrefabPath = "MarketPlace/CodeWalkerLine";
		
		// get the parent grid
		mGridTransform = FindChild("CodeWalkersGrid").transform;
		
		//instatniate the game object
        mLoadedGameObject = Resources.Load(NextCodeWalkerPrefabPath) as GameObject;
		
		// list of codewalkers the player has not bought yet
		// these will appear at the top
		foreach(PurchaseItem codewalker in playerHasNotBoughtItem)
		{	
			// instatniate the game object
            GameObject myPrefab = Instantiate(mLoadedGameObject) as GameObject;
			
			// set its name & parent so we can clean up when we leave
			myPrefab.name = "CodeWalker";
			// Parent is set before position and scale, so both are relative to the grid.
			myPrefab.transform.parent = mGridTransform;             
						
			// its just a list at the moment so its not hierarchical
			myPrefab.transform.localPosition = new Vector3( 0, itemYCoord, 0);
			
			//jsut make sure the scale is nomral
			myPrefab.transform.localScale = new Vector3(1 ,1 ,1);
			
			// add the temporary items to the sacrfifcial list
			mTemporaryGameObjects.Add(myPrefab);
			
			// obtain the reference so we can set the bot
			mCurrentItemInfo = myPrefab.GetComponent<MarketItemInfo>();
		
			// update the codewalker item
		    mCurrentItemInfo.InitialiseMarketInfoCodeWalkerList(codewalker);
			
			itemYCoord -= 160.0f;
		}
		
		// list of codewalkers the player owns
		foreach(PurchaseItem codewalker in playerHasBoughtItem)
		{		
			// instatniate the game object
            GameObject myPrefab = Instantiate(mLoadedGameObject) as GameObject;
			
			// set its name & parent so we can clean up when we leave
			myPrefab.name = "CodeWalker";
			myPrefab.transform.parent = mGridTransform;             
						
			// its just a list at the moment so its not hierarchical
			myPrefab.transform.localPosition = new Vector3( 0, itemYCoord, 0);
			
			//jsut make sure the scale is nomral
			myPrefab.transform.localScale = new Vector3(1 ,1 ,1);
			
			// add the temporary items to the sacrfifcial list
			mTemporaryGameObjects.Add(myPrefab);
			
			// obtain the reference so we can set the bot
			mCurrentItemInfo = myPrefab.GetComponent<MarketItemInfo>();
		
			// update the codewalker item
		    mCurrentItemInfo.InitialiseMarketInfoCodeWalkerList(codewalker);
			
			itemYCoord -= 160.0f;
		}		
	}
	
	//
	// delete everything wee created
	//
	public void DestroyAllGameObjects()
	{
		// destory the sacrificial hacks 
		foreach(GameObject tempObject in mTemporaryGameObjects)
		{
			// Destroy takes effect at the end of the frame, so the objects still exist until then.
			Destroy(tempObject);
		}
		
		// clear the list because we have done with them
		mTemporaryGameObjects.Clear();
	}	
}
