/*
 * Plays a bot's sentry stop animation, chosen by weapon range, then returns the bot to idle.
 */
using System;
using UnityEngine;



public class SentryStopSequenceElement : SequenceElement
{
	private const string SENTRYSTOPMELEE_ANIM_STRING = "sentryStopMelee";
	private const string SENTRYSTOPRANGE_ANIM_STRING = "sentryStopRange";
	
	private BotState mBot = null;
	
	private AnimOneShot mAnimOneShot = null;
	
	private bool mIsSequenceInitialised = false;
	
	public SentryStopSequenceElement(BotState bot)
	{
		mBot = bot;
	}
	
	public override bool Update()
	{
		if(!mIsSequenceInitialised)
		{
            // A range above 1 picks the ranged stop clip, and a range of exactly 1 picks the melee
            // clip.
            if (mBot.Weapon.Range > 1)
            {
                mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, SENTRYSTOPRANGE_ANIM_STRING);
            }
            else if (mBot.Weapon.Range == 1)
            {
                mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, SENTRYSTOPMELEE_ANIM_STRING);
            }

            mAnimOneShot.FadeIn();
            mIsSequenceInitialised = true;
			return false;
		}
		
		// FadeIn is reissued each call until the one-shot reports it has started; only then is
		// finishing checked.
		if(!mAnimOneShot.HasStarted())
		{		
			mAnimOneShot.FadeIn();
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
