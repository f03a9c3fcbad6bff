using UnityEngine;

/// <summary>
/// One cell of the load-out grid. It shows the icon of the item it holds, a padlock when the item is
/// locked and a mark when the current code walker wears it; a click selects the item in the load-out
/// section. An empty cell clears the stats instead.
/// </summary>
public class GUILoadOutGridItem : CalletorBehaviour
{
    public UISprite Icon;
    public GameObject PadLock;
    public GameObject EquippedMark;

    private UICheckbox mCheckBox;
    private CSLoadOutItem mItem;

    public bool IsAssigned
    {
        get { return mItem != null; }
    }

    /// <summary>
    /// Empty for cells that do not hold a body part.
    /// </summary>
    public string BodyPartPrefabname
    {
        get
        {
            if (mItem != null && mItem.ObjBodyPart != null)
            {
                return mItem.ObjBodyPart.PartMetaData.PrefabName;
            }
            return string.Empty;
        }
    }

    public string AssignedLoadOutItemId
    {
        get
        {
            if (mItem != null)
            {
                return mItem.KPurchaseId;
            }
            return string.Empty;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        mCheckBox = GetComponentInChildren<UICheckbox>();
    }

    /// <summary>
    /// Puts the item in the cell, or empties it with null. The cell is unchecked either way.
    /// </summary>
    public void SetItem(CSLoadOutItem item)
    {
        mItem = item;
        if (mCheckBox != null)
        {
            mCheckBox.isChecked = false;
        }

        Icon.gameObject.SetActive(item != null);
        if (item != null)
        {
            Icon.spriteName = item.Sprite;
        }

        if (PadLock != null)
        {
            PadLock.SetActive(item != null && item.IsLocked());
        }

        if (EquippedMark != null)
        {
            EquippedMark.SetActive(item != null && item.IsPurchased() && GUILoadOutSectionHandler.Get.IsEquipped(item));
        }
    }

    /// <summary>
    /// Checks the cell as if the player had tapped it, and selects its item.
    /// </summary>
    public void ForceClickLoadOutItem()
    {
        if (mCheckBox != null)
        {
            mCheckBox.isChecked = true;
        }
        OnClick();
    }

    void OnClick()
    {
        if (mItem != null)
        {
            GUILoadOutSectionHandler.Get.OnClickLoadOutItem(mItem);
        }
        else
        {
            GUILoadOutSectionHandler.Get.OnClickEmptyLoadOutItemSlot();
        }
    }
}
