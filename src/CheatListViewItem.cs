/*
 * One clickable row of the cheat list, bound to a reflected method whose name it displays. NewItem
 * must run before OnClick or DeSelect, because it finds the child label, background and widgets
 * and records the parent list. A click is handed to the parent, which recolors both the old and
 * the new selection.
 */
using UnityEngine;
using System.Reflection;

public class CheatListViewItem : CalletorBehaviour
{
    
	#region Private Properties
    private UILabel mDescription;
	private UISlicedSprite mBackGround;
	#endregion
    
    #region Protected Properties
    private CheatListView mParent;
    private Color mNotSelectedColor;
    private MethodInfo mMethodInfo;
    private UIWidget[] mChildWidgets;
    #endregion
    
	#region Public Properties
	public UISlicedSprite BackGround
	{
		get{ return mBackGround; }
	}
	public MethodInfo TheMethodInfo
	{
		get{ return mMethodInfo; }
	}
	#endregion

	#region Constructor
	public CheatListViewItem()
	{
	}
	#endregion
 
	#region MonoBehavior
	protected override void Awake()
	{
		base.Awake();
        
	}
    private void Start()
    {
        
    }
	#endregion
	
    #region Logic
    public void OnClick()
    {
        // Make sure this gui element is visible
        foreach (var lWidget in mChildWidgets)
        {
            if (lWidget.panel.IsVisible(lWidget) == false)
            {
                return;
            }
        }
        mParent.SelectNewItem(this);
    }
    public void DeSelect()
    {
        mBackGround.color = mNotSelectedColor;
    }
    
    #endregion
    
    #region System Methods
    public void NewItem(MethodInfo pMethodInfo, CheatListView pParent)
    {
        mChildWidgets = GetComponentsInChildren<UIWidget>();
        mDescription = GetComponentInChildren<UILabel>();
        mBackGround = GetComponentInChildren<UISlicedSprite>();
		// Captured before any selection, so DeSelect can restore the original background color.
		mNotSelectedColor = mBackGround.color;
        mMethodInfo = pMethodInfo;
        mDescription.text = pMethodInfo.Name;
        mParent = pParent;
    }
    #endregion
}
