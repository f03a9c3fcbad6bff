/*
 * Shows the game-over screens and plays an end-of-match animation for both sides' surviving bots,
 * reporting completion once that animation finishes. The constructor works out the result and menu
 * flags from DojoManager and builds a one-element sequencer. Update drives the sequencer and
 * switches to the spectator camera at the end.
 */
using System.Collections.Generic;
using UnityEngine;


public class TurnStageGameOver : TurnStageBase
{	
	private bool mFinished = false;
	
	private MatchData mMatchData = null;

	
	/// <summary>
	/// Constructor.
	/// </summary>
	public TurnStageGameOver(MatchData matchData, bool giveCredits)
	{
		mMatchData = matchData;

        if( (DojoManager.Get.Lost && !DojoManager.Get.Resigned) || (DojoManager.Get.Won && DojoManager.Get.OpponentResigned) )
        {
            if (System.IO.File.Exists(HakitsuManager.Get.PassAndPlayFilename))
            {
            }
        }
		
		// Determine winner.
		bool won = false;
		// Only Won sets this to true, so a draw follows the lose path.
		if(DojoManager.Get.Won)
		{
			won = true;
		}
		else if(DojoManager.Get.Lost)
		{
			won = false;
		}
		else
		{
			// It's a draw.
		}
		
		if(DojoManager.Get.Resigned)
		{
			DojoCameraManager.Get().ActivateSpectatorCam();
		}
		
		bool serveOninGo = true;
		// A resignation before turn 6, or an opponent resignation before turn 7, clears this flag,
		// which is passed to the game-over menu.
		if((DojoManager.Get.Resigned && mMatchData.Turn < 6L) || 
		   (DojoManager.Get.OpponentResigned && mMatchData.Turn < 7L))
		{
			serveOninGo = false; 
		}
		
        // A resignation by either side disables rematch.
        bool disableRematch = DojoManager.Get.Resigned || DojoManager.Get.OpponentResigned;
        
        // Make sure UI is visible.
        DojoMenuManager.Get.DisplayGameOverGUI(won, serveOninGo, disableRematch);
        DojoMenuManager.Get.DisplayRoundEndGUI();
        
        // Setup up the gameplay sequence.
        SetupBotEndGameAnimations(won);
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
				// Falls through to the camera switch in the same call in which the sequence ends.
				mFinished = true;
			}
			else
			{
				return false;
			}
		}
			
		if(mFinished)
		{
			DojoCameraManager.Get().ActivateSpectatorCam();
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
	
	
	/// <summary>
	/// Setups the bot end game animations.
	/// </summary>
	/// <param name='wonMatch'>
	/// Won match.
	/// </param>
	private void SetupBotEndGameAnimations(bool wonMatch)
	{
		// Both lists hold alive bots, the current player's first and the opponent's second, and
		// both elements receive them in that order.
		List<BotState> wonBotList = mMatchData.GetAliveBotsForPlayer(DojoManager.Get.CurrentPlayerId);
		List<BotState> lostBotList = mMatchData.GetAliveBotsForPlayer(mMatchData.MatchConfig.GetOpponentId(DojoManager.Get.CurrentPlayerId));
		
		List<SequenceElement> sequenceElement = new List<SequenceElement>();
		
		if(wonMatch)
		{
			WinSequenceElement winSeq = new WinSequenceElement(wonBotList, lostBotList);
			sequenceElement.Add(winSeq);
			mDojoSequencer = new DojoSequencer(sequenceElement);
		}
		else
		{
			LoseSequenceElement loseSeq = new LoseSequenceElement(wonBotList, lostBotList);
			sequenceElement.Add(loseSeq);
			mDojoSequencer = new DojoSequencer(sequenceElement);
		}
	}
}
