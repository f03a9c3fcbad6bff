/*
 * Fills one row of the CodeWalker market list from a bundle purchase item. Initialise runs lookup,
 * fields, labels and thumbnail. It then rewrites the class label in its bracketed form and swaps
 * in owned backgrounds if the item is bought. Only Bundle items get their data staged. The
 * thumbnail step either instantiates a paint prefab or takes a bot from the pool. A pooled bot is
 * registered in MarketMenuManager under the current BotIndex, and the index is then advanced so
 * the next row gets its own entry.
 */
using UnityEngine;


using Assets.Game.Scripts.PlatformService.Json;


public class UIPurchaseItemCodeWalkerList : UIPurchaseItem
{

    #region constructors

    #endregion

    #region overrides

    public override void Initialise<T>(T item)
    {
        base.Initialise<T>(item);
        mItem = item as PurchaseItem;

        FindChildrenLabels();
        SetFields();
        SetLabels();
        SetThumbnail();
        // Runs after SetLabels, so the class label ends as "<CODEWALKER CLASS: ...>" rather than
        // the "CodeWalker Class: " text SetLabels wrote.
        ReplaceCodeWalkerClassLabelText();
        CodeWalkerListIsTheItemSold();
    }

    protected override void Refresh()
    {
        base.Refresh();
    }

    protected override void SetFields()
    {
        base.SetFields();

        // Found by a scene-wide search; SetThumbnail later points it at this row's Item3dView
        // child, where it spawns something.
        mItem3dViewTransform = GameObject.Find("CodeWalkersGrid").transform;
        // Items of any type other than Bundle leave every staged field unchanged.
        switch (mItem.Type)
        {
            case PurchaseItemType.Bundle:

                BundleMetaData metaData = mItem.GetMetaData<BundleMetaData>();
                mItemName = TextManager.Get.RequestText(metaData.DisplayNameTextId);

                if (mItemFreeIconSprite != null)
                {
                    // The free icon starts hidden; only Chassis bundles turn it back on below.
                    mItemFreeIconSprite.gameObject.SetActive(false);
                }

                switch (metaData.BundleType)
                {
                    case BundleType.Chassis:
                        mItemFreeIconSprite.gameObject.SetActive(true);
                        mItemCodeWalkerClass = "SCOUT";
                        
                        break;
                    case BundleType.Paint:
                        mItemCodeWalkerClass = "ALL";
                        
                        break;
                    case BundleType.Suit:
                        // Suit bundles get a suffix: a name "X" becomes "X Parts Pack".
                        mItemName += " Parts Pack";
                        mItemCodeWalkerClass = "SCOUT";
                        
                        break;
                    default:
                        break;
                }

                // The enum's name, e.g. Paint gives "Paint".
                mItemType = metaData.BundleType.ToString();
                mItemDescription = TextManager.Get.RequestText(metaData.TextDescriptionId);
                mItem3dModelPrefabName = metaData.PrefabName;

                mItemThumbnailSprite = this.FindChildrenTransform("ItemThumbnailSprite").gameObject.GetComponent<UISprite>();

                // every prefab is different.
                if (!string.IsNullOrEmpty(metaData.LargeImage))
                {
                    mItemThumbnailSprite.spriteName = metaData.LargeImage;
                    mItemThumbnailSprite.transform.localScale = new Vector3(190, 145, 1);
                    
                }
                else
                {
                    //if something is wrong don't show the label/broken image!!
                    mItemThumbnailSprite.gameObject.SetActive(false);
                }
                mItemCostCredits = mItem.Price;
                break;
            default:
                break;
        }
        
    }

    protected override void SetLabels()
    {
        base.SetLabels();

        ReplaceLabelText(mItemNameLabel, mItemName);
        ReplaceLabelText(mItemCodeWalkerClassLabel, mItemCodeWalkerClass, "CodeWalker Class: ");
        ReplaceLabelText(mItemDescriptionLabel, mItemDescription);
        // The price is written as a plain number, e.g. 500 gives "500"; this list has no FREE
        // text.
        ReplaceLabelText(mItemCostCreditsLabel, mItemCostCredits.ToString());
    }

