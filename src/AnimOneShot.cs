/*
 * Plays one named clip and reports its progress. FadeIn starts the clip and records that it has
 * started. IsFinished and TimeLeft read the clip's playing state, length and current time.
 */
using UnityEngine;

public class AnimOneShot
{
    private Animation mAnimation;
    private AnimationState mAnim;
    private bool mHasStarted;

    public AnimOneShot(Animation animation,string animName)
    {
        mAnimation = animation;

        mAnim = animation[animName];
    }

    public void FadeIn(string animName)
    {
        if(mAnimation == null)
        {
            return;
        }
        // A name not found on the Animation leaves mAnim null, and FadeIn then does nothing.
        mAnim = mAnimation[animName];
        FadeIn();
        
    }
    public void FadeIn()
    {
		
        if(mAnim == null)
        {
            return;
        }

        mAnimation.Play(mAnim.name);
        mHasStarted = true;
    }

    public bool IsFinished()
    {
        // This is also true before the first FadeIn, so check HasStarted as well.
        return !mAnimation.IsPlaying(mAnim.name);
    }
    public bool HasStarted()
    {
        return mHasStarted;
    }

    public float TimeLeft()
    {
        if(mAnim == null)
        {
            return 0.0f;
        }

        return mAnim.length - mAnim.time;
    }

}
