/*
 * Fills one marketplace entry or detail panel in one of four modes: weapon-group list row, weapon
 * detail view, bundle list row, or bundle detail view. Each public Initialise method records this
 * instance on MarketMenuManager and looks up child labels and sprites by object name. It then
 * builds display strings from metadata and TextManager into the m-prefixed fields, writes those
 * fields into the labels, and places a 3D preview under the "Item3dView" child. The preview is
 * either a Resources prefab or a pooled bot tracked in MarketViewListBots. Purchase state then
 * decides the owned text, backgrounds, purchase button and currency icon.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MarketItemInfo : CalletorBehaviour
{
	/// <summary>
	/// Idle clip looped on every preview bot; its length bounds the random start time chosen in
	/// both bot-building branches.
	/// </summary>
	private const string mBotAnimationName = "cs_Idle";

	// text ids
	private const string mOwnedTextID = "MARKET_PLACE_OWNED";
	private const string mWeaponTypeTextID = "MARKET_PLACE_WEAPON_TYPE";
	private const string mCodeWalkerClassTextID = "MARKET_PLACE_CODEWALKER_CLASS";
	private const string mFreeTextID = "MARKET_PLACE_FREE";
	private const string mItemTypeTextID = "MARKET_PLACE_ITEM_TYPE";
	private const string mItemClassTextID = "MARKET_PLACE_ITEM_CLASS";
	private const string mCodeWalkerClassListTextID = "MARKET_PLACE_CODEWALKER_CLASS_LIST";

	private const string mScoutTextID = "MARKET_PLACE_SCOUT";
	private const string mAllTextID = "MARKET_PLACE_ALL";

	/// <summary>
	/// Bot built by the most recent chassis-branch preview call; it is reset to null first and
	/// stays null when a bot already exists for the current key, so OnDestroy then has nothing to
	/// clean up.
	/// </summary>
	GameObject gm;

	/// <summary>
	/// Tint applied to the class label by ReplaceCodeWalkerClassLabelText.
	/// </summary>
	private Color mCodeWalkerClassColor = new Color( 0.4f, 0.4f, 1f );

	//--

	public WeaponClassPurchaseDetail Weapon { get { return mWeapon; } }

	public PurchaseItem Item { get { return mItem; } set { mItem = value; } }

	private string mItem3dModelPrefabName;

	private Transform mItem3dViewTransform;
	private GameObject mItem3dView;
	private GameObject mItemCostBackground;

	private PurchaseItem mItem;
	private WeaponClassPurchaseDetail mWeapon;

	// item info
	private string mItemName;
	private string mItemType;
	private string mItemCodeWalkerClass;
	private string mItemDescription;
	private string mItemClass;
	private string mItemWeapon;
	private uint mItemCostCredits;
	private UILabel mItemNameLabel;
	private UILabel mItemTypeLabel;
	private UILabel mItemCodeWalkerClassLabel;
	private UILabel mItemDescriptionLabel;
	private UILabel mItemClassLabel;
	private UILabel mItemCostCreditsLabel;
	private UISprite mItemCostCreditsSprite;
	private UILabel mItemWeaponLabel;
	private string mItemFunction1;
	private UILabel mItemFunction1Label;

	private GameObject mItemDescriptionCodeWalkerViewText;
	private GameObject mItemDescriptionSuitText;
	private GameObject mItemDescriptionPaintText;

	// Hall of fame objects
	private UISprite mItemBackgroundSprite;
	private UISprite mItemSmallBackgroundSprite;
	private UISprite mItemThumbnailSprite;
	private UITexture mItemThumbnailTexture;
	private PurchaseButton mPurchaseButton;

	PurchaseCurrencyIcon mCurrencyIcon;

	// Free label
	private UISprite mItemFreeIconSprite;

	protected override void Awake()
	{
		base.Awake();
	}

	void Start()
	{
		//position HorizontalViewport of ScrollPanel
		GameObject horizontalScrollPanel = FindChild("MarketPlaceScrollPanelHorizontalViewport");
		// The panel is optional; without it Start does nothing.
		if (horizontalScrollPanel != null)
		{
			Vector3 verticalScrollPanelPosition = horizontalScrollPanel.transform.localPosition;
			// Scales only the x offset by the ratio of screen width to the reference width, e.g. x
			// 100 at 1920 wide against a reference of 960 becomes 200; y and z are kept.
			horizontalScrollPanel.transform.localPosition = new Vector3(verticalScrollPanelPosition.x * Screen.width / HakitsuManager.OriginalResolution.x, verticalScrollPanelPosition.y, verticalScrollPanelPosition.z);
		}
	}

	void OnDestroy()
	{
		if (gm != null)
		{
			// Removes only the turntable component; the bot object itself is left alive.
			RotateBotsInTheMarketPlace ribt = gm.GetComponent<RotateBotsInTheMarketPlace>();
			if (ribt != null)
			{
				Destroy(ribt);
			}
		}

	}

	void OnDisable()
	{
		// Each disable destroys the instantiated prefab preview, so a re-initialise after enabling
		// builds a fresh one; pooled bots are not touched here.
		Destroy3dGameObject();
	}

	// weaponry list
	public void InitialiseMarketInfoWeaponryList(WeaponClassPurchaseDetail weapon)
	{
		// The weapon group is the only data source for this mode; mItem is not read on this path.
		mWeapon = weapon;

		MarketMenuManager.Get.CurrentMarketItemInfo = this;
		// Labels must be found before any Replace step writes to them, and fields must be set
		// before labels are filled, because the later steps read the fields set earlier.
		FindChildrenLabels();
		WeaponryListSetMarketInfoFields();
		WeaponryListReplaceLabelsMarketInfo();
		WeaponryListLoadMarketInfoThumbnails();
		WeaponryListIsTheItemSold();
	}

	private void WeaponryListSetMarketInfoFields()
	{
		mItem3dViewTransform = FindChildrenTransform("Item3dView");
		mItemName = mWeapon.WeaponGroup;
		mItemClass = mWeapon.WeaponGroup;
		// Chassis name is later upper-cased by ReplaceCodeWalkerClassLabelText, so it must not be
		// null.
		mItemCodeWalkerClass = PurchaseManager.GetChassisName(mWeapon.Chassis);
		mItemDescription = TextManager.Get.RequestText(mWeapon.TextDescriptionId);
		mItem3dModelPrefabName = mWeapon.PrefabName;
	}

	private void WeaponryListReplaceLabelsMarketInfo()
	{
		ReplaceLabelText(mItemNameLabel, mItemName);
		ReplaceLabelText(mItemClassLabel, string.Format(TextManager.Get.RequestText(mItemClassTextID), mItemClass));
		ReplaceLabelText(mItemTypeLabel, string.Format(TextManager.Get.RequestText(mItemTypeTextID), mItemType));
		ReplaceCodeWalkerClassLabelText();
		ReplaceLabelText(mItemDescriptionLabel, mItemDescription);
		ReplaceLabelText(mItemCostCreditsLabel, mItemCostCredits.ToString());
	}

	private void ReplaceCodeWalkerClassLabelText()
	{
		if (mItemCodeWalkerClassLabel != null)
		{
			mItemCodeWalkerClassLabel.color = mCodeWalkerClassColor;
			// The list format text ID is used here, unlike the plain class format used by the
			// Replace*LabelsMarketInfo methods.
			mItemCodeWalkerClassLabel.text = string.Format(TextManager.Get.RequestText(mCodeWalkerClassListTextID), mItemCodeWalkerClass.ToUpper());
		}
	}

	private void WeaponryListLoadMarketInfoThumbnails()
	{
		mItem3dView = null;
		// Releases assets left over from earlier previews before another prefab is loaded.
		Resources.UnloadUnusedAssets();
		// Weapon prefabs are looked up under the UIWeaponSet folder; if nothing loads, the row
		// simply has no 3D preview.
		mItem3dView = Resources.Load("UIWeaponSet/" + mItem3dModelPrefabName) as GameObject;

		if (mItem3dView != null)
		{
			// mItem3dView now points at the scene instance, not the asset, which is what
			// Destroy3dGameObject removes on disable.
			mItem3dView = Instantiate(mItem3dView) as GameObject;
			mItem3dView.transform.parent = mItem3dViewTransform.transform;
			mItem3dView.transform.localPosition = new Vector3(0f, 0f, -150f);
			mItem3dView.transform.localScale = new Vector3(60f, 60f, 60f);
			
		}
	}

	private void WeaponryListIsTheItemSold()
	{
		// When not every weapon in the group is owned, the cost background and cost label are both
		// hidden. When all are owned, both backgrounds switch to the owned sprites and the cost
		// label shows the owned text. The label and sprites must have been found by
		// FindChildrenLabels.
		if (!mWeapon.AllOwned)
		{
			Transform itemCostBackgroundTransform = FindChildrenTransform("CreditsBackground");
			if (itemCostBackgroundTransform != null)
			{
				mItemCostBackground = itemCostBackgroundTransform.gameObject;
				mItemCostBackground.SetActive(false);
			}
			mItemCostCreditsLabel.gameObject.SetActive(false);
		}
		else
		{
			mItemSmallBackgroundSprite.spriteName = "list_bgOwnedP";
			mItemBackgroundSprite.spriteName = "list_bgOwnedD";
			mItemCostCreditsLabel.text = TextManager.Get.RequestText(mOwnedTextID);
		}
	}

	// weaponry view
	public void InitialiseMarketInfoWeaponryView(PurchaseItem item)
	{
		mItem = item;
		MarketMenuManager.Get.CurrentMarketItemInfo = this;
		// WeaponryViewSetMarketInfoFields also fills the labels, so label lookup must come first;
		// PurchasedItem then syncs the button and currency icon to the item.
		FindChildrenLabels();
		WeaponryViewSetMarketInfoFields();
		PurchasedItem();
	}

	public void WeaponryViewRefreshAfterPurchase()
	{
		// Switches the panel to its owned state right after a purchase without rebuilding the
		// other fields.
		mItemCostCreditsLabel.text = TextManager.Get.RequestText(mOwnedTextID);
		mCurrencyIcon.ShowIcon(false);
		mPurchaseButton.HidePurchaseButton();
	}

	public void WeaponryViewRefreshMarketInfo(PurchaseItem item)
	{
		// Reuses the labels cached by an earlier InitialiseMarketInfoWeaponryView call; calling
		// this first would leave them null.
		mItem = item;
		WeaponryViewSetMarketInfoFields();
		PurchasedItem();
	}

	private void WeaponryViewSetMarketInfoFields()
	{
		// Weapons in colour.
		mItem3dViewTransform = GameObject.Find("WeaponViewGrid").transform;

		// Without weapon metadata nothing is updated, so labels keep whatever the previous item
		// set.
		WeaponMetaData weaponMetaData = mItem.GetMetaData<WeaponMetaData>();
		if (weaponMetaData != null)
		{
			mItemType = weaponMetaData.WeaponType.ToString();
			mItemClass = weaponMetaData.WeaponClass.ToString();
			// Name and chassis come from the manager's current purchase detail, not from the item
			// passed in.
			mItemName = MarketMenuManager.Get.CurrentPurchaseDetail.WeaponGroup;
			mItemCodeWalkerClass = PurchaseManager.GetChassisName(MarketMenuManager.Get.CurrentPurchaseDetail.Chassis);
			mItemDescription = TextManager.Get.RequestText(mItem.Data.DescriptionTextId);
			mItem3dModelPrefabName = weaponMetaData.PrefabName;
			mItemCostCredits = mItem.Price;

			mItemFunction1Label.text = weaponMetaData.FetchStatDescription();
			string weaponTypeDesc = TextManager.Get.RequestText(weaponMetaData.InfoPanelWeaponTextId);
			// The function label ends up as the stat text, a blank line, then the weapon-type
			// description.
			mItemFunction1Label.text = mItemFunction1Label.text + "\n\n"+weaponTypeDesc;

			WeaponryViewReplaceLabelsMarketInfo(weaponMetaData);
		}
	}

	private void WeaponryViewReplaceLabelsMarketInfo(WeaponMetaData data)
	{
		ReplaceLabelText(mItemNameLabel, mItemName);
		ReplaceLabelText(mItemClassLabel, mItemClass);
		ReplaceLabelText(mItemTypeLabel, string.Format(TextManager.Get.RequestText(mWeaponTypeTextID), mItemType));
		ReplaceLabelText(mItemCodeWalkerClassLabel, string.Format(TextManager.Get.RequestText(mCodeWalkerClassTextID), mItemCodeWalkerClass));
		ReplaceLabelText(mItemDescriptionLabel, mItemDescription);
		ReplaceLabelText(mItemCostCreditsLabel, mItemCostCredits.ToString());
	}

	// code walker list
	public void InitialiseMarketInfoCodeWalkerList(PurchaseItem item)
	{
		MarketMenuManager.Get.CurrentMarketItemInfo = this;
		mItem = item;
		FindChildrenLabels();
		CodeWalkerListSetMarketInfoFields();
		CodeWalkerListReplaceLabelsMarketInfo();
		CodeWalkerListLoadMarketInfoThumbnails();
		ReplaceCodeWalkerClassLabelText();
		CodeWalkerListIsTheItemSold();
	}

	private void CodeWalkerListSetMarketInfoFields()
	{
		mItem3dViewTransform = GameObject.Find("CodeWalkersGrid").transform;

		PurchaseItemType bundleType = mItem.Type;

		// Only bundle items are handled; any other item type leaves every field as it was.
		switch (bundleType)
		{
			case PurchaseItemType.Bundle:
				BundleMetaData bundleMetaData = mItem.GetMetaData<BundleMetaData>();
				mItemName = TextManager.Get.RequestText(bundleMetaData.DisplayNameTextId);
				// The free icon is hidden first and re-shown only for an unpurchased chassis
				// bundle whose currency is Free.
				if (mItemFreeIconSprite != null)
					mItemFreeIconSprite.gameObject.SetActive(false);
				switch (bundleMetaData.BundleType)
				{
					case BundleType.Chassis:
						if ((!mItem.IsPurchased()) && (mItem.Currency == Currency.Free))
						{
							mItemFreeIconSprite.gameObject.SetActive(true);
						}
						mItemCodeWalkerClass = TextManager.Get.RequestText(mScoutTextID);
						break;
					case BundleType.Paint:
						mItemCodeWalkerClass = TextManager.Get.RequestText(mAllTextID);
						break;
					case BundleType.Suit:
						// Suit bundles get a fixed English suffix after the localised name.
						mItemName += " Parts Pack";
						mItemCodeWalkerClass = TextManager.Get.RequestText(mScoutTextID);
						break;
					default:
						break;
				}
				// mItemType holds the enum name, e.g. "Paint".
				mItemType = bundleMetaData.BundleType.ToString();
				mItemDescription = TextManager.Get.RequestText(bundleMetaData.TextDescriptionId);
				mItem3dModelPrefabName = bundleMetaData.PrefabName;

				//thumbnail
				mItemThumbnailSprite = FindChildrenTransform("ItemThumbnailSprite").gameObject.GetComponent<UISprite>();
				// A large image shows as a 190 by 145 sprite; without one the thumbnail object is
				// hidden.
				if (!string.IsNullOrEmpty(bundleMetaData.LargeImage))
				{
					mItemThumbnailSprite.spriteName = bundleMetaData.LargeImage;
					mItemThumbnailSprite.transform.localScale = new Vector3(190.0f, 145.0f, 1.0f);
				}
				else
				{
					mItemThumbnailSprite.gameObject.SetActive(false);
				}
				// Price is copied here so CodeWalkerListReplaceLabelsMarketInfo can print it.
				mItemCostCredits = mItem.Price;
				break;
		}
	}

	private void CodeWalkerListReplaceLabelsMarketInfo()
	{
		ReplaceLabelText(mItemNameLabel, mItemName);
		// This class label is overwritten afterwards by ReplaceCodeWalkerClassLabelText in the
		// initialise order, so the coloured list format is what finally shows.
		ReplaceLabelText(mItemCodeWalkerClassLabel, string.Format(TextManager.Get.RequestText(mCodeWalkerClassTextID), mItemCodeWalkerClass));
		ReplaceLabelText(mItemDescriptionLabel, mItemDescription);
		ReplaceLabelText(mItemCostCreditsLabel, mItemCostCredits.ToString());
	}

	private void CodeWalkerListLoadMarketInfoThumbnails()
	{
		mItem3dView = null;
		Resources.UnloadUnusedAssets();

		BundleMetaData bundleMetaData = mItem.GetMetaData<BundleMetaData>();

		switch (bundleMetaData.BundleType)
		{
			// Paint previews load the prefab by its bare name, with no folder prefix, at scale 40
			// and 65 units lower.
			case BundleType.Paint:
				
				mItem3dViewTransform = FindChildrenTransform("Item3dView");
				mItem3dView = null;
				Resources.UnloadUnusedAssets();
				mItem3dView = Resources.Load( mItem3dModelPrefabName ) as GameObject;

				if( mItem3dView != null )
				{
					mItem3dView = Instantiate( mItem3dView ) as GameObject;
					mItem3dView.transform.parent = mItem3dViewTransform.transform;
					mItem3dView.transform.localPosition = new Vector3( 0f, -65f, -150f );
					mItem3dView.transform.localScale = new Vector3( 40f, 40f, 40f );
				}

				break;
			// Every non-paint bundle, suits included, falls through to the bot preview.
			case BundleType.Chassis:
			default:

				gm = null;

				//Bot for a chassis
				if (!MarketMenuManager.Get.MarketViewListBots.ContainsKey(MarketMenuManager.Get.BotIndex))
				{
					// The bot's look comes from a text asset under MarketPlace, deserialised into
					// a BotConfig before the pool builds the bot.
					string path = "MarketPlace/" + bundleMetaData.BotConfigFileName;
					TextAsset asset = (TextAsset)Resources.Load(path, typeof(TextAsset));
					BotConfig config = Serialization.DeserialiseFromTextAsset<BotConfig>(asset);
					// Name and dictionary key share the index, e.g. BotIndex 2 gives "MarketBot2"
					// stored under key 2.
					gm = BotPool.Get.GetBot(BotType.Medium, "MarketBot" + MarketMenuManager.Get.BotIndex, config);

					MarketMenuManager.Get.MarketViewListBots.Add(MarketMenuManager.Get.BotIndex, gm);

					mItem3dViewTransform = FindChildrenTransform("Item3dView");

					BotVisualsConfig botsConfig = gm.GetComponent<BotVisualsConfig>();

					gm.transform.parent = mItem3dViewTransform.transform;
					gm.transform.localPosition = new Vector3(0, -70f, -180f);
					gm.transform.localScale = new Vector3(35f, 35f, 35f);
					// Turned 200 degrees about Y so the bot starts angled toward the camera side.
					gm.transform.Rotate(0, 200f, 0);
					// Disable collision for regular bots.
					if (gm.GetComponent<RotateBotsInTheMarketPlace>() == null)
					{
						gm.AddComponent<RotateBotsInTheMarketPlace>();
					}
					gm.collider.enabled = false;

					Animation anAnimation = gm.animation;
					anAnimation[mBotAnimationName].wrapMode = WrapMode.Loop;
					// A random start point within the clip means several bots in the list do not
					// idle in step.
					float startTime = UnityEngine.Random.Range(0.0f, gm.animation[mBotAnimationName].length);
					gm.animation[mBotAnimationName].time = startTime;

					anAnimation.Play(mBotAnimationName);

					// The true argument includes inactive children, so hidden parts are also moved
					// to the GUI layer.
					Transform[] thisGoChild = gm.GetComponentsInChildren<Transform>(true);
					foreach (Transform aChild in thisGoChild)
					{
						aChild.gameObject.layer = LayerMask.NameToLayer("InWorldGui");
					}

					// Advances the key so the next list row builds its own bot rather than
					// matching this one.
					MarketMenuManager.Get.BotIndex++;
			}
				break;
		}

	}


	private void CodeWalkerListIsTheItemSold()
	{
		// An unpurchased item leaves the background sprites as they are.
		if (mItem.IsPurchased()) // CodeWalkerListIsTheItemSold(), i.e. the item is purchased.
		{
			mItemSmallBackgroundSprite.spriteName = "list_bgOwnedP";
			mItemBackgroundSprite.spriteName = "list_bgOwnedD";
		}
	}

	// code walker view
	public void CodeWalkerViewInitialiseMarketInfo(PurchaseItem item)
	{
		mItem = item;
		MarketMenuManager.Get.CurrentMarketItemInfo = this;

		// The three description objects are cached once and reused on later calls, because
		// CodeWalkerViewSetTextActive toggles them and they must exist before it runs.
		if (mItemDescriptionCodeWalkerViewText == null)
		{
			mItemDescriptionCodeWalkerViewText = FindChildrenTransform("ItemDescriptionCodeWalkerText").gameObject;
		}
		if (mItemDescriptionSuitText == null)
		{
			mItemDescriptionSuitText = FindChildrenTransform("ItemDescriptionSuitText").gameObject;
		}
		if (mItemDescriptionPaintText == null)
		{
			mItemDescriptionPaintText = FindChildrenTransform("ItemDescriptionPaintText").gameObject;
		}

		// Find the purchase button.
		Transform mPurchaseButtonTransform = FindChildrenTransform("PurchaseButton");
		if (mPurchaseButtonTransform != null)
		{
			mPurchaseButton = mPurchaseButtonTransform.gameObject.GetComponent<PurchaseButton>();
		}

		// Text visibility is chosen before the fields are filled; the label and preview steps then
		// read the fields set by CodeWalkerViewSetMarketInfoFields.
		CodeWalkerViewSetTextActive();		
		FindChildrenLabels();
		CodeWalkerViewSetMarketInfoFields();
		CodeWalkerViewReplaceLabelsMarketInfo();
		CodeWalkerViewLoadMarketInfoThumbnail();
		PurchasedItem();
	}

	private void CodeWalkerViewReplaceLabelsMarketInfo()
	{
		ReplaceLabelText(mItemWeaponLabel, mItemWeapon);
		ReplaceLabelText(mItemNameLabel, mItemName);
		ReplaceLabelText(mItemCodeWalkerClassLabel, string.Format(TextManager.Get.RequestText(mCodeWalkerClassTextID), mItemCodeWalkerClass));
		ReplaceLabelText(mItemDescriptionLabel, mItemDescription);
		// A zero price shows the free text instead of a number, e.g. Price 0 gives the free text
		// and 250 gives "250".
		if (mItemCostCredits > 0)
		{
			ReplaceLabelText(mItemCostCreditsLabel, mItemCostCredits.ToString());
		}
		else
		{
			ReplaceLabelText(mItemCostCreditsLabel, TextManager.Get.RequestText(mFreeTextID));
		}
		ReplaceLabelText(mItemFunction1Label, mItemFunction1);
	}

	private void CodeWalkerViewLoadMarketInfoThumbnail()
	{
		mItem3dView = null;
		Resources.UnloadUnusedAssets();

		BundleMetaData bundleMetaData = mItem.GetMetaData<BundleMetaData>();

		switch (bundleMetaData.BundleType)
		{
			// Same prefab placement as the list view, but at scale 80.
			case BundleType.Paint:

				mItem3dViewTransform = FindChildrenTransform("Item3dView");
				mItem3dView = null;
				Resources.UnloadUnusedAssets();
				mItem3dView = Resources.Load( mItem3dModelPrefabName ) as GameObject;

				if( mItem3dView != null )
				{
					mItem3dView = Instantiate( mItem3dView ) as GameObject;
					mItem3dView.transform.parent = mItem3dViewTransform.transform;
					mItem3dView.transform.localPosition = new Vector3( 0f, -65f, -150f );
					mItem3dView.transform.localScale = new Vector3( 80f, 80f, 80f );
				}

				break;
			case BundleType.Chassis:
			default:

				gm = null;

				//Bot Image for a chassis
				if (!MarketMenuManager.Get.MarketViewListBots.ContainsKey(MarketMenuManager.Get.BotIndex))
				{
					string path = "MarketPlace/" + bundleMetaData.BotConfigFileName;
					TextAsset asset = (TextAsset)Resources.Load(path, typeof(TextAsset));
					BotConfig config = Serialization.DeserialiseFromTextAsset<BotConfig>(asset);

					// Unlike the list path, the bot is always named MarketBot0 and registered
					// under key 0, and BotIndex is left unchanged.
					gm = BotPool.Get.GetBot(BotType.Medium, "MarketBot0", config);
					MarketMenuManager.Get.MarketViewListBots.Add(0, gm);

					mItem3dViewTransform = FindChildrenTransform("Item3dView");

					BotVisualsConfig botsConfig = gm.GetComponent<BotVisualsConfig>();
					gm.transform.parent = mItem3dViewTransform.transform;
					gm.transform.localPosition = new Vector3(20.0f, -70.0f, -180f);
					gm.transform.localScale = new Vector3(80f, 80f, 80f);
					gm.transform.Rotate(0, 200f, 0);

					// Add rotate, to rotate the bot model, as a turntable.
					gm.AddComponent<RotateBotsInTheMarketPlace>();

					Animation anAnimation = gm.animation;

					anAnimation[mBotAnimationName].wrapMode = WrapMode.Loop;
					float startTime = UnityEngine.Random.Range(0.0f, gm.animation[mBotAnimationName].length);
					gm.animation[mBotAnimationName].time = startTime;

					anAnimation.Play(mBotAnimationName);

					SetLayerToChildren(gm, "InWorldGui");
				}

				break;
		}
	}

	private void CodeWalkerViewSetTextActive()
	{
		BundleMetaData bundleMetaData = mItem.GetMetaData<BundleMetaData>();

		// Exactly one of the three description objects is shown per bundle type; other types leave
		// all three as they were.
		switch (bundleMetaData.BundleType)
		{
			case BundleType.Chassis:
				mItemDescriptionCodeWalkerViewText.SetActive(true);
				mItemDescriptionSuitText.SetActive(false);
				mItemDescriptionPaintText.SetActive(false);
				break;
			case BundleType.Paint:
				mItemDescriptionCodeWalkerViewText.SetActive(false);
				mItemDescriptionSuitText.SetActive(false);
				mItemDescriptionPaintText.SetActive(true);
				break;
			case BundleType.Suit:
				mItemDescriptionCodeWalkerViewText.SetActive(false);
				mItemDescriptionSuitText.SetActive(true);
				mItemDescriptionPaintText.SetActive(false);
				break;
			default:
				break;
		}
	}

	private void CodeWalkerViewSetMarketInfoFields()
	{
		BundleMetaData bundleMetaData = mItem.GetMetaData<BundleMetaData>();
		mItemName = TextManager.Get.RequestText(bundleMetaData.DisplayNameTextId);
		mItemClass = bundleMetaData.BundleType.ToString();
		mItemDescription = TextManager.Get.RequestText(bundleMetaData.TextDescriptionId);
		mItem3dModelPrefabName = bundleMetaData.PrefabName;
		// The weapon name comes from the last entry of the bundle's item list, e.g. four purchase
		// IDs give index 3; at least one purchase ID is needed.
		string bundleWeaponTextId = PurchaseManager.Get.GetBundlePurchaseItems(bundleMetaData.PurchaseIds)[bundleMetaData.PurchaseIds.Count - 1].Data.DisplayNameTextId;
		mItemWeapon = TextManager.Get.RequestText(bundleWeaponTextId);

		mItemCostCredits = mItem.Price;
		switch (bundleMetaData.BundleType)
		{
			case BundleType.Chassis:
				{
					// Part labels are found by their object name, in the order
					// GetComponentsInChildren returns them.
					UILabel[] allLabels = GetComponentsInChildren<UILabel>();
					List<UILabel> codeWalkerPartLabels = new List<UILabel>();
					mItemCodeWalkerClass = TextManager.Get.RequestText(mScoutTextID);

					foreach (UILabel label in allLabels)
					{
						if (label.gameObject.name == "CodeWalkerPartLabel")
						{
							codeWalkerPartLabels.Add(label);
						}
					}

					if (bundleMetaData.PurchaseIds.Count > 0)
					{
						int i = 0;
						List<PurchaseItem> purchaseItems = PurchaseManager.Get.GetBundlePurchaseItems(bundleMetaData.PurchaseIds);
						List<PurchaseItem> purchaseParts = new List<PurchaseItem>();

						// Only Skin items are kept, so labels are matched to skins and skip other
						// item kinds.
						foreach( PurchaseItem part in purchaseItems )
						{
							if( part.Type == PurchaseItemType.Skin )
							{
								purchaseParts.Add( part );
							}
						}

						// Label i gets skin i, e.g. three labels and skins A, B, C give A, B, C in
						// turn; there must be at least as many skins as labels.
						foreach (UILabel label in codeWalkerPartLabels)
						{
							string bundleCodeWalkerPartsTextId = purchaseParts[i].Data.DisplayNameTextId;
							label.text = TextManager.Get.RequestText(bundleCodeWalkerPartsTextId);
							i++;
						}
					}
				}
				break;
			case BundleType.Paint:
				{
					UILabel[] allLabels = GetComponentsInChildren<UILabel>();
					List<UILabel> codeWalkerPartLabels = new List<UILabel>();
					mItemCodeWalkerClass = TextManager.Get.RequestText(mAllTextID);
					foreach (UILabel label in allLabels)
					{
						if (label.gameObject.name == "CodeWalkerPartLabel")
						{
							codeWalkerPartLabels.Add(label);
						}
					}

					if (bundleMetaData.PurchaseIds.Count > 0)
					{
						// Starting at 1 skips the bundle's first item, e.g. two labels take items
						// 1 and 2, so the bundle needs one more item than there are labels.
						int i = 1;
						foreach (UILabel label in codeWalkerPartLabels)
						{
							string bundleCodeWalkerPartsTextId = PurchaseManager.Get.GetBundlePurchaseItems(bundleMetaData.PurchaseIds)[i].Data.DisplayNameTextId;
							label.text = TextManager.Get.RequestText(bundleCodeWalkerPartsTextId);
							i++;
						}
					}
				}
				break;
			case BundleType.Suit:
				{
					UILabel[] allLabels = GetComponentsInChildren<UILabel>();
					List<UILabel> codeWalkerPartLabels = new List<UILabel>();
					mItemCodeWalkerClass = TextManager.Get.RequestText(mScoutTextID);
					foreach (UILabel label in allLabels)
					{
						if (label.gameObject.name == "CodeWalkerPartLabel")
						{
							codeWalkerPartLabels.Add(label);
						}
					}

					if (bundleMetaData.PurchaseIds.Count > 0)
					{
						// WPS.
						string descriptionTextId = PurchaseManager.Get.GetBundlePurchaseItems(bundleMetaData.PurchaseIds)[1].Data.DisplayNameTextId;
						mItemFunction1 = TextManager.Get.RequestText(descriptionTextId);

						// Synthesiser.
						string synthDescriptionTextId = PurchaseManager.Get.GetBundlePurchaseItems(bundleMetaData.PurchaseIds)[0].Data.DisplayNameTextId;
						// Item 0's name fills the second part label; this needs at least two items
						// and two part labels.
						codeWalkerPartLabels[1].text = TextManager.Get.RequestText(synthDescriptionTextId);
					}
				}
				break;
			default:
				break;
		}
	}

	public void PurchasedItem()
	{
		if (mPurchaseButton != null)
		{
			// The button is given the item before being shown so that it acts on the current
			// entry.
			mPurchaseButton.PurchaseItem = mItem;
		}
		// The icon name comes from the item's currency via ReturnIconName; mCurrencyIcon is only
		// set when FindChildrenLabels finds the cost sprite.
		mCurrencyIcon.ChangeIconByCurrency( ReturnIconName() );
		mPurchaseButton.ShowPurchaseButton();
		// Owned items show the owned text and hide both button and icon; free items hide only the
		// icon; priced items show it.
		if (mItem.IsPurchased())
		{
			mItemCostCreditsLabel.text = TextManager.Get.RequestText(mOwnedTextID);
			mPurchaseButton.HidePurchaseButton();
			mCurrencyIcon.ShowIcon(false);
		}
		else if( mItem.Currency == Currency.Free )
		{
			mCurrencyIcon.ShowIcon(false);
		}
		else
		{
			mCurrencyIcon.ShowIcon(true);
		}
	}

	private void FindChildrenLabels()
	{
		// Every lookup scans the active children by name, so a named object that is inactive or
		// missing leaves its field null.
		Transform mPurchaseButtonTransform = FindChildrenTransform("PurchaseButton");
		if (mPurchaseButtonTransform != null)
		{
			mPurchaseButton = mPurchaseButtonTransform.gameObject.GetComponent<PurchaseButton>();
		}

		mItemWeaponLabel = FindChildrenLabel("ItemWeaponLabel");
		mItemNameLabel = FindChildrenLabel("ItemNameLabel");
		mItemDescriptionLabel = FindChildrenLabel("ItemDescriptionLabel");
		mItemCodeWalkerClassLabel = FindChildrenLabel("ItemCodeWalkerClassLabel");
		mItemClassLabel = FindChildrenLabel("ItemClassLabel");
		mItemTypeLabel = FindChildrenLabel("ItemTypeLabel");
		mItemCostCreditsLabel = FindChildrenLabel("ItemCostCreditsLabel");

		mItemCostCreditsSprite = FindChildrenSprite("ItemCostCreditsSprite");
		if (mItemCostCreditsSprite != null)
		{
			mCurrencyIcon = mItemCostCreditsSprite.GetComponent<PurchaseCurrencyIcon>();
		}
		mItemFreeIconSprite = FindChildrenSprite("ItemFreeIconSprite");
		mItemFunction1Label = FindChildrenLabel("ItemFunction1Label");

		mItemSmallBackgroundSprite = FindChildrenSprite("ItemSmallBackgroundSprite");
		mItemBackgroundSprite = FindChildrenSprite("ItemBackgroundSprite");

	}

	private UILabel FindChildrenLabel(string labelName)
	{
		// Returns the first active child with the matching name in hierarchy order, or null when
		// none matches.
		UILabel[] children = gameObject.GetComponentsInChildren<UILabel>();
		foreach (UILabel child in children)
		{
			if (child.name == labelName)
			{
				return child.gameObject.GetComponent<UILabel>();
			}
		}
		return null;
	}

	private UISprite FindChildrenSprite(string spriteName)
	{
		UISprite[] children = gameObject.GetComponentsInChildren<UISprite>();
		foreach (UISprite child in children)
		{
			if (child.name == spriteName)
			{
				return child.gameObject.GetComponent<UISprite>();
			}
		}
		return null;
	}

	private Transform FindChildrenTransform(string transformName)
	{
		// The search includes this object's own transform along with its active descendants.
		Transform[] children = gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform child in children)
		{
			if (child.name == transformName)
			{
				return child.gameObject.transform;
			}
		}
		return null;
	}

	private void ReplaceLabelText(UILabel label, string itemValue, string initialText)
	{
		// Null labels are skipped, so optional labels missing from a layout do not stop the fill.
		if (label != null)
		{
			// The prefix goes before the value, e.g. "Cost: " and "12" give "Cost: 12".
			label.text = initialText + itemValue;
		}
	}

	private void ReplaceLabelText(UILabel label, string itemValue)
	{
		if (label != null)
		{
			label.text = itemValue;
		}
	}

	private void ReplaceLabelText(UILabel label, string itemValue, string initialText, string endText)
	{
		if (label != null)
		{
			// The value is wrapped between the prefix and the suffix, e.g. "Cost: ", "12" and "
			// CR" give "Cost: 12 CR".
			label.text = initialText + itemValue + endText;
		}
	}

	private void SetLayerToChildren(GameObject gameObject, string layerName)
	{
		// Includes the root and inactive children, matching the layer loop in the list bot branch.
		Transform[] thisGoChild = gameObject.GetComponentsInChildren<Transform>(true);
		foreach (Transform aChild in thisGoChild)
		{
			aChild.gameObject.layer = LayerMask.NameToLayer(layerName);
		}
	}

	private void Destroy3dGameObject()
	{
		// Only the instantiated prefab is destroyed; bots stay in the manager's dictionary.
		if (mItem3dView != null)
		{
			Destroy(mItem3dView);
		}
	}

	private string ReturnIconName()
	{
		// Bytes and CodingCredits map to sprite names; Iap and any other currency get an empty
		// name.
		switch( mItem.Currency )
		{
			case Currency.Iap:
				return string.Empty;
			case Currency.Bytes:
				return "bytesIcon";
			case Currency.CodingCredits:
				return "codeCreditsTopIcon";
			default:
				return string.Empty;
		}
	}
}
