/*
 * Each frame, once the player is loaded, shows whether the selected core belongs to the current
 * player or the opponent, and shows its health as text and as a bar.
 */
using UnityEngine;

public class SelectedCoreDetails : CalletorBehaviour
{
	private float mMaxHealth;
	private float mCurrentHealth;

	private UIFilledSprite mHealthSprite;
	
	private UILabel mHealthLabel;
	private UILabel mCoreLabel;

	protected override void Awake()
	{
		base.Awake();
	}
	
	// Use this for initialization
	void Start () 
	{
		mHealthSprite = transform.FindChild("Health").GetComponent<UIFilledSprite>();

		mHealthLabel = transform.FindChild("HealthLabel").GetComponent<UILabel>();
		mCoreLabel = transform.FindChild("CoreLabel").GetComponent<UILabel>();
	}

	// Update is called once per frame
	void Update () 
	{
		if (!PlayerManager.Get.IsPlayerLoaded)
		{
			return;
		}
	
		PlayerCore core = DojoManager.Get.SelectedCore;
		// With no core selected, the labels keep their last values.
		if (core != null)
		{
			if (DojoManager.Get.CurrentPlayerId == core.Player)
			{
				mCoreLabel.text =  TextManager.Get.RequestText("DOJO_INFO_CORE_PLAYER");
			}
			else
			{
				mCoreLabel.text =  TextManager.Get.RequestText("DOJO_INFO_CORE_OPPONENT");
			}
		
			mMaxHealth = core.MaxHealth;
			mCurrentHealth = core.CurrentHealth;
			
			mHealthLabel.text = mCurrentHealth.ToString ();
			// The bar fills by current health over max health; for example, 30 of 120 gives 0.25.
			mHealthSprite.fillAmount = mCurrentHealth/mMaxHealth;
		}
	}
}
