/*
 * Runs one in-game pop-up menu. OpenMenu records a ContextState, hides every sub-menu, shows the
 * click-off blocker and turns on the sub-menu for that state, filling it from the challenge, dojo
 * and text managers. CloseMenu hides everything again and sets the state to Closed. Start stores
 * the static instance that Get returns, so Get is null until Start has run. Each open squashes
 * MenuWrapper vertically and Update eases it back to full size, which gives an unfold effect. The
 * button methods are called from the UI; they close or switch the menu and pass the action on to
 * the matching manager.
 */
using UnityEngine;

public class ContextMenuManager : MonoBehaviour
{
    //==========================================================================================
    // Members
    //==========================================================================================
    public enum ContextState
    {
        /// <summary>
        /// NotSet is the default value of the state field, so the first OpenMenu call with any
        /// other state opens a menu instead of toggling it shut.
        /// </summary>
        NotSet,
        PreChallenge,
        PausedNormal,
        PausedChallenge,
        PostChallenge,
        ConfirmResign,
        Closed,
        ExecutingNoCode
    }

    /// <summary>
    /// This field may be left empty, because ActivateBlocker skips it when it is null.
    /// </summary>
    public GameObject MenuBlocker                   = null;
    public GameObject MenuWrapper                   = null;
    public GameObject MenuPreChallenge              = null;     //pre challenge briefing
    public GameObject MenuPausedNormal              = null;     //tutorial and lobby
    public GameObject MenuPausedChallenge           = null;     //arena and chopshop
    public GameObject MenuPostChallenge             = null;     //post challenge summary
    public GameObject MenuConfirmResign             = null;
    public GameObject MenuExecutingNoCode           = null;     //no code?

    public GameObject Photo3Buttons                 = null;
    public GameObject Photo4Buttons                 = null;

    public PhotoManager CameraPolygon               = null;

    /// <summary>
    /// Sets the length of Stars and bounds the loop in SetNumStars, so the inspector must assign
    /// exactly this many star sprites.
    /// </summary>
    const int NUM_STARS                             = 3;
    const string SPRITE_NAME_BACKGROUND_BLACK       = "menuBox";
    const string SPRITE_NAME_BACKGROUND_WHITE       = "menuBoxWhite";
    const string SPRITE_NAME_STAR_EMPTY             = "StarIncompleteLarge";
    const string SPRITE_NAME_STAR_FILLED            = "StarCompleteLarge";

    const string LABEL_ON_NAME                      = "LabelAssistedCodingOn";
    const string LABEL_OFF_NAME                     = "LabelAssistedCodingOff";
    const string BACKGROUND_ON_NAME                 = "BackgroundAssistedCodingOn";
    const string BACKGROUND_OFF_NAME                = "BackgroundAssistedCodingOff";

    public UISprite[] Stars                         = new UISprite[NUM_STARS];
    public UILabel LabelChallengeGoal               = null;
    public UILabel LabelChallengeTitle              = null;
    public UILabel LabelChallengeComplete           = null;
    public UISprite SpriteCodeStyle                 = null;
    
    private UISprite BackgroundOn                   = null;
    private UISprite BackgroundOff                  = null;
    private UILabel LabelOn                         = null;
    private UILabel LabelOff                        = null;

    private GameObject[] Menus                      = null;

    /// <summary>
    /// Once this is PostChallenge, OpenMenu ignores every request, so only a button that calls
    /// CloseMenu can leave that state.
    /// </summary>
    private ContextState state;

    public UILabel CodingCreditsEarned              = null;

    private static ContextMenuManager instance      = null; //singleton instance

    private bool mAssistedCodingNewValue;
        
    //==========================================================================================
    // Singleton Code
    //==========================================================================================
    public static ContextMenuManager Get()
    {
        return instance;
    }

    //==========================================================================================
    // Staging Functions
    //==========================================================================================
    private void Start()
    {
        instance = this;
        // The leading null is skipped by both loops over Menus. The array is only used to reset
        // and hide all sub-menus in bulk; OpenMenu picks each sub-menu by its field, not by its
        // index.
        Menus = new GameObject[] { null, MenuPreChallenge, MenuPausedNormal, MenuPausedChallenge, MenuPostChallenge, MenuConfirmResign, MenuExecutingNoCode };
        // Positions are reset first, then everything is hidden and the blocker turned off, so the
        // scene starts with no menu showing.
        CollectAllMenus();
        CloseAllSubMenus();
        ActivateBlocker(false);
    }

