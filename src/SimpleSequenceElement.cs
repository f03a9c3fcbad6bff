/*
 * Plays one named animation on a bot and finishes when it ends, optionally switching the bot back
 * to idle.
 */
using UnityEngine;



public class SimpleSequenceElement : SequenceElement
{ 
	private BotState mBot = null;
	private AnimOneShot mAnimOneShot = null;
	private bool mIsInitialised = false;
	private string mAnimName;
	private bool mIdleOnFinish = false;
	
	
	public SimpleSequenceElement(BotState bot, string animName, bool idleOnFinish)
	{
		mBot = bot;
		mAnimName = animName;
		mIdleOnFinish = idleOnFinish;
	}
	
	
	public override bool Update()
	{
		if(!mIsInitialised)
		{
				mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, mAnimName);
				mAnimOneShot.FadeIn();

				mIsInitialised = true;
				// Returning here means finishing is first checked on the next call.
				return false;
		}
		
		if(mAnimOneShot.IsFinished())
		{	
			if(mIdleOnFinish)
			{
				mBot.GetBotModel().animation.Play(ANIM_NAME_IDLE);
			}
			return true;
		}
		
		return false;
	}
}
