/*
 * Label showing one weapon name of the selected bot: the Weapon when Weapon1 is set, otherwise the
 * right-hand weapon or nothing. It refreshes on each BotSelected event and on the first Update
 * after enabling.
 */
using UnityEngine;

public class SelectedWeaponName : CalletorBehaviour
{
	public bool Weapon1;
	
	private bool mIsFirstFrame = true;
	
	private UILabel mWeaponName;

	protected override void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	void Start () 
	{
		DojoManager.Get.BotSelected += OnBotSelected;

		mWeaponName = gameObject.GetComponent<UILabel>();
		mWeaponName.text = string.Empty;
	}

	private void OnBotSelected (object sender, BotSelectedArgs e)
	{
		UpdateText ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (mIsFirstFrame == true)
		{
			UpdateText();
			mIsFirstFrame = false;
		}
	}
	
	private void UpdateText ()
	{
		if (DojoManager.Get.SelectedBotState == null)
		{
			mWeaponName.text = string.Empty;
		}
		else if (Weapon1)
		{
			mWeaponName.text = DojoManager.Get.SelectedBotState.Weapon.WeaponName;
		}
		else if (DojoManager.Get.SelectedBotState.RightHandWeapon != null)
		{
			mWeaponName.text = DojoManager.Get.SelectedBotState.RightHandWeapon.WeaponName;
		}
		else
		{
			mWeaponName.text = string.Empty;
		}
	}
	
	private void OnDisable()
	{

		// Re-arms the first-frame flag, so the label is refreshed again on the first Update after
		// the next enable.
		this.mIsFirstFrame = true;
	}
}
