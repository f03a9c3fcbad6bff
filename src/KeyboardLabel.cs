/*
 * Places and moves the text cursor inside one editable code label and turns its position into the
 * CustomKeyboard caret split. A click or a CreateCursor raycast creates the cursor and sets it
 * Ready, and each Update then advances a state machine held on the Cursor. Ready and Moving follow
 * the pointer, and MovingWithKeyboard follows slowed pointer deltas while the spacebar is held.
 * Release snaps to the nearest character gap and writes StartText and EndText, and Writing keeps
 * the cursor after StartText as keys type. MinLetters and MaxLetters bound where the caret may
 * land when Blockable is set, and KeyboardKey keeps them in step.
 */
using UnityEngine;

public class KeyboardLabel : CalletorBehaviour {

    private Camera mUiCamera;
    private Cursor mCursor;
	private UIFont mFont;
    /// <summary>
    /// Shared by every label and filled lazily through the Keyboard property from
    /// CustomKeyboard.Get.
    /// </summary>
    private static CustomKeyboard sKeyboard;
	private UILabel mLabel;
	private string mString;
    private bool mDraggable;
    private bool mBlockable;
    /// <summary>
    /// Cursor x in local units, compared with the printed widths of text prefixes to choose the
    /// caret position.
    /// </summary>
    private float mCursorLenght;
    /// <summary>
    /// Gap in local units added after the StartText width when placing the cursor in Writing and
    /// RepositionWithinLine.
    /// </summary>
    private float mCursorXOffset = 2f;
    /// <summary>
    /// Character range the caret may land in when mBlockable is true; when it is false, Release
    /// resets the range to the whole text.
    /// </summary>
    int mMinLetters = 20;
    int mMaxLetters = 30;
    /// <summary>
    /// Pointer position from the previous frame for MovingWithKeyboard; Vector2.zero means there is
    /// no previous sample, so the first drag frame moves by zero.
    /// </summary>
    private Vector2 mPreviousMousePos;
    private Vector2 mMousePos;
    private Vector3 mWorldPosition;
    private GameObject mCursorMovGameObject;
    private GameObject mCursorGameObject;

    public int MinLetters{ get { return mMinLetters; } set { mMinLetters = value; } }
    public int MaxLetters{ get { return mMaxLetters; } set { mMaxLetters = value; } }

    public bool Blockable{ get { return mBlockable; } set { mBlockable = value; } }

    public Cursor GetCursor { get { return mCursor; } }

    public UILabel SetUILabel { set { mLabel = value; } }

    public UIFont GetFont { get { return mFont; } }

    private CustomKeyboard Keyboard {
        get {
            if (sKeyboard == null) {
                sKeyboard = CustomKeyboard.Get;
            }
            return sKeyboard;
        }
    }

    //------------------------------------------------------------------------------------

    protected override void Awake () {}

    //------------------------------------------------------------------------------------

    private void OnEnable () {}

    //------------------------------------------------------------------------------------

    private void OnDisable () {}

    //------------------------------------------------------------------------------------

	private void Start () {
		mLabel = gameObject.GetComponentInChildren<UILabel> ();
        mLabel.supportEncoding = true;
        mUiCamera = GameObject.Find("UICamera").camera;
	}

    //------------------------------------------------------------------------------------

    private void Update () {
        // The pointer position is sampled once per frame so every state reads the same value.
        this.mMousePos = Input.mousePosition;
        UpdateCursorStateMachine();
    }

    //------------------------------------------------------------------------------------

    private void FixedUpdate () {}

    //------------------------------------------------------------------------------------

    private void OnDrawGizmos () {}

    //------------------------------------------------------------------------------------

    private void OnClick () {

        // A click creates a cursor only when none exists; later clicks are handled in the Writing
        // state.
        if (mCursor == null) {
            CreateCursor (Input.mousePosition);
        }
    }
    //--------------------------------------------------------------------------

