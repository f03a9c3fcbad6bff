/*
 * Shows the selected loadout item's name, description and icon, and for weapons five stat sliders
 * scaled against per-category maximums. UpdateStatDisplay picks a branch by purchase type or body
 * part, switches between sliders and description through SetActivateSlideBars, then sets the icon
 * and background tint. It skips repeat calls for the same item. Awake must run before any other
 * method, because it caches the active colors and the slider list that SetEnableStatDisplay tweens
 * between. IsWeaponStatsActive records whether the sliders or the description are shown, and
 * CleanStats uses it to decide what to blank.
 */
using UnityEngine;
public class GUILoadOutStatsDisplay : CalletorBehaviour {
	
	
	public UILabel LblItemName;
	public UILabel LblItemDescription;
	
	public GUISliderStats DamageSlider;
	public GUISliderStats RangeSlider;
	public GUISliderStats DropOffSlider;
	public GUISliderStats APSlider;
	public GUISliderStats SplashSlider;
	
	public UISprite IconBackground;
	public UISprite ItemIcon;
	
	public UILabel LblUnlockRequirements;
	public UISprite PadLockIcon;
	
	private GUISliderStats[] mSliders;
	private Color mIconActiveColor;
	private Color mTextActiveColor;
	
	public Color DisabledColor = Color.grey;
	/// <summary>
	/// Mirrors whether the five sliders are active; it starts true so the first
	/// SetActivateSlideBars(false) really hides them.
	/// </summary>
	private bool IsWeaponStatsActive = true;
	/// <summary>
	/// Last item passed to UpdateStatDisplay, compared by reference to skip redundant refreshes.
	/// </summary>
	private CSLoadOutItem mLastSavedItem = null;
	protected override void Awake ()
	{
		base.Awake ();
		
		// Falls back to a child found by name when not set in the inspector; it stays null if that
		// child is absent.
		if(IconBackground == null) {
			var temp = transform.FindChild("Sprite (ImageItemBackground)");
			if(temp != null)
				IconBackground = temp.gameObject.GetComponent<UISprite>();
		}
		
		// The designer's colors are captured before any tint, so SetEnableStatDisplay can restore
		// them later.
		mTextActiveColor = LblItemDescription.color;
		// Passing true includes inactive children, so sliders hidden by SetActivateSlideBars are
		// still tinted.
		mSliders = GetComponentsInChildren<GUISliderStats>(true);
		mIconActiveColor = ItemIcon.color;
		
	}
	
	public void SetEnableStatDisplay(bool val) {
		
		foreach(GUISliderStats slide in mSliders) {
			slide.SetEnableTint(val);
		}
		
		// Re-enabling tweens back to the colors captured in Awake; disabling tweens to
		// DisabledColor, over 0.15 seconds either way.
		Color iconColor = val ? mIconActiveColor: DisabledColor;
		TweenColor.Begin(ItemIcon.gameObject, 0.15f, iconColor);
		
		Color textColor = val ? mTextActiveColor: DisabledColor;
		TweenColor.Begin(LblItemDescription.gameObject, 0.15f, textColor);
		
		// The padlock is hidden whether val is true or false.
		SetPadLockOverIcon (false);
	}
	
