using System;
using UnityEngine;

/// <summary>
/// On-screen keyboard of the code editor (the scene object "Keyboard"). It holds the line being
/// edited: Text is the whole line, StartText the part before the cursor and EndText the part after
/// it. The keys (KeyboardKey children) edit these texts, and the keyboard writes Text into
/// CurrentLabel at the end of the frame. The code line's K_UIInput opens it on a tap.
/// </summary>
public class CustomKeyboard : CalletorBehaviour
{
    public enum EditModes
    {
        LineEdit,   // guided typing: only the key for NextKey may be pressed
        HideOnly,   // only the Hide key works
        ReturnOnly, // only the Enter key works
        FreeEdit
    }

    public delegate void EventHandler(object sender, EventArgs e);

    public event CustomKeyboard.EventHandler KeyBoardOpening;
    public event CustomKeyboard.EventHandler KeyBoardClosing;

    private static CustomKeyboard sInstance = null;

    private EditModes mEditMode = EditModes.FreeEdit;
    private string mText = string.Empty;
    private string mStartText = string.Empty;
    private string mEndText = string.Empty;
    private bool mTextChanged;
    private UILabel mCurrentLabel;
    private KeyboardKey mKeyPressed;
    private string mNextKey = string.Empty;
    private bool mIsUpperCase;
    private bool mIsShiftPressed;
    private bool mIsShiftBlocked;
    private float mTimePress;
    private float mMaxTimePress = 0.5f;
    private float mShiftPressTime;
    private float mHoldTimeToCreateKeyIcon;
    private bool mVisible;
    private bool mIs123;
    private KeyboardKey[] mKeys;

    public static CustomKeyboard Get { get { return sInstance; } }

    public EditModes EditMode { get { return mEditMode; } set { mEditMode = value; } }

    /// <summary>
    /// Setting the text does not touch the label at once: CodeEditor.ChangeLabel sets the new
    /// line's text before it sets CurrentLabel, so the write waits for LateUpdate.
    /// </summary>
    public string Text
    {
        get { return mText; }
        set
        {
            mText = value;
            mTextChanged = true;
        }
    }

    public string StartText { get { return mStartText; } set { mStartText = value; } }

    public string EndText { get { return mEndText; } set { mEndText = value; } }

    public UILabel CurrentLabel { get { return mCurrentLabel; } set { mCurrentLabel = value; } }

    public KeyboardKey KeyPressed { get { return mKeyPressed; } set { mKeyPressed = value; } }

    // The character the guided LineEdit mode expects next.
    public string NextKey { get { return mNextKey; } set { mNextKey = value; } }

    public bool IsUpperCase { get { return mIsUpperCase; } set { mIsUpperCase = value; } }

    public bool IsShiftPressed { get { return mIsShiftPressed; } set { mIsShiftPressed = value; } }

    // Caps lock: set after shift is held, so typing a letter no longer drops back to lowercase.
    public bool IsShiftBlocked { get { return mIsShiftBlocked; } set { mIsShiftBlocked = value; } }

    // How long the spacebar is held; past MaxTimePress the hold drags the cursor instead.
    public float TimePress { get { return mTimePress; } set { mTimePress = value; } }

    public float MaxTimePress { get { return mMaxTimePress; } set { mMaxTimePress = value; } }

    public float ShiftPressTime { get { return mShiftPressTime; } set { mShiftPressTime = value; } }

    public float HoldTimeToCreateKeyIcon { get { return mHoldTimeToCreateKeyIcon; } set { mHoldTimeToCreateKeyIcon = value; } }

    /// <summary>
    /// Every key of the keyboard, those of the hidden layout included.
    /// </summary>
    private KeyboardKey[] Keys
    {
        get
        {
            if (mKeys == null)
            {
                mKeys = GetComponentsInChildren<KeyboardKey>(true);
            }
            return mKeys;
        }
    }

    //------------------------------------------------------------------------------------

    protected override void Awake()
    {
        base.Awake();
        sInstance = this;
    }

    //------------------------------------------------------------------------------------

    private void Start()
    {
        // The keyboard starts closed, on the letters layout, in lowercase, unless a line was
        // tapped before this first frame.
        if (!mVisible)
        {
            SetChildrenActive(false);
        }
        UpperLowerCase();
    }

    //------------------------------------------------------------------------------------

    private void LateUpdate()
    {
        if (mTextChanged && mCurrentLabel != null)
        {
            mCurrentLabel.text = mText;
        }
        mTextChanged = false;
    }

    //------------------------------------------------------------------------------------

    public static bool IsKeyboardVisible()
    {
        return sInstance != null && sInstance.mVisible;
    }

    //------------------------------------------------------------------------------------

