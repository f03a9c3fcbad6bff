/*
 * Writes the player's current bytes balance into this UILabel through a localised format template.
 * It refreshes when enabled and when the application pauses or resumes, and it does nothing until
 * a player exists.
 */
using UnityEngine;

public class SetBytesCredits : CalletorBehaviour {

	#region Attributes
	private const string mTextId = "MAINMENU_CHOPSHOP_BC_LABEL";
	private UILabel mCurrentUILabel;
	#endregion
		
	#region Overrides
	// Use this for initialization
	protected override void Awake () 
	{
		base.Awake();
		mCurrentUILabel = base.GetComponent<UILabel>();
	}

	private void OnEnable()
	{
		UpdateLable();
	}

	private void OnApplicationPause(bool paused)
	{
		UpdateLable();
	}

	public void UpdateLable()
	{
		if (PlayerManager.Get.HavePlayer() == false)
		{
			return;
		}

		if (mCurrentUILabel == null)
		{
			mCurrentUILabel = base.GetComponent<UILabel>();
		}
		mCurrentUILabel.text = string.Format(TextManager.Get.RequestText(mTextId), PurchaseManager.Get.GetCurrentBytes().ToString());
	}
	#endregion
}
