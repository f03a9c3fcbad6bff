/*
 * Plays "runStart" once and reports done when it finishes; it closes a mid-run sentry reaction
 * without moving the bot.
 */
using UnityEngine;

public class RunSentryOutSequenceElement : SequenceElement
{
    private BotState mBot;
    private bool mIsSequenceInitialised;
    private AnimOneShot mAnimOneShot;

    public RunSentryOutSequenceElement(BotState bot)
    {
        mBot = bot;


    }


    override public bool Update()
    {
        if (mIsSequenceInitialised == false)
        {
            mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, "runStart");
            mAnimOneShot.FadeIn();
            // The first call only starts the animation and always returns false.
            mIsSequenceInitialised = true;
            return false;
        }
        if (mAnimOneShot.IsFinished())
        {
            return true;
        }
        return false;
    }
}
