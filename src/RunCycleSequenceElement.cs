/*
 * Advances a running bot one grid cell forward in the middle of a run, playing "runCycle". If the
 * next cell sets off a sentry, it instead builds a nested DojoSequencer. That sequencer stops the
 * bot in the cell, lets each sentry attacker react, then plays the run start animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class RunCycleSequenceElement : SentryTriggerableSequenceElement
{
    //constructor passing in bot state of bot that is executing the action
    public RunCycleSequenceElement(BotState bot)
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
            CheckForSentry(destination);
            if (mSentryActivated)
            {

                List<SequenceElement> reactionSequence = new List<SequenceElement>();
                // Its constructor already moves the grid position one cell forward, so the react
                // elements built below see the bot on the destination.
                RunSentryInSequenceElement mainReactionCode = new RunSentryInSequenceElement(mBot);
                reactionSequence.Add(mainReactionCode);
                TriggerReactionCode(reactionSequence);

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
                        // Passing mBot makes the melee react a misfire unless the sentry's weapon
                        // targets this bot.
                        SentryMeleeReactSequenceElement meleeReact = new SentryMeleeReactSequenceElement(sentryAttacker, mBot);
                        reactionSequence.Add(meleeReact);
                    }
                }
                // Plays "runStart" after the reactions, putting the bot back into its run
                // animation.
                RunSentryOutSequenceElement clearSentryCode = new RunSentryOutSequenceElement(mBot);
                reactionSequence.Add(clearSentryCode);


                mDojoSequencer = new DojoSequencer(reactionSequence);
            }
            else
            {
                mBot.Move(facingDirection);
                // The model moves 6 world units per grid cell, with grid y mapped to world z; e.g.
                // facing (0,1) shifts it by (0,0,6). No snap to the grid happens here.
                mBot.GetBotModel().transform.localPosition += new Vector3(facingDirection.x * 6f, 0f, facingDirection.y * 6f);
                mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, "runCycle");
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
            // No idle animation is played, so the next run element follows directly.
            return true;
        }
        return false;
    }
}
