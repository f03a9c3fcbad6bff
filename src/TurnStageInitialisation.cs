using UnityEngine;


/// <summary>
/// Turn stage initialisation.
/// </summary>
public class TurnStageInitialisation : TurnStageBase
{
	/// <summary>
	/// Constructor.
	/// </summary>
	public TurnStageInitialisation()
	{
		// The challenge helper is prepared here, before any later stage uses it.
		if(ChallengeManager.Get.ChallengeHelper != null)
		{
			ChallengeManager.Get.ChallengeHelper.Initialise();
		}
	}
	
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	override public bool Update()
	{
		// The stage waits until the player data has loaded.
		return PlayerManager.Get.IsPlayerLoaded;
	}
	
	
	/// <summary>
	/// Ends the stage.
	/// </summary>
	override public void EndStage()
	{
	}
}
