/*
 * Turns a bot left or right. When sentries cover its tile, it instead runs a nested sequence of
 * the turn followed by each sentry's reaction. The first Update chooses the path through
 * CheckForSentry, which clears the covering bots' sentry mode and collects them. Later calls drive
 * either the nested sequencer or the plain turn animation. A completed turn updates the bot's
 * facing value and model rotation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



public class TurnSequenceElement : SentryTriggerableSequenceElement
{	
    private enum TurnDirection
	{
		NotSet,
		Left,
		Right
	}
	
	private TurnDirection mTurnDirection = TurnDirection.NotSet;
	
	
	public TurnSequenceElement(BotState bot, string turnDirection)
	{
        mBot = bot;


        // Any string other than "left" or "right" leaves the direction as NotSet.
        if (turnDirection == "left")
		{
			mTurnDirection = TurnDirection.Left;
		}
		else if(turnDirection == "right")
		{
			mTurnDirection = TurnDirection.Right;
		}
	}
	
	
	public override bool Update()
	{
		if(!mIsSequenceInitialised)
		{
            CheckForSentry(mBot.GridPosition.ToUnityVector2());
            if (mSentryActivated)
			{
				SetupSentrySequence(mTurnDirection);
			}
			else
			{
			    SetupStandardAnimation(mTurnDirection);
			}
										
			mIsSequenceInitialised = true;
		}
		
		if(mSentryActivated)
		{
			if(mDojoSequencer.Update())
			{
                // The kill check runs once all sentry reactions have finished.
                mBot.CheckKill();
				return true;
			}
		}
		else
		{
			if(mAnimOneShot.IsFinished())
			{
                ResetBotAnimationToIdle(mTurnDirection);
				return true;
			}
		}
		
		return false;
	}
	
	
	private void SetupSentrySequence(TurnDirection direction)
	{
		List<SequenceElement> sequenceElementList = new List<SequenceElement>();
		
		string direct = null;
		if(direction == TurnDirection.Left)
		{
			direct = "left";
		}
		else
		{
			direct = "right";
		}
		
		// The nested list holds a new turn element for the same bot first, so the turn plays
		// before any sentry reacts.
		TurnSequenceElement turnSeq = new TurnSequenceElement(mBot, direct);
		sequenceElementList.Add(turnSeq);
		
		foreach(BotState bot in mSentryAttackerBots)
		{
            // A range above 1 with a projectile uses the event-driven ranged reaction, and without
            // one the reaction that starts with the attack; any other range uses the melee
            // reaction.
            if (bot.Weapon.Range > 1)
            {
                if (!bot.Weapon.IsRangedWeaponWithoutProjectile())
                {
                    SentryRangedReactSequenceElement reactSeq = new SentryRangedReactSequenceElement(bot);
                    sequenceElementList.Add(reactSeq);
                }
                else
                {
                    SentryRangedNonCollitionTriggerdReactSequenceElement reactSeq = new SentryRangedNonCollitionTriggerdReactSequenceElement(bot);
                    sequenceElementList.Add(reactSeq);
                }
            }
            else
            {
                SentryMeleeReactSequenceElement reactSeq = new SentryMeleeReactSequenceElement(bot);
                sequenceElementList.Add(reactSeq);
            }
		}
		
		mDojoSequencer = new DojoSequencer(sequenceElementList);
	}
	
	
	private void SetupStandardAnimation(TurnDirection direction)
	{
		// Play the appropriate anim
		if(direction == TurnDirection.Left)
		{
			mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, "turnLeft");
		}
		else if(direction == TurnDirection.Right)
		{
			mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, "turnRight");
		}

		mAnimOneShot.FadeIn();
	}
	
	
	private void ResetBotAnimationToIdle(TurnDirection direction)
	{
		mBot.GetBotModel().animation.Play(ANIM_NAME_IDLE);
		
		// Change the facing direction variable
		if(direction == TurnDirection.Left)
		{
            mBot.FacingDirection++;
			
			// Facing wraps within 0 to 3. Turning left from 3 gives 4, and subtracting 4 gives 0;
			// turning right from 0 gives -1, and adding 4 gives 3.
			if((int)mBot.FacingDirection > 3)
			{
                mBot.FacingDirection -= 4;
			}
		}
		else if(direction == TurnDirection.Right)
		{
            mBot.FacingDirection--;
			
			if((int)mBot.FacingDirection < 0)
			{
                mBot.FacingDirection += 4;
			}
		}
		
		// Set the correct new rotation...
        mBot.GetBotModel().transform.localEulerAngles = BotState.ConvertFacingToRotation(mBot.FacingDirection);
	}
}
