using UnityEngine;



/// <summary>
/// Waits until the match is won or lost; otherwise it never finishes by itself.
/// </summary>
public class TurnStageReview : TurnStageBase
{
	/// <summary>
	/// Constructor.
	/// </summary>
	public TurnStageReview()
	{
		// Enter spectator camera mode.
		DojoCameraManager.Get().ActivateSpectatorCam();
		
		// Make sure UI is visible.
		DojoMenuManager.Get.DisplayRoundEndGUI();
	}
	
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	override public bool Update()
	{
		// If the game finished, move on!
		if(DojoManager.Get.Lost || DojoManager.Get.Won)
		{
			return true;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Ends the stage.
	/// </summary>
	override public void EndStage()
	{
	}
}
