/*
 * Drives one market entry widget. A subclass passes a purchase record to Initialise, then finds
 * its child labels and sprites by fixed object names, copies the record's data into the string
 * fields, writes those strings into the labels, and finally sets up a thumbnail or 3D model. The
 * steps must run in that order, because each one reads what the step before it stored.
 * PurchaseItem then sets the buy button and currency icon from the item's owned state and
 * currency.
 */
using UnityEngine;
using Assets.Game.Scripts.PlatformService;
using Assets.Game.Scripts.PlatformService.Json;


public class UIPurchaseItem : CalletorBehaviour, I_UIPurchaseItem
{

    #region fields

    /// <summary>
    /// Text put in the cost label in place of the price once the item is owned.
    /// </summary>
    protected static string mItemOwnedText          = "OWNED";
    /// <summary>
    /// Sprite names that ReturnIconName hands to the currency icon for Bytes and CodingCredits
    /// prices.
    /// </summary>
    protected static string mBytesIconSpriteName = "bytesIcon";
    protected static string mCCIconSpriteName = "codeCreditsTopIcon";

    /// <summary>
    /// Child object names that FindChildrenLabels looks up under this widget; each string must
    /// match its child's name in the scene exactly.
    /// </summary>
    protected static string mPurchaseButtonGameObjectName = "PurchaseButton";

    protected static string mItemWeaponLabelName = "ItemWeaponLabel";
    protected static string mItemNameLabelName = "ItemNameLabel";
    protected static string mItemDescriptionLabelName = "ItemDescriptionLabel";
    protected static string mItemCodeWalkerClassLabelName = "ItemCodeWalkerClassLabel";
    protected static string mItemClassLabelName = "ItemClassLabel";
    protected static string mItemTypeLabelName = "ItemTypeLabel";

    protected static string mItemCCLabelName = "ItemCostCreditsLabel";
    protected static string mItemCCSpriteName = "ItemCostCreditsSprite";

    protected static string mItemFreeIconSpriteName = "ItemFreeIconSprite";

    protected static string mItemFunctionLabelName = "ItemFunctionLabel";
    
    protected static string mItemSmallBackgroundSpriteName = "ItemSmallBackgroundSprite";
    protected static string mItemBackgroundSpriteName = "ItemBackgroundSprite";



    /// <summary>
    /// RGB (0.4, 0.4, 1.0), applied to the class label by ReplaceCodeWalkerClassLabelText.
    /// </summary>
    protected Color mCodeWalkerClassColor = new Color(0.4f,0.4f,1.0f);
    /// <summary>
    /// Idle clip that spawned bots play on loop from a random start time.
    /// </summary>
    protected const string mBotAnimationName = "cs_Idle";

    /// <summary>
    /// Bot spawned by a subclass's SetThumbnail; it is set to null before each spawn attempt.
    /// </summary>
    protected GameObject gm;

    protected string mItem3dModelPrefabName;

    protected Transform mItem3dViewTransform;
    protected GameObject mItem3dView;
    protected GameObject mItemCostBackground;
    /// <summary>
    /// Most subclasses keep their record in mItem. The weapon list keeps a
    /// WeaponClassPurchaseDetail in mWeapon instead, so PurchaseItem and ReturnIconName, which read
    /// mItem, only suit the mItem users.
    /// </summary>
    protected PurchaseItem mItem;
    protected WeaponClassPurchaseDetail mWeapon;

    /// <summary>
    /// Values staged by SetFields and read by SetLabels. A value a subclass never assigns keeps
    /// what an earlier call stored, or null or zero.
    /// </summary>
    protected string mItemName;
    protected string mItemType;
    protected string mItemCodeWalkerClass;
    protected string mItemDescription;
    protected string mItemClass;
    protected string mItemWeapon;
    protected uint mItemCostCredits;

    protected UILabel mItemNameLabel;
    protected UILabel mItemTypeLabel;
    protected UILabel mItemCodeWalkerClassLabel;
    protected UILabel mItemDescriptionLabel;
    protected UILabel mItemClassLabel;
    protected UILabel mItemCostCreditsLabel;
    protected UISprite mItemCostCreditsSprite;
    protected UILabel mItemWeaponLabel;
    protected string mItemFunction;
    protected UILabel mItemFunctionLabel;
    protected GameObject mItemDescriptionCodeWalkerViewText;
    protected GameObject mItemDescriptionSuitText;
    protected GameObject mItemDescriptionPaintText;

