/*
 * Pulses the alpha of a sprite and/or label on this object between 0.1 and 1.0, moving one alpha
 * unit per second and reversing at each bound.
 */
using UnityEngine;

public class AlternateAlphaValue : CalletorBehaviour {
	
	private float mAlpha;
	private UISprite mSprite;
	private UILabel mLabel;
	private float mOffset = 1.0f;
	
	// Use this for initialization
	protected override void Awake()
	{
		base.Awake();
	}
	
	void Start () 
	{	
		mSprite = this.gameObject.GetComponent<UISprite>();
		mLabel = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (mAlpha < 0.1f)
		{
			 mAlpha = 0.1f;
			 mOffset *= -1.0f;
		}
		
		if (mAlpha > 1.0f)
		{
			mAlpha = 1.0f;
			mOffset *= -1.0f;
		}
			
		// The bounds are checked before this step, so the value applied can pass a bound by one
		// frame's step before the next frame clamps it.
		mAlpha += mOffset * Time.deltaTime;
		
		if (mSprite != null)mSprite.alpha = mAlpha;
		if (mLabel != null)mLabel.alpha = mAlpha;
	}
}
