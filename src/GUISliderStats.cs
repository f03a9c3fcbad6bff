/*
 * Animated stat bar. SetValue tweens the UISlider from its current position to a clamped fraction
 * over 0.1 seconds through iTween. Each update moves the bar and labels it with the fraction times
 * the stored ceiling, and completion writes the final value. SetEnableTint tweens the foreground
 * and the optional label between colors captured in Awake and DisableTint. Awake needs a child
 * named "Foreground".
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UISlider))]
public class GUISliderStats : CalletorBehaviour
{
	
	private Transform mForegorundTrans;
	private UISprite mForgroundSprite;
	private UILabel mStatsLabel;
	public Color mActiveColor;
	public Color mActiveColorLabel;
	public Color DisableTint = Color.white;
	private UISlider mSlider;
	/// <summary>
	/// Ceiling from the last SetValue; it multiplies the slider fraction to give the label's
	/// number.
	/// </summary>
	private float mTargetMaxVal;
	protected override void Awake ()
	{
		base.Awake ();
		
		mForegorundTrans = transform.FindChild("Foreground");
		mForgroundSprite = mForegorundTrans.GetComponent<UISprite>();
		mActiveColor = mForgroundSprite.color;
		mSlider = GetComponent<UISlider>();
		
		// The label is optional, and every later use checks it for null.
		GameObject temp = FindChild("StatsLabel");
		if(temp != null) {
			mStatsLabel = temp.GetComponent<UILabel>();
			mActiveColorLabel = mStatsLabel.color;
		}
		
	}
	
	void Start ()
	{
	}
	
	public void SetEnableTint(bool val) {
		Color color = val ? mActiveColor: DisableTint;
		Color labelColor = val ? mActiveColorLabel: DisableTint;
		
		// The foreground tweens over 0.15 seconds and the label over 0.35 seconds.
		TweenColor colorTween = TweenColor.Begin(mForgroundSprite.gameObject, 0.15f, color);
		if(mStatsLabel != null)
			TweenColor.Begin(mStatsLabel.gameObject, 0.35f, labelColor);
	}
	
	public void SetValue(float targetValue, float targetCelingValue) 
	{
		// Only the upper bound is clamped; negative values pass through.
		if(targetValue > 1.0f)
			targetValue = 1.0f;
		
		mTargetMaxVal = targetCelingValue;
		
		Hashtable hashHitOn = new Hashtable();
		hashHitOn.Add("from", mSlider.sliderValue);
        hashHitOn.Add("to", targetValue);
		hashHitOn.Add("time",0.1f);
		// iTween calls these methods by name on this GameObject, so renaming them breaks the
		// animation.
		hashHitOn.Add("onupdate", "SetValToUISlider");
		hashHitOn.Add("oncomplete", "TweenFinished");
		// Final label value; for example, targetValue 0.5 with ceiling 60 passes 30.
		hashHitOn.Add("oncompleteparams", (targetCelingValue * targetValue));
			
		iTween.ValueTo(gameObject, hashHitOn);
		
	}
	
	void TweenFinished(int target) {
		if(mStatsLabel != null)
			mStatsLabel.text = target.ToString();
	}
	
	void SetValToUISlider(float flt) {
		mSlider.sliderValue = flt;
		// The cast truncates, so 0.49 × 60 = 29.4 shows 29.
		int v = (int)(mTargetMaxVal* flt);
		if(mStatsLabel != null)
			mStatsLabel.text = v.ToString();
	}
}
