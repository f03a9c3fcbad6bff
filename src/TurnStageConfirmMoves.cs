using UnityEngine;


/// <summary>
/// Confirm moves for this turn.
/// </summary>
public class TurnStageConfirmMoves : TurnStageBase
{
	/// <summary>
	/// Constructor.
	/// </summary>
	public TurnStageConfirmMoves()
	{
		// Enter spectator camera mode.
		DojoCameraManager.Get().ActivateSpectatorCam();
		
		// Show the confirm UI.
		DojoMenuManager.Get.DisplayConfirmGUI();
	}
	
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	override public bool Update()
	{
		return false;
	}
	
	
	/// <summary>
	/// Ends the stage.
	/// </summary>
	override public void EndStage()
	{
	}
}
