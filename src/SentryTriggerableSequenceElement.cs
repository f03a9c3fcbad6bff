using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sentry triggerable sequence element.
/// Allows children sequence elements to check for and trigger sentry mode.
/// </summary>
public abstract class SentryTriggerableSequenceElement : SequenceElement
{
	// Sentry triggerable sequence element variables
	public BotState mBot = null;
	public bool mIsSequenceInitialised = false;

	// Animation one shot
	public AnimOneShot mAnimOneShot = null;

	// Reaction sequence
	public DojoSequencer mDojoSequencer = null;
	public List<BotState> mSentryAttackerBots = null;
	public bool mSentryActivated = false;
	
	
	/// <summary>
	/// Triggers any reaction code.
	/// </summary>
	/// <param name='reactionSequences'>
	/// the reaction sequence list.
	/// </param>	
	public void TriggerReactionCode(List<SequenceElement> reactionSequences)
	{}
	
	
	/// <summary>
	/// Checks for sentry, for a given grid position.
	/// </summary>
	/// <param name='position'>
	/// the position to check for sentry.
	/// </param>
	public void CheckForSentry(Vector2 position)
	{
    	// Every bot guarding the position is cleared and collected, so each sentry fires at most
    	// once even if several cover the same tile.
    	mSentryAttackerBots = new List<BotState>();
		foreach(BotState bot in DojoManager.Get.GetCurrentBots())
		{
			if(bot.CheckSentryLocation(position))
			{
				bot.ClearSentryMode();
				mSentryAttackerBots.Add(bot);
				mSentryActivated = true;
			}
		}
	}
}
