/*
 * Steps a bot one grid cell to the side of its facing direction, "left" or otherwise right. It
 * follows the same pattern as the backward step. The first Update sets the camera and either plays
 * a sidestep ("doh" on an invalid cell) or, when the cell sets off a sentry, builds a nested
 * DojoSequencer of a fresh copy of this move followed by each sentry attacker's react element.
 * Later calls poll the animation or sequencer until done.
 */
using UnityEngine;
using System.Collections.Generic;

//step sideways one space
public class MoveSidewaysSequenceElement : SentryTriggerableSequenceElement
{
    private const string WALK_RIGHT_ANIM_STRING = "sidestep_right";
    private const string WALK_LEFT_ANIM_STRING = "sidestep_left";

    /// <summary>
    /// Only the exact string "left" flips the step; any other value, including the empty default,
    /// steps along the unnegated side vector and plays the right sidestep.
    /// </summary>
    private string mxDirection = string.Empty;

    //constructor passing in bot state of bot that is executing the action
    public MoveSidewaysSequenceElement( BotState bot,
                                        string stepDirection )
    {
        mBot = bot;
        mxDirection = stepDirection;
    }

    //triggered by the BotSequence to run this action
    override public bool Update()
    {
        if (mIsSequenceInitialised == false)
        {
			string cameraMode = "Debug Cam";
			if( mBot.Player != DojoManager.Get.CurrentPlayerId )
			{
				cameraMode = "Spectator Cam";
			}			
			DojoCameraManager.Get( ).ActivateModeUserSelectable( cameraMode );

			Vector2 facingDirection = BotState.ConvertFacingDirectionToMoveVector(mBot);

			// A quarter turn of the facing vector, (x,y) to (y,-x): facing (1,0) gives (0,-1), and
			// "left" negates that to (0,1).
			Vector2 sideStepVector = new Vector2(facingDirection.y, -facingDirection.x);
			Vector2 moveDirection = sideStepVector;

			if (mxDirection == "left") {
				moveDirection *= -1.0f;
			}

			Vector2 destination = mBot.GridPosition.ToUnityVector2() + moveDirection;
            CheckForSentry(destination);
            if (mSentryActivated)
            {

                List<SequenceElement> reactionSequence = new List<SequenceElement>();
                MoveSidewaysSequenceElement mainReactionCode = new MoveSidewaysSequenceElement(mBot, mxDirection);
                reactionSequence.Add(mainReactionCode);

                // The grid position sits on the destination while reactions are triggered and
                // react elements are built, since the melee react constructor fetches its victim
                // from current positions; the move is undone after the loop so the fresh copy
                // starts from the original cell.
                mBot.Move(moveDirection);
                TriggerReactionCode(reactionSequence);

                int count = 0;
                foreach (BotState sentryAttacker in mSentryAttackerBots)
                {
                    // Range above 1 gets a ranged react, chosen by whether the weapon fires a
                    // projectile; range 1 or less gets a melee react.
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


                mBot.Move(-moveDirection);
                mDojoSequencer = new DojoSequencer(reactionSequence);
            }
            else
            {
                if (CheckDestination(destination) == MoveCheckResult.Valid)
                {
                    mBot.Move(moveDirection);

                    string animName = WALK_RIGHT_ANIM_STRING;
                    if (mxDirection == "left")
                    {
                        animName = WALK_LEFT_ANIM_STRING;
                    }
                    mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, animName);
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
            if (mDojoSequencer.Update())
            {
                // CheckKill waits until the nested sequencer reports that the whole reaction,
                // sentry hits included, is done.
                mBot.CheckKill();
                return true;
            }
        }
        else if( mAnimOneShot.IsFinished() )
        {
            mBot.GetBotModel().animation.Play(ANIM_NAME_IDLE);
            // Snaps the model onto the world position of its current grid cell, which is the new
            // cell after a sidestep or the old one after a "doh".
            mBot.GetBotModel().transform.localPosition = DojoGraphicsManager.Get.GridToWorldSpace(mBot.GridPosition.ToUnityVector2());
            return true;
        }
        return false;
    }
}