	public void UpdateStatDisplay(CSLoadOutItem item) {
		// A reference match keeps the current text, sliders and icon untouched.
		if(item == mLastSavedItem)
			return;
		
		if(item.ObjPurchaseItem != null) {
			if(item.ObjPurchaseItem.Type == PurchaseItemType.Weapon) {
				
				WeaponMetaData data = item.ObjPurchaseItem.GetMetaData<WeaponMetaData>();
				
				// Only the first weapon function feeds the stats.
				WeaponFunction function = data.WeaponFunctions[0];
				
				// Range above 1 counts the weapon as ranged and selects the ranged maximums; a
				// Range of exactly 1 uses the melee maximums.
				var statMaxSet = function.Range > 1 ? UIChopShopDataManager.Get.RangedStats : UIChopShopDataManager.Get.MeleeStats;
				
				SetActivateSlideBars(true);
				// First argument is the stat as a fraction of its maximum and the second is that
				// maximum, which the slider multiplies back to show the raw stat.
				DamageSlider.SetValue(function.Damage / statMaxSet.MaxPossibleDamage, statMaxSet.MaxPossibleDamage);
				RangeSlider.SetValue(function.Range / statMaxSet.MaxPossibleRange, statMaxSet.MaxPossibleRange);
				APSlider.SetValue(function.ActionPointCost / statMaxSet.MaxPossibleAP, statMaxSet.MaxPossibleAP);
				
				
				// A zero stat empties the slider with a zero ceiling instead of dividing by the
				// maximum.
				if(function.DamageDropOff != 0)
					DropOffSlider.SetValue(function.DamageDropOff / statMaxSet.MaxPossibleDropOff, statMaxSet.MaxPossibleDropOff);
				else
					DropOffSlider.SetValue(0,0);
					
				if(function.SplashDamage != 0)
					SplashSlider.SetValue(function.SplashDamage / statMaxSet.MaxPossibleSplash, statMaxSet.MaxPossibleSplash);
				else
					SplashSlider.SetValue(0,0);
                // Weapons set only a title; SetActivateSlideBars(true) has already hidden and
                // emptied the description label.
                UpdateTitleText(data.DisplayNameTextId);
				
			} else if(item.ObjPurchaseItem.Type == PurchaseItemType.Skin) {
				SetActivateSlideBars(false);
				SkinMetaData data = item.ObjPurchaseItem.GetMetaData<SkinMetaData>();
				UpdateTitleText(data.DisplayNameTextId);
				UpdateDescriptionText(data.DescriptionTextId);
			}
			else if(item.ObjPurchaseItem.Type == PurchaseItemType.Bundle) {
				SetActivateSlideBars(false);
				BundleMetaData data = item.ObjPurchaseItem.GetMetaData<BundleMetaData>();
				UpdateTitleText(data.DisplayNameTextId);
				UpdateDescriptionText(data.TextDescriptionId);
			}
			else {
				// Other purchase types log an error but still fall through to the icon update and
				// the caching of the item.
				Debug.LogError("Unhandled path");
			}
		}
		else if(item.ObjBodyPart != null) {
			SetActivateSlideBars(false);
			UpdateTitleText(item.ObjBodyPart.PartMetaData.NameTextId);
			UpdateDescriptionText(item.ObjBodyPart.PartMetaData.LongDescriptionTextId);
		}
		
		// Unassigned items keep the previous icon and tint.
		if(!item.IsUnassigned()) {
			ItemIcon.spriteName = item.Sprite;
			UpdateBackGroundTint(item);
		}
		
		mLastSavedItem = item;
		
	}
	
	public void CleanStats() {
		
		UpdateTitleText(string.Empty);
		
		// Only the section currently shown is blanked; the title is cleared in both cases.
		if(IsWeaponStatsActive) {
			DamageSlider.SetValue(0,0);
			RangeSlider.SetValue(0,0);
			APSlider.SetValue(0,0);
			DropOffSlider.SetValue(0,0);
			SplashSlider.SetValue(0,0);
			UpdateTitleText(string.Empty);
			
		} else {
			UpdateDescriptionText(string.Empty);
		}
	}
	
	public void SetActivateSlideBars(bool state) {
		// Sliders are toggled only on an actual change, which keeps the flag in step with their
		// real state.
		if(IsWeaponStatsActive != state) {
			DamageSlider.gameObject.SetActive(state);
			RangeSlider.gameObject.SetActive(state);
			DropOffSlider.gameObject.SetActive(state);
			APSlider.gameObject.SetActive(state);
			SplashSlider.gameObject.SetActive(state);
			
			IsWeaponStatsActive = state;
		}
		
		// The description label is shown exactly when the sliders are hidden. For example, with
		// state true and the label active, the label is emptied and hidden.
		if(LblItemDescription.gameObject.activeSelf == state) {
			LblItemDescription.text = string.Empty;
			LblItemDescription.gameObject.SetActive(!state);
		}
	}
	
	/// <summary>
	/// The padlock and the requirement label are shown or hidden together; when hiding, the default
	/// empty text also clears the label.
	/// </summary>
	public void SetPadLockOverIcon(bool state, string requirementText = "") {
		PadLockIcon.gameObject.SetActive(state);
		LblUnlockRequirements.text = requirementText;
		LblUnlockRequirements.gameObject.SetActive(state);
	}

	private void UpdateBackGroundTint(CSLoadOutItem item) {
		// Iap items get the purple tint, Bytes items green, and any other currency white.
		if(item.CurrencyType == Currency.Iap)
			IconBackground.color = GUIChopShopManager.PurpleTint;
		else if(item.CurrencyType == Currency.Bytes)
			IconBackground.color = GUIChopShopManager.GreenTint;
		else
			IconBackground.color = Color.white;
	}
                    
    private void UpdateTitleText(string textId) {
        
        // An empty id clears the title without asking TextManager.
        if(textId != string.Empty) {
            var title = TextManager.Get.RequestText(textId);
            LblItemName.text = title;
		}
        else {
			LblItemName.text = string.Empty;
		}
	}

	private void UpdateDescriptionText(string textId) {

        // A non-empty id also re-shows the description label; an empty id only clears the text and
        // leaves the label's visibility unchanged.
        if(textId != string.Empty) {
            LblItemDescription.text = string.Empty;
		    LblItemDescription.text = TextManager.Get.RequestText(textId);
		    LblItemDescription.gameObject.SetActive(true);
		}
        else {
			LblItemDescription.text = string.Empty;
		}
	}
}
