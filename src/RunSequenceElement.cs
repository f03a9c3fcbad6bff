/*
 * Turns a forward run of MoveCode.NumSteps cells into a list of sub-elements and plays them
 * through a DojoSequencer. The first Update checks each target cell in order from the starting
 * position and builds RunStart for the first valid cell and RunCycle for later ones. It closes
 * with RunStop, plus an Error element when the run was cut short. Later Update calls drive that
 * sequencer. RunStart only animates, while RunCycle and RunStop each move the bot one cell and
 * check for sentries when they run.
 */
using UnityEngine;
using System.Collections.Generic;

//run forward a number of spaces
public class RunSequenceElement : SequenceElement
{
    //information about current run
    private BotState mBot;
    private Vector2 mMoveVector;
    private bool mIsSequenceInitialised;
    private MoveCode mMoveFunction;
    private DojoSequencer mDojoSequencer;
    
    //constructor passing in bot state of bot that is executing the action
    public RunSequenceElement( BotState bot, MoveCode moveFunction )
    {
        mBot            = bot;
        mMoveFunction   = moveFunction;
    }

    //triggered by the BotSequence to run this action
    override public bool Update()
    {
        if (mIsSequenceInitialised == false)
        {
            List<SequenceElement> runSequence = new List<SequenceElement>();
            
            Vector2 facingDirection = BotState.ConvertFacingDirectionToMoveVector( mBot );

            //cycle through all steps and create sequences for each, stopping when failed          
            // run in the direction we are facing!
            bool hasMoveBeenValidated = true;
            // The grid position does not change while the list is built, so every step i is
            // measured from the starting cell.
            for (int i = 1; i <= mMoveFunction.NumSteps; i++ )
            {
                hasMoveBeenValidated = false;
                // Example: from (2,5) facing (1,0) with NumSteps 3, the checked cells are (3,5),
                // (4,5) and (5,5).
                Vector2 destination = mBot.GridPosition.ToUnityVector2() + facingDirection * (float)i;

                MoveCheckResult checkResult;
                // Only the axis of travel is bounds-checked, against the board width or height; a
                // cell off the board takes the else branch.
                if( facingDirection.x != 0.0f && destination.x >= 0f && destination.x < DojoManager.sBoardWidth )
                {
                    checkResult = CheckDestination( destination );
                }
                else if( facingDirection.y != 0.0f && destination.y >= 0f && destination.y < DojoManager.sBoardHeight )
                {
                    checkResult = CheckDestination( destination );
                }
                else
                {
                    Debug.Log("Not a valid move, so finishing up here. Index: "+ i);
                    // Off the board at step 1 leaves the list empty and the bot stays put. At a
                    // later step, RunStop brings the bot to the last valid cell and Error follows.
                    // Example: off the board at step 3 gives RunStart, RunCycle, RunStop, Error, a
                    // move of two cells.
                    if (i != 1) {
                        Debug.Log("The invalid move was not the first step, so capping the run off");
                        RunStopSequenceElement action2 = new RunStopSequenceElement( mBot );
                        runSequence.Add( action2 );

                        ErrorSequenceElement action3 = new ErrorSequenceElement( mBot );
                        runSequence.Add( action3 );
                    }

                    mDojoSequencer      = new DojoSequencer( runSequence );
                    mIsSequenceInitialised = true;
                    // Setting the flag keeps the closing RunStop after the loop from being added
                    // again.
                    hasMoveBeenValidated = true;
                    break;
                }

                switch( checkResult )
                {
                    case MoveCheckResult.Valid:
                        // RunStart only animates, so the cell it stands for is covered by the
                        // closing RunStop; every later RunCycle and that RunStop each move the bot
                        // one cell.
                        if(i == 1 )
                        {
                            RunStartSequenceElement action = new RunStartSequenceElement( mBot );
                            runSequence.Add( action );
                        }
                        else
                        {
                            RunCycleSequenceElement action = new RunCycleSequenceElement( mBot );
                            runSequence.Add( action );
                        }
                        break;

                    case MoveCheckResult.Blocked:
                        // A blocked cell ends the run. With earlier valid steps, RunStop and Error
                        // are added so the bot halts in the last free cell; blocked at step 1 adds
                        // nothing, leaving an empty sequence.
                        if( runSequence.Count > 0 )
                        {
                            RunStopSequenceElement action2 = new RunStopSequenceElement( mBot );
                            runSequence.Add( action2 );

                            ErrorSequenceElement action3 = new ErrorSequenceElement( mBot );
                            runSequence.Add( action3 );
                        }
                            hasMoveBeenValidated = true;
                            break;

                    // Any other result adds no element for this step and the loop goes on to the
                    // next cell.
                    default:
                        break;
                }

                if( hasMoveBeenValidated )
                {
                    break;
                }
            }

            // Reached when every step was Valid. Example: NumSteps 3 gives RunStart, RunCycle,
            // RunCycle, RunStop, moving three cells.
            if( hasMoveBeenValidated == false )
            {
                RunStopSequenceElement action2 = new RunStopSequenceElement( mBot );
                runSequence.Add( action2 );
            }

            mDojoSequencer      = new DojoSequencer( runSequence );
            mIsSequenceInitialised = true;
        }
        else
        {
            // The first call only builds the list and returns false; later calls drive the
            // sequencer until it finishes.
            if (mDojoSequencer.Update() == true)
            {
                return true;
            }
        }
        return false;
    }
}




