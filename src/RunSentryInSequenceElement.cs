/*
 * Runs a bot into a sentry-guarded cell and plays "runStop" there, as the first element of a
 * sentry reaction.
 */
using UnityEngine;

public class RunSentryInSequenceElement : SequenceElement
{
    private BotState mBot;
    private bool mIsSequenceInitialised;
    private AnimOneShot mAnimOneShot;
    private Vector2 moveVector;

    public RunSentryInSequenceElement(BotState bot)
    {
        mBot = bot;
        moveVector = BotState.ConvertFacingDirectionToMoveVector(mBot);
        // The grid move happens at construction, before the sentry react elements are built, so
        // they find the bot on its new cell; Update only moves the model to match.
        mBot.Move(moveVector);
    }


    override public bool Update()
    {
        if (mIsSequenceInitialised == false)
        {
            mBot.GetBotModel().transform.localPosition += new Vector3(moveVector.x * 6f, 0f, moveVector.y * 6f);
            mAnimOneShot = new AnimOneShot(mBot.GetBotModel().animation, "runStop");
            mAnimOneShot.FadeIn();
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
