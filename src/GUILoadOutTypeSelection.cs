/*
 * Row of five category checkboxes for the loadout screen. Each click handler acts only when its
 * box is now checked. It then raises a tab-change event on the chop-shop event manager carrying
 * the new tab and the tab the section handler reports as current. SetEnabledButtons locks or
 * unlocks every child button collected in Awake.
 */
using UnityEngine;

public class GUILoadOutTypeSelection : CalletorBehaviour
{
	public UICheckbox ChkBoxBundles;
	public UICheckbox ChkBoxColor;
	public UICheckbox ChkBoxMelee;
	public UICheckbox ChkBoxParts;
	public UICheckbox ChkBoxRanged;
	
	/// <summary>
	/// Every UIButton under this object, inactive ones included, gathered once in Awake.
	/// </summary>
	private UIButton[] mCheckBoxButtons;
	
	protected override void Awake ()
	{
		base.Awake ();
		
		mCheckBoxButtons = GetComponentsInChildren<UIButton>(true);
	}
	
	public void SetEnabledButtons(bool val) {
		
		foreach(UIButton buttons in mCheckBoxButtons) {
			buttons.isEnabled = val;
		}
	}
	
	public void SelectPartsTab() {
		// Only sets the checkbox; this method does not raise the tab-change event itself.
		ChkBoxParts.isChecked = true;
	}
	
	
	
	/// <summary>
	/// The isChecked guard lets only a box that is now checked raise the event.
	/// </summary>
	void OnClickBundles ()
	{
		if(ChkBoxBundles.isChecked) {
			// The previous tab is read from the section handler before the event is raised, so
			// listeners receive both the old and the new tab.
			GUILoadOutSectionHandler.SelectedLoadOutType prevTab = GUILoadOutSectionHandler.Get.SelectedLoadOutTab;
			GUILoadOutSectionHandler.SelectedLoadOutType newTab = GUILoadOutSectionHandler.SelectedLoadOutType.Bundles;
			ChangeLoadOutTabEventArgs args = new ChangeLoadOutTabEventArgs(newTab, prevTab);
			GUIChopShopEventManager.Get.OnChangeLoadOutTabType(this, args);
			
		}
	}
	
	/// <summary>
	/// Same pattern as OnClickBundles, for the Colors tab.
	/// </summary>
	void OnClickColors ()
	{
		if(ChkBoxColor.isChecked) {
			GUILoadOutSectionHandler.SelectedLoadOutType prevTab = GUILoadOutSectionHandler.Get.SelectedLoadOutTab;
			GUILoadOutSectionHandler.SelectedLoadOutType newTab = GUILoadOutSectionHandler.SelectedLoadOutType.Colors;
			ChangeLoadOutTabEventArgs args = new ChangeLoadOutTabEventArgs(newTab, prevTab);
			GUIChopShopEventManager.Get.OnChangeLoadOutTabType(this, args);
			
		}
	}
	
	/// <summary>
	/// Same pattern, for the Melee tab.
	/// </summary>
	void OnClickMelee ()
	{
		if(ChkBoxMelee.isChecked) {
			GUILoadOutSectionHandler.SelectedLoadOutType prevTab = GUILoadOutSectionHandler.Get.SelectedLoadOutTab;
			GUILoadOutSectionHandler.SelectedLoadOutType newTab = GUILoadOutSectionHandler.SelectedLoadOutType.Melee;
			ChangeLoadOutTabEventArgs args = new ChangeLoadOutTabEventArgs(newTab, prevTab);
			GUIChopShopEventManager.Get.OnChangeLoadOutTabType(this, args);
			
		}
	}
	
	/// <summary>
	/// Same pattern, for the Parts tab.
	/// </summary>
	void OnClickParts ()
	{
		if(ChkBoxParts.isChecked) {
			GUILoadOutSectionHandler.SelectedLoadOutType prevTab = GUILoadOutSectionHandler.Get.SelectedLoadOutTab;
			GUILoadOutSectionHandler.SelectedLoadOutType newTab = GUILoadOutSectionHandler.SelectedLoadOutType.Parts;
			ChangeLoadOutTabEventArgs args = new ChangeLoadOutTabEventArgs(newTab, prevTab);
			GUIChopShopEventManager.Get.OnChangeLoadOutTabType(this, args);
		}
	}
	/// <summary>
	/// Same pattern, for the Ranged tab.
	/// </summary>
	void OnClickRanged ()
	{
		if(ChkBoxRanged.isChecked) {
			GUILoadOutSectionHandler.SelectedLoadOutType prevTab = GUILoadOutSectionHandler.Get.SelectedLoadOutTab;
			GUILoadOutSectionHandler.SelectedLoadOutType newTab = GUILoadOutSectionHandler.SelectedLoadOutType.Ranged;
			ChangeLoadOutTabEventArgs args = new ChangeLoadOutTabEventArgs(newTab, prevTab);
			GUIChopShopEventManager.Get.OnChangeLoadOutTabType(this, args);
		}
	}
	
}
