/*
 * Shows the detail view of one weapon. Name and chassis come from MarketMenuManager's current
 * purchase detail; type, class and prefab come from the item's WeaponMetaData. SetFields writes
 * the labels itself, so Initialise writes them twice, and no 3D model is loaded. Two public
 * methods let callers swap in a new item, which refills the fields and button state, or mark the
 * shown item owned after a purchase.
 */
using UnityEngine;

using Assets.Game.Scripts.PlatformService.Json;


public class UIPurchaseItemWeaponryView : UIPurchaseItem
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
        this.PurchaseItem();
    }

    protected override void Refresh()
    {
        base.Refresh();
    }

    protected override void SetFields()
    {
        base.SetFields();
        
        mItem3dViewTransform = GameObject.Find("WeaponViewGrid").transform;

        WeaponMetaData metaData = mItem.GetMetaData<WeaponMetaData>();

        mItemName = MarketMenuManager.Get.CurrentPurchaseDetail.WeaponGroup;
        mItemCodeWalkerClass = PurchaseManager.GetChassisName(MarketMenuManager.Get.CurrentPurchaseDetail.Chassis);
        mItemType = metaData.WeaponType.ToString();
        mItemClass = metaData.WeaponClass.ToString();
        mItemDescription = TextManager.Get.RequestText(mItem.Data.DescriptionTextId);
        mItem3dModelPrefabName = metaData.PrefabName;
        mItemCostCredits = mItem.Price;

        // Writes the labels right away, so WeaponryViewRefreshMarketInfo updates the text without
        // calling SetLabels itself.
        SetLabels();
    }

    protected override void SetLabels()
    {
        base.SetLabels();

        ReplaceLabelText(mItemNameLabel, mItemName);
        ReplaceLabelText(mItemClassLabel, mItemClass);
        ReplaceLabelText(mItemTypeLabel, mItemType, "Weapon Type: ");
        ReplaceLabelText(mItemCodeWalkerClassLabel, mItemCodeWalkerClass, "CodeWalker Class: ");
        ReplaceLabelText(mItemDescriptionLabel, mItemDescription);
        ReplaceLabelText(mItemCostCreditsLabel, mItemCostCredits.ToString());
    }

    protected override void SetThumbnail()
    {
        base.SetThumbnail();
    }
	/// <summary>
	/// Shows the owned state; needs the label, icon and button found by FindChildrenLabels.
	/// </summary>
	public void WeaponryViewRefreshAfterPurchase()
	{
		mItemCostCreditsLabel.text = mItemOwnedText;
		mCurrencyIcon.ShowIcon(false);
		mPurchaseButton.HidePurchaseButton();
	}
    /// <summary>
    /// Replaces the record, refills fields and labels, then resets the button and icon for the new
    /// item.
    /// </summary>
    public void WeaponryViewRefreshMarketInfo(PurchaseItem item) {
        mItem = item;
        SetFields();
        this.PurchaseItem();
    }
    #endregion
}