    private void CollectAllMenus() //all menus are a child of the sliding: 'MenuWrapper'
    {
        //reset a submenu positions
        for (int i = 0; i < Menus.Length; i++)
        {
            if (Menus[i] == null)
            {
                continue;
            }

            // Only x and y are zeroed, so each sub-menu sits at the wrapper's origin but keeps its
            // own depth.
            Menus[i].transform.localPosition = new Vector3(0.0f, 0.0f, Menus[i].transform.localPosition.z);
        }
        transform.localPosition = new Vector3(0.0f, 0.0f, transform.localPosition.z);
    }

    private void CloseAllSubMenus()
    {
        //reset a submenu positions
        for (int i = 0; i < Menus.Length; i++)
        {
            if (Menus[i] == null)
            {
                continue;
            }

            Menus[i].SetActive(false);
        }
    }

    private void ActivateBlocker(bool isActive)
    {
        //activates the click-off-to-close 'MenuBlocker'
        if (MenuBlocker != null)
        {
            MenuBlocker.SetActive(isActive);
        }
    }

    private void SetupPreChallenge()
    {
        //sets up the pre-challenge menu instructions text and activates it

        string id;

        // The description and title keys share one base name built from the challenge's collection
        // and number; only the suffix differs.
        id = MatchModeChallenge.MakeFileName(
            DojoManager.Get.aMatchDataDoNotUse.MatchConfig.ChallengeConfig.Collection,
            DojoManager.Get.aMatchDataDoNotUse.MatchConfig.ChallengeConfig.Number) + "_description_pre";
        string instructionsText = TextManager.Get.RequestText(id);

        id = MatchModeChallenge.MakeFileName(
            DojoManager.Get.aMatchDataDoNotUse.MatchConfig.ChallengeConfig.Collection,
            DojoManager.Get.aMatchDataDoNotUse.MatchConfig.ChallengeConfig.Number) + "_title_pre";
        string titleText = TextManager.Get.RequestText(id);

        LabelChallengeGoal.text = instructionsText;
        LabelChallengeTitle.text = titleText;

        CodingStyle codingStyle = DojoManager.Get.GetCodingStyle();

        // Picks the difficulty icon from the dojo's coding style; any style not listed falls back
        // to the beginner icon.
        switch (codingStyle)
        {
            case CodingStyle.CodeFinger:
                SpriteCodeStyle.spriteName = "IconBeginner";
                break;
            case CodingStyle.AutoCompleteBoost:
                SpriteCodeStyle.spriteName = "IconJuniorCoder";
                break;
            case CodingStyle.AutoComplete:
                SpriteCodeStyle.spriteName = "IconCoder";
                break;
            case CodingStyle.FreeCoding:
                SpriteCodeStyle.spriteName = "IconHacker";
                break;
            default:
                SpriteCodeStyle.spriteName = "IconBeginner";
            break;
        }

        MenuPreChallenge.SetActive(true);
    }

    private void SetupPostChallengeButtons()
    {
        //toggles NEXT button disabled if no stars earned

        int stars = ChallengeManager.Get.GetStarsEarned();

        // Relies on the post-challenge prefab having a child "2-Next" that holds "SpriteRetry" and
        // "BackgroundNext". If a name is missing, FindChild returns null and the following lines
        // throw.
        Transform NextTransform = MenuPostChallenge.transform.FindChild("2-Next");

        UISprite NextSprite = NextTransform.FindChild("SpriteRetry").GetComponent<UISprite>();
        BoxCollider boxCollider = NextTransform.FindChild("BackgroundNext").GetComponent<BoxCollider>();

        // With zero stars the Next button is greyed and its collider disabled, so it cannot be
        // clicked; one or more stars restore both.
        if (stars == 0)
        {
            NextSprite.color = Color.grey;

            boxCollider.enabled = false;
        }
        else
        {
            NextSprite.color = Color.white;

            boxCollider.enabled = true;
        }
    }

