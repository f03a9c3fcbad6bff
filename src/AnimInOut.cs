/*
 * Drives a two-stage show/hide animation on one Animation. In cross-fades to the entry clip and
 * queues the hold clip after it. Out does the same with the exit clip and the idle clip. IsOut is
 * true only while idle plays.
 */
using UnityEngine;

public class AnimInOut
{
    private Animation mAnimation;
    private AnimationState mAnimIn;
    private AnimationState mAnimOut;
    private AnimationState mAnimHold;
    private AnimationState mAnimIdle;

    public AnimInOut(Animation animation, AnimationState animIn, AnimationState animOut, AnimationState animHold, AnimationState animIdle)
    {
        mAnimation = animation;
        mAnimIn = animIn;
        mAnimOut = animOut;
        mAnimHold = animHold;
        mAnimIdle = animIdle;
    }

    public void In()
    {
        // A call is ignored while its clip or the clip queued after it is playing, so repeated
        // calls don't restart the transition.
        if (mAnimation.IsPlaying(mAnimHold.name) || mAnimation.IsPlaying(mAnimIn.name))
        {
            return;
        }

        mAnimation.CrossFade(mAnimIn.name);
        // CrossFadeQueued starts hold only after the entry clip ends.
        mAnimation.CrossFadeQueued(mAnimHold.name);
    }

    public void Out()
    {
        if (mAnimation.IsPlaying(mAnimIdle.name) || mAnimation.IsPlaying(mAnimOut.name))
        {
            return;
        }

        mAnimation.CrossFade(mAnimOut.name);
        mAnimation.CrossFadeQueued(mAnimIdle.name);
    }

    public bool IsOut()
    {
        return mAnimation.IsPlaying(mAnimIdle.name);
    }
}
