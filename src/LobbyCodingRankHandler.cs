/*
 * Shows the player's coding rank as an icon and a localised label, refreshing when enabled or, if
 * the player is not loaded yet, once PlayerManager reports the load.
 */
using UnityEngine;

public class LobbyCodingRankHandler : CalletorBehaviour
{
	public UISprite CodeLevelIcon;
	public UILabel CodeLevelLabel;
	
	protected override void Awake() {
		base.Awake();
	}
	
	// Use this for initialization
	void Start () {
	}
	
	void OnEnable() {
		
		if(PlayerManager.Get.IsPlayerLoaded)
		{
			RefreshCodeLevel();
		}
		else
		{
			PlayerManager.Get.PlayerLoaded += HandlePlayerManagerGetPlayerLoaded;
		}
	}
	
	void OnDisable() {
		// Removing a handler that was never added has no effect, so this works the same whether or
		// not OnEnable subscribed.
		PlayerManager.Get.PlayerLoaded -= HandlePlayerManagerGetPlayerLoaded;
	}
	
	void HandlePlayerManagerGetPlayerLoaded (object sender, System.EventArgs e)
	{
		RefreshCodeLevel();
	}

	private void RefreshCodeLevel()
	{
		if(PlayerManager.Get == null)
			return;
		
		if(PlayerManager.Get.CurrentSaveData == null)
			return;
		
		// Each of the four ranks maps to a sprite and a text key; any other value leaves the icon
		// and label unchanged.
		switch(PlayerManager.Get.CurrentSaveData.CodingRank)
		{
			case CodingStyle.CodeFinger: {
				CodeLevelIcon.spriteName = "IconBeginner";
				CodeLevelLabel.text = TextManager.Get.RequestText("CODING_LEVEL_BEGINNER_NAME");
			} break;
			case CodingStyle.AutoCompleteBoost: {
				CodeLevelIcon.spriteName = "IconJuniorCoder";
				CodeLevelLabel.text = TextManager.Get.RequestText("CODING_LEVEL_JUNIOR_CODER_NAME");
			} break;
			case CodingStyle.AutoComplete: {
				CodeLevelIcon.spriteName = "IconCoder";
				CodeLevelLabel.text = TextManager.Get.RequestText("CODING_LEVEL_CODER_NAME");
			} break;
			case CodingStyle.FreeCoding: {
				CodeLevelIcon.spriteName = "IconHacker";
				CodeLevelLabel.text = TextManager.Get.RequestText("CODING_LEVEL_HACKER_NAME");
			} break;
		}
	}
}
