/*
 * Drives the in-match dojo screen as a scene singleton. In Awake it looks up its panels and
 * buttons by name and hides the four action buttons, which it reveals later at confirm or
 * round-end points. Each frame, Update advances at most one of two half-second slides of the right
 * panel's anchor offset and reports completion to DojoManager. Update also polls an optional
 * DojoSequencer whose completion leaves the dojo. Button handlers hide their buttons before
 * forwarding to DojoManager, and end-of-match paths hand off to ChallengeManager, the context menu
 * or the win/lose pop-up.
 */
using UnityEngine;
using System.Collections.Generic;
using Calletor.Generic;

public class DojoMenuManager : CalletorBehaviour
{
    #region private members

    /// <summary>
    /// Anchor x offset that places the right panel off screen; the slides interpolate between it
    /// and 0.
    /// </summary>
    private const float mHiddenAnchorOffset = 0.44f;
    private static DojoMenuManager mInstance = null;
    private GameObject mDojoMenu;
    private GameObject mInfoLeftPanel;
    private GameObject mKeyboard;
    private GameObject mRightPanel;
    private UIAnchor mRightPanelAnchor;
    private GameObject mLobbyButton;
    private GameObject mSendButton;
    private GameObject mRetryButton;
    private GameObject mReplayButton;
    /// <summary>
    /// Set false by HideUi and true only by SetCodePanelVisible; the slides do not change it.
    /// </summary>
    private bool mIsCodePanelVisible;
	private DojoManager mDojoManager;
    private Camera mUiCam;
    private DojoSequencer mDojoSequencer;
    private GameObject mKeyBoardDownArea;
    /// <summary>
    /// Update checks slide-in first, so if both flags are set, slide-out waits until slide-in has
    /// finished.
    /// </summary>
    private bool mSlideInUi;
    private bool mSlideOutUi;
    private float mTimeElapsed = 0;

    #endregion
    
    #region properties

    public static DojoMenuManager Get
    {
        get { return mInstance; }
    }

	public bool IsCodePanelVisible
	{
		get{ return mIsCodePanelVisible; }
	}

    public Camera UiCam
    {
        get { return mUiCam; }
    }

    #endregion method

    #region methods
    
    protected override void Awake()
    {
        base.Awake();
        // Get returns this last-awoken instance and is null until Awake runs.
        mInstance = this;

        mDojoMenu        = GameObject.Find("DojoMenu");
        mInfoLeftPanel   = GameObject.Find("InfoLeftPanel");
        mKeyboard        = GameObject.Find("Keyboard");
        mRightPanel      = GameObject.Find("RightPanel");
        mRightPanelAnchor= mRightPanel.GetComponent<UIAnchor>();
        mLobbyButton     = GameObject.Find("lobbyButton");
        mLobbyButton.SetActive(false);
        mSendButton      = GameObject.Find("sendButton");
        mSendButton.SetActive(false);
        mRetryButton     = GameObject.Find("retryButton");
        mRetryButton.SetActive(false);
        mReplayButton    = GameObject.Find("replayButton");
        mReplayButton.SetActive(false);
		
        // The UI camera comes from a UIAnchor two levels up the hierarchy, so this object must sit
        // under such an anchor.
        mUiCam = base.transform.parent.parent.GetComponent<UIAnchor>().uiCamera;

        // the background DeckBuilding keyboard area is inactive when not visible, so it will not be found
        // avoid the error on trying to deactivate it
        var keyboardAnchor = base.transform.FindChild("AreaOfKeyBoadDownTouch");
        if (keyboardAnchor != null)
        {
            mKeyBoardDownArea = keyboardAnchor.gameObject;
            mKeyBoardDownArea.SetActive(false);
        }
    }

    void Start()
    {
        GameObject g = GameObject.Find("K_SceneSpecifics");
        mDojoManager = g.GetComponent<DojoManager>();
    }

    void Update()
    {
        // A sequence started by ReturnToLobbyClicked runs here until its Update returns true. The
        // sequencer is then dropped, the UI camera disabled and the dojo left, once.
        if (mDojoSequencer != null && mDojoSequencer.Update())
        {
            mDojoSequencer = null;
            GameObject go = GameObject.Find("UI Root (2D)/UICamera");
            Camera uiCamera = go.GetComponent<Camera>();
            uiCamera.enabled = false;
            HakitsuManager.Get.LeaveDojo();
        }


        if(mSlideInUi)
        {
            mTimeElapsed += Time.smoothDeltaTime;
            
            // Slide-in moves the offset from 0.44 toward 0 as 0.44*(1-2t): at t=0.25 it is 0.22.
            // Once t passes 0.5 it snaps to 0 and notifies DojoManager. If the offset is already 0
            // when this runs, the slide finishes on its first frame.
            if(mRightPanelAnchor.relativeOffset.x == 0 || mTimeElapsed > 0.5f)
            {
                mSlideInUi = false;
                mRightPanelAnchor.relativeOffset.x = 0;
                DojoManager.Get.ListenerSlideInComplete();
            }
            else
            {
                mRightPanelAnchor.relativeOffset.x = mHiddenAnchorOffset*(1-2*mTimeElapsed);
            }
        }
        else if(mSlideOutUi)
        {
            mTimeElapsed += Time.smoothDeltaTime;
            
            // Slide-out mirrors slide-in with 0.44*2t, giving 0.22 at t=0.25, and snaps to the
            // hidden offset once t exceeds 0.5.
            if(mRightPanelAnchor.relativeOffset.x == mHiddenAnchorOffset || mTimeElapsed > 0.5f)
            {
                mSlideOutUi = false;
                mRightPanelAnchor.relativeOffset.x = mHiddenAnchorOffset;
                DojoManager.Get.ListenerSlideOutComplete();
            }
            else
            {
                mRightPanelAnchor.relativeOffset.x = mHiddenAnchorOffset*(2*mTimeElapsed);
            }
        }

    }

