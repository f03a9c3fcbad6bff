/*
 * Each frame, shortens the sibling UILabel's text to MaxLength via HakitsuManager.TruncateString
 * whenever the text has changed since the last pass.
 */
using UnityEngine;

public class TruncateLabel : CalletorBehaviour
{
	UILabel mLabel;

	public int MaxLength = 13;

	public string mText;

	protected override void Awake ()
	{
		mLabel = gameObject.GetComponent<UILabel>();
		base.Awake ();
	}

	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (mText != mLabel.text)
		{
			mLabel.text = HakitsuManager.TruncateString(mLabel.text, MaxLength);
			// Storing the shortened text makes the next frame compare equal, so no work is done
			// until the label is set again.
			mText = mLabel.text;
		}
	}
}
