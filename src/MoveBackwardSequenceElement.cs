/*
 * Steps a bot one grid cell against its facing direction; Update is called repeatedly until it
 * returns true. The first call picks the camera, then does one of two things. It plays a walk, or
 * a "doh" if the cell is not valid. Or, when the cell sets off a sentry, it builds a nested
 * DojoSequencer of a fresh copy of this move plus one react element per sentry attacker. Later
 * calls poll that animation or sequencer.
 */
using UnityEngine;
using System.Collections.Generic;

//walk backwards one space
public class MoveBackwardSequenceElement : SentryTriggerableSequenceElement
{
    private const string WALKBACK_ANIM_STRING = "walkBackwards";
    
    //constructor passing in bot state of bot that is executing the action
    public MoveBackwardSequenceElement( BotState bot)
    {
        mBot = bot;
    }

    //triggered by the BotSequence to run this action
    override public bool Update()
    {
        if( mIsSequenceInitialised == false )
        {
			// Bots owned by the current player get "Debug Cam"; every other bot gets "Spectator
			// Cam".
			string cameraMode = "Debug Cam";
			if( mBot.Player != DojoManager.Get.CurrentPlayerId )
			{
				cameraMode = "Spectator Cam";
			}			
			DojoCameraManager.Get( ).ActivateModeUserSelectable( cameraMode );

            Vector2 facingDirection = BotState.ConvertFacingDirectionToMoveVector( mBot );

			// walk "backwards" is opposite of our direction.
            Vector2 destination = mBot.GridPosition.ToUnityVector2() - facingDirection;
			// Example: a bot at (3,4) with facing vector (0,1) is checked against (3,3); the
			// mSentryActivated flag read next picks the path.
			CheckForSentry( destination );
            if (mSentryActivated)
            {

                List<SequenceElement> reactionSequence = new List<SequenceElement>();
                // The fresh copy goes first in the list and makes the actual step when the nested
                // sequencer runs it.
                MoveBackwardSequenceElement mainReactionCode = new MoveBackwardSequenceElement(mBot);
                reactionSequence.Add(mainReactionCode);

                // The grid position sits on the destination while reactions are triggered and
                // react elements are built, because the melee react constructor fetches its victim
                // from current positions; the bot is moved back after the loop so the fresh copy
                // starts from the original cell.
                mBot.Move(-facingDirection);
                TriggerReactionCode(reactionSequence);

                int count = 0;
                foreach (BotState sentryAttacker in mSentryAttackerBots)
                {
                    if (sentryAttacker.Weapon.Range > 1)
                    {
                        if (sentryAttacker.Weapon.IsRangedWeaponWithoutProjectile() == false)
                        {
                            SentryRangedReactSequenceElement ranged = new SentryRangedReactSequenceElement(sentryAttacker);
                            reactionSequence.Add(ranged);
                        }
                        else
                        {
                            SentryRangedNonCollitionTriggerdReactSequenceElement ranged = new SentryRangedNonCollitionTriggerdReactSequenceElement(sentryAttacker);
                            reactionSequence.Add(ranged);
                        }
                    }
                    else
                    {
                        SentryMeleeReactSequenceElement meleeReact = new SentryMeleeReactSequenceElement(sentryAttacker);
                        reactionSequence.Add(meleeReact);
                    }
                    count++;
                }


                mBot.Move(facingDirection);
                mDojoSequencer = new DojoSequencer(reactionSequence);
            }
            else
            {
                // Only a Valid result moves the grid position; any other result leaves the bot
                // where it is and plays "doh".
                if (CheckDestination(mBot.GridPosition.ToUnityVector2() - facingDirection) == MoveCheckResult.Valid)
                {
                    mBot.Move(-facingDirection);   
                    mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, WALKBACK_ANIM_STRING);
                }
                else
                {
                    mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, "doh");
                }
                
                mAnimOneShot.FadeIn();
            }

            mIsSequenceInitialised = true;
        }

        if (mSentryActivated)
        {
            if( mDojoSequencer.Update( ))
            {
                 mBot.CheckKill();
                return true;
            }
        }
        else if (mAnimOneShot.IsFinished())
        {
            mBot.GetBotModel().animation.Play(ANIM_NAME_IDLE);
            // The model is snapped onto the world position of the bot's current grid cell once the
            // animation ends.
            mBot.GetBotModel().transform.localPosition = DojoGraphicsManager.Get.GridToWorldSpace(mBot.GridPosition.ToUnityVector2());
            return true;
        }
        return false;
    }
}