    protected override void SetThumbnail()
    {
        base.SetThumbnail();
        // Reads the metadata as BundleMetaData whatever the item type.
        BundleMetaData metaData = mItem.GetMetaData<BundleMetaData>();

        switch (metaData.BundleType)
        {
            case BundleType.Paint:
                mItem3dViewTransform = FindChildrenTransform("Item3dView");
                mItem3dView = Resources.Load(mItem3dModelPrefabName) as GameObject;
                if (mItem3dView != null)
                {					
                    mItem3dView = Instantiate(mItem3dView) as GameObject;
                    mItem3dView.transform.parent = mItem3dViewTransform.transform;
                    mItem3dView.transform.localPosition = new Vector3(0f, -65f, -150f);
                    mItem3dView.transform.localScale = new Vector3(40f, 40f, 40f);

                
                }

                break;

            default:
                gm = null;
                // A bot is created only when no entry exists for the current BotIndex. Otherwise
                // nothing is spawned and the index stays as it is.
                if (!MarketMenuManager.Get.MarketViewListBots.ContainsKey(MarketMenuManager.Get.BotIndex))
                {
                    // The config is loaded as a TextAsset from the MarketPlace resources folder
                    // and deserialised into a BotConfig for the pool.
                    string botConfigFilePath = "MarketPlace/" + metaData.BotConfigFileName;
                    TextAsset text = (TextAsset)Resources.Load(botConfigFilePath, typeof(TextAsset));
                    BotConfig cfg = Serialization.DeserialiseFromTextAsset<BotConfig>(text);

                    // The bot's name carries the index, e.g. index 3 gives "MarketBot3", and the
                    // bot is registered under that same key.
                    gm = BotPool.Get.GetBot(BotType.Medium, "MarketBot" + MarketMenuManager.Get.BotIndex, cfg);
                    MarketMenuManager.Get.MarketViewListBots.Add(MarketMenuManager.Get.BotIndex, gm);

                    mItem3dViewTransform = FindChildrenTransform("Item3dView");
                    BotVisualsConfig visuals = gm.GetComponent<BotVisualsConfig>();
                    gm.transform.parent = mItem3dViewTransform.transform;
                    gm.transform.localPosition = new Vector3(0f, -70f, -180f);
                    gm.transform.localScale = new Vector3(35f, 35f, 35f);
                    gm.transform.Rotate(0, 200, 0);

                    // Added only when missing, so a bot never gets a second rotator.
                    if (gm.GetComponent<RotateBotsInTheMarketPlace>() == null)
                    {
                        gm.AddComponent<RotateBotsInTheMarketPlace>();
                    }

                    gm.collider.enabled = false;
                    
                    Animation am = gm.animation;
                    am[mBotAnimationName].wrapMode = WrapMode.Loop;
                    // Starts the clip at a random point between zero and its length, so bots in
                    // different rows do not idle in step.
                    float randomSeconds = Random.Range(0.0f, gm.animation[mBotAnimationName].length);
                    gm.animation[mBotAnimationName].time = randomSeconds;
                    am.Play(mBotAnimationName);

                    // Moves the bot and all its parts, inactive ones too, to the InWorldGui layer.
                    foreach (Transform part in gm.GetComponentsInChildren<Transform>(true))
                    {
                        part.gameObject.layer = LayerMask.NameToLayer("InWorldGui");
                    }

                    // Advances the key so the next row spawns and registers its own bot.
                    MarketMenuManager.Get.BotIndex++;
                }
                break;
        }

    }
    #endregion

    /// <summary>
    /// Owned rows get both owned background sprites; unowned rows keep whatever the scene set.
    /// </summary>
    private void CodeWalkerListIsTheItemSold()
    {
        if (mItem.IsPurchased())
        {
            mItemSmallBackgroundSprite.spriteName = "list_bgOwnedP";
            mItemBackgroundSprite.spriteName = "list_bgOwnedD";
        }
    }
}