	public void HideUi()
	{
		// Jumps straight to the hidden offset, with no animation and no completion callback.
		mRightPanelAnchor.relativeOffset.x = mHiddenAnchorOffset;
		mIsCodePanelVisible = false;
    }

    public void ActiveKeyBoardDownTouchArea(bool active)
    {
        // Requires the AreaOfKeyBoadDownTouch child to have been found in Awake; otherwise the
        // field is null.
        mKeyBoardDownArea.SetActive(active);
    }

    public void SlideInUi()
    {
        // Resetting the timer restarts the ramp. Calling this during a slide-out leaves both flags
        // set, and slide-in then runs first.
        mTimeElapsed = 0;
        mSlideInUi = true;
    }

    public void SlideOutUi()
    {
        InfoPanelManager.Get.Hide();
        mTimeElapsed = 0;
        mSlideOutUi = true;

        // if the keyboard is showing - close it...
        if (CustomKeyboard.IsKeyboardVisible())
        {
            CustomKeyboard customKeyboard = mKeyboard.GetComponent<CustomKeyboard>();
            if(customKeyboard != null)
            {
                customKeyboard.Close();
            }
        }
    }
    
    public void ShowAllUI(bool show)
    {
        // this is used to hide all ui - useful when dialog boxes need to be displayed (end of game)
        mDojoMenu.SetActive(show);
        mInfoLeftPanel.SetActive(show);
        mKeyboard.SetActive(show);
        mRightPanel.SetActive(show);
    }

	public void DisplayChallengeGUI(bool challengeCompleted)
	{
        ChallengeManager.Get.EvaluateChallengeCompletion(challengeCompleted);

        // The next challenge loads straight away only in a bootcamp round that has one; every
        // other case opens the post-challenge context menu.
        if (!ChallengeManager.Get.IsBootcampRound() ||
            !ChallengeManager.Get.GotNextChallenge())
        {
            ContextMenuManager.Get().OpenMenu(ContextMenuManager.ContextState.PostChallenge);
        }
        else
        {
            ChallengeManager.Get.LoadNextChallenge();
        }

	}
    
    public void DisplayGameOverGUI(bool playerIsWinner, bool credits, bool isResignedMatch)
    {
        WinLosePopUpHandler.Get.PopUpWinOrLosePopUp(playerIsWinner, credits, isResignedMatch);
    }

	public void DisplayRoundEndGUI()
	{
        // if we are in a challenge and the match is over, we dont want to show the lobby button
        if (!DojoManager.Get.IsChallengeMode())
		{
			mLobbyButton.SetActive(true);
		}
	}

	public void DisplayConfirmGUI()
	{
		// Send and Retry are shown together, and either click hides both, so only one of them can
		// be acted on per confirm.
		mRetryButton.SetActive(true);
		mSendButton.SetActive(true);
	}
	
	public void SendClicked()
	{
		mRetryButton.SetActive(false);
		mSendButton.SetActive(false);
		DojoManager.Get.SendClicked();
	}

	public void RetryClicked()
	{
		mRetryButton.SetActive(false);
		mSendButton.SetActive(false);
		DojoManager.Get.Retry();
	}
	
	public void ReturnToLobbyClicked()
	{
        // After a won or lost match, the lobby is reached through a one-element logo sequence that
        // Update plays out before leaving; otherwise the dojo is left at once.
        if (DojoManager.Get.Won || DojoManager.Get.Lost)
        {
            List<SequenceElement> elements = new List<SequenceElement>();
            LogoSequenceElement logo = new LogoSequenceElement(false);
            elements.Add(logo);
            mDojoSequencer = new DojoSequencer(elements);
        }
        else
        {
            HakitsuManager.Get.LeaveDojo();
        }
	}
	
	public void ReviewMatchClicked()
	{
        DojoManager.Get.ReviewMatchClicked();
	}

	private void SetCodePanelVisible()
	{
		mIsCodePanelVisible = true;
	}
	
	#endregion
	
}
