/*
 * Shows the animated logo with its sound while the UI camera is off, then removes the logo and
 * sets the UI camera to the flag given to the constructor.
 */
using UnityEngine;

public class LogoSequenceElement : SequenceElement
{
	private AnimOneShot mAnimOneShot;
	private GameObject mLogoInstance;
	private bool mIsSequenceInitialised;
	private bool mShowUICamOnEnd;

    public LogoSequenceElement(bool showUICamOnEnd)
    {
		mShowUICamOnEnd = showUICamOnEnd;
		
		// Dim the UI Camera
		GameObject.Find("UI Root (2D)/UICamera").GetComponent<Camera>().enabled = false;
    }

	public override bool Update()
	{
		if(!mIsSequenceInitialised)
		{
			GameObject logo = 
				(GameObject)Resources.Load("master_animated_logo_with_effects");
			mLogoInstance = 
				(GameObject)Object.Instantiate(logo, new Vector3(0, -1000, 0), Quaternion.identity);
			
			mAnimOneShot = new AnimOneShot(
				mLogoInstance.transform.FindChild("animated_logo").animation, "animated_logo");
			
			mAnimOneShot.FadeIn();
			
			AudioClip logoSFX = 
				(AudioClip)Resources.Load("SFX_Hakitzu_Logo");
			// The sound plays once at the world origin, separately from the logo instance.
			AudioSource.PlayClipAtPoint(logoSFX, Vector3.zero);
			
			mIsSequenceInitialised = true;
			return false;
		}
		
		if(mAnimOneShot.IsFinished())
		{
			// Passing false to the constructor leaves the UI camera disabled after the logo is
			// gone.
			Object.Destroy(mLogoInstance);
			
			// Illuminate the GUI system if set
			GameObject.Find("UI Root (2D)/UICamera").GetComponent<Camera>().enabled = mShowUICamOnEnd;
			
			return true;
		}
		
		return false;
	}
}
