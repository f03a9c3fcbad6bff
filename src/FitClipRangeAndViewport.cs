using UnityEngine;


// Automatically resizes the UI Panel's client range to fit the parent transforms volume
// padding is taken off each side, int values
// container is the relative size that we should fit to
public class FitClipRangeAndViewport : MonoBehaviour {
	
	
	public Transform container;
	public Camera associatedCamera;
	public int padding;
	public int yOffset;
	
	private UIPanel mPanel;
	private Vector3 mPrevContainerScale;
	// Use this for initialization
	void Start () 
	{
		mPanel = gameObject.GetComponent<UIPanel>();
		
		if (container != null)
		{
			mPrevContainerScale = container.localScale;
			Apply();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Reapplies only when the container scale changes, not every frame.
		if (container != null && mPrevContainerScale != container.localScale)
			Apply();
	}
	
	
	void Apply()
	{
		if (mPanel != null && container != null)
		{
			// Clip size is the container scale minus padding on both sides, e.g. 800 with padding
			// 10 gives 780.
			mPanel.clipRange = new Vector4(mPanel.clipRange.x, mPanel.clipRange.y, container.localScale.x - 2 * padding, container.localScale.y - 2 * padding);
		
			if (associatedCamera != null)
			{
				ApplyToCam();
			}
			
			mPrevContainerScale = container.localScale;
		}
	}
	
	void ApplyToCam()
	{	
		// Set the view's height to the panels height
		float screenHeight = Screen.height;
		
		// Viewport height as a fraction of the screen, e.g. 384 of 768 gives 0.5.
		float fitH = mPanel.clipRange.w / screenHeight;
		
		// Centres the viewport vertically then moves it down by yOffset pixels, e.g. 384 - 192 - 0
		// = 192, or 0.25 of 768.
		float offsetY = screenHeight/2 - mPanel.clipRange.w/2 - yOffset;
		offsetY /= screenHeight;
		
		// Scale the viewport to fit the new sector's height, but keep it in the center
		Rect r = new Rect(0.0f, offsetY, 1.0f, fitH);
		associatedCamera.rect = r;
		
		// Then adjust the size of the viewport as an orthographic camera, so that we are 1 to 1 with mesh space
		associatedCamera.orthographicSize = fitH;
	}
}
