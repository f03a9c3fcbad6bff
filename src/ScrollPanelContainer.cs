/*
 * Holds one page of a scrolling challenge list, with the page's items and its page-indicator dot.
 * Awake looks up the dot and collects the child items, stamping each with this container's
 * ShortName. The items later pass that name to ChallengeManager.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ScrollPanelContainer : CalletorBehaviour 
{
	private const string mUnSelectedDotName = "unselectedPage";
	private const string mSelectedDotName = "selectedPage";	
	
	[IgnoreValidationAttribute]
	public int ContainerId;
	public string Name;
	public string ShortName;
	
	private List<ScrollPanelItem> mItems = new List<ScrollPanelItem>();
	private GameObject mDotGameObject;
	private UISprite mDotSprite;
	private UILabel mNameLabel;
	private UILabel mIdNameLabel;
	
	public List<ScrollPanelItem> Items
	{
		get
		{
			return mItems;
		}
	}	
	
	protected override void Awake()
	{
		Initialise();
		ScrollPanelItem[] items = gameObject.GetComponentsInChildren<ScrollPanelItem>();
		foreach (ScrollPanelItem item in items)
		{
			item.CollectionName = ShortName;
			mItems.Add(item);
		}
		
		base.Awake();
	}
	
	// Use this for initialization
	void Start() 
	{
	
	}
	
	// Update is called once per frame
	void Update() 
	{
	
	}
	
	public void UnSelectedPage()
	{
		mDotSprite.spriteName = mUnSelectedDotName;
	}
	
	/// <summary>
	/// Only switches this page's dot to the selected sprite; callers clear other pages through
	/// UnSelectedPage.
	/// </summary>
	public void ChangePage()
	{
		SelectedPage();
	}
	
	private void SelectedPage()
	{
		mDotSprite.spriteName = mSelectedDotName;
	}	
	
	private void Initialise()
	{
		InitialiseDots();	
	}
	
	private void InitialiseDots()
	{
		string DotName = "DotGameObject";
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(DotName);
		stringBuilder.Append(ContainerId);
		// With ContainerId 3, the name searched is "DotGameObject3"; if no object is found, the
		// sprite stays null.
		mDotGameObject = GameObject.Find(stringBuilder.ToString());
		if (mDotGameObject != null)
		{
			mDotSprite = mDotGameObject.GetComponent<UISprite>();
		}
	}
}
