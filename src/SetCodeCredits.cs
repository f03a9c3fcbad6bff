/*
 * Shows the player's coding credits in this UILabel through a localised format template. The label
 * is refreshed on enable and on each application pause or resume, and it is left alone while there
 * is no player.
 */
using UnityEngine;

public class SetCodeCredits : CalletorBehaviour {

#region Attributes
	private const string mTextId = "MAINMENU_CHOPSHOP_CC_LABEL";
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
		mCurrentUILabel.text = string.Format(TextManager.Get.RequestText(mTextId), PurchaseManager.Get.GetCurrentCodingCredits().ToString());
	}
#endregion
}