    protected UISprite mItemBackgroundSprite;
    protected UISprite mItemSmallBackgroundSprite;
    protected UISprite mItemThumbnailSprite;

    protected PurchaseButton mPurchaseButton;
    protected PurchaseCurrencyIcon mCurrencyIcon;

    protected UISprite mItemFreeIconSprite;
    #endregion

    #region implementation

    /// <summary>
    /// Empty base hook. Overrides call it first, then cast the argument with as, so an argument of
    /// another type leaves the record field null.
    /// </summary>
    public virtual void Initialise<T>(T item)
    {
        
    }

    /// <summary>
    /// Sets the button and icon from mItem, and needs mItem, mCurrencyIcon and mPurchaseButton
    /// already found. Both are shown first, then hidden again where needed. An owned item gets
    /// "OWNED" and loses both. An unowned free item keeps the button but hides the icon. An unowned
    /// paid item shows both, with the icon picked by ReturnIconName.
    /// </summary>
    public void PurchaseItem()
    {
        if (mPurchaseButton != null)
        {
            // Gives the button the record it should buy.
            mPurchaseButton.PurchaseItem = mItem;
        }

        mCurrencyIcon.ChangeIconByCurrency(ReturnIconName());
		mPurchaseButton.ShowPurchaseButton();
        mCurrencyIcon.ShowIcon(true);
        if (mItem.IsPurchased())
        {
            mItemCostCreditsLabel.text = mItemOwnedText;
            mPurchaseButton.HidePurchaseButton();
            mCurrencyIcon.ShowIcon(false);

        }
        else 
        {
            if (mItem.Currency == Currency.Free)
            {
                mCurrencyIcon.ShowIcon(false);
            }
        }
    }

    #endregion

    #region overrides

    /// <summary>
    /// Subclass hooks; the base versions of these two do nothing.
    /// </summary>
    protected virtual void SetFields() { }
    protected virtual void SetLabels() { }
    /// <summary>
    /// Drops the reference to the current 3D object without destroying it, then asks Unity to
    /// unload assets nothing references any more. Overrides call this before loading a new model.
    /// </summary>
    protected virtual void SetThumbnail() 
    {
        mItem3dView = null;

        UnityEngine.Resources.UnloadUnusedAssets();
     }
    protected virtual void Refresh()
    {
        
    }

    #endregion

    #region variableHelpers

    /// <summary>
    /// Resolves every child widget by name. The purchase button field is replaced only when its
    /// transform is found.
    /// </summary>
    protected void FindChildrenLabels()
    {
        Transform trans = FindChildrenTransform(mPurchaseButtonGameObjectName);
        if (trans != null)
        {
            mPurchaseButton = trans.gameObject.GetComponent<PurchaseButton>();
        }

        mItemWeaponLabel = FindChildrenLabel(UIPurchaseItem.mItemWeaponLabelName);
        mItemNameLabel = FindChildrenLabel(UIPurchaseItem.mItemNameLabelName);
        mItemDescriptionLabel = FindChildrenLabel(UIPurchaseItem.mItemDescriptionLabelName);
        mItemCodeWalkerClassLabel = FindChildrenLabel(UIPurchaseItem.mItemCodeWalkerClassLabelName);
        mItemClassLabel = FindChildrenLabel(UIPurchaseItem.mItemClassLabelName);
        mItemTypeLabel = FindChildrenLabel(UIPurchaseItem.mItemTypeLabelName);
        mItemCostCreditsLabel = FindChildrenLabel(UIPurchaseItem.mItemCCLabelName);
        mItemFreeIconSprite = FindChildrenSprite(UIPurchaseItem.mItemFreeIconSpriteName);
        mItemFunctionLabel = FindChildrenLabel(UIPurchaseItem.mItemFunctionLabelName);

        mItemSmallBackgroundSprite = FindChildrenSprite(mItemSmallBackgroundSpriteName);
        mItemBackgroundSprite = FindChildrenSprite(mItemBackgroundSpriteName);

        //get cost credits sprite and it's script PurchaseCurrencyIcon
        mItemCostCreditsSprite = FindChildrenSprite(UIPurchaseItem.mItemCCSpriteName);
        if (mItemCostCreditsSprite != null)
        {
            mCurrencyIcon = mItemCostCreditsSprite.GetComponent<PurchaseCurrencyIcon>();
        }
    }

