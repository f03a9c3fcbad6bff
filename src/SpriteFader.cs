using UnityEngine;

/// <summary>
/// Pulses a sprite's alpha between MinAlpha and MaxAlpha, each leg lasting FadeTime seconds.
/// </summary>
public class SpriteFader : MonoBehaviour {

	public enum FadeDir
	{
		Up,
		Down
	}
	
	public	float		MaxAlpha = 1.0f;
	public	float		MinAlpha = 0.0f;
	public	float		FadeTime = 1.0f;
	public	FadeDir		StartDirection; // What way we start fading, up or down
	
			FadeDir		Direction;
			float		Interpolant;
			UISprite 	mSprite;
	
	// Use this for initialization
	void Start () 
	{
		mSprite = gameObject.GetComponent<UISprite>();
		// Starting Up begins at MinAlpha and rises; starting Down begins at MaxAlpha and falls.
		Direction = StartDirection;
		
		// Initially our interpolant represents what state we start in
		if (Direction == FadeDir.Up)
			Interpolant = 0.0f;
		else
			Interpolant = 1.0f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		float alphaRange = MaxAlpha - MinAlpha;	
		// With FadeTime 2 at 60 fps each frame moves the interpolant by about 0.0083.
		float interpolantRateOfChange = Time.deltaTime / FadeTime;
		
		// Note the interpolant rate of change should always be towards 0 or 1, which 
		// facilitates the interpolation between the alpha values, negative rate of change means
		// interp moving towards 0 , positive is towards 1
		// If we are currently moving the alpha down then we need to work towards 0,
		// if we are moving alpha up then its towards 1, to make that happen we just reverse 
		// the roc so our interpolant either rises to 1 or falls to 0
		if (Direction == FadeDir.Down)
		{
			interpolantRateOfChange *= -1.0f;
		}
		
		// Apply the offset to the interpolant, will be either towards 0 or 1
		Interpolant += interpolantRateOfChange;
		
		// Did we reach an end point?
		if (Interpolant >= 1.0f)
		{
			// Clamping at the ends and flipping Direction makes the fade bounce instead of
			// overshooting.
			Interpolant = 1.0f;
			Direction = FadeDir.Down;
		}
		else if (Interpolant <= 0.0f)
		{
			Interpolant = 0.0f;
			Direction = FadeDir.Up;
		}
		
		// Interpolate from the min alpha to the max alpha range, the simplest way to do this is
		// to multiply the alpha range by the interpolant then add on the offset to set the correct
		// 'mixing-point'. An interpolant of 1 will be the max alpha whilst 0 will be the min alpha
		// .5 will be a 50% gap between the two
		float curAlpha = alphaRange * Interpolant;
		
		// Then add back the fixed minimum
		curAlpha += MinAlpha;
		
		// Create the new color
		Color newCol = new Color(mSprite.color.r, mSprite.color.g, mSprite.color.b, curAlpha);
		// Only alpha changes; the sprite's RGB is kept.
		mSprite.color = newCol;
	}
}
