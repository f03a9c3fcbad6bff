/// <summary>
/// Do not attach this script to something during run time. Only use it in editor mode in the Inspector.
/// </summary>
public class SetTopBarLabels : CalletorBehaviour
{
	
	#region enums
	
	/// <summary>
	/// Picks which purchase count the label shows; NONE leaves the label untouched in both Awake
	/// and UpdateLabels.
	/// </summary>
	public enum TopBarLabelType
	{
		NONE,
		CREDITS,
		BYTES
	}
	
	#endregion
	
	#region private members
	
	private const string mCodeCreditsTextID	= "TOP_BAR_CREDITS";
	private const string mBytesTextID		= "TOP_BAR_BYTES";
	private const string mVictoriesTextID	= "TOP_BAR_VICTORIES";
	private const string mDefeatsTextID		= "TOP_BAR_DEFEATS";
	
	#endregion
	
	#region public members
	
	public TopBarLabelType TopBarlabelType;
	/// <summary>
	/// When true, Awake leaves the parent's position to the anchors.
	/// </summary>
	public bool IsThisScreenManagedByAnchors;
	
	#endregion
	
	#region private members
	
	private UILabel mCurrentUILabel;
	
	#endregion
	
	#region event handlers
	
	protected override void Awake()
	{
		base.Awake();
        mCurrentUILabel = GetComponent<UILabel>();
        // Without a UILabel, or when anchors manage the screen, the label is neither moved nor
        // made pixel perfect.
        if (mCurrentUILabel == null || IsThisScreenManagedByAnchors == true)
        {
            return;
        }
        var parent = mCurrentUILabel.transform.parent.transform;
        switch (TopBarlabelType)
        {
            case TopBarLabelType.CREDITS:
                parent.localPosition = new UnityEngine.Vector3(-350,0,0);
                break;
            case TopBarLabelType.BYTES:
                parent.localPosition = new UnityEngine.Vector3(-100,0,0);
                break;
            default:
                break;
        }
        mCurrentUILabel.MakePixelPerfect();
	}
    
    void OnEnable()
    {
        // The label refreshes whenever it is enabled and again when the app pauses or resumes.
        UpdateLabels();
    }
	
	private void OnApplicationPause(bool paused)
	{
		UpdateLabels();
	}

	#endregion

	#region public methods

	
	public void UpdateLabels()
	{
        if (mCurrentUILabel == null)
        {
            return;
        }

		switch(TopBarlabelType)
		{
			case TopBarLabelType.CREDITS:
                    // If the purchase manager, the player manager or the current purchases are
                    // missing, the existing text is left as it is.
                    if (PurchaseManager.Get == null || PlayerManager.Get == null || PlayerManager.Get.CurrentPurchases == null)
				    {
					    return;
				    }
				    // The localised template receives the count as its first format argument: a
				    // template containing {0} with 12 credits yields the text with 12 in its
				    // place.
				    mCurrentUILabel.text = string.Format(TextManager.Get.RequestText(mCodeCreditsTextID),
					    PurchaseManager.Get.GetCurrentCodingCredits().ToString());
				    break;
			case TopBarLabelType.BYTES:
                    if (PurchaseManager.Get == null || PlayerManager.Get == null || PlayerManager.Get.CurrentPurchases == null)
				    {
					    return;
				    }
				    mCurrentUILabel.text = string.Format(TextManager.Get.RequestText(mBytesTextID), 
					    PurchaseManager.Get.GetCurrentBytes().ToString());
				    break;
			default:
				break;
		}
	}
	
	#endregion
}
