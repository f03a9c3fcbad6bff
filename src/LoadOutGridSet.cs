/*
 * Collects the grid items and checkboxes under one set, so their radio-button root can be
 * repointed in one call and an item can be selected by name or id.
 */
using UnityEngine;


public class LoadOutGridSet : CalletorBehaviour
{
	public GUILoadOutGridItem[] GridItems;
	[IgnoreValidation] public int ContainerId;
	
	private UICheckbox[] mCheckBoxes;
	
	protected override void Awake ()
	{
		base.Awake ();
		
		// Replaces any inspector-assigned array with all child items, inactive ones included.
		GridItems = GetComponentsInChildren<GUILoadOutGridItem>(true);
		mCheckBoxes = GetComponentsInChildren<UICheckbox>(true);
	}
	
	public void UpdateRadioButtonsRoots(Transform trans) {
		foreach(UICheckbox checkBox in mCheckBoxes) {
			checkBox.radioButtonRoot = trans;
		}
	}
	
	public void SelectFirstItemOnSet() {
		// An empty set makes this index throw.
		GridItems[0].ForceClickLoadOutItem();
	}
	
	/// <summary>
	/// Matches the body-part prefab name first, then the loadout item id. The search stops at the
	/// first unassigned item, so items after it are never checked.
	/// </summary>
	public bool FindAndSelect(string lookFor) {
		foreach(GUILoadOutGridItem item in GridItems) {
			if(item.IsAssigned) {
				if(item.BodyPartPrefabname.Equals(lookFor)) {
					item.ForceClickLoadOutItem();
					return true;
				}
				else if(item.AssignedLoadOutItemId.Equals(lookFor)) {
					item.ForceClickLoadOutItem();
					return true;
				}
			}
			else {
				return false;
			}
		}
		return false;
	}
}
