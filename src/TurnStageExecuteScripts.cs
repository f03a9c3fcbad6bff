using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Runs each bot's program in turn, one sequencer per bot, in the order of the list.
/// </summary>
public class TurnStageExecuteScripts : TurnStageBase
{
	// Bot list
	List<List<SequenceElement>> mSequenceElementsLists = new List<List<SequenceElement>>();
	
	
	// Constructors
	public TurnStageExecuteScripts(List<BotState> bots, bool isLocalPlayer)
	{
		// The idle time drops by one per bot: 2.5 s, 1.5 s, 0.5 s, then negative from the fourth
		// bot.
		float idleTime = 2.5f;
		int count = 0;
		foreach(BotState bot in bots)
		{
			List<SequenceElement> newList = new List<SequenceElement>();
			newList.AddRange(ConvertFunctionsToSequenceElements(bot, idleTime));
			mSequenceElementsLists.Add(newList);
            idleTime--;
			count++;
		}
		
		if(mSequenceElementsLists.Count > 0)
		{
			mDojoSequencer = new DojoSequencer(mSequenceElementsLists[0]);
			mSequenceElementsLists.RemoveAt(0);
		}
	}
	
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	override public bool Update()
	{
		if(DojoManager.Get.Resigned)
		{
			return true;
		}
        
        // With no bots no sequencer exists and the stage finishes at once.
        if(mDojoSequencer == null)
        {
            return true;
        }
        
		if(mDojoSequencer.Update())
		{
			if(mSequenceElementsLists.Count > 0)
			{
				// check to see if the basic challenge win condition has been met
				if(DojoManager.Get.IsChallengeMode() && DojoManager.Get.CheckForWinCondition())
				{
					return true;
				}				
				
				mDojoSequencer = new DojoSequencer(mSequenceElementsLists[0]);
				mSequenceElementsLists.RemoveAt(0);
			}
			else
			{
				return true;
			}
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
	/// Converts functions to sequence elements.
	/// </summary>
	/// <returns>
	/// The functions to sequence elements.
	/// </returns>
	/// <param name='bot'>
	/// The bot whose moves are converted.
	/// </param>
	/// <param name='idleTime'>
	/// Idle time used when the bot has no moves.
	/// </param>
	static List<SequenceElement> ConvertFunctionsToSequenceElements(BotState bot, float idleTime)
	{
		List<SequenceElement> sequenceElementList = new List<SequenceElement>();
		// In challenge mode a bot with no moves gets no elements at all, not even an idle one.
		if(!DojoManager.Get.IsChallengeMode() || bot.GetBotMoves().Count > 0)
		{
			CEMStartSequenceElement cemStartSeq = new CEMStartSequenceElement(bot);
			sequenceElementList.Add(cemStartSeq);
			
			foreach(BaseFunction func in bot.GetBotMoves())
			{
				CEMUpdateSequenceElement cemUpdateSeq = new CEMUpdateSequenceElement(func.LineNumber);
				sequenceElementList.Add(cemUpdateSeq);
				
				List<SequenceElement> tempList = new List<SequenceElement>();
				func.GenerateSequenceElements(bot, ref tempList);
				
				// Assign tags to each sequence so that they can be removed from dojo sequencer
				foreach(SequenceElement seq in tempList)
				{
					// Tagged with the bot's pool name so the bot's remaining moves can be removed
					// by RemoveSequencesWithTag.
					seq.tag = bot.BotPoolName;
				}
				
				sequenceElementList.AddRange(tempList);
			}
			
			// Generate an idle sequence element if the bot has no other functions
			if(bot.GetBotMoves().Count == 0)
			{
                IdleSequenceElement idleSeq = new IdleSequenceElement(bot, idleTime);
				sequenceElementList.Add(idleSeq);
			}
			
			CEMStopSequenceElement cemStopSeq = new CEMStopSequenceElement();
			sequenceElementList.Add(cemStopSeq);
		}

		return sequenceElementList;
	}
	
	
	static bool CheckDestination(Vector2 checkPosition)
	{		
		// Check for walls
		if(DojoManager.Get.CurrentMatchState.GetTileState((int)checkPosition.x, (int)checkPosition.y) != TileState.EMPTY)
		{
			return false;
		}
		
		// Check for bots on tile
		foreach(BotState bot in DojoManager.Get.GetCurrentBots())
		{
			if(bot.GridPosition.ToUnityVector2() == checkPosition)
			{
				return false;
			}
		}
		
		// Check for cores on tile
		foreach(PlayerCore core in DojoManager.Get.GetCurrentCores())
		{
			if(core.GridPosition.ToUnityVector2() == checkPosition)
			{
				return false;
			}
		}
		
		return true;
	}
}
