/*
 * Tracks which cheat entry in a list is selected, highlights it, and runs its method on request.
 */
using UnityEngine;

public class CheatListView : CalletorBehaviour
{
    private CheatListViewItem[] mListViewItems;
    private CheatListViewItem mSelectedItem;
    private Color mSelectedColor;

	#region constructors/destructors
	public CheatListView()
	{
	}
	#endregion
 
	#region monobehaviour
	protected override void Awake()
	{
		base.Awake();
		
	}
	void Start()
	{
		
	}
	#endregion
	
	#region System Methods
	/// <summary>
	/// Deselects the previous item and then colors the new one; passing null throws
	/// NullReferenceException.
	/// </summary>
	public void SelectNewItem(CheatListViewItem pSelectedItem)
	{	
		if(mSelectedItem != null)
			mSelectedItem.DeSelect();
		
		mSelectedItem = pSelectedItem;
		mSelectedItem.BackGround.color = SettingPage.Instance.ColorListViewItemSelected;
	}

    /// <summary>
    /// Needs an earlier SelectNewItem call; without one, mSelectedItem is null and this throws.
    /// </summary>
    public void InvokeCheat()
    {
        mSelectedItem.TheMethodInfo.Invoke(new object(),null);
    }
	#endregion
}
