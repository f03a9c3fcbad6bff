using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Opponent prep.
/// </summary>
public class TurnStageOpponentPrep : TurnStageBase
{
	/// <summary>
	/// Constructor.
	/// </summary>
	public TurnStageOpponentPrep(List<BotState> bots)
	{
		//Set up camera
		foreach (BotState bot in bots)
		{
			// The first live bot gets the camera target; each dead bot before it switches to the
			// spectator cam.
			if (bot.Alive)
			{
				DojoCameraManager.Get().ActivateModeUserSelectable("Spectator Cam");
				CodeExecutionPanel.Get().SetCemCameraTarget(bot.GetBotModel());
				break;
			}
		 
			DojoCameraManager.Get().ActivateSpectatorCam();
		}
		
		
		// Stop sentry sequences
		List<SequenceElement> sequenceElementList = new List<SequenceElement>();
		foreach(BotState bot in bots)
		{
			// Sentries are dropped at the start of the opponent's prep, with a stop animation for
			// each.
			if(bot.Alive && bot.SentryCoveredGridPositions.Count > 0)
			{
				// Clear sentry
				bot.ClearSentryMode();
				
				// Setup play stop element
				SentryStopSequenceElement sentryStopSeq = new SentryStopSequenceElement(bot);
				sequenceElementList.Add(sentryStopSeq);
			}
		}
		
		
		// Setup the dojo sequencer
		mDojoSequencer = new DojoSequencer(sequenceElementList);
	}
	
	
	/// <summary>
	/// The update method, called during each turn.
	/// </summary>
	override public bool Update()
	{
		if(mDojoSequencer != null)
		{
			if(mDojoSequencer.Update())
			{
				mDojoSequencer = null;
			}
			return false;
		}
		else
		{
		    // After the stop animations, any remaining scripted challenge steps for this stage run
		    // one per frame before the stage ends.
		    if(ChallengeManager.Get.ChallengeHelper != null && ChallengeManager.Get.ChallengeHelper.HasRemainingSteps(TurnStage.OpponentPrep))
		    {
		        ChallengeManager.Get.ChallengeHelper.Update(new Vector2(0,0),FacingDir.YPositive);
			    return false;
            }
		}
		
		return true;
	}
	
	
	/// <summary>
	/// Ends the stage.
	/// </summary>
	override public void EndStage()
	{}
}