    private void SetupPostChallengeStars()
    {      
        //update stars and completion text based on the number of stars earned in this challenge
        
        int stars = ChallengeManager.Get.GetStarsEarned();

        SetNumStars(stars);

        if (ChallengeManager.Get.GetChallengeComplete())
        {
            LabelChallengeComplete.text = TextManager.Get.RequestText("CHALLENGE_COMPLETE");
        }
        else
        {
            LabelChallengeComplete.text = TextManager.Get.RequestText("CHALLENGE_FAILED");
        }

        // Bootcamp rounds replace the coding-credits line with a training message; credits are
        // only counted for normal challenges.
        if (ChallengeManager.Get.IsBootcampRound())
        {
            if (ChallengeManager.Get.GetChallengeComplete())
            {
                if (ChallengeManager.Get.CodingStyle != CodingStyle.FreeCoding)
                {
                    // The format string is filled with the name of the coding style one step below
                    // the current one in enum order. FreeCoding is excluded here and gets its own
                    // fixed text.
                    CodingCreditsEarned.text = string.Format(TextManager.Get.RequestText("CHALLENGE_BOOTCAMP_POST"),
                                                             HakitsuManager.GetCodingStyleName(
                                                                 ChallengeManager.Get.CodingStyle - 1));
                }
                else
                {
                    CodingCreditsEarned.text = TextManager.Get.RequestText("CHALLENGE_BOOTCAMP_POST_HACKER");
                }
            }
            else
            {
                CodingCreditsEarned.text = TextManager.Get.RequestText("CHALLENGE_FAILED_TRAINING_POST");
            }
        }
        else
        {
            // Normal challenge
            int creditsEarned = ChallengeManager.Get.GetCreditsEarned();
            SetNumCredits(creditsEarned);
        }
    }

    private void SetNumCredits(int newNum)
    {
        string scriptText;
        
        // The value -1 and zero each get a fixed message. Any other value is formatted with the
        // style's multiplier, the style name and the amount; for example, 50 fills the three
        // placeholders in that order with the multiplier, the name and 50.
        if (newNum == -1)
        {
            // You've earned the best amount of stars possible so coding
            // credits will not increase.
            scriptText = TextManager.Get.RequestText("CODING_CREDITS_ALREADY_EARNED");
        }
        else if (newNum == 0)
        {
            // No coding credits but possibly stars.
            scriptText = TextManager.Get.RequestText("NO_CODING_CREDITS");
        }
        else
        {
            uint xmulti = HakitsuManager.GetMultiplier(ChallengeManager.Get.CodingStyle);
            scriptText =
                string.Format(
                    TextManager.Get.RequestText("CODING_CREDITS_EARNED"),
                    xmulti,
                    HakitsuManager.GetCodingStyleName(ChallengeManager.Get.CodingStyle),
                    newNum);
        }
        
        CodingCreditsEarned.text = scriptText;
    }

    private void SetNumStars(int num)
    {
        //set the number of stars visible for this challenge in the post-victory menu
        for (int i = 0; i < NUM_STARS; i++)
        {
            UISprite star = Stars[i];

            // Each star is reset to empty before being filled, so a lower count than last time
            // clears stale stars. With num 2, stars 0 and 1 are filled and star 2 is empty; a
            // count of 3 or more fills all three.
            star.spriteName = SPRITE_NAME_STAR_EMPTY;

            if (i < num)
            {
                star.spriteName = SPRITE_NAME_STAR_FILLED;
            }
        }
    }

    private void SetupPostChallenge()
    {
        // The menu is shown first, then the Next button state is set, then the stars and text are
        // filled.
        MenuPostChallenge.SetActive(true);

        SetupPostChallengeButtons();
       
        SetupPostChallengeStars();
    }

    private void SetupPausedChallenge()
    {
        MenuPausedChallenge.SetActive(true);
    }

    private void SetupPausedNormal()
    {
        MenuPausedNormal.SetActive(true);

    }

    private void SetupPhotoButtons()
    {
        Photo3Buttons.SetActive(true);
        Photo4Buttons.SetActive(false);
    }

    public void OpenMenu(ContextState newState)
    {
        // This check runs before the toggle test below, so even asking for PostChallenge again
        // does not close the summary.
        if (state == ContextState.PostChallenge)
        {
            return;
        }

        // Asking for the state that is already open closes the menu instead. For example, pressing
        // back twice opens PausedChallenge and then shuts it.
        if (newState == state) // toggle
        {
            CloseMenu();
            return;
        }

        state = newState;

        if (MenuWrapper != null)
        {
            // Squashes the wrapper to 1% height so that UpdateAnimation can grow it back.
            MenuWrapper.transform.localScale = new Vector3(1.0f, 0.01f, 1.0f);
        }

        CloseAllSubMenus();
        ActivateBlocker(true);

        // NotSet and Closed reach the default case and activate no sub-menu, although the blocker
        // was already turned on above.
        switch (newState)
        {
            case ContextState.PreChallenge:
                SetupPreChallenge();
                break;
            case ContextState.PausedNormal:
                SetupPausedNormal();
                break;
            case ContextState.PausedChallenge:
                SetupPausedChallenge();
                break;
            case ContextState.PostChallenge:
                SetupPostChallenge();
                break;
            case ContextState.ConfirmResign:
                MenuConfirmResign.SetActive(true);
                break;
            case ContextState.ExecutingNoCode:
                MenuExecutingNoCode.SetActive(true);
                break;
            default:
                break;
        }
    }

