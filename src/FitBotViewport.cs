/*
 * Sizes and centres this GameObject's camera viewport so that the container's scale, less padding
 * on each side, fits the screen, shifted by relativeOffset. Apply runs at Start when a container
 * is set, and in the editor again whenever the screen size changes.
 */
using UnityEngine;

public class FitBotViewport : CalletorBehaviour
{
	public Transform container; // scale (1,1,1) represents the whole world.  Anything smaller can be seen without scrolling around the world

	public Vector2 relativeOffset;
	public float padding;

	private float mPrevScreenWidth;
	private float mPrevScreenHeight;
	
	private Camera mCamera;
	
    protected void Start()
    {
		this.mCamera = base.GetComponent< Camera >();
		
		if( this.container != null )
		{
			this.mPrevScreenWidth = Screen.width;
			this.mPrevScreenHeight = Screen.height;
			
			this.Apply();            
		}
	}
	
	protected void Update()
	{
		if( Application.isEditor )
		{
			if( this.mPrevScreenWidth != Screen.width ||
				this.mPrevScreenHeight != Screen.height )
			{
				this.Apply();
			}
		}
	}

	void Apply()
	{
		// Screen height over OriginalResolution.y is the scale factor, so 2048 / 1024 = 2. With a
		// container x scale of 400, no padding and a 1536-wide screen, the width is 2 × 400 / 1536
		// ≈ 0.52 of the screen and left is 0.5 − 0.26 = 0.24.
		float aPlaneHeight = Screen.height / HakitsuManager.OriginalResolution.y;
	    
		if( this.mCamera != null && this.container != null )
		{          
			// find out how much space we will need
			float width = this.container.transform.localScale.x - 2.0f*this.padding;
			float height = this.container.transform.localScale.y - 2.0f*this.padding;

			float wantedWidth = aPlaneHeight * width / Screen.width;
			float wantedHeight = aPlaneHeight * height / Screen.height;

			float left = +0.5f + this.relativeOffset.x - wantedWidth/2f;
			float top = +0.5f + this.relativeOffset.y - wantedHeight/2f;

			this.camera.rect = new Rect(left, top, wantedWidth, wantedHeight);
		}
		
		// Recorded even when nothing was fitted, so the editor check in Update doesn't call Apply
		// every frame.
		this.mPrevScreenWidth = Screen.width;
		this.mPrevScreenHeight = Screen.height;
	}
}
