/*
 * Fills one list row for a weapon group, using a WeaponClassPurchaseDetail kept in mWeapon.
 * Initialise runs the usual sequence and loads the group's model from the UIWeaponSet resources
 * folder. When not every weapon in the group is owned, it hides the price area; when all are
 * owned, the price area reads OWNED.
 */
using UnityEngine;

using Assets.Game.Scripts.PlatformService.Json;

public class UIPurchaseItemWeaponryList : UIPurchaseItem
{

    #region constructors

    #endregion

    #region overrides

    public override void Initialise<T>(T item)
    {
        base.Initialise<T>(item);

        mWeapon = item as WeaponClassPurchaseDetail;
        FindChildrenLabels();
        SetFields();
        SetLabels();
        SetThumbnail();
        WeaponryListIsTheItemSold();
    }

    protected override void Refresh()
    {
        base.Refresh();
    }

    protected override void SetFields()
    {
        base.SetFields();

        mItem3dViewTransform = this.FindChildrenTransform("Item3dView");

        // The group name serves as both name and class; the chassis value is turned into a name
        // through PurchaseManager.
        mItemName = mWeapon.WeaponGroup;
        mItemClass = mWeapon.WeaponGroup;
        mItemCodeWalkerClass = PurchaseManager.GetChassisName(mWeapon.Chassis);
        mItemDescription = TextManager.Get.RequestText(mWeapon.TextDescriptionId);
        mItem3dModelPrefabName = mWeapon.PrefabName;
    }

    protected override void SetLabels()
    {
        base.SetLabels();

        ReplaceLabelText(mItemNameLabel, mItemName);
        ReplaceLabelText(mItemClassLabel, mItemClass, "Class: ");
        // mItemType, mItemCostCredits and mItemFunction are not assigned here, so these labels
        // show their prefix with whatever the fields hold, e.g. a cost of "0".
        ReplaceLabelText(mItemTypeLabel, mItemType, "Type: ");
        ReplaceCodeWalkerClassLabelText();
        ReplaceLabelText(mItemDescriptionLabel, mItemDescription);
        ReplaceLabelText(mItemCostCreditsLabel, mItemCostCredits.ToString());
        ReplaceLabelText(mItemFunctionLabel, mItemFunction, string.Empty, "()");
    }

    protected override void SetThumbnail()
    {
		base.SetThumbnail();
       
		// A prefab name X loads "UIWeaponSet/X"; when nothing loads, no model is placed.
		mItem3dView = Resources.Load("UIWeaponSet/" + mItem3dModelPrefabName) as GameObject;
        if (mItem3dView != null)
        {
			mItem3dView = Instantiate(mItem3dView) as GameObject;
			mItem3dView.transform.parent = mItem3dViewTransform.transform;
			mItem3dView.transform.localPosition = new Vector3(0f,0f,-150f);
			mItem3dView.transform.localScale = new Vector3(60f, 60f, 60f);
        }
    }
    #endregion
    
    private void WeaponryListIsTheItemSold()
    {
        // With some weapons unowned, the cost background and cost label are hidden. With all
        // owned, both backgrounds switch to owned sprites and the label reads OWNED.
        if (!mWeapon.AllOwned)
        {
            Transform trans = FindChildrenTransform("CreditsBackground");
            if (trans != null)
            {
                mItemCostBackground = trans.gameObject;
                mItemCostBackground.SetActive(false);
            }

            mItemCostCreditsLabel.gameObject.SetActive(false);
        }
        else
        {
            mItemSmallBackgroundSprite.spriteName = "list_bgOwnedP";
            mItemBackgroundSprite.spriteName = "list_bgOwnedD";
            mItemCostCreditsLabel.text = "OWNED";
        }
    }
}
