/*
 * Builds a lookup from menu types to scene objects and switches between them, keeping a back stack
 * and background music. Start deserialises a config asset that pairs scene object names with
 * MenuTypes and registers each object it finds; the first Update then hides them all and opens the
 * menu recorded in HakitsuManager.CurrentMenu. ChangeMenuTo is the main entry: it pushes the
 * outgoing menu onto HakitsuManager's stack, hides it, shows the target (resolving PreviousMenu by
 * popping) and records the new current menu. Showing a menu activates its object, calls its
 * Initialise and marks it Maximised. Music plays through the UI camera's AudioSource, with volume
 * ramps advanced each frame.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using UnityEngine;
using PortableExpressionEvaluator;
using Calletor.Generic;

/// <summary>
/// Deserialised config in which each entry names a scene object and the menu type it is registered
/// under.
/// </summary>
public class MenuConfig
{
	private List<SceneMenu> mSceneMenuList = new List<SceneMenu>();

	public class SceneMenu
	{
		public string MenuName { get; set; }
		public Menu.MenuType MenuType { get; set; }
	}

	public List<SceneMenu> SceneMenuList { get{ return mSceneMenuList; } set{ mSceneMenuList = value; } }
}

/// <summary>
/// This script controls the construction of all the menus.
/// </summary>
public class MenuManager : CalletorBehaviour
{
	#region private members

	private static MenuManager mInstance = null;
    private readonly string mWEB_ERROR_CONNECT_TO_INTERNET	= "WEB_ERROR_CONNECT_TO_INTERNET";
	private readonly string mWEB_ERROR_HTTP				= "WEB_ERROR_HTTP";

	#endregion

	#region public members

    public delegate void EventHandler(object sender, EventArgs e);

	public AudioClip mainMenuMusic;
    public AudioClip startScreenMusic;
    /// <summary>
    /// Seconds a fade takes; UpdateAudioFade divides by it.
    /// </summary>
    public float AudioFadeUpLength = 2.0f;
    #pragma warning disable 0414
    /// <summary>
    /// Playback position saved on pause and restored on resume.
    /// </summary>
    private float mAudioResumeSampleTime = 0;
    #pragma warning restore 0414

	#endregion

	#region private members

	private Dictionary<Menu.MenuType, GameObject> mMenus = new Dictionary<Menu.MenuType, GameObject>();
	private AudioClip mCurrentMusic;
	private Camera mUiCamera;
	private MenuConfig mMenuConfig;
    private float mAudioFadeTimer = 0;
    private bool mIsFadingUp = false;
    /// <summary>
    /// True until the first Update has run Initialise.
    /// </summary>
    private bool mIsFirstFrame = true;
    private GameObject mTopBar;
    /// <summary>
    /// Keeps authentication handlers from being subscribed twice across repeated OnEnable calls.
    /// </summary>
    private bool mAttachedToEvents = false;
	#endregion

	#region events

    public event EventHandler QuickPlayButtonPressed;
    public event EventHandler NewGameMenuButtonPressed;
	#endregion

	#region properties

	public Camera UICamera
	{
		get { return mUiCamera; }
	}

	public static MenuManager Get
	{
		get { return mInstance; }
	}
	
	#endregion

	#region event handlers
	
	private void OnQuickPlayButtonPressed()
    {
        if (QuickPlayButtonPressed != null)
        {
            QuickPlayButtonPressed(this, EventArgs.Empty);
        }
    }
	
    private void OnNewGameMenuButtonPressed()
    {
        if (NewGameMenuButtonPressed != null)
        {
            NewGameMenuButtonPressed(this, EventArgs.Empty);
        }
    }
	
    // Awake is called when the script instance is being loaded
    protected override void Awake()
    {
        base.Awake();
		// Get returns null until this Awake runs.
		mInstance = this;
    }

	// Start is called just before any of the Update methods is called the first time
	public void Start()
	{
        // Subscribed here and removed in OnDisable; the handler does nothing.
        TutorialManager.Get.TutorialDismissed         += HandleTutorialManagerGetTutorialDismissed;
        var file = "Hackitsu_GameConfig";
        TextAsset textAsset = (TextAsset)Resources.Load(file, typeof(TextAsset));
        // Without the config asset, Start returns before any menu is registered and before the
        // camera and top bar are looked up.
        if (textAsset == null)
        {
            return;
        }
        mMenuConfig = Serialization.DeserialiseFromTextAsset<MenuConfig>(textAsset);

        foreach (var sceneMenu in mMenuConfig.SceneMenuList)
        {
            GameObject menu = GameObject.Find(sceneMenu.MenuName);
            // Objects missing from the scene are skipped; a MenuType listed twice for found
            // objects makes Add throw.
            if (menu != null) mMenus.Add(sceneMenu.MenuType, menu);
        }

        mUiCamera = GameObject.Find("UICamera").camera;
        mTopBar = GameObject.Find("TopBar");
        // The top bar starts hidden; ShowMenuByType decides its visibility afterwards.
        mTopBar.SetActive(false);
	}
	
	public void OnApplicationPause(bool paused)
	{
		if(mUiCamera == null)
        {
            return;
        }

        if (mUiCamera.audio == null)
        {
            return;
        }

		// On pause the position is saved, playback stopped and a fade-up armed. After resume, play
		// restarts from the saved time and the volume ramps from 0 to 1 over AudioFadeUpLength.
		if (paused)
		{
			mAudioResumeSampleTime = mUiCamera.audio.time;
			mUiCamera.audio.Stop();
                FadeMusic(true);
		}
		else
		{
			mUiCamera.audio.time = mAudioResumeSampleTime;
			mUiCamera.audio.Play();
		}
	}


    void OnEnable()
    {
        AttachToEvents();
    }

    void OnDisable()
    {
        DetachFromEvents();
        // Skips the unsubscribe when the tutorial manager is gone.
        if (TutorialManager.Get == null)
        {
            return;
        }
        TutorialManager.Get.TutorialDismissed         -= HandleTutorialManagerGetTutorialDismissed;
    }

    void HandleAuthenticationManagerGetAuthenticationFailed(object sender, EventArgsWebError e)
    {
        // Only an HTTP error shows the connect-to-internet message. Every failure, that one
        // included, ends by showing the login menu without changing CurrentMenu.
        switch (e.ErrorId)
        {
            case WebError.Http:
                // display help
                MessageBox.Show(TextManager.Get.RequestText(mWEB_ERROR_CONNECT_TO_INTERNET),
                    true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
                break;
            default:
                break;
        }

        ShowMenuByType(Menu.MenuType.LoginMenu);
    }
    
    void HandleAuthenticationManagerGetAuthenticationSucceeded(object sender, AuthenticationEventArgs e)
    {
        // A successful login goes through ChangeMenuTo, so Login is not pushed onto the back
        // stack.
        ChangeMenuTo(Menu.MenuType.MainMenu);
    }

    void HandleTutorialManagerGetTutorialDismissed(object sender, EventArgs e)
    {
    }

    #endregion
	
	#region methods

	private void Initialise()
	{
        // Running on the first Update rather than in Start means mMenus is already filled; every
        // registered menu starts hidden.
        foreach (var item in mMenus)
        {
			HideMenuByType(item.Key);
        }

        mCurrentMusic = mainMenuMusic;

        switch (HakitsuManager.Get.CurrentMenu)
        {
            case Menu.MenuType.LobbyMenu:
                ShowMenuByType(Menu.MenuType.LobbyMenu);
                break;
            case Menu.MenuType.NewGameMenu:
                ShowMenuByType(Menu.MenuType.NewGameMenu);
                ScrollPanelSelectionArenaManager.Get.Initialise();
                break;
            case Menu.MenuType.ChallengesMenu:
                ShowMenuByType(Menu.MenuType.ChallengesMenu);
                break;
            case Menu.MenuType.MainMenu:
                mCurrentMusic = startScreenMusic;
                ShowMenuByType(Menu.MenuType.MainMenu);
                break;
            // Login shows no menu itself; the authentication handlers show the login or main menu
            // once a result arrives.
            case Menu.MenuType.LoginMenu:
                mCurrentMusic = startScreenMusic;
                AuthenticationManager.Get.Authenticate();
                break;
            default:
                ShowMenuByType(Menu.MenuType.MainMenu);
                break;
        }

        // Music starts 0.1 s later through Invoke, which calls PlayMusic by name.
        Invoke("PlayMusic", 0.1f);
	}

    private void UpdateAudioFade()
    {
        // Once the timer reaches the length, the fade is done and the volume is left alone.
        if (mAudioFadeTimer >= AudioFadeUpLength)
        {
            return;
        }
        mAudioFadeTimer += Time.deltaTime;

        if (mAudioFadeTimer >= AudioFadeUpLength)
        {
            mAudioFadeTimer = AudioFadeUpLength;
        }

        // With a length of 2, after 0.5 s the factor is 0.25, so the volume is 0.25 when fading up
        // or 0.75 when fading down.
        float factor = mAudioFadeTimer / AudioFadeUpLength;
        if (mIsFadingUp)
        {
            mUiCamera.audio.volume = factor;
        }
        else
        {
            mUiCamera.audio.volume = 1.0f - factor;
        }
    }

    public void FadeMusic(bool isFadingUp)
    {
        // Restarting the timer makes the following Update frames ramp the volume.
        mAudioFadeTimer = 0;
        mIsFadingUp = isFadingUp;
    }


	// Update is called once per frame by Unity
	public void Update()
	{
        if (mIsFirstFrame)
        {
            Initialise();
            mIsFirstFrame = false;
        }
        UpdateAudioFade();
	}

    #endregion
	
	#region private methods

    private void AttachToEvents()
    {
        if (mAttachedToEvents == true)
        {
            return;
        }
        AuthenticationManager.Get.AuthenticationSucceeded += HandleAuthenticationManagerGetAuthenticationSucceeded;
        AuthenticationManager.Get.AuthenticationFailed    += HandleAuthenticationManagerGetAuthenticationFailed;
        mAttachedToEvents = true;
    }

    private void DetachFromEvents()
    {
        if (mAttachedToEvents == false)
        {
            return;
        }
        AuthenticationManager.Get.AuthenticationSucceeded -= HandleAuthenticationManagerGetAuthenticationSucceeded;
        AuthenticationManager.Get.AuthenticationFailed    -= HandleAuthenticationManagerGetAuthenticationFailed;
        mAttachedToEvents = false;
    }

    private void PlayMusic()
    {
        // When no fade-up is pending, the timer is set to its end, so no ramp runs and the current
        // volume is kept; a pending fade-up carries on.
        if (mIsFadingUp == false)
        {
            mAudioFadeTimer = AudioFadeUpLength;
            mIsFadingUp = true;
        }

        mUiCamera.audio.clip = mCurrentMusic;
        mUiCamera.audio.loop = true;
        mUiCamera.audio.Play();
    }
	
	private void PushMenu(Menu.MenuType menuType)
	{
		HakitsuManager.Get.PreviousMenuStack.Push(menuType);
	}

    public Menu.MenuType PopMenu()
    {
        // An empty stack falls back to MainMenu, as it does in PeekMenu; the non-generic stack
        // needs a cast.
        if (HakitsuManager.Get.PreviousMenuStack.Count == 0)
        {
            return Menu.MenuType.MainMenu;
        }

        return (Menu.MenuType)HakitsuManager.Get.PreviousMenuStack.Pop();
    }
	
	public Menu.MenuType PeekMenu()
	{
        System.Collections.Stack menuStack = HakitsuManager.Get.PreviousMenuStack;
        if (menuStack.Count > 0)
        {
            return (Menu.MenuType)menuStack.Peek();
        }
        return Menu.MenuType.MainMenu;
	}

	public void ChangeMenuTo(Menu.MenuType menuType)
	{

        // Any menu change switches back to the main-menu music, restarting playback only when a
        // different clip was set.
        if (mCurrentMusic != mainMenuMusic)
        {
            mCurrentMusic = mainMenuMusic;
            PlayMusic();
        }

		if(menuType != Menu.MenuType.PreviousMenu)
		{
			// The outgoing menu is pushed unless this is a Back move or the menu is ChopShop,
			// NewGame, Dojo or Login, so Back never returns to those. Example: going from Options
			// to Credits pushes Options, and PreviousMenu then pops and shows Options.
			switch(HakitsuManager.Get.CurrentMenu)
			{

				case Menu.MenuType.ChopShopMenu:
				case Menu.MenuType.NewGameMenu:
				case Menu.MenuType.DojoMenu:
                case Menu.MenuType.LoginMenu:
					break;
				default:
                    PushMenu(HakitsuManager.Get.CurrentMenu);
					break;
			}
		}

		// The outgoing menu is hidden before the target is shown.
		HideMenuByType(HakitsuManager.Get.CurrentMenu);

		switch(menuType)
		{
			case Menu.MenuType.PreviousMenu:
                 menuType = PopMenu();
                ShowMenuByType(menuType);
				break;
			case Menu.MenuType.NewGameMenu:
                OnNewGameMenuButtonPressed();
				ShowMenuByType(menuType);
                ScrollPanelSelectionArenaManager.Get.Initialise();

                break;
			// QuickPlay only raises its event: no menu is shown, yet CurrentMenu becomes
			// QuickPlay.
			case Menu.MenuType.QuickPlay:
				OnQuickPlayButtonPressed();
				break;
			case Menu.MenuType.NewsMenu:
				NewsMenu.Get.RefreshNews();
				ShowMenuByType(menuType);
                break;
            case Menu.MenuType.LobbyMenu:
                {
                    // The lobby and main menu clear the back stack, including the menu just
                    // pushed.
                    HakitsuManager.Get.PreviousMenuStack.Clear();
                    ShowMenuByType(menuType);
                    break;
                }
            case Menu.MenuType.MainMenu:
                {
                    HakitsuManager.Get.PreviousMenuStack.Clear();
                    ShowMenuByType(menuType);
                    break;
                }
			default:
				ShowMenuByType(menuType);
				break;
		}
		
		// For PreviousMenu this records the popped menu, not PreviousMenu itself.
		HakitsuManager.Get.CurrentMenu = menuType;
		
		
	}
	
	public NewGameMenu.MatchSetup GetMatchSetup()
	{
		// Works only when the NewGameMenu object carries a NewGameMenu component.
		NewGameMenu newGameMenu = (NewGameMenu)GetMenuBehaviour(Menu.MenuType.NewGameMenu);		
		return newGameMenu.GetMatchSetup();
	}
	
	/// <summary>
	/// Enters the new game menu.
	/// </summary>
	/// <param name='matchData'>
	/// MatchData created by the MatchManager
	/// </param>
	/// <param name='createdMatch'>
	/// friendId is only used when createdMatch = true, i.e. we invited a friend.
	/// </param>
	public void EnterNewGameMenu(MatchData matchData, bool createdMatch, string friendId = "")
	{		
		// Setup runs before ChangeMenuTo, so it is in place when ShowMenuByType calls the menu's
		// Initialise.
		NewGameMenu.Get.SetupMatch(matchData, createdMatch, friendId);
		ChangeMenuTo(Menu.MenuType.NewGameMenu);
	}
	
	private void ShowMenuByType(Menu.MenuType menuType)
	{
        

        // The top bar is hidden for the main and login menus and shown for every other menu.
        if(menuType == Menu.MenuType.MainMenu)
        {
            mTopBar.SetActive(false);
        }
        else if(menuType == Menu.MenuType.LoginMenu)
        {
            mTopBar.SetActive(false);
        }
        else if(!mIsFirstFrame || menuType != Menu.MenuType.MainMenu)
        {
            mTopBar.SetActive(true);
        }

		// A type not registered in Start makes the dictionary indexer throw KeyNotFoundException;
		// the same holds for the lookups below.
		GameObject gameObject = mMenus[menuType];
		gameObject.SetActive(true);		
		Menu menu = GetMenuBehaviour(menuType);
		// Initialise runs on every show, after the object is activated.
		menu.Initialise();
		menu.SetState(Menu.MenuState.Maximised);
	}
	
	private void HideMenuByType(Menu.MenuType menuType)
	{
		// Hidden menus are deactivated and marked OffScreen, the counterpart of ShowMenuByType's
		// Maximised.
		mMenus[menuType].SetActive(false);
		Menu menu = GetMenuBehaviour(menuType);
		menu.SetState(Menu.MenuState.OffScreen);
	}
	
	private void HideAllMenus()
	{
        foreach (var item in mMenus)
		{
			item.Value.SetActive(false);
			Menu menu = GetMenuBehaviour(item.Key);
			menu.SetState(Menu.MenuState.OffScreen);
		}
	}
	
	private Menu.MenuState GetMenuState(Menu.MenuType menuType)
	{
		Menu menu = GetMenuBehaviour(menuType);	
		return menu.GetState();
	}

	private Menu GetMenuBehaviour(Menu.MenuType menuType)
	{
		GameObject gameObject = mMenus[menuType];
		Menu menu = gameObject.GetComponent<Menu>();
		return menu;
	}

	private GameObject GetGameObject(Menu.MenuType menuType)
	{		
		GameObject gameObject = mMenus[menuType];
		return gameObject;
	}
	
	#endregion
}
