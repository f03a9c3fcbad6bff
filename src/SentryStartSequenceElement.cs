/*
 * Plays a bot's sentry start animation under the heel camera. Once the animation ends, it puts the
 * bot in sentry mode and loops an idle pose.
 */
using System;
using UnityEngine;



public class SentryStartSequenceElement : SequenceElement
{
	private BotState mBot = null;
	
	private AnimOneShot mAnimOneShot = null;
	
	private bool mIsSequenceInitialised = false;
	
	
	public SentryStartSequenceElement(BotState bot)
	{
		mBot = bot;
	}
	
	
	public override bool Update()
	{
		
		// Initialisation
		if(!mIsSequenceInitialised)
		{
			// activate heelcam and set the current bot to the moving bot
			DojoCameraManager.Get().ActivateModeHeelCam(mBot, 0);
		
			
			if(mBot.Weapon.Range <= 1)
			{
				mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, "sentryStartMelee");
			}
			else if(mBot.Weapon.Range > 1)
			{
				mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, "sentryStartMelee");
			}

			// There is no early return here, so the finish check below runs in the same call.
			mAnimOneShot.FadeIn();
			
			mIsSequenceInitialised = true;
		}
		
		if(mAnimOneShot.IsFinished())
		{
			// Sentry mode is set only after the start animation completes.
			mBot.SetSentryMode();
			
			if(mBot.Weapon.Range <= 1)
			{				
				mBot.GetBotModel().animation.Play("sentryIdleMelee");
			}
			else if(mBot.Weapon.Range > 1)
			{
				mBot.GetBotModel().animation.Play("sentryIdleMelee");
			}
			
			return true;
		}
		
		return false;
	}
}
