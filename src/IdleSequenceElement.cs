using UnityEngine;

/// <summary>
/// Holds a bot in idle for a set time.
/// </summary>
public class IdleSequenceElement : SequenceElement
{
	private BotState mBot;
	private bool mIsInitialised;
	private float mSecondsToWait;
	
	public IdleSequenceElement(BotState bot, float secondsToWait)
	{
		mBot = bot;
		mSecondsToWait = secondsToWait;
	}
	
	public override bool Update()
	{
		// If the bot isn't alive, no need to process this turn.
		if(!mBot.Alive)
			return true;
		
		if(!mIsInitialised)
		{
			mBot.GetBotModel().animation.Play(ANIM_NAME_IDLE);
			mIsInitialised = true;
			return false;
		}
		
		// -1 check for only one idle in click and move.	
		if(mSecondsToWait < 0)
			return true;
		
		// Only wait for the specified amount of time and update.
		mSecondsToWait 	-= Time.smoothDeltaTime;
		
		// Wait until the seconds to wait gets completed.
		return false;
	}
}
