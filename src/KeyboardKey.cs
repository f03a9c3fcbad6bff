/*
 * Drives one on-screen keyboard key and turns pointer presses into edits of the shared
 * CustomKeyboard text. That text is split into StartText before the caret and EndText after it,
 * and Text holds the two joined. OnPress is called with true on press and false on release: it
 * applies the key's action and records the key as the keyboard's KeyPressed. The hold timing in
 * Update (repeat delete, spacebar caret drag, the HoldKey popup and shift lock) then runs only for
 * that key. The guided edit modes limit which keys respond and which key is highlighted, and the
 * focused label's KeyboardLabel supplies the letter range that deletes and insertions keep in
 * step.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class KeyboardKey : CalletorBehaviour {

    //---------------------------------------------------------------------------
    public enum KeyType{
        ASCII = 0, 	// ascii buttons (require key label), have key icon
        Enter,
        Delete,
        Shift,
        SpaceBar,
        Hide,
        Number,
        Symbol
    }

    //---------------------------------------------------------------------------

    public KeyType keyType;
    /// <summary>
    /// Alternate string typed when the key is held long enough to show the key icon; IsKeyAllowed
    /// also accepts it as a match for the next expected key.
    /// </summary>
    public string HoldKey;
    private GameObject mLightIcon;
    private GameObject mKeyIcon;
    private string mDefaultKeyName;
    private string mKeyName;
    private UILabel mKeyIconTopRightLabel;
    /// <summary>
    /// Stays true unless a spacebar hold has switched the cursor to keyboard dragging; the next
    /// spacebar release then only resets it and hides the overlay instead of typing a space.
    /// </summary>
    private bool mSpaceRelease = true;
    /// <summary>
    /// Repeat-delete timing in seconds: the delay starts from mDeleteTime, drops by mDeleteSpeed
    /// after each deletion and stops dropping once it is no longer above mDeleteHoldTime.
    /// </summary>
    private float mDeleteSpeed = 0.01f;
    private float mDeleteTime = 0.2f;
    private float mDeleteHoldTime = 0.05f;
    /// <summary>
    /// Seconds Shift must stay held outside line edit before it locks upper case.
    /// </summary>
    private float mShiftPressTime = 1f;
    /// <summary>
    /// Seconds an ASCII or Symbol key must be held over itself before its HoldKey icon appears.
    /// </summary>
    private float mMaxHoldTimeToCreateKeyIcon = 0.3f;
    private CustomKeyboard mCustomKeyBoard;
    private GameObject mKeyBoardGameObject;
    private UILabel mKeyLabel;
    private bool mIsKeyIcon;
    private Camera mUiCamera;
    private Cursor mCursor;
    private KeyboardLabel keyboardLabel;
    private K_UIInput keyboardUIInput;

    public string DefaultKeyName{ get{ return mDefaultKeyName; } set{ mDefaultKeyName = value; } }

    public UILabel KeyIconTopRightLabel { get { return mKeyIconTopRightLabel; } }

    public UILabel KeyLabel { get { return mKeyLabel; } set { mKeyLabel = value; } }

    public string KeyName { get { return mKeyName; } set { mKeyName = value; } }

//------------------------------------------------------------------------------------

    protected override void Awake() {
        // Each child UILabel named Label becomes the key label; any other becomes the top-right
        // label, and the last one found wins if there are several.
        base.Awake();
        mUiCamera = GameObject.Find("UICamera").camera;
        UILabel[] allLabels = gameObject.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < allLabels.Length; i++)
        {
            if(allLabels[i].gameObject.name == "Label"){
                mKeyLabel = allLabels[i];
            }
            else{
                mKeyIconTopRightLabel = allLabels[i];
            }
        }
        mKeyBoardGameObject = GameObject.Find("Keyboard");
        mCustomKeyBoard = mKeyBoardGameObject.GetComponent<CustomKeyboard>();
        // The drag overlay starts hidden and is shown only while the spacebar moves the cursor.
        DeactivateKeyboardOverlay();
    }

    //------------------------------------------------------------------------------------

    private void OnEnable () {}

    //------------------------------------------------------------------------------------

    private void OnDisable () {}

    //------------------------------------------------------------------------------------

    private void Start () {}

    //------------------------------------------------------------------------------------

    private void Update ()
    {
        //Creates the key highligtht if the key is the one to type in the line_edit
        if (mCustomKeyBoard.EditMode == CustomKeyboard.EditModes.LineEdit && IsKeyAllowed() || 
            mCustomKeyBoard.EditMode == CustomKeyboard.EditModes.HideOnly && keyType == KeyType.Hide ||
            mCustomKeyBoard.EditMode == CustomKeyboard.EditModes.ReturnOnly && keyType == KeyType.Enter )
        {
            CreateHighlight();
        }
        else if (mLightIcon != null)
        {
            // Otherwise a highlight this key still holds is destroyed, so it does not stay on a
            // key that is no longer the expected one.
            Destroy(mLightIcon);
            mLightIcon = null;
        }

        // if the mode is Hide or Retrun and the key is not the correct ont, ignore
        if (mCustomKeyBoard.EditMode == CustomKeyboard.EditModes.HideOnly && keyType != KeyType.Hide ||
            mCustomKeyBoard.EditMode == CustomKeyboard.EditModes.ReturnOnly && keyType != KeyType.Enter ||
            mCustomKeyBoard.KeyPressed != this)
        {
            return;
        }

        // Spacebar hold: while the pointer stays on this key, TimePress grows; once it passes
        // MaxTimePress it is clamped and the caret switches to MovingWithKeyboard, so horizontal
        // pointer motion drags it.
        if (keyType == KeyType.SpaceBar && Input.GetMouseButton(0)) {
            RaycastHit hit;
            Ray ray = mUiCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, Mathf.Infinity) && hit.collider != null && hit.collider.gameObject == gameObject) {
                mCustomKeyBoard.TimePress += Time.deltaTime * 1;
                if (mCustomKeyBoard.TimePress > mCustomKeyBoard.MaxTimePress) {
                    mCustomKeyBoard.TimePress = mCustomKeyBoard.MaxTimePress;
                    if (mCursor == null) {
                        // The cursor is looked up on the first frame past the limit and is only
                        // switched on a later frame, because the else branch needs it.
                        mCursor = GameObject.Find("KeyboardCursor").GetComponent<Cursor>();
                    } else {
                        if (mCursor.CursorSt != Cursor.CursorState.MovingWithKeyboard) {
                            mCursor.CursorSt = Cursor.CursorState.MovingWithKeyboard;
                            ActivateKeyboardOverlay();
                        }
                        // Cleared so the release in OnPress ends the drag instead of typing a
                        // space.
                        if (mSpaceRelease) {
                            mSpaceRelease = false;
                        }
                    }
                }
            }
        }
        // Long press on an ASCII or Symbol key: hold time accumulates each frame while the pointer
        // is over the key. At 60 frames per second it reaches 0.3 s after about 18 frames. It is
        // then clamped and CreateKeyIcon runs every further frame, relying on its own check to
        // create the icon once.
        if (this.keyType == KeyType.ASCII || keyType == KeyType.Symbol) {

            if (Input.GetMouseButton (0)) {

                RaycastHit hit;
                Ray ray = mUiCamera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, Mathf.Infinity) && hit.collider != null && hit.collider.gameObject == gameObject) {
                    if (mCustomKeyBoard.HoldTimeToCreateKeyIcon < mMaxHoldTimeToCreateKeyIcon) {
                        mCustomKeyBoard.HoldTimeToCreateKeyIcon += Time.deltaTime;
                    } else {
                        mCustomKeyBoard.HoldTimeToCreateKeyIcon = mMaxHoldTimeToCreateKeyIcon;
                        this.CreateKeyIcon();
                    }
                }
            }
        }

        // A pointer release stops the repeat-delete coroutine and resets the spacebar and shift
        // timers.
        if (Input.GetMouseButtonUp(0)) {
            StopAllCoroutines();
            mCustomKeyBoard.TimePress = 0f;
            mCustomKeyBoard.ShiftPressTime = 0f;
        }

		// Holding Shift outside line edit for more than mShiftPressTime locks upper case;
		// IsShiftBlocked keeps UpdateKeyboardString from reverting the case after each character
		// until Shift is pressed again.
		if (keyType == KeyType.Shift && mCustomKeyBoard.EditMode != CustomKeyboard.EditModes.LineEdit) {
			if (mCustomKeyBoard.IsShiftPressed) {
				mCustomKeyBoard.ShiftPressTime += 1 * Time.deltaTime;
				if (mCustomKeyBoard.ShiftPressTime > mShiftPressTime) {
					mCustomKeyBoard.IsUpperCase = true;
                    mCustomKeyBoard.UpperLowerCase();
					mCustomKeyBoard.IsShiftBlocked = true;
					mCustomKeyBoard.ShiftPressTime = 0f;
				}
			}
		}
    }

    //------------------------------------------------------------------------------------

    private void FixedUpdate () {}

    //------------------------------------------------------------------------------------

    private void OnDrawGizmos () {}

    //------------------------------------------------------------------------------------

    private IEnumerator WaitSecondsOnDelete () {
        // Repeat delete, started on Delete press. The loop runs at most as many times as StartText
        // had characters at the start. Each pass that finds StartText longer than MinLetters and
        // within MaxLetters lowers MaxLetters and waits. It then drops the last StartText
        // character and rebuilds Text and the label from StartText plus EndText.
        float auxDeleteTime = mDeleteTime;
        float auxLenght = mCustomKeyBoard.StartText.Length;
        for (int i = 0; i < auxLenght; i++) {
            if (mCustomKeyBoard.StartText.Length > keyboardLabel.MinLetters && mCustomKeyBoard.StartText.Length <= keyboardLabel.MaxLetters) {
                keyboardLabel.MaxLetters--;
                // Delay trace: the first wait is 0.19 s, then 0.18 s, and so on down by 0.01 s
                // until it is no longer above 0.05 s, so holding Delete speeds up.
                if (auxDeleteTime > mDeleteHoldTime) {
                    auxDeleteTime -= mDeleteSpeed;
                }
                yield return new WaitForSeconds (auxDeleteTime);
                StringBuilder sb = new StringBuilder ();
                sb.Append (mCustomKeyBoard.StartText.Substring (0, mCustomKeyBoard.StartText.Length - 1));
                sb.Append (mCustomKeyBoard.EndText);
                mCustomKeyBoard.Text = sb.ToString ();
                // Update current Text.
                mCustomKeyBoard.CurrentLabel.text = mCustomKeyBoard.Text;
                // Update Start Text.
                mCustomKeyBoard.StartText = mCustomKeyBoard.StartText.Substring (0, mCustomKeyBoard.StartText.Length - 1);
            }
        }

        yield return 1;
    }

    /// <summary>
    /// Decides whether this key may type NextKey, the character the guided line edit expects. A
    /// space accepts only the spacebar and a question mark only the Number key. In FreeCoding
    /// style, an upper-case NextKey while the keyboard is lower case accepts only Shift: NextKey A
    /// first lights Shift, and after Shift sets upper case it lights the key labelled a. Otherwise
    /// the key label must match ignoring case, or HoldKey must match exactly.
    /// </summary>
    bool IsKeyAllowed()
    {   
        if (mCustomKeyBoard.NextKey == " ")  return keyType == KeyType.SpaceBar;
        else if  (mCustomKeyBoard.NextKey == "?") return keyType == KeyType.Number;
        else if (ChallengeManager.Get.CodingStyle == CodingStyle.FreeCoding && mCustomKeyBoard.NextKey.ToLower() != mCustomKeyBoard.NextKey && !mCustomKeyBoard.IsUpperCase) return keyType == KeyType.Shift;
        else if( mCustomKeyBoard.NextKey.ToUpper() == mKeyLabel.text.ToUpper()) return true;
        else if (mCustomKeyBoard.NextKey == HoldKey) return true;

        else return false;
    }

    //------------------------------------------------------------------------------------

    private void OnPress (bool IsDown) {

        // if the mode is Hide or Retrun and the key is not the correct ont, ignore
        if (mCustomKeyBoard.EditMode == CustomKeyboard.EditModes.HideOnly && keyType != KeyType.Hide ||
            mCustomKeyBoard.EditMode == CustomKeyboard.EditModes.ReturnOnly && keyType != KeyType.Enter )
        {
            return;
        }


        //  if the mode is line edit we can only press the keys that are alowed
        if (mCustomKeyBoard.EditMode == CustomKeyboard.EditModes.LineEdit)
        {
            // Disallowed keys return before KeyPressed is set, so Update's hold handling ignores
            // them too.
            if (!IsKeyAllowed()) return;
        }


        //set the current key pressed when press
        if (IsDown) mCustomKeyBoard.KeyPressed = this;

        // Looked up again on every press and release so edits apply to the label that currently
        // has focus; the delete coroutine and UpdateKeyboardString depend on keyboardLabel set
        // here.
        keyboardLabel = mCustomKeyBoard.CurrentLabel.transform.parent.gameObject.GetComponent<KeyboardLabel>();
        keyboardUIInput = mCustomKeyBoard.CurrentLabel.transform.parent.gameObject.GetComponent<K_UIInput>();
        switch(this.keyType){
        

            case KeyType.Delete: {
                // MaxLetters is reset to the full text length first, so the range checks below and
                // in the coroutine start from the current text.
                keyboardLabel.MaxLetters = mCustomKeyBoard.Text.Length;
                if (IsDown) {
                    // Press starts repeat delete, which waits 0.19 s before its first deletion. A
                    // quick tap is stopped by Update on pointer release before it deletes
                    // anything, and the release branch here removes one character.
                    StartCoroutine ("WaitSecondsOnDelete");
                } else if (mCustomKeyBoard.StartText.Length > keyboardLabel.MinLetters) {
                    StringBuilder sb = new StringBuilder ();
                    sb.Append (mCustomKeyBoard.StartText.Substring (0, mCustomKeyBoard.StartText.Length - 1));
                    sb.Append (mCustomKeyBoard.EndText);
                    mCustomKeyBoard.Text = sb.ToString ();
                    // Update Start Text.
                    mCustomKeyBoard.StartText = mCustomKeyBoard.StartText.Substring (0, mCustomKeyBoard.StartText.Length - 1);
                }
                else if ( mCustomKeyBoard.EditMode == CustomKeyboard.EditModes.FreeEdit )
                {
                    // When StartText is at or below MinLetters in free edit mode, release calls
                    // DeleteLine instead.
                    mCustomKeyBoard.DeleteLine();
                }
                break;
            }
            case KeyType.SpaceBar: { 
                if (!IsDown) {
                    // A release that ends a spacebar drag types nothing. A normal tap clicks the
                    // autocomplete button when an AutoComplete object exists and has one, and
                    // otherwise types a space.
                    if (!mSpaceRelease) {
                        mSpaceRelease = true;
                        DeactivateKeyboardOverlay();
                    }else{
                    GameObject autocomplete = GameObject.Find("AutoComplete");
                        if (autocomplete != null)
                        {
                            AutoCompleteButton auto= autocomplete.GetComponent<AutoCompleteButton>();
                            if (auto != null)
                            {
                                auto.OnClick();
                            }
                        }
                        else 
                        {
                            UpdateKeyboardString(" ");
                        }
                    }
                }
                break;
            }

            case KeyType.ASCII:
            case KeyType.Symbol: {
                // Typing happens on release only, so a long press can switch to HoldKey once the
                // key icon has appeared.
                if (IsDown){}
                else if (mIsKeyIcon) UpdateKeyboardString(HoldKey);
                else UpdateKeyboardString(mKeyName);
                break;
            }

            case KeyType.Enter:{
                if (!IsDown) keyboardUIInput.ProcessEnterPress();
                break;
            }

            case KeyType.Hide:{
                if (!IsDown) keyboardUIInput.PressHide();
                break;
            }

            case KeyType.Number: {
                if (!IsDown) mCustomKeyBoard.Set123();
                break;
            }

            case KeyType.Shift: {
                // Press toggles case, and turning upper case on also sets IsShiftPressed so Update
                // can time the hold toward lock. When lock is on, a press clears the lock and
                // returns to lower case.
                if (IsDown) {
                    //"CAPS LOCK"
                    if (!mCustomKeyBoard.IsShiftBlocked)
                    {
                        if (mCustomKeyBoard.IsUpperCase)
                        {
                            mCustomKeyBoard.IsUpperCase = false;
                            mCustomKeyBoard.UpperLowerCase();
                        }
                        else
                        {
                            mCustomKeyBoard.IsUpperCase = true;
                            mCustomKeyBoard.UpperLowerCase();
                            mCustomKeyBoard.IsShiftPressed = true;
                        }
                    }else
                    {
                        mCustomKeyBoard.IsShiftPressed = false;
                        mCustomKeyBoard.IsShiftBlocked = false;
                        mCustomKeyBoard.IsUpperCase = false;
                        mCustomKeyBoard.UpperLowerCase();
                        mCustomKeyBoard.ShiftPressTime = 0f;
                    }
                } 
                else
                {
                    // Release stops the hold timer so Update no longer counts toward lock.
                    mCustomKeyBoard.IsShiftPressed = false;
                    mCustomKeyBoard.ShiftPressTime = 0f;
                }
                break;
            }
        }

        // Every release removes this key's icon and highlight and resets the shared hold timer; in
        // free edit, a press highlights the pressed key.
        if (!IsDown) {
            RemoveKeyIcon();
            mCustomKeyBoard.HoldTimeToCreateKeyIcon = 0f;
        } else if ( mCustomKeyBoard.EditMode == CustomKeyboard.EditModes.FreeEdit ) {
            CreateHighlight();
        }
    }

    //------------------------------------------------------------------------------------

    void CreateHighlight() {
        // Reuses an existing object named KeyHighlight when Find returns one and loads the prefab
        // only otherwise, then reparents it to this key's centre, so the highlight moves to
        // whichever key called last.
        mLightIcon = GameObject.Find ("KeyHighlight");

        if (mLightIcon == null) {
            mLightIcon = (GameObject)Instantiate (Resources.Load ("KeyHighlight"));
        }
        mLightIcon.transform.parent = this.gameObject.transform;
        mLightIcon.transform.localPosition = Vector3.zero;
        mLightIcon.transform.localScale = new Vector3(1f, 1f, 1f);
        mLightIcon.name = "KeyHighlight";
    }

    //------------------------------------------------------------------------------------

    void CreateKeyIcon () {
        // Skipped when HoldKey is empty or the literal empty, or when any KeyIcon object already
        // exists, which stops the per-frame calls from Update stacking icons. The icon sits 60
        // units above the key and shows HoldKey.
        if (HoldKey != string.Empty && HoldKey != "empty" && GameObject.Find("KeyIcon") == null) {
            mKeyIcon = (GameObject)Instantiate (Resources.Load ("KeyIcon"));
            mKeyIcon.transform.parent = this.gameObject.transform;
            mKeyIcon.transform.localPosition = new Vector3 (0f, 60f, 0f);
            mKeyIcon.transform.localScale = new Vector3(1f, 1f, 1f);
            mKeyIcon.name = "KeyIcon";

            UILabel iconLabel = mKeyIcon.GetComponentInChildren<UILabel> ();
            iconLabel.text = HoldKey;
            mIsKeyIcon = true;
        }
    }

    //------------------------------------------------------------------------------------

    void RemoveKeyIcon () {
        if (mKeyIcon != null) {
            Destroy (mKeyIcon);
            mKeyIcon = null;
        }
        if (mLightIcon != null) {
            Destroy (mLightIcon);
            mLightIcon = null;
        }
        // Clearing this sends the next release back to typing KeyName.
        mIsKeyIcon = false;
    }

    //------------------------------------------------------------------------------------

    void UpdateKeyboardString (string appendString) {

        // Inserts appendString at the caret; keyboardText copies StartText before it is extended,
        // so the rebuilt Text holds appendString exactly once, between the old StartText and
        // EndText.
        StringBuilder keyboardText = new StringBuilder();
        keyboardText.Append(mCustomKeyBoard.StartText);

        // Input is dropped when the label's current printed width, times its x scale and padded by
        // 10 percent, exceeds lineWidth. For example, 200 units at scale 1 becomes 220, which is
        // rejected for a lineWidth of 210. The width measured is that of the text before
        // appending.
        float lenght = mCustomKeyBoard.CurrentLabel.font.CalculatePrintedSize(mCustomKeyBoard.CurrentLabel.text, false, UIFont.SymbolStyle.None).x * mCustomKeyBoard.CurrentLabel.gameObject.transform.localScale.x;
        lenght *= 1.1f;
        if (lenght > mCustomKeyBoard.CurrentLabel.lineWidth) {
            return;
        }
        mCustomKeyBoard.StartText += appendString;

        keyboardText.Append(appendString);
        keyboardText.Append(mCustomKeyBoard.EndText);
        mCustomKeyBoard.Text = keyboardText.ToString();

        // A one-shot Shift returns to lower case after one character, while a locked Shift keeps
        // upper case.
        if (this.mCustomKeyBoard.IsUpperCase && !this.mCustomKeyBoard.IsShiftBlocked) {
            this.mCustomKeyBoard.IsUpperCase = false;
            mCustomKeyBoard.UpperLowerCase();
        }
        // MaxLetters grows with each insertion so the new character stays inside the range the
        // delete logic may remove.
        keyboardLabel.MaxLetters++;
    }

    //--------------------------------------------------------------------------
    private void ActivateKeyboardOverlay () {
        // Shows the child named KeyOverlay, if present, while the spacebar drags the cursor;
        // DeactivateKeyboardOverlay hides it again on release and in Awake.
        GameObject overlay = KeyboardKey.FindChild (this.gameObject, "KeyOverlay");
        if (overlay) {
            overlay.gameObject.SetActive (true);
        }
    }
    //--------------------------------------------------------------------------
    private void DeactivateKeyboardOverlay () {
        GameObject overlay = KeyboardKey.FindChild (this.gameObject, "KeyOverlay");
        if (overlay) {
            overlay.gameObject.SetActive (false);
        }
    }
    //--------------------------------------------------------------------------

}
