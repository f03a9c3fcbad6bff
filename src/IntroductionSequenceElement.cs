/*
 * Plays the two-part intro camera flight before handing control to the main camera. The
 * constructor swaps the main camera for the intro camera and fades in from black over 2 seconds.
 * Update starts intro_01, fades to black in its last second, starts intro_02 with a fade back in,
 * fades out again near its end, then restores the main camera with its own fade in and returns
 * true.
 */
using UnityEngine;

public class IntroductionSequenceElement : SequenceElement
{
	private GameObject mMainCamera;
	private GameObject mIntroCameraHolder;
    private AnimOneShot mAnimIntroOne;
    private AnimOneShot mAnimIntroTwo;
	private bool mIsSequenceInitialised;

	/// <summary>
	/// Each flag stops its fade out from being restarted on every call once less than a second
	/// remains.
	/// </summary>
	private bool mIntroOneIsFadingOut;
	private bool mIntroTwoIsFadingOut;
	private CameraFade cameraFade;

	private DojoSequencer mDojoSequencer;

	private bool mPreviousLeftButtonState;


    public IntroductionSequenceElement(GameObject cameraHolder)
    {
        mIntroCameraHolder = cameraHolder;

		mMainCamera = Camera.main.gameObject;
		mMainCamera.SetActive(false);
		
		GameObject camera = mIntroCameraHolder.transform.FindChild("intro_cam_locator/Camera").gameObject;
		camera.SetActive(true);
		cameraFade = camera.GetComponent<CameraFade>();
		cameraFade.SetScreenOverlayColor(new Color(0f, 0f, 0f, 1f));
		cameraFade.StartFade(new Color(0f, 0f, 0f, 0f), 2f);
    }
	
	public override bool Update()
	{
		if(!mIsSequenceInitialised)
		{
			// The value returned here is passed back to ShowLeftButton when the intro ends.
			mPreviousLeftButtonState = TopBar.Get.ShowLeftButton(false);
			
			mAnimIntroOne = new AnimOneShot(mIntroCameraHolder.animation, "intro_01");
            mAnimIntroOne.FadeIn();
			mIsSequenceInitialised = true;
			return false;
		}
        
		
        float introFadeDelay = 1f;
        // Activate the second camera animation.
        if(mAnimIntroOne != null)
        {
            if(mAnimIntroOne.IsFinished())
            {
                mAnimIntroOne = null;
                mAnimIntroTwo = new AnimOneShot(mIntroCameraHolder.animation, "intro_02");
                mAnimIntroTwo.FadeIn();
				cameraFade.StartFade(new Color(0f, 0f, 0f, 0f), introFadeDelay);
            }
			else
			{
				if(!mIntroOneIsFadingOut)
				{
					// For a 5 second intro_01 the fade to black starts once less than 1 second
					// remains, so the cut to intro_02 happens on a black screen.
					if(mAnimIntroOne.TimeLeft() < introFadeDelay)
					{
						// Fade out
						cameraFade.StartFade(new Color(0f, 0f, 0f, 1f), introFadeDelay);
						mIntroOneIsFadingOut = true;
					}
				}
			}
        }
        
        // Activate the main logic for the game, and the main camera.
        if(mAnimIntroTwo != null)
        {
            if(mAnimIntroTwo.IsFinished())
            {
				TopBar.Get.ShowLeftButton(mPreviousLeftButtonState);
				
				mMainCamera.SetActive(true);
				mMainCamera.GetComponent<CameraFade>().SetScreenOverlayColor(new Color(0f, 0f, 0f, 1f));
				mMainCamera.GetComponent<CameraFade>().StartFade(new Color(0f, 0f, 0f, 0f), introFadeDelay);
				
				GameObject camera = mIntroCameraHolder.transform.FindChild("intro_cam_locator/Camera").gameObject;
				camera.SetActive(false);
					
                return true;
            }
			else
			{
				if(!mIntroTwoIsFadingOut)
				{
					if(mAnimIntroTwo.TimeLeft() < introFadeDelay)
					{
						// Fade out
						cameraFade.StartFade(new Color(0f, 0f, 0f, 1f), introFadeDelay);
						mIntroTwoIsFadingOut = true;
					}
				}
			}
        }
		
		return false;
	}
}
