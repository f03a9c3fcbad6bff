/*
 * Reveals a label's text one character at a time behind a blinking caret. OnEnable takes the text
 * from the label, or from the text manager when a SetLabelTextFromTextManager component is
 * present, and then clears the label. Each Update counts down two timers, then blinks the caret
 * and adds the next character. FinishedTyping fires when the last character appears.
 */
using System;
using UnityEngine;

public class TypeText : CalletorBehaviour
{
    public float Volume = 0.5f;

    public float delay;
    public string caret;
    public float caretBlinkDelay;
    public AudioClip keySound;

    UILabel mLabel;
    string mText, mTypedText;
    float mTimeLeft;
    float mBlinkTime;
    bool mDisplayLastChar;

    public event EventHandler FinishedTyping;

    bool mActive = true;

    void OnFinishedTyping()
    {
        if (FinishedTyping != null)
        {
            FinishedTyping(this, new EventArgs());
        }
    }

	public void Reset()
	{
        // A negative time left lets the next UpdateText type a character at once.
        mTimeLeft = -1f;
        mBlinkTime = caretBlinkDelay;
        mTypedText = string.Empty;
        mLabel.text = string.Empty;
	}
	
	/// <summary>
	/// Clears the label first, then replaces the text still to be typed; nothing typed before is
	/// kept.
	/// </summary>
	public void Reset(string newText)
	{
        Reset();
		mText = newText;
	}

	// Use this for initialization
	void OnEnable ()
    {
        mLabel = GetComponent<UILabel>();
        if (mLabel == null)
            return;

        mText = mLabel.text;
        SetLabelTextFromTextManager setLabelTextFromTextManager = GetComponent<SetLabelTextFromTextManager>();
        if (setLabelTextFromTextManager != null)
        {
            mText = TextManager.Get.RequestText(setLabelTextFromTextManager.TextXmlID);
        }
		Reset();
	}
	
    void UpdateBlink()
    {
        if (mBlinkTime > 0)
            return;

        // Restarts the blink timer and flips caret visibility each time caretBlinkDelay runs out.
        mBlinkTime = caretBlinkDelay;
        mDisplayLastChar = !mDisplayLastChar;
        if (mDisplayLastChar)
        {
            mLabel.text = mTypedText + caret;
        }
        else
        {
            mLabel.text = mTypedText;
        }
    }

    void UpdateText()
    {
        if (mText == string.Empty)
            return;

        // Away from a device the delay is skipped, so one character is typed per frame.
        if(HakitsuManager.RunningOnDevice && mTimeLeft > 0)
        {
            return;
        }

        // Varies the delay by up to half either way: with delay 0.1, the next character waits
        // between 0.05 and 0.15 seconds.
        mTimeLeft = delay * (1 + UnityEngine.Random.Range(-0.5f,0.5f));

        mTypedText += mText[0];
        mText = mText.Substring(1);
        if (keySound != null)
        {
            AudioSource.PlayClipAtPoint(keySound, new Vector3(0, 0, 0), Volume);
        }

        // Each new character shows the caret and restarts its blink, so the caret stays lit while
        // typing goes on.
        mDisplayLastChar = true;
        mBlinkTime = caretBlinkDelay;
        if (mDisplayLastChar)
        {
            mLabel.text = mTypedText + caret;
        }
        else
        {
            mLabel.text = mTypedText;
        }

        // Fires only on the character that empties the text, because later calls return at the
        // top.
        if (mText == string.Empty)
        {
            OnFinishedTyping();
        }

    }

	// Update is called once per frame
	void Update (){
        if (!mActive)
            return;

		// The timers count down before the updates, so both see this frame's elapsed time; while
		// inactive they do not advance.
		mTimeLeft -= Time.smoothDeltaTime;
        mBlinkTime -= Time.smoothDeltaTime;
        UpdateBlink();
        UpdateText();
	}

    public void SetActive(bool newActive)
    {
        mActive = newActive;
    }

    public delegate void EventHandler(object sender, EventArgs e);
}