    private void UpdateCursorStateMachine () {

       
		var panel = CodeEditor.MainCodeEditor.GetPanel();

        if (mCursor != null) {
            switch (mCursor.CursorSt) {
                case Cursor.CursorState.Ready:
                    // Ready puts the cursor at the pointer's x on this label's y, records its
                    // local x and moves to Moving, or goes straight to Release when the pointer
                    // was let go in the same frame.
                    mWorldPosition = mUiCamera.ScreenToWorldPoint(new Vector3(mMousePos.x, mMousePos.y, mUiCamera.transform.localPosition.z));
                    mCursorGameObject.transform.position = new Vector3(mWorldPosition.x, this.transform.position.y, mWorldPosition.z);
                    mCursorLenght = mCursorGameObject.transform.localPosition.x;
                    mCursor.CursorSt = Cursor.CursorState.Moving;
                    if (Input.GetMouseButtonUp(0)) {
                        mCursor.CursorSt = Cursor.CursorState.Release;
                    }
                    break;
                case Cursor.CursorState.MovingWithKeyboard:
                    if(mPreviousMousePos == Vector2.zero) {
                        mPreviousMousePos = mMousePos;
                    }
                    // Keyboard drag moves by a tenth of the pointer's x delta times frame time,
                    // for fine control: 50 pixels at 0.016 s moves 0.08 units. The cursor is then
                    // kept inside the panel and never left of local x 0, the start of the label.
                    float auxX = mMousePos.x - this.mPreviousMousePos.x;
                    mCursorGameObject.transform.Translate(auxX * 0.1f * Time.deltaTime, 0.0f, 0.0f);
					if (panel) {
						panel.ConstrainTargetToBounds(mCursorGameObject.transform, true);
					}
                    if(mCursorGameObject.transform.localPosition.x < 0) {
                        mCursorGameObject.transform.localPosition = new Vector3(0,mCursorGameObject.transform.localPosition.y, 
                            mCursorGameObject.transform.localPosition.z);
                    }
                    mCursorLenght = mCursorGameObject.transform.localPosition.x;
                    mPreviousMousePos = mMousePos;
                    CreateMovCursor();
                    if (Input.GetMouseButtonUp(0)) {
                        mCursor.CursorSt = Cursor.CursorState.Release;
                    }
                    break;
                case Cursor.CursorState.Moving:
                    // Moving follows the pointer directly, with the same panel and left-edge
                    // clamps.
                    mWorldPosition = mUiCamera.ScreenToWorldPoint(new Vector3(mMousePos.x, mMousePos.y, mUiCamera.transform.position.z));
                    mCursorGameObject.transform.position = new Vector3(mWorldPosition.x, this.transform.position.y, mWorldPosition.z);
					if ( panel ) {
						panel.ConstrainTargetToBounds (mCursorGameObject.transform, true);
					}
                    if (mCursorGameObject.transform.localPosition.x < 0) {
                        mCursorGameObject.transform.localPosition = new Vector3(0, mCursorGameObject.transform.localPosition.y, 
                            mCursorGameObject.transform.localPosition.z);
                    }
                    mCursorLenght = mCursorGameObject.transform.localPosition.x;
                    CreateMovCursor();
                    if (Input.GetMouseButtonUp(0)) {
                        mCursor.CursorSt = Cursor.CursorState.Release;
                    }
                    break;
                case Cursor.CursorState.Release:
                    if (mCursorMovGameObject != null) {
                        Destroy(mCursorMovGameObject);
                    }
                    this.mPreviousMousePos = Vector2.zero;
                    // Release reparents the cursor to the label's parent so its local x can be
                    // compared with printed widths of the label text, then converts that x into a
                    // caret index.
                    mString = mLabel.text;
                    mFont = mLabel.font;
                    mCursorGameObject.transform.parent = mLabel.transform.parent;
                    if (!mBlockable) {
                        mMaxLetters = mString.Length;
                        mMinLetters = 0;
                    }
                    // Widths of the text up to MinLetters and up to MaxLetters bound where the
                    // caret may go; a cursor outside them snaps to the nearer bound below.
                    float initialLenght = mFont.CalculatePrintedSize(mString.Substring(0, mMinLetters), false, UIFont.SymbolStyle.None).x * mLabel.gameObject.transform.localScale.x;
                    float finalLenght = mFont.CalculatePrintedSize(mString.Substring(0, mMaxLetters), false, UIFont.SymbolStyle.None).x * mLabel.gameObject.transform.localScale.x;
                    if (mCursorLenght >= initialLenght && mCursorLenght <= finalLenght) {
                        float totalLenght = 0;
                        // Walks the characters, adding widths until the total reaches the cursor,
                        // then picks the closer edge of that character. With 10-unit characters
                        // and the cursor at 23, the total reaches 30 at index 2. The left edge 20
                        // is 3 away and the right edge 30 is 7 away, so StartText gets the first
                        // two characters.
                        for (int i = 0; i < mString.Length; i++) {
                            totalLenght += mFont.CalculatePrintedSize(mString[i].ToString(), false, UIFont.SymbolStyle.Colored).x * mLabel.gameObject.transform.localScale.x;
                            if (totalLenght >= mCursorLenght) {
                                float letterLenght = mFont.CalculatePrintedSize(mString.Substring(0, i), false, UIFont.SymbolStyle.Colored).x * mLabel.gameObject.transform.localScale.x;
                                float totalAfterLenght = mFont.CalculatePrintedSize(mString.Substring(0, i + 1), false, UIFont.SymbolStyle.Colored).x * mLabel.gameObject.transform.localScale.x;
                                if ((mCursorLenght - letterLenght) <= (totalAfterLenght - mCursorLenght)) {
                                    Keyboard.StartText = mString.Substring(0, i);
                                    Keyboard.EndText = mString.Substring(i, mString.Length - i);
                                } else {
                                    Keyboard.StartText = mString.Substring(0, i + 1);
                                    Keyboard.EndText = mString.Substring(i + 1, mString.Length - (i + 1));
                                }
                                mCursor.CursorSt = Cursor.CursorState.Writing;
                                break;
                            }
                        }

                    } else {
                        if (mCursorLenght < initialLenght) {
                            Keyboard.StartText = mString.Substring(0, mMinLetters);
                            Keyboard.EndText = mString.Substring(mMinLetters, mString.Length - mMinLetters);
                            mCursor.CursorSt = Cursor.CursorState.Writing;
                        } else {
                            Keyboard.StartText = mString.Substring(0, mMaxLetters);
                            Keyboard.EndText = mString.Substring(mMaxLetters, mString.Length - mMaxLetters);
                            mCursor.CursorSt = Cursor.CursorState.Writing;
                        }
                    }
                    break;
                case Cursor.CursorState.Writing:
                    // Writing pins the cursor right after StartText plus mCursorXOffset, so it
                    // follows typed and deleted text; a new press re-runs the raycast to pick a
                    // new position.
                    mCursorGameObject.transform.localPosition = new Vector3( mFont.CalculatePrintedSize(Keyboard.StartText, false, UIFont.SymbolStyle.None).x * mLabel.gameObject.transform.localScale.x+mCursorXOffset, mCursorGameObject.transform.localPosition.y, mCursorGameObject.transform.localPosition.z);
                    if (Input.GetMouseButtonDown(0)) {
                        CreateCursor(mMousePos);
                    }
                    break;
                case Cursor.CursorState.RepositionWithinLine:

                    // RepositionWithinLine recomputes the cursor x from the current StartText and
                    // hands over to Release, which re-splits the text at that point.
                    mWorldPosition = this.transform.position;
                    mWorldPosition.z = mUiCamera.transform.localPosition.z;
                    mCursorGameObject.transform.position = transform.position;
                    mCursorLenght = mLabel.font.CalculatePrintedSize(Keyboard.StartText, false, UIFont.SymbolStyle.None).x * mLabel.gameObject.transform.localScale.x + mCursorXOffset;
                    mCursor.CursorSt = Cursor.CursorState.Release;
                    break;
            }

			// Each frame the code editor receives the cursor position and 2.5 times the cursor's
			// local y scale.
			CodeEditor.MainCodeEditor.MaintainPosInPanel( mCursor.gameObject.transform.position, mCursor.gameObject.transform.localScale.y * 2.5f );


        }
    }
    //--------------------------------------------------------------------------

