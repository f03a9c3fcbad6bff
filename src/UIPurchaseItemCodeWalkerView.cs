/*
 * Builds the detailed view of one CodeWalker bundle. Initialise caches three description text
 * objects and shows the one that matches the bundle type. It then runs lookup, fields, labels and
 * thumbnail, and ends with PurchaseItem to set the buy button and currency icon. SetFields
 * resolves the bundle's purchase ids through PurchaseManager and writes part names into children
 * named CodeWalkerPartLabel, mapping items to labels differently for each bundle type. The
 * thumbnail step instantiates a paint prefab or spawns a pool bot under key 0 of
 * MarketMenuManager's bot table.
 */
using UnityEngine;


using Assets.Game.Scripts.PlatformService.Json;


public class UIPurchaseItemCodeWalkerView : UIPurchaseItem
{

    #region constructors

    #endregion

    #region overrides

    public override void Initialise<T>(T item)
    {
        base.Initialise<T>(item);
        mItem = item as PurchaseItem;
        
        // Each lookup runs only while its field is null, so a view initialised again reuses the
        // cached objects.
        if (mItemDescriptionCodeWalkerViewText == null)
        {
            mItemDescriptionCodeWalkerViewText = this.FindChildrenTransform("ItemDescriptionCodeWalkerText").gameObject;
        }
        if (mItemDescriptionSuitText== null)
        {
            mItemDescriptionSuitText = this.FindChildrenTransform("ItemDescriptionSuitText").gameObject;
        }
        if (mItemDescriptionPaintText == null)
        {
            mItemDescriptionPaintText = this.FindChildrenTransform("ItemDescriptionPaintText").gameObject;
        }
        Transform trans = FindChildrenTransform("PurchaseButton");
        if (trans != null)
        {
            mPurchaseButton = trans.gameObject.GetComponent<PurchaseButton>();
        }

        // Needs only mItem and the three cached objects, so it can run before FindChildrenLabels.
        CodeWalkerViewSetTextActive();

        FindChildrenLabels();
        SetFields();
        SetLabels();
        SetThumbnail();
        // Runs last because it needs the button and currency icon that FindChildrenLabels finds.
        this.PurchaseItem();
    }

    protected override void Refresh()
    {
        base.Refresh();
    }

    protected override void SetFields()
    {
        base.SetFields();

        BundleMetaData metaData = mItem.GetMetaData<BundleMetaData>();

        mItemName = TextManager.Get.RequestText(metaData.DisplayNameTextId);
        mItemClass = metaData.BundleType.ToString();
        mItemDescription = TextManager.Get.RequestText(metaData.TextDescriptionId);
        mItem3dModelPrefabName = metaData.PrefabName;

        // The weapon name is the display name of the last item in the bundle: with ids [a, b, c]
        // it is c's name.
        string mItemWeaponText = PurchaseManager.Get.GetBundlePurchaseItems(metaData.PurchaseIds)[metaData.PurchaseIds.Count - 1].Data.DisplayNameTextId;
        mItemWeapon = TextManager.Get.RequestText(mItemWeaponText);

        mItemCostCredits = mItem.Price;

        switch (metaData.BundleType)
        {
            case BundleType.Chassis:
                // Without the includeInactive argument only active labels are returned, in
                // hierarchy order; only those named CodeWalkerPartLabel are kept.
                UILabel[] textLabels = this.GetComponentsInChildren<UILabel>();
                System.Collections.Generic.List<UILabel> labelList = new System.Collections.Generic.List<UILabel>();
                mItemCodeWalkerClass = "SCOUT";
                //get only part labels
                foreach (UILabel label in textLabels)
                {
                    if (label.gameObject.name == "CodeWalkerPartLabel")
                    {
                        labelList.Add(label);
                    }
                }

                // A bundle with no ids returns from SetFields at once, leaving the part labels as
                // they were.
                if (metaData.PurchaseIds.Count <= 0)
                {
                    return;
                }

                int i = 0;
                System.Collections.Generic.List<PurchaseItem> purchaseItemBundleList = PurchaseManager.Get.GetBundlePurchaseItems(metaData.PurchaseIds);
                System.Collections.Generic.List<PurchaseItem> reducedList = new System.Collections.Generic.List<PurchaseItem>();
                //remove non color parts
                foreach (PurchaseItem item in purchaseItemBundleList)
                {
                    if (item.Type == PurchaseItemType.Skin)
                    {
                        reducedList.Add(item);
                    }
                }
                //fill labels with list items
                foreach (UILabel label in labelList)
                {
                    string textToSet = TextManager.Get.RequestText(reducedList[i].Data.DisplayNameTextId);
                    label.text = textToSet;
                    i++;
                }
                break;
            case BundleType.Paint:
                UILabel[] paintLabels = this.GetComponentsInChildren<UILabel>();
                System.Collections.Generic.List<UILabel> paintLabelList = new System.Collections.Generic.List<UILabel>();
                mItemCodeWalkerClass = "ALL";
                foreach (UILabel label in paintLabels)
                {
                    if (label.gameObject.name == "CodeWalkerPartLabel")
                    {
                        paintLabelList.Add(label);
                    }
                }
                if (metaData.PurchaseIds.Count <= 0)
                {
                    return;
                }
                
                // Paint starts at bundle index 1, skipping item 0: the first label gets item 1,
                // the second gets item 2, and so on.
                int j = 1;
                foreach (UILabel label in paintLabelList)
                {
                    string textToSet = PurchaseManager.Get.GetBundlePurchaseItems(metaData.PurchaseIds)[j].Data.DisplayNameTextId;
                    label.text = TextManager.Get.RequestText(textToSet);
                    j++;
                }
                break;
            case BundleType.Suit:
                UILabel[] suitTextLabels = this.GetComponentsInChildren<UILabel>();
                System.Collections.Generic.List<UILabel> suitLabelList = new System.Collections.Generic.List<UILabel>();
                mItemCodeWalkerClass = "SCOUT";
                foreach (UILabel label in suitTextLabels)
                {
                    if (label.gameObject.name == "CodeWalkerPartLabel")
                    {
                        suitLabelList.Add(label);
                    }
                }
                
                if (metaData.PurchaseIds.Count <= 0)
                {
                    return;
                }

                // For Suit, the function text comes from bundle item 1 and the second part label
                // gets item 0's name; other part labels are left alone.
                string mItemFunctionText = PurchaseManager.Get.GetBundlePurchaseItems(metaData.PurchaseIds)[1].Data.DisplayNameTextId;
                mItemFunction = TextManager.Get.RequestText(mItemFunctionText);

                string itemDisplayName = PurchaseManager.Get.GetBundlePurchaseItems(metaData.PurchaseIds)[0].Data.DisplayNameTextId;
                suitLabelList[1].text = TextManager.Get.RequestText(itemDisplayName);
                break;
            default:
                break;
        }
        
    }

