/*
 * A suggestion button for the custom keyboard. A click replaces the typed text from a set index
 * onward with the label text, plus an optional prefix and suffix, then places the cursor and
 * clears the code editor's suggestions. UpdateShadow sizes a backing sprite to the printed label.
 */
using System;

using UnityEngine;

public class AutoCompleteButton : CalletorBehaviour
{
    private CustomKeyboard mKeyboard;
    public int mAutoCompletionStartIndex;
    public int mCursorRePosition;
    public bool mTrimSpaces;
    public UILabel Label;
    public UISprite Shadow;
    public string mPrependString = string.Empty;
    public string mAppendString = string.Empty;

    private bool mClicked;
    public bool Clicked
    {
        get { return mClicked; } 
    }

    void GetKeyboard()
    {
        mKeyboard = GameObject.Find("Keyboard").GetComponent<CustomKeyboard>();
    }
    
    private CustomKeyboard Keyboard
    {
        get
        {
            if (mKeyboard == null)
            {
                GetKeyboard();
            }
            return mKeyboard;
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }
    
    // Use this for initialization
    void Start()
    {
        GetKeyboard();
    }

    public void UpdateShadow()
    {
        Vector2 size = Label.font.CalculatePrintedSize(Label.text, false, UIFont.SymbolStyle.None);
        // Printed size is in font units, so it is multiplied by the label's scale to match the
        // label on screen.
        Shadow.transform.localScale = new Vector3(size.x * Label.transform.localScale.x, size.y * Label.transform.localScale.y, 0f);
    }
    
    public void OnClick()
    {
        mClicked = true;
        string clampedLeftString = string.Empty;
        string clampedRightString = string.Empty;
        string autoString = string.Empty;

        // OnClick reads the mKeyboard field rather than the Keyboard property, so it relies on
        // Start having found the keyboard.
        string stringToUse = (mPrependString) + Label.text + mAppendString;

        if (mTrimSpaces)
        {
            stringToUse = stringToUse.Trim(new char[]{' '} );
        }

        // Text from mAutoCompletionStartIndex onward is the partial word being replaced; if the
        // index is at or past the end, nothing is cut.
        if (mAutoCompletionStartIndex < mKeyboard.Text.Length)
        {
            mKeyboard.Text = mKeyboard.Text.Remove(mAutoCompletionStartIndex);
        }
        autoString = mKeyboard.Text + stringToUse;
        // A negative mCursorRePosition places the cursor that many characters before the end, so
        // "print()" with -1 splits into "print(" and ")". Zero or a positive value puts the cursor
        // at the end.
        if (mCursorRePosition < 0)
        {
            int rePosistioned = autoString.Length + mCursorRePosition;
            clampedLeftString = autoString.Substring(0, rePosistioned);
            clampedRightString = autoString.Substring(rePosistioned);
        }
        else
        {
            clampedLeftString = autoString;
            clampedRightString = string.Empty;
        }
        mKeyboard.Text = autoString;
        mKeyboard.StartText = clampedLeftString;
        mKeyboard.EndText = clampedRightString;
		CodeEditor.MainCodeEditor.ClearAutoComplete();
    }

}
