/*
 * Singleton that shows one login sub-screen at a time. Awake finds the Login, CreateAccount,
 * SelectAvatar and RetrievePassword children and maps each to a LoginScreenType. Enabling the
 * manager subscribes to AuthenticationManager events and opens the Login screen; disabling it
 * unsubscribes and hides every screen. A switch hides all screens and then shows the first one
 * matching the requested type, which becomes the target of validation-text calls. A successful
 * account creation moves on to the avatar screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginMenuManager : CalletorBehaviour
{
    private SocialSubMenu mLoginMenu;
    private SocialSubMenu mCreateAccountMenu;
    private SocialSubMenu mRetrievePassword;
    private SocialSubMenu mSelectAvatar;
    /// <summary>
    /// Screen shown last. It stays null until the first switch, so validation calls need a screen
    /// to have been shown first.
    /// </summary>
    private SocialSubMenu mCurrentLoginMenu;

    public enum LoginScreenType
    {
        None = 0,
        Login,
        CreateAccount,
        Avatar,
        RetrievePassword
    }

    private readonly string mCreateAccountGameObjectName = "CreateAccount";
    private readonly string mLoginGameObjectName = "Login";
    private readonly string mRetrievePasswordGameObjectName = "RetrievePassword";
    private readonly string mSelectAvatarGameObjectName = "SelectAvatar";
    
    /// <summary>
    /// Keyed by screen, so finding a screen by type is a linear scan in ShowLoginScreeByType.
    /// </summary>
    private Dictionary<SocialSubMenu, LoginScreenType> mLoginUIScreens = new Dictionary<SocialSubMenu, LoginScreenType>();

    /// <summary>
    /// Guard so repeated enables never add the handlers twice.
    /// </summary>
    private bool mAttachedToEvents = false;
    
    static LoginMenuManager mInstance = null;
    public static LoginMenuManager Get
    {
        get
        {
            return mInstance;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Get returns this instance from Awake onward and null before that.
        mInstance = this;
        mLoginMenu = this.FindChild(mLoginGameObjectName).GetComponent<SocialSubMenu>();
        mLoginUIScreens.Add(mLoginMenu, LoginScreenType.Login);
        mCreateAccountMenu = this.FindChild(mCreateAccountGameObjectName).GetComponent<SocialSubMenu>();
        mLoginUIScreens.Add(mCreateAccountMenu, LoginScreenType.CreateAccount);
        mSelectAvatar = this.FindChild(mSelectAvatarGameObjectName).GetComponent<SocialSubMenu>();
        mLoginUIScreens.Add(mSelectAvatar, LoginScreenType.Avatar);
        mRetrievePassword = this.FindChild(mRetrievePasswordGameObjectName).GetComponent<SocialSubMenu>();
        mLoginUIScreens.Add(mRetrievePassword, LoginScreenType.RetrievePassword);
    }

    void Start()
    {

    }

	void Update()
	{
    }

    void OnEnable()
    {
        // Handlers are attached before the first screen is shown.
        AttachFromEvents();

        ChangeLoginMenuTo(LoginScreenType.Login);
    }

    void OnDisable()
    {
        DetachFromEvents();

        HideAllLoginScreens();
    }

    void HandleAuthenticationManagerGetCreateUserSucceeded(object sender, System.EventArgs e)
    {
		// After an account is created, the player is taken to avatar selection.
		ChangeLoginMenuTo(LoginScreenType.Avatar);
	}

	void HandleAuthenticationManagerGetCreateUserFailed(object sender, EventArgsWebError e)
    {

    }

    void HandleAuthenticationManagerGetAuthenticationFailed(object sender, EventArgsWebError e)
    {

	}

	void HandleAuthenticationManagerGetAuthenticationSucceeded(object sender, AuthenticationEventArgs e)
    {

    }

    public void ChangeLoginMenuTo(LoginScreenType type)
    {
        // Hiding first leaves at most one screen active; a type with no screen, such as None,
        // leaves all screens hidden and mCurrentLoginMenu unchanged.
        HideAllLoginScreens();
        ShowLoginScreeByType(type);
    }

    public void SetValidationText(UIField.FieldType fieldType, string text)
    {
        mCurrentLoginMenu.SetValidationText(fieldType, text);
    }

    public void ClearValidationText()
    {
        // Re-initialising the current screen is how its validation messages are cleared.
        mCurrentLoginMenu.Initialise();
    }

    // Attaches UI actions to Events
    private void AttachFromEvents()
    {
        if (mAttachedToEvents == true)
        {
            return;
        }
        AuthenticationManager.Get.CreateUserSucceeded += HandleAuthenticationManagerGetCreateUserSucceeded;
        AuthenticationManager.Get.CreateUserFailed += HandleAuthenticationManagerGetCreateUserFailed;
		AuthenticationManager.Get.AuthenticationSucceeded += HandleAuthenticationManagerGetAuthenticationSucceeded;
		AuthenticationManager.Get.AuthenticationFailed += HandleAuthenticationManagerGetAuthenticationFailed;
        mAttachedToEvents = true;
    }

    // Detaches UI actions from Events
    private void DetachFromEvents()
    {
        if (mAttachedToEvents == false)
        {
            return;
        }
        AuthenticationManager.Get.CreateUserSucceeded -= HandleAuthenticationManagerGetCreateUserSucceeded;
        AuthenticationManager.Get.CreateUserFailed -= HandleAuthenticationManagerGetCreateUserFailed;
		AuthenticationManager.Get.AuthenticationSucceeded -= HandleAuthenticationManagerGetAuthenticationSucceeded;
		AuthenticationManager.Get.AuthenticationFailed -= HandleAuthenticationManagerGetAuthenticationFailed;
        mAttachedToEvents = false;
    }

    private void ShowLoginScreeByType(LoginScreenType type)
    {
        foreach (KeyValuePair<SocialSubMenu, LoginScreenType> pair in mLoginUIScreens)
        {
            if (pair.Value != type)
            {
                continue;
            }
            pair.Key.gameObject.SetActive(true);
            pair.Key.Initialise();
            mCurrentLoginMenu = pair.Key;
            return;
        }
    }

    private void HideAllLoginScreens()
    {
        foreach (KeyValuePair<SocialSubMenu, LoginScreenType> pair in mLoginUIScreens)
        {
            
            pair.Key.gameObject.SetActive(false);
        }
    }
}