    public void CreateCursor (Vector3 fingerPosition) {

        // Looks for a collider within 10 units along the ray through the screen point; a miss
        // leaves the cursor as it is.
        Ray ray = mUiCamera.ScreenPointToRay(fingerPosition);
        RaycastHit fingerHit;

        if (!Physics.Raycast(ray.origin, ray.direction, out fingerHit, 10f)) return;

        CreateCursor(fingerHit.collider);

    }
    //--------------------------------------------------------------------------

    public void CreateCursor (Collider collider) {
        
        // Does nothing while DojoManager reports CodeFinger.
        if (DojoManager.Get.CodeFinger) return;


        if (collider != null) {
            if (collider.gameObject == gameObject) {
                // Only one KeyboardCursor exists at a time: any other label's cursor is destroyed
                // before this label creates its own. Dragging of this label's panel contents is
                // turned off so pointer drags move the cursor instead.
                if (this.mCursorGameObject == null) {
                    GameObject cursor = GameObject.Find("KeyboardCursor");
                    if (cursor != null) Destroy(cursor);
					gameObject.GetComponent<UIDragPanelContents>().enabled = false;
                    this.mCursorGameObject = (GameObject)Instantiate(Resources.Load("KeyboardCursor"));
                    mCursorGameObject.gameObject.name = "KeyboardCursor";
                    mCursor = mCursorGameObject.GetComponent<Cursor>();
                    mCursorGameObject.transform.parent = gameObject.transform;
                    mCursorGameObject.transform.localScale = new Vector3(8f, 20f, 1f);
                }
                // Every hit on this label, with a new cursor or an existing one, restarts the
                // state machine at Ready.
                mCursor.CursorSt = Cursor.CursorState.Ready;
            } 
            else
            {
                // A hit on another object re-enables dragging on the focused label's panel
                // contents.
                var uiPanel = CustomKeyboard.Get.CurrentLabel.transform.parent.gameObject.GetComponent<UIDragPanelContents>();
                uiPanel.enabled = true;
            }
        }
    }
    //--------------------------------------------------------------------------

    private void CreateMovCursor () {
        // The handle is created on the first moving frame under the cursor's parent, and on later
        // frames it is kept 20 units below the cursor.
        if (mCursorMovGameObject == null) {
            this.mCursorMovGameObject = (GameObject)Instantiate(Resources.Load("KeyboardMovCursor"));
            mCursorMovGameObject.gameObject.name = "KeyboardMovCursor";
            mCursorMovGameObject.transform.parent = GameObject.Find("KeyboardCursor").transform.parent;
            mCursorMovGameObject.transform.localScale = new Vector3(20f, 20f, 1f);
        } else {
            mCursorMovGameObject.transform.localPosition = new Vector3(mCursorGameObject.transform.localPosition.x, 
                mCursorGameObject.transform.localPosition.y - 20f, mCursorGameObject.transform.localPosition.z);
        }
    }

    //--------------------------------------------------------------------------
}