    /// <summary>
    /// This helper and the two below resolve a named child through FindChild and take the requested
    /// component from it.
    /// </summary>
    protected UILabel FindChildrenLabel(string labelName)
    {
        return this.FindChild(labelName).GetComponent<UILabel>();
    }

    protected UISprite FindChildrenSprite(string spriteName)
    {
        return this.FindChild(spriteName).GetComponent<UISprite>();
    }

    protected Transform FindChildrenTransform(string transformName)
    {
        return this.FindChild(transformName).GetComponent<Transform>();
    }

    /// <summary>
    /// Writes prefix plus value, e.g. "Class: " and "Heavy" give "Class: Heavy". A null label is
    /// skipped, so views without that child still run.
    /// </summary>
    protected void ReplaceLabelText(UILabel label, string itemValue, string initialText)
    {
        if (label != null)
        {
            label.text = initialText + itemValue;
        }
    }
    protected void ReplaceLabelText(UILabel label, string itemValue)
    {
        if (label != null)
        {
            label.text = itemValue;
        }
    }

    /// <summary>
    /// Wraps the value, e.g. "", "Fire" and "()" give "Fire()".
    /// </summary>
    protected void ReplaceLabelText(UILabel label, string itemValue, string initialText, string endText)
    {
        if (label != null)
        {
            label.text = initialText + itemValue + endText;
        }
    }

    /// <summary>
    /// Passing true to GetComponentsInChildren includes inactive descendants and the root itself,
    /// so the whole hierarchy moves to the named layer.
    /// </summary>
    protected void SetLayerToChildren(GameObject gameObject, string layerName)
    {
        foreach (Transform part in gameObject.GetComponentsInChildren<Transform>(true))
        {
            part.gameObject.layer = LayerMask.NameToLayer(layerName);
        }
    }

    /// <summary>
    /// Destroys the current 3D object if there is one; the field still holds the reference
    /// afterward.
    /// </summary>
    protected void Destroy3dGameObject()
    {
        if (mItem3dView != null)
        {
            Destroy(mItem3dView);
        }
    }

    #endregion

    /// <summary>
    /// Maps the price currency to a sprite name. Bytes and CodingCredits get their icons; Iap and
    /// any other value get an empty name.
    /// </summary>
    protected string ReturnIconName()
    {
        switch (mItem.Currency)
        {
            case Currency.Bytes:
                return mBytesIconSpriteName;
             

            case Currency.Iap:
                // no bytes icon in iap
                return string.Empty;
                

            case Currency.CodingCredits:
                return mCCIconSpriteName;
                
            default:
                return string.Empty;
                
        }
    }

    /// <summary>
    /// Colors the class label and writes the class upper-cased in brackets, e.g. "scout" becomes
    /// "&lt;CODEWALKER CLASS: SCOUT&gt;". mItemCodeWalkerClass must be set whenever the label
    /// exists.
    /// </summary>
    protected void ReplaceCodeWalkerClassLabelText()
    {
        if (mItemCodeWalkerClassLabel != null)
        {
            mItemCodeWalkerClassLabel.color = mCodeWalkerClassColor;
            mItemCodeWalkerClassLabel.text = "<CODEWALKER CLASS: " + mItemCodeWalkerClass.ToUpper() + ">";
        }
    }

    /// <summary>
    /// Runs the shared sequence in its required order: lookups before fields, fields before labels,
    /// thumbnail last.
    /// </summary>
    protected void InitialiseUIPurchaseItem()
    {
        FindChildrenLabels();
        SetFields();
        SetLabels();
        SetThumbnail();
    }
    

}
