/*
 * Plays the bot's "doh" clip once and returns the bot to idle when the clip ends; the first call
 * starts the clip and later calls poll for its end.
 */
using UnityEngine;

public class ErrorSequenceElement : SequenceElement
{
	private BotState mBot;
	private AnimOneShot mAnimOneShot;
	private bool mIsInitialised;
	
	public ErrorSequenceElement(BotState bot)
	{
		mBot = bot;
	}
	
	public override bool Update()
	{
		if(!mIsInitialised)
		{
			mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, "doh");
			
			// Start the animation
			mAnimOneShot.FadeIn();
			mIsInitialised = true;
			return false;
		}
		
		if(mAnimOneShot.IsFinished())
		{
			mBot.GetBotModel().animation.Play(ANIM_NAME_IDLE);
			return true;
		}
		
		return false;
	}
}
