using UnityEngine;

/// <summary>
/// Shows a looping sprite animation with a background while something loads.
/// </summary>
public class UILoadingPopUp : CalletorBehaviour
{
#region Constants
  private const string cPreLoadingAnimationPrefix = "loadingWidget";
  private const string cLoopedLoadingAnimationPrefix = "loadingLoop";
#endregion

#region Attributes
	private UISpriteAnimation mSpriteAnim;

	/// <summary>
	/// Inspector toggles: ticking Test plays the animation and Test2 stops it, each resetting
	/// itself after one frame.
	/// </summary>
	public  bool Test;
	public bool Test2;

	private UISprite mUISprite;

  public GameObject Background;
#endregion

#region Overrides
	// Use this for initialization
	protected override void Awake () 
	{
		base.Awake();

		mSpriteAnim = GetComponent<UISpriteAnimation>();
		mUISprite = GetComponent<UISprite>();

	    
	}
#endregion

#region Unity Overrides
  public void PlayLoadingAnimation()
	{
		// Reset and the loop toggle restart the animation from its first frame even if it was
		// marked finished.
		mSpriteAnim.Reset();
    Background.SetActive(true);

		// hack - because when its starting back at begining it may still think its finished
		// so we need to toggle loop true/false, show true still need this now
    mUISprite.spriteName = "loadingLoop01";
		mSpriteAnim.loop = false;
    mSpriteAnim.loop = true;

		mUISprite.enabled = true;
		mSpriteAnim.enabled = true;

		// Prefix selects which sprites the animation cycles through.
		mSpriteAnim.namePrefix = cLoopedLoadingAnimationPrefix;
	}
	
	/// <summary>
	/// Hides sprite and background and halts the animation; PlayLoadingAnimation restarts it.
	/// </summary>
	public void StopAnimate()
	{

    mUISprite.enabled = false;
    mSpriteAnim.enabled = false;
    Background.SetActive(false);
	}
	
	private void StartLoopingAnimation()
	{
		mSpriteAnim.Reset();

		mSpriteAnim.namePrefix = cLoopedLoadingAnimationPrefix;
		mSpriteAnim.loop = true;
	}

	// Update is called once per frame
	void Update () 
	{
		if (Test)
		{
			Test = false;
			PlayLoadingAnimation();
		}
		
		if (Test2)
		{
			Test2 = false;
			StopAnimate();
		}

	}
#endregion
}