    /// <summary>
    /// mItemFunction is set only in the Suit case; for other types the function label gets whatever
    /// value the field already holds.
    /// </summary>
    protected override void SetLabels()
    {
        base.SetLabels();
        ReplaceLabelText(mItemWeaponLabel, mItemWeapon);
        ReplaceLabelText(mItemNameLabel, mItemName);
        ReplaceLabelText(mItemCodeWalkerClassLabel, mItemCodeWalkerClass, "CodeWalker Class: ");
        ReplaceLabelText(mItemDescriptionLabel, mItemDescription);
        // A zero price shows "FREE"; any other price shows its number, e.g. 250 gives "250".
        if (mItemCostCredits > 0)
        {
            ReplaceLabelText(mItemCostCreditsLabel, mItemCostCredits.ToString());
        }
        else
        {
            ReplaceLabelText(mItemCostCreditsLabel, "FREE");
        }
        ReplaceLabelText(mItemFunctionLabel, mItemFunction);
    }

    protected override void SetThumbnail()
    {
        base.SetThumbnail();
        BundleMetaData metaData = mItem.GetMetaData<BundleMetaData>();
        
        switch (metaData.BundleType)
        {
            //spawn
            case BundleType.Paint:
                // The paint prefab goes under Item3dView at scale 80, twice the list row's 40.
                mItem3dViewTransform = FindChildrenTransform("Item3dView");
                mItem3dView = Resources.Load(mItem3dModelPrefabName) as GameObject;
                if (mItem3dView != null)
                {
                    mItem3dView = Instantiate(mItem3dView) as GameObject;
                    mItem3dView.transform.parent = mItem3dViewTransform.transform;
                    mItem3dView.transform.localPosition = new Vector3(0f, -65f, -150f);
                    mItem3dView.transform.localScale = new Vector3(80f, 80f, 80f);

                }

                break;

            default:
                gm = null;
                // Spawns only when no bot is registered under the current BotIndex. The bot is
                // named MarketBot0 and stored under key 0, and BotIndex is not changed here.
                if (!MarketMenuManager.Get.MarketViewListBots.ContainsKey(MarketMenuManager.Get.BotIndex))
                {
                    string botConfigFilePath = "MarketPlace/" + metaData.BotConfigFileName;
                    TextAsset text = (TextAsset)Resources.Load(botConfigFilePath, typeof(TextAsset));
                    BotConfig cfg = Serialization.DeserialiseFromTextAsset<BotConfig>(text);

                    gm = BotPool.Get.GetBot(BotType.Medium, "MarketBot0", cfg);
                    MarketMenuManager.Get.MarketViewListBots.Add(0, gm);

                    mItem3dViewTransform = FindChildrenTransform("Item3dView");
                    BotVisualsConfig visuals = gm.GetComponent<BotVisualsConfig>();
                    gm.transform.parent = mItem3dViewTransform.transform;
                    // Compared with the list row, the bot is shifted 20 units in x and scaled to
                    // 80.
                    gm.transform.localPosition = new Vector3(20f, -70f, -180f);
                    gm.transform.localScale = new Vector3(80f, 80f, 80f);
                    gm.transform.Rotate(0, 200, 0);
                    gm.AddComponent<RotateBotsInTheMarketPlace>();
                    
                    Animation am = gm.animation;
                    am[mBotAnimationName].wrapMode = WrapMode.Loop;

                    // Random start within the clip, as in the list view.
                    float randomSeconds = Random.Range(0.0f, gm.animation[mBotAnimationName].length);
                    gm.animation[mBotAnimationName].time = randomSeconds;
                    am.Play(mBotAnimationName);
                    SetLayerToChildren(gm, "InWorldGui");
                }
                break;
        }

    }

    #endregion

    /// <summary>
    /// Activates exactly one of the three description objects for Chassis, Paint or Suit; other
    /// types leave visibility unchanged. Needs the objects cached in Initialise.
    /// </summary>
    private void CodeWalkerViewSetTextActive()
    {
        BundleMetaData metaData = mItem.GetMetaData<BundleMetaData>();

        switch (metaData.BundleType)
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
}
