/*
 * Each frame snaps this object's local x and y and its UIPanel clip-range y to whole numbers,
 * keeping z and the other clip values.
 */
using UnityEngine;

public class RoundTransformValuesToInteger : CalletorBehaviour 
{
	private UIPanel mPanel;
	// Use this for initialization
	protected override void Awake()
	{
		base.Awake();
	}
	
	void Start () 
	{
		mPanel = GetComponent<UIPanel>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		float newY = transform.localPosition.y;
		float newX = transform.localPosition.x;
		float newClipRangeY = mPanel.clipRange.y;
		
		// Mathf.RoundToInt rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
		newY = Mathf.RoundToInt(newY);
		newX = Mathf.RoundToInt(newX);
		newClipRangeY = Mathf.RoundToInt(newClipRangeY);
		
		transform.localPosition = new Vector3(newX, newY, transform.localPosition.z);
		
		mPanel.clipRange = new Vector4(mPanel.clipRange.x, newClipRangeY, mPanel.clipRange.z, mPanel.clipRange.w);
	}
}