//start of a run
public class RunStartSequenceElement : SequenceElement
{
    //information about current run
    private BotState mBot;
    private Vector2 mMoveVector;
    private bool mIsSequenceInitialised;

    private AnimOneShot mAnimOneShot;

    //constructor passing in bot state of bot that is executing the action
    public RunStartSequenceElement( BotState bot )
    {
        mBot = bot;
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

            // Plays "runStart" without moving the bot; this call returns false, and later calls
            // return true once the animation ends.
            mAnimOneShot = new AnimOneShot( mBot.GetBotModel().animation, "runStart" );
            mAnimOneShot.FadeIn();
            mIsSequenceInitialised = true;
            return false;

        }
        else
        {

            if (mAnimOneShot.IsFinished())
            {
                return true;
            }
        }
        return false;
    }
}


//end of a run, stepping forward one space 
public class RunStopSequenceElement : SentryTriggerableSequenceElement
{
    private const string RUNSTOP_ANIM_STRING = "runStop";
    //constructor passing in bot state of bot that is executing the action
    public RunStopSequenceElement(BotState bot)
    {
        mBot = bot;
    }

    //triggered by the BotSequence to run this action
    override public bool Update()
    {
        if (mIsSequenceInitialised == false)
        {
            Vector2 facingDirection = BotState.ConvertFacingDirectionToMoveVector(mBot);
            Vector2 destination = mBot.GridPosition.ToUnityVector2() + facingDirection;
            // Unlike RunCycle, the sentry list ends with the react elements and adds no
            // RunSentryOut. The melee react uses the constructor without a sender, so its victim
            // is whatever bot the sentry's weapon finds.
            CheckForSentry(destination);
            if (mSentryActivated)
            {

                List<SequenceElement> reactionSequence = new List<SequenceElement>();
                // Its constructor moves the grid position forward before the react elements are
                // built.
                RunSentryInSequenceElement mainReactionCode = new RunSentryInSequenceElement (mBot);
                reactionSequence.Add(mainReactionCode);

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
                }
                mDojoSequencer = new DojoSequencer(reactionSequence);
            }
     
            if (!mSentryActivated)
            {
                mBot.Move(facingDirection);   
                // Sets the model to the new cell's world position, replacing whatever the 6-unit
                // offsets of earlier RunCycle steps built up.
                mBot.GetBotModel().transform.localPosition = DojoGraphicsManager.Get.GridToWorldSpace (mBot.GridPosition.ToUnityVector2 ());
                mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, RUNSTOP_ANIM_STRING);
                mAnimOneShot.FadeIn();
            }
        mIsSequenceInitialised = true;
        }
        
        if (mSentryActivated)
        {
            if (mDojoSequencer.Update())
            {
                mBot.CheckKill();
                return true;
            }
        }
        else if (mAnimOneShot.IsFinished())
        {
            mBot.GetBotModel().animation.Play(ANIM_NAME_IDLE);
            return true;
        }
        return false;
    }
}


