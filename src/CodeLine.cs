/*
 * Drives the background sprite and text tint of one line in a code view from two state fields, one
 * for the line colour and one for the text colour. Setters and the click and submit handlers
 * change the state, and ChangeColor applies it to the assigned UISprite and UILabel; the plain
 * SetColourLineType and SetColourTextType setters apply nothing themselves. Normal lines alternate
 * colour by line number, and a single ChangeColor on the first Update shows any state that was set
 * before the line was displayed.
 */
using UnityEngine;

public class CodeLine : CalletorBehaviour
{
    public enum ColourLineType
    {
        NotSet = 0,
        NormalLow = 1,
        NormalHigh = 2,
        Error = 3,
        Restricted = 4,
        Clicked = 5,
        CemHighlight = 6,
        Highlighted = 7
    }

    public enum ColourTextType
    {
        NotSet = 0,
        Normal = 1,
        Transparent = 2
    }

    private ColourTextType mColourText;
    private ColourLineType mColourLine;

    public bool Editable { get; set; }
    private UILabel mLineNumberText;
    private UILabel mCodeText;
    private int mNumberLine;
    private UISprite mCodeBackground;
    private Color mCodeNormalBackgroundColor;
    private bool mIsClicked;
    private string mNormalCodeLineSprite = "SpriteGradiant";
    private string mWhiteCodeLineSprite = "SpriteGradiant_white";

    private bool mFirstFrame = true;                                        /// This is because neither Start, nor Awake get called before I need to Alternate the colors, for swift colour changes on line editing

	protected override void Awake ()
	{
		base.Awake();
	}
	void Start ()
	{
	}
	
	void Update ()
	{
        if(mFirstFrame)
        {
            ChangeColor();
            mFirstFrame = false;
        }
	}

    private void AlternateColors()
    {
		if(mColourLine == ColourLineType.Highlighted)	
			return;
		
        if (mNumberLine % 2 == 0)
            mColourLine = ColourLineType.NormalHigh;
        else
            mColourLine = ColourLineType.NormalLow;
    }

    /// <summary>
    /// The first click marks the line Clicked, which ChangeColor leaves unpainted, so the previous
    /// background stays; a second click returns to the alternating colour. Clicking a highlighted
    /// line also asks the challenge manager to update its helper.
    /// </summary>
    private void OnClick()
    {
		if(mColourLine == ColourLineType.Highlighted)
		{
            ChallengeManager.Get.UpdateChallengeHelper();
		}

        if (!mIsClicked)
        {
            mIsClicked = true;
            mColourLine = ColourLineType.Clicked;
        }
        else
        {
            mIsClicked = false;
            AlternateColors();
        }

        ChangeColor();
    }

    /// <summary>
    /// Unlike AlternateColors, this does not spare a Highlighted line, so submitting resets it to
    /// the normal colour; only an Error line is kept.
    /// </summary>
    private void OnSubmit()
    {
        if (mColourLine != ColourLineType.Error)
        {
            mIsClicked = false;
            if (mNumberLine % 2 == 0)
                mColourLine = ColourLineType.NormalHigh;
            else
                mColourLine = ColourLineType.NormalLow;

            ChangeColor();
        }
    }


    /// <summary>
    /// CodeBackground and CodeText must be assigned for any state that paints them. NotSet, Clicked
    /// and Restricted leave the background untouched.
    /// </summary>
    public void ChangeColor()
    {
        switch (mColourLine)
        {
            case (ColourLineType.Clicked):
                break;

            case (ColourLineType.Error):
                mCodeBackground.spriteName = mWhiteCodeLineSprite;
                // Alpha is |cos(3t)| at the moment of the call, e.g. about 0.07 at t = 0.5 s, and
                // it only changes when ChangeColor is called again.
                mCodeBackground.color = new Color(1.0f, 0.0f, 0.0f, Mathf.Abs(Mathf.Cos(3.0f * Time.time)));
                break;

            case (ColourLineType.CemHighlight):
                mCodeBackground.spriteName = mWhiteCodeLineSprite;
                mCodeBackground.color = new Color(0.00f, 0.7529412f, 0.9019608f, 0.5f);
                break;

            case (ColourLineType.Highlighted):
                mCodeBackground.spriteName = mWhiteCodeLineSprite;
                mCodeBackground.color = new Color(1.0f, 0.8f, 0.0f, Mathf.Abs(Mathf.Cos(3.0f * Time.time)));
                break;
				
            case (ColourLineType.Restricted):
                break;

            case (ColourLineType.NormalHigh):
                mCodeBackground.spriteName = mNormalCodeLineSprite;
                mCodeBackground.color = new Color(0.0f, 0.0f, 0.2549019607843f, 0.5f);
                break;

            case (ColourLineType.NormalLow):
                mCodeBackground.spriteName = mNormalCodeLineSprite;
                mCodeBackground.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
                break;
        }

        switch (mColourText)
        {
            case (ColourTextType.Normal):
                mCodeText.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                break;

            case (ColourTextType.Transparent):
                mCodeText.color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
                break;

        }
    }

    private void OnSelect()
    {
    }

	/// <summary>
	/// Stores the state only; it shows after a call to ChangeColor or the first Update.
	/// </summary>
	public void SetColourTextType (ColourTextType colourTextType)
	{
		mColourText = colourTextType;
	}

	public void SetColourLineType (ColourLineType colourLineType)
	{
		mColourLine = colourLineType;
	}

    public void SetError()
    {
        mColourLine = ColourLineType.Error;
        ChangeColor();
    }

    public void SetCemHighlight()
    {
        mColourLine = ColourLineType.CemHighlight;
        ChangeColor();
    }

    public void Highlight()
    {
        mColourLine = ColourLineType.Highlighted;
        ChangeColor();
    }

    public void ClearError()
    {
        AlternateColors();
        ChangeColor();
    }

    public UILabel CodeText
    {
        get { return mCodeText; }
        set { mCodeText = value; }
    }


    public int NumberLine
    {
        get { return mNumberLine; }
        set { mNumberLine = value; }
    }

    public UILabel LineNumberText
    {
        get { return mLineNumberText; }
        set { mLineNumberText = value; }
    }


    public UISprite CodeBackground
    {
        get { return mCodeBackground; }
        set { mCodeBackground = value; }
    }

    public Color CodeNormalBackgroundColor
    {
        get { return mCodeNormalBackgroundColor; }
        set { mCodeNormalBackgroundColor = value; }
    }
}
