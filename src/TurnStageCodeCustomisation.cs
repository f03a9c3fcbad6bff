using System;
using UnityEngine;


/// <summary>
/// Code customisation for this turn.
/// </summary>
public class TurnStageCodeCustomisation : TurnStageBase
{	
	private TurnStage mTurnStage;
	
	private bool mFinished = false;

	private bool mEnding = false;

	
	
	/// <summary>
	/// Constructor.
	/// </summary>
	public TurnStageCodeCustomisation()
	{
		// Subscribed here and removed in the handler, so each instance finishes on the first
		// slide-out only.
		DojoManager.Get.SlideOutCompleted += HandleSlideOutCompleted;
		
		// Make sure UI is rising if not already set as visible.
		if(!DojoMenuManager.Get.IsCodePanelVisible)
		{
			DojoMenuManager.Get.SlideInUi();
		}
				
		// Activate camera mode
		DojoCameraManager.Get().ActivateModeCodeCustomisation();

		CalletorAnalytics.CodingStart();

		// Check if this player has any bots.
		if(!DojoManager.Get.IsChallengeMode() && DojoManager.Get.aMatchDataDoNotUse.GetAliveBotsForPlayer(DojoManager.Get.CurrentPlayerId).Count == 0)
		{
			// A player with no live bots outside challenge mode skips coding; the slide-out still
			// has to complete before Update reports done.
			EndStage();
		}
	}
	
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	override public bool Update()
	{				
		// mEnding stops a resign from starting the slide-out and analytics end twice.
		if(!mEnding && DojoManager.Get.Resigned)
		{
			EndStage();
		}

		// Set only by the slide-out handler.
		return mFinished;
	}
	
	
	/// <summary>
	/// Ends the stage.
	/// </summary>
	override public void EndStage()
	{			
		DojoMenuManager.Get.SlideOutUi();
	    
		mEnding = true;

		CalletorAnalytics.CodingEnd();

	}
	
	
	/// <summary>
	/// Handles the execute pressed event.
	/// </summary>
	public void HandleExecutePressed()
	{
		EndStage();
	}
	
	
	/// <summary>
	/// Handles the slide out completed event.
	/// </summary>
	/// <param name='sender'>
	/// Sender.
	/// </param>
	/// <param name='e'>
	/// E.
	/// </param>
	private void HandleSlideOutCompleted(object sender, System.EventArgs e)
	{
		DojoManager.Get.SlideOutCompleted -= HandleSlideOutCompleted;
		mFinished = true;
	}

	public bool IsEnding()
	{
		return mEnding;
	}
}