// This is the code which allows us to react to Sentry (defensive stance)
public class SentryMeleeReactSequenceElement : SequenceElement
{
    private BotState mSentryBot;
    private BotState mVictimBot;
    private AnimOneShot mAnimOneShot;
    private AnimOneShot mVictimAnimOneShot;
    private bool mIsSequenceInitialised;
    private DojoSequencer mDojoSequencer;
    private bool bMissfire = false;

    /// <summary>
    /// Used from a run: the sentry only gets a victim when its weapon's target is senderBot itself;
    /// otherwise the react is a misfire.
    /// </summary>
    public SentryMeleeReactSequenceElement(BotState sentryBot, BotState senderBot)
    {
        mSentryBot = sentryBot;
        BotState potentialVictimBot = mSentryBot.Weapon.FetchEffectingBot(mSentryBot.GridPosition.ToUnityVector2(), mSentryBot.FacingDirection, DojoManager.Get.CurrentMatchState);

        if (potentialVictimBot != null && senderBot == potentialVictimBot)
        {
            mVictimBot = potentialVictimBot;
        }

        //Fix for case where two lasers are coming down the same path, we don't want the bot to react sideways
        if (mVictimBot == null)
        {
            bMissfire = true;
        }
    }

    /// <summary>
    /// Takes whatever bot the sentry's weapon finds from current positions; with none, the react is
    /// a misfire.
    /// </summary>
    public SentryMeleeReactSequenceElement (BotState sentryBot)
    {
        mSentryBot = sentryBot;
        BotState potentialVictimBot = mSentryBot.Weapon.FetchEffectingBot(mSentryBot.GridPosition.ToUnityVector2(), mSentryBot.FacingDirection, DojoManager.Get.CurrentMatchState);
        if (potentialVictimBot != null)
        {
            mVictimBot = potentialVictimBot;
        } else
        {
            bMissfire = true;
        }
    }

    public bool IsMissFire()
    {
        return bMissfire;
    }

    override public bool Update()
    {
        // A misfire ends at once, with no animation, damage or change to the sentry mode.
        if (bMissfire)
        {
            return true;
        }

        if (mIsSequenceInitialised == false)
        {
            // The first call sets up the sentry's attack and the victim's hit react, indexed by
            // ReturnHitReactAnimationIndex, and returns false. The second call fades both in;
            // later calls wait for both to end.
            mAnimOneShot = new AnimOneShot(mSentryBot.GetBotModel().animation, mSentryBot.Weapon.Animations[0]);

			// The camera follows the sentry on the opponent's turn here, and follows the victim on
			// the player's turn in the next call.
			if( DojoManager.Get.TurnStage == TurnStage.OpponentMoves )
			{
				DojoCameraManager.Get( ).ActivateModeHeelCam( mSentryBot, (int)PowerGauntletSequenceElement.PunchType.StrongPunch );
			}

            int reactAnim = (int)BotState.ReturnHitReactAnimationIndex(mSentryBot, mVictimBot);
            mVictimAnimOneShot = new AnimOneShot(mVictimBot.GetBotModel().animation, mSentryBot.Weapon.HitAnimations[reactAnim]);

            mIsSequenceInitialised = true;
            return false;
        }
        if (mAnimOneShot.HasStarted() == false)
        {
			if( DojoManager.Get.TurnStage == TurnStage.PlayerMoves )
			{
				DojoCameraManager.Get( ).ActivateModeHeelCam( mVictimBot, (int)BotState.ReturnHitReactAnimationIndex( mSentryBot, mVictimBot ) );
			}

            mAnimOneShot.FadeIn();
            mVictimAnimOneShot.FadeIn();

            return false;
        }
        // Damage is applied only after both animations end; the sentry's mode is then cleared,
        // both bots go idle and the camera turns to the victim.
        if (mAnimOneShot.IsFinished() && mVictimAnimOneShot.IsFinished())
        {

            //add damage to Victim bot, damaging Extra Armour first
            mSentryBot.Weapon.CalculateSentryDamageResults(mVictimBot);
            mSentryBot.ClearSentryMode();
            mSentryBot.GetBotModel().animation.Play(ANIM_NAME_IDLE);
            mVictimBot.GetBotModel().animation.Play(ANIM_NAME_IDLE);

			DojoCameraManager.Get( ).ActivateModeHeelCam( mVictimBot, 0 );
            return true;
        }
        return false;
    }
}