    private void CloseMenu()
    {
        CloseAllSubMenus();
        ActivateBlocker(false);
        
        state = ContextState.Closed;
    }


    private void UpdateAnimation()
    {
        if (MenuWrapper != null)
        {
            // Moves halfway to full scale each frame, so from a height of 0.01 it goes to 0.505,
            // then 0.7525, and is within 1% after about seven frames. The speed depends on the
            // frame rate.
            MenuWrapper.transform.localScale = Vector3.Lerp(MenuWrapper.transform.localScale, Vector3.one, 0.5f);
        }
    }

    private void Update()
    {
        UpdateAnimation();
    }

    //==========================================================================================
    // Button Methods
    //==========================================================================================


    public void ButtonReplayTutorial()
    {
        CloseMenu();
    }

    public void HelpButton()
    {
        CloseMenu();
        // The menu is closed before help is shown, so the help points are not covered by the
        // blocker.
        HelpManager.Get.ShowHelpPointsRelatedToCurrentScreen();
    }

    public void ButtonReplayTutorialArenaSelect()
    {
    }

    public void ButtonReplayTutorialLobby()
    {
    }

    public void ButtonReplayTutorialChopShop()
    {
    }

    public void ButtonResign()
    {
        //open a confirmation menu when resign pressed

        OpenMenu(ContextState.ConfirmResign);
    }

    public void ButtonReturnToLobby()
    {
        DojoManager.Get.BackButton();
    }

    public void ButtonResume()
    {
        //close menu

        CloseMenu();

    }

    public void ButtonRetry()
    {
        //close the menu, reload the challenge
        CloseMenu();

        // The menu is closed first so that the reloaded challenge starts without a menu showing.
        ChallengeManager.Get.RetryChallenge();

    }

    public void ButtonNext()
    {
        // Without a next challenge, the player is sent back through the dojo's back button and the
        // menu is left as it is.
        if (ChallengeManager.Get.GotNextChallenge())
        {
            // Move to next challenge.
            CloseMenu();

            ChallengeManager.Get.LoadNextChallenge();
        }
        else
        {
            // They've finished the last challenge, so warp them back to
            // the DojoSelection menu.
            DojoManager.Get.BackButton();
        }

    }

    public void ButtonMenu()
    {
        // The menu is not closed here; leaving the dojo is handed straight to the manager.
        HakitsuManager.Get.LeaveDojo();
    }

    public void ButtonOK()
    {
        //used in the state: 'PreChallenge' only

        //close the pre-challenge instructions
        if (state == ContextState.PreChallenge)
        {
            CloseMenu();
            DojoManager.Get.ContextMenuOkClicked();
            return;
        }
    }

    public void ButtonConfirmExecuting()
    {
        //closes the 'MenuExecutingNoCode' menu and executes
        CloseMenu();
        //only happens when nothing is written, so we can ask for execution. no need to ask about 'no code'
        DojoManager.Get.ExecuteButtonClicked();
    }

    public void ButtonConfirmResign()
    {
        //close and do resign

        InfoPanelManager.Get.ExecuteButton.GetComponent<ExecuteButton>().Enable(false);
        
        CloseMenu();

        DojoManager.Get.Resign();
    }

    public void ButtonCancel()
    {
        //close the menu
        CloseMenu();
    }    
    public void ButtonBackDojo()
    {
        // The custom keyboard is closed before either pause menu opens. Because OpenMenu toggles,
        // a second press closes the menu again.
        CustomKeyboard.Get.Close();
        
        // If the player tries to back out, show the paused challenge window instead (as they're in the middle of a challenge, not training)
        if(DojoManager.Get.IsChallengeMode())
        {
            OpenMenu(ContextState.PausedChallenge);
        }
        else
        {
            OpenMenu(ContextState.PausedNormal); 
        }
    }

    public void ButtonShowBriefing()
    {
        // Opening the briefing while it is already shown closes it, because of the toggle in
        // OpenMenu.
        OpenMenu(ContextState.PreChallenge);
    }
}
