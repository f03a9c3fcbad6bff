/*
 * A turn stage that ends a turn by advancing the match and sending it, then waits for the send
 * result. The constructor shows the challenge result GUI where needed, subscribes to
 * MatchManager's send events and starts the send. Success pays credits and reports wins; failure
 * shows a popup whose retry or cancel leads back to DoSend or out of the dojo. Update reports the
 * stage done once mFinished is set or the end-game sequence completes. Pass-and-play writes the
 * match to a file instead, and challenge mode sends nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TurnStageSendingTurn : TurnStageBase
{
	private MatchData mMatchData;
	private float mExitDojoStartTime;
	private bool mFinished;
	private bool mAttachedToSendEvents;

	/// <summary>
	/// Decided in CheckGiveCredits before every send, and acted on only when the send succeeds.
	/// </summary>
	private bool mGiveCredits;

	public TurnStageSendingTurn(MatchData matchData)
	{
		this.mMatchData = matchData;
		
		// There is a separate path if we are doing bootcamp, there are no endgames and no resending, and no secondary animations.
		if( this.mMatchData.MatchConfig.MatchMode == MatchModes.Bootcamp )
		{
			DojoMenuManager.Get.DisplayChallengeGUI( true );
			this.mFinished = true;
		}
		else
		{
			// In challenge mode only a win gets the end-game win sequence; a loss only shows the
			// challenge GUI.
			bool lWon = DojoManager.Get.CheckForWinCondition();
			if( DojoManager.Get.IsChallengeMode() )
			{
				if( lWon )
				{
					DojoMenuManager.Get.DisplayChallengeGUI( true );
					SetupBotEndGameAnimations( true );
				}
				else
				{
					DojoMenuManager.Get.DisplayChallengeGUI( false );
				}
			}
		}
			
		AttachToEvents();
		InitialiseStage();
	}
	
	public override bool Update()
	{
        if (this.mDojoSequencer != null && this.mDojoSequencer.Update())
        {
            this.mFinished = true;
        }

        if (this.mFinished)
        {
            // Unsubscribing once the stage has finished stops a later send result from reaching
            // this stage.
            DetachFromEvents();
            // Show dialog asking for a review.
            if (this.mMatchData.Turn == 3 || this.mMatchData.Turn == 4)
            {
                HakitsuManager.Get.FirstAskForReview();
            }
            return true;
        }

        return false;
	}
	
	public override void EndStage()
	{
	}
	
	private void InitialiseStage()
	{
		switch( HakitsuManager.Get.CurrentGameMode )
		{
			// Only these two modes do anything here. The match data takes the previous match state
			// when it is this player's turn, or always in pass-and-play, before the scripts are
			// copied into it.
			case HakitsuManager.GameMode.NetworkPlay:
			case HakitsuManager.GameMode.PassAndPlay:
				if( MatchManager.Get.IsCurrentPlayersTurn() || HakitsuManager.Get.CurrentGameMode == HakitsuManager.GameMode.PassAndPlay )
				{
					MatchState prevState = DojoManager.Get.PreviousMatchState;

					mMatchData.MatchState = prevState;
					SaveBotScriptsToPreviousState();
				}
				
				NextTurn();
				break;
		}
	}

	private void SaveBotScriptsToPreviousState()
	{
		// produce a state we can revert to if there was a discrepency when trying to send data.
		// no history is required if the opponent resigned, or if we lost without resigning.
		bool lNoHistoryRequired = DojoManager.Get.OpponentResigned || DojoManager.Get.Lost && !DojoManager.Get.Resigned; 
		if( lNoHistoryRequired )
		{
			return;                      
		}
		
		List<BotState> currentBotStates = DojoManager.Get.CurrentMatchState.CurrentBots;
		List<BotState> previousBotStates = this.mMatchData.MatchState.CurrentBots;
		
		// Both lists are indexed with the same i, so the current and previous states must list
		// bots in the same order, and the current list must be at least as long.
		for( int i=0; i<previousBotStates.Count; ++i )
		{
			if( currentBotStates[i].Player == this.mMatchData.CurrentPlayerId )
			{
				// need to deep copy arrays
				previousBotStates[i].BotMoves = currentBotStates[i].BotMoves.Clone();
			}  
			else
			{
				// must never write to this structure - we don't have any information about how the opponent entered their code.
				// the only reason is to erase the first move, so that opponent can always start on first turn
				previousBotStates[i].BotMoves = new BotScript();
			}
		}
	}
	
	private void NextTurn()
	{
        // Challenge mode neither advances the turn nor sends anything.
        if (DojoManager.Get.IsChallengeMode())
            return;

		if( MatchManager.Get.IsCurrentPlayersTurn() || HakitsuManager.Get.CurrentGameMode == HakitsuManager.GameMode.PassAndPlay )
		{
			// Turn and current player change before saving or sending, so the stored match already
			// belongs to the opponent: turn 4 of player A becomes turn 5 of player B.
			this.mMatchData.Turn++;
			if( false == DojoManager.Get.IsChallengeMode() )
			{
				string otherPlayerId = mMatchData.GetOtherPlayerId( mMatchData.CurrentPlayerId );
				this.mMatchData.CurrentPlayerId = otherPlayerId;
			}
			
			if( HakitsuManager.Get.CurrentGameMode == HakitsuManager.GameMode.PassAndPlay )
			{
				Serialization.ToFile<MatchData>( this.mMatchData, HakitsuManager.Get.PassAndPlayFilename );
				
				this.mFinished = true;
			}
			else
			{
				DoSend();	
			}
		}
		else
		{
			// When it isn't this player's turn, the data is sent with turn and player unchanged.
			DoSend();
		}
	}
	
	private void CheckGiveCredits()
	{
		// Credits are considered only once the match has ended, and only for a match still Open.
		// Early resignations cancel them: resigning before turn 6, or the opponent resigning
		// before turn 7, counted after NextTurn's increment.
		if( DojoManager.Get.Won || DojoManager.Get.Lost )
		{
			this.mGiveCredits = ( this.mMatchData.HakitsuMatchStatus == HakitsuStatus.Open );
			
			if( DojoManager.Get.Resigned && this.mMatchData.Turn < 6 ||
			    DojoManager.Get.OpponentResigned && this.mMatchData.Turn < 7 )
			{
                this.mGiveCredits = false;
            }
        }
    }

    private void DoSend()
	{
		// The sending popup stays up until success or failure hides it, and credits are
		// re-evaluated on every attempt, retries included.
		MessageBox.Show( TextManager.Get.RequestText("POPUP_SENDINGDATA"), false, false, new Vector3(), MessageBox.Anchor.Center, 600, 180 );
		CheckGiveCredits();
		if( DojoManager.Get.Won )
		{
			if( DojoManager.Get.OpponentResigned == true )
			{
				MatchManager.Get.SendEndMatch( this.mMatchData, true );
			}
			else
			{
				MatchManager.Get.SendWon( this.mMatchData );
			}
		}
		else if( DojoManager.Get.Lost )
		{
			if( DojoManager.Get.Resigned == true )
			{
				MatchManager.Get.SendResign( this.mMatchData );
			}
			else
			{
				MatchManager.Get.SendEndMatch(this.mMatchData, false);
			}
		}
		else
		{
			MatchManager.Get.SendTurn(this.mMatchData);
		}
	}

	private void AttachToEvents()
	{
		MatchManager.Get.SendMoveSucceeded += HandleSendMoveSucceeded;
		MatchManager.Get.SendMoveFailed += HandleSendMoveFailed;
	}

	private void DetachFromEvents()
	{
		MatchManager.Get.SendMoveSucceeded -= HandleSendMoveSucceeded;
		MatchManager.Get.SendMoveFailed -= HandleSendMoveFailed;
	}

	private void AttachToSendEvents()
	{
		// The flag keeps repeated failures from subscribing the popup handlers twice; retry and
		// cancel detach before acting, so the next failure subscribes again.
		if( false == this.mAttachedToSendEvents )
		{
			PopUpManager.Get.SendCancel += this.HandleSendCancel;
			PopUpManager.Get.SendRetry += this.HandleSendRetry;
			this.mAttachedToSendEvents = true;
		}
	}
	
	private void DetachFromSendEvents()
	{
		if( true == this.mAttachedToSendEvents )
		{
			PopUpManager.Get.SendCancel -= this.HandleSendCancel;
			PopUpManager.Get.SendRetry -= this.HandleSendRetry;
			this.mAttachedToSendEvents = false;
		}
	}

	private void HandleSendMoveFailed (object sender, EventArgs e)
	{
		MessageBox.Hide();
		AttachToSendEvents();
		PopUpManager.Get.ShowPopUp( PopUpManager.PopUpType.SendFailed );
	}

	private void HandleSendRetry (object sender, EventArgs e)
	{
		PopUpManager.Get.HidePopUp( PopUpManager.PopUpType.SendFailed );
		DetachFromSendEvents();
		DoSend();
	}

	private void HandleSendCancel (object sender, EventArgs e)
	{
		PopUpManager.Get.HidePopUp( PopUpManager.PopUpType.SendFailed );
		// All subscriptions are dropped here rather than in Update, because cancelling leaves the
		// dojo without marking the stage finished.
		DetachFromSendEvents();
		DetachFromEvents();
		HakitsuManager.Get.LeaveDojo();
	}
	
	private void HandleSendMoveSucceeded (object sender, EventArgs e)
	{
		// Credits are paid only after a send has succeeded.
		if( mGiveCredits )
		{
			DojoManager.Get.GiveCredits();
		}
		if( DojoManager.Get.Won )
		{
			LeaderboardsManager.Get.ReportWin( DojoManager.Get.GetCodingStyle(), mMatchData.MatchConfig.ArenaName );
			AchievementsManager.Get.ReportWin( DojoManager.Get.GetCodingStyle() );
		}
		
		MessageBox.Hide();
		this.mFinished = true;
	}
	
	private void SetupBotEndGameAnimations( bool wonMatch )
	{
		// Only alive bots take part, and both the win and the lose element get the same two lists,
		// the local player's bots first.
		List<BotState> LocalPlayerBots = this.mMatchData.GetAliveBotsForPlayer( this.mMatchData.CurrentPlayerId );
		List<BotState> LocalOpponentBots = this.mMatchData.GetAliveBotsForPlayer( this.mMatchData.MatchConfig.GetOpponentId( this.mMatchData.CurrentPlayerId ) );
		
		List<SequenceElement> ltSequenceElements = new List<SequenceElement>();
		if( wonMatch )
		{
			WinSequenceElement winSE = new WinSequenceElement( LocalPlayerBots, LocalOpponentBots );
			ltSequenceElements.Add( winSE );
			
			this.mDojoSequencer = new DojoSequencer( ltSequenceElements );
		}
		else
		{
			LoseSequenceElement loseSE = new LoseSequenceElement( LocalPlayerBots, LocalOpponentBots );
			ltSequenceElements.Add( loseSE );
			
			this.mDojoSequencer = new DojoSequencer( ltSequenceElements );
		}

	}
}