    /// <summary>
    /// Shows the keys. Called by K_UIInput when a code line is tapped.
    /// </summary>
    public void Open()
    {
        if (mVisible)
        {
            return;
        }
        mVisible = true;
        SetChildrenActive(true);
        ShowLayout();
        UpperLowerCase();
        OnKeyBoardOpening();
    }

    //------------------------------------------------------------------------------------

    /// <summary>
    /// Hides the keys. The line stays current, so its text and cursor are kept.
    /// </summary>
    public void Close()
    {
        if (!mVisible)
        {
            return;
        }
        mVisible = false;
        mKeyPressed = null;
        SetChildrenActive(false);
        OnKeyBoardClosing();
    }

    //------------------------------------------------------------------------------------

    /// <summary>
    /// Removes the current line from its editor (the lines below move up) and goes on editing the
    /// end of the line above, or the line that took its place; then the editor re-parses its code.
    /// </summary>
    public void DeleteLine()
    {
        if (mCurrentLabel == null)
        {
            return;
        }
        CodeLine line = mCurrentLabel.transform.parent.GetComponent<CodeLine>();
        CodeEditor editor = FindEditor(mCurrentLabel.transform);
        if (line == null || editor == null || !line.Editable)
        {
            return;
        }

        int index = line.NumberLine - 1;
        editor.DeleteLine(line);

        CodeLine next = null;
        if (index > 0 && editor.CodeLineList[index - 1].Editable)
        {
            next = editor.CodeLineList[index - 1];
        }
        else if (index < editor.CodeLineList.Count && editor.CodeLineList[index].Editable)
        {
            next = editor.CodeLineList[index];
        }
        if (next != null)
        {
            editor.ChangeLabel(next.CodeText);
        }
        editor.gameObject.SendMessage("OnSubmit", SendMessageOptions.DontRequireReceiver);
    }

    //------------------------------------------------------------------------------------

    /// <summary>
    /// Switches between the letters layout (ASCII keys) and the numbers and symbols layout (Symbol
    /// keys).
    /// </summary>
    public void Set123()
    {
        mIs123 = !mIs123;
        ShowLayout();
    }

    //------------------------------------------------------------------------------------

    /// <summary>
    /// Applies IsUpperCase to the letter keys: the name each key types and its caption. The case
    /// is taken from the caption the key had first (DefaultKeyName); Symbol keys keep theirs.
    /// </summary>
    public void UpperLowerCase()
    {
        foreach (KeyboardKey key in Keys)
        {
            if (key.keyType != KeyboardKey.KeyType.ASCII && key.keyType != KeyboardKey.KeyType.Symbol)
            {
                continue;
            }
            if (string.IsNullOrEmpty(key.DefaultKeyName) && key.KeyLabel != null)
            {
                key.DefaultKeyName = key.KeyLabel.text;
            }
            if (string.IsNullOrEmpty(key.DefaultKeyName))
            {
                continue;
            }

            string name = key.DefaultKeyName;
            if (key.keyType == KeyboardKey.KeyType.ASCII)
            {
                name = mIsUpperCase ? name.ToUpper() : name.ToLower();
            }
            key.KeyName = name;
            if (key.KeyLabel != null)
            {
                key.KeyLabel.text = name;
            }
        }
    }

    //------------------------------------------------------------------------------------

    public KeyboardKey GetKeyOfType(KeyboardKey.KeyType type)
    {
        foreach (KeyboardKey key in Keys)
        {
            if (key.keyType == type)
            {
                return key;
            }
        }
        return null;
    }

    //------------------------------------------------------------------------------------

    // Only the keys of the current layout are shown; a closed keyboard shows none.
    private void ShowLayout()
    {
        if (!mVisible)
        {
            return;
        }
        foreach (KeyboardKey key in Keys)
        {
            if (key.keyType == KeyboardKey.KeyType.ASCII)
            {
                key.gameObject.SetActive(!mIs123);
            }
            else if (key.keyType == KeyboardKey.KeyType.Symbol)
            {
                key.gameObject.SetActive(mIs123);
            }
        }
    }

    //------------------------------------------------------------------------------------

    private void SetChildrenActive(bool active)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(active);
        }
    }

    //------------------------------------------------------------------------------------

    private static CodeEditor FindEditor(Transform from)
    {
        for (Transform t = from; t != null; t = t.parent)
        {
            CodeEditor editor = t.GetComponent<CodeEditor>();
            if (editor != null)
            {
                return editor;
            }
        }
        return null;
    }

    //------------------------------------------------------------------------------------

    private void OnKeyBoardOpening()
    {
        if (null != KeyBoardOpening)
            KeyBoardOpening(this, new EventArgs());
    }

    private void OnKeyBoardClosing()
    {
        if (null != KeyBoardClosing)
            KeyBoardClosing(this, new EventArgs());
    }
}
