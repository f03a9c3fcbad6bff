/*
 * Runs the friends menu. It keeps a singleton, maps the two child SocialSubMenu screens to screen
 * types, and shows one screen at a time, which it records as the current screen for validation
 * text. Enabling the menu switches to the select screen and disabling it hides both. Friend list
 * and friend request loading, and user search by name or email, all go through FriendsManager:
 * each request method subscribes its success and failure handlers right after sending, and each
 * handler removes that pair when a result arrives, then passes the users to SearchFriendsTable or
 * SelectFriendsTable on the matching screen. It can also load image files from disk into textures.
 */
using P31RestKit;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class FriendsMenuManager : CalletorBehaviour
{
    public enum FriendsScreenType
    {
        None,
        SearchFriends,
        SelectFriends,
    }

    #region Cached Components

    private SocialSubMenu mSearchFriendsMenu;
    private SocialSubMenu mSelectFriendsMenu;
    /// <summary>
    /// Set only by ShowFriendsScreeByType. SetValidationText and ClearValidationText act on it, so
    /// a screen must have been shown first.
    /// </summary>
    private SocialSubMenu mCurrentFriendsMenu;

    #endregion

    #region Private Member Variables

    /// <summary>
    /// AttachFromEvents and DetachFromEvents flip this flag, and each returns early if the flag is
    /// already in the state it wants.
    /// </summary>
    private bool mAttachedToEvents = false;

    #endregion

    #region Readonly & Static Variables

    public readonly string mSearchFriendsScreenGameObjectName = "SearchFriendsScreen";
    public readonly string mSelectFriendsScreenGameObjectName = "SelectFriendsScreen";

    /// <summary>
    /// Text keys passed to TextManager.Get.RequestText for the validation message when an email or
    /// user name search fails.
    /// </summary>
    public readonly string mEmailIsNotFoundName = "FRIENDS_EMAIL_NOT_FOUND";
    public readonly string muserIsNotFoundName = "FRIENDS_USER_NAME_NOT_FOUND";

    /// <summary>
    /// Search text stored by SetID. SearchFriendByID treats it as an email address when it contains
    /// '@'.
    /// </summary>
    private string mIDInput = string.Empty;
    /// <summary>
    /// Awake fills this with one entry per screen. Dictionary.Add throws if the same SocialSubMenu
    /// is added twice.
    /// </summary>
    private Dictionary<SocialSubMenu, FriendsScreenType> mFriendsUIScreens = new Dictionary<SocialSubMenu, FriendsScreenType>();
    /// <summary>
    /// Awake sets this with no duplicate check, so Get returns the last instance to wake.
    /// </summary>
    private static FriendsMenuManager mInstance = null;
    public static FriendsMenuManager Get
    {
        get { return mInstance; }
    }

    #endregion

    #region Unity Functions

    protected override void Awake()
    {
        base.Awake();
        mInstance = this;

        // Both screens are found by the GameObject names above, so renaming either child in the
        // scene breaks this lookup.
        mSearchFriendsMenu = FindChild(mSearchFriendsScreenGameObjectName).GetComponent<SocialSubMenu>();
        mFriendsUIScreens.Add(mSearchFriendsMenu, FriendsScreenType.SearchFriends);

        mSelectFriendsMenu = FindChild(mSelectFriendsScreenGameObjectName).GetComponent<SocialSubMenu>();
        mFriendsUIScreens.Add(mSelectFriendsMenu, FriendsScreenType.SelectFriends);
    }

    private void Start()
    {

    }

    void Update()
    {

    }

    void OnEnable()
    {
        AttachFromEvents();
        // Every enable resets the menu to the select-friends screen, which also reinitialises that
        // screen.
        ChangeFriendsMenuTo(FriendsScreenType.SelectFriends);
    }

    void OnDisable()
    {
        DetachFromEvents();
        // Both screens are deactivated, but mCurrentFriendsMenu still points at the last one
        // shown.
        HideAllFriendsScreens();
    }

    public void ClearFriendList()
    {
        mSelectFriendsMenu.GetComponent<SelectFriendsTable>().ClearList();
    }

    public void ChangeFriendsMenuTo(FriendsScreenType type)
    {
        // Everything is hidden first so that only the requested screen stays active. With
        // FriendsScreenType.None no entry matches, so nothing is shown and mCurrentFriendsMenu
        // keeps its old value.
        HideAllFriendsScreens();
        ShowFriendsScreeByType(type);

        GameObject facebookButton = FindChild("FacebookButton");
        GameObject gameCenterButton = FindChild("GameCenterButton");
        GameObject addFriendsButton = FindChild("AddFriends (FB/GC)");

        // The buttons depend on the login type. For example, a Facebook login shows the
        // add-friends and Facebook buttons and hides Game Center.
        switch (AuthenticationManager.Get.GetLoginType())
        {
            // Calletor login only hides the shared button; the Facebook and Game Center buttons
            // keep whatever state they last had.
            case LoginType.Calletor:
                addFriendsButton.SetActive(false);
                break;

            case LoginType.Facebook:
                addFriendsButton.SetActive(true);
                facebookButton.SetActive(true);
                gameCenterButton.SetActive(false);
                break;


            case LoginType.GameCenter:
                addFriendsButton.SetActive(true);
                facebookButton.SetActive(false);
                gameCenterButton.SetActive(true);
                break;

            // Any other login type leaves all three buttons as they were.
            default:
                break;
        }
    }

    public void SetValidationText(UIField.FieldType fieldType, string text)
    {
        mCurrentFriendsMenu.SetValidationText(fieldType, text);
    }

    public void ClearValidationText()
    {
        // This reinitialises the whole current screen rather than clearing only the validation
        // text.
        mCurrentFriendsMenu.Initialise();
    }

    public void UpdateFriendsListByEmail(User user)
    {
        SearchFriendsTable table = mSearchFriendsMenu.gameObject.GetComponent<SearchFriendsTable>();
        table.UpdateFriendsListByEmail(user);
    }

    public void UpdateFriendsListByCalletorId(List<User> users)
    {
        SearchFriendsTable table = mSearchFriendsMenu.gameObject.GetComponent<SearchFriendsTable>();
        table.UpdateFriendsListByCalletorId(users);
    }

    public void ListFriends()
    {
        // The request is sent first and the handlers are attached afterwards. Either result
        // handler detaches both, so each call leaves no subscription behind once a reply arrives.
        FriendsManager.Get.ListFriends();
        AttachToFriendListEvents();
    }

    public void ListFriendsRequests()
    {
        FriendsManager.Get.SendFriendListRequests();
        AttachToFriendListRequestEvents();
    }

    #endregion

    #region Scenario Functions

    private void AttachFromEvents()
    {
        if (mAttachedToEvents)
            return;

        mAttachedToEvents = true;
    }

    private void DetachFromEvents()
    {
        if (!mAttachedToEvents)
            return;

        mAttachedToEvents = false;
    }

    private void ShowFriendsScreeByType(FriendsScreenType type)
    {
        // A linear scan that takes the first screen with the matching type. The screen is
        // activated before Initialise runs, and the loop stops at that match.
        foreach (KeyValuePair<SocialSubMenu, FriendsScreenType> friendsScreen in mFriendsUIScreens)
        {
            if (friendsScreen.Value != type)
                continue;

            friendsScreen.Key.gameObject.SetActive(true);
            friendsScreen.Key.Initialise();
            mCurrentFriendsMenu = friendsScreen.Key;
            break;
        }
    }

    private void HideAllFriendsScreens()
    {
        foreach (KeyValuePair<SocialSubMenu, FriendsScreenType> friendsScreen in mFriendsUIScreens)
        {
            friendsScreen.Key.gameObject.SetActive(false);
        }
    }

    private void SetID(string inputString)
    {
        mIDInput = inputString;
    }

    public void SearchFriendByID()
    {
        if (mIDInput == null)
            return;

        SearchFriendsTable table = mSearchFriendsMenu.gameObject.GetComponent<SearchFriendsTable>();
        table.ClearUserFriends();

        mSearchFriendsMenu.GetComponentInChildren<UIField>().ShowValidation(false);
        if (mIDInput.Contains("@"))
        {
            FriendsManager.Get.FindUserIdByEmail(mIDInput);

            FriendsManager.Get.FindByEmailSucceeded += HandleFriendsManagerGetFindByEmailSucceeded;
            FriendsManager.Get.FindByEmailFailed += HandleFriendsManagerGetFindByEmailFailed;
        }
        else
        {
            FriendsManager.Get.FindUserIdByUserName(mIDInput);
            AttachToFriendsEvents();
        }
    }

    public void LoadPhoto(string filename, UITexture avatarTexture)
    {
        // A missing file returns silently and leaves avatarTexture unchanged.
        if (!File.Exists(filename))
            return;

        // The 4x4 size is only a starting size, because Texture2D.LoadImage resizes the texture to
        // the decoded image.
        Texture2D texture = new Texture2D(4, 4);
        FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
        byte[] buffer = new byte[fileStream.Length];
        // The whole file is read in one call into a buffer sized to the stream length.
        fileStream.Read(buffer, 0, (int)fileStream.Length);
        texture.LoadImage(buffer);
        avatarTexture.mainTexture = texture;
        buffer = null;
        texture = null;
        fileStream.Close();
    }

    public Texture LoadPhoto(string filename)
    {
        // Returns null for a missing file. Otherwise every call creates a new texture.
        if (!File.Exists(filename))
            return null;

        Texture2D texture = new Texture2D(4, 4);
        FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
        byte[] buffer = new byte[fileStream.Length];
        fileStream.Read(buffer, 0, (int)fileStream.Length);
        texture.LoadImage(buffer);
        buffer = null;
        fileStream.Close();
        return texture;
    }

    private void HandleFriendsManagerGetFriendListSucceeded(object sender, EventArgsFindUsers e)
    {
        // Fills the select screen's table with the returned friends, then drops this pair of
        // subscriptions.
        mSelectFriendsMenu.GetComponent<SelectFriendsTable>().InitialiseFriendList(e.List);
        DetachFromFriendListEvents();
    }

    private void HandleFriendsManagerGetFriendListFail(object sender, EventArgsWebError e)
    {
        HakitsuManager.ShowGenericErrorMessages(e.ErrorId);
        DetachFromFriendListEvents();
    }

    private void HandleFriendsManagerGetFriendListRequestsFailed(object sender, EventArgsWebError e)
    {
        HakitsuManager.ShowGenericErrorMessages(e.ErrorId);

        DetachFromFriendListRequestEvents();
    }

    private void HandleFriendsManagerGetFriendListRequestsSucceeded(object sender, EventArgsFriendsList e)
    {
        // Request rows are added to the same SelectFriendsTable as the friend rows.
        mSelectFriendsMenu.GetComponent<SelectFriendsTable>().InitialiseFriendRequestList(e.Friends);
        DetachFromFriendListRequestEvents();
    }

    private void HandleEventHandlerfail(object sender, EventArgsWebError e)
    {
        HakitsuManager.ShowGenericErrorMessages(e.ErrorId);

        // Null adds no users but still triggers the table's pending-request refresh, which
        // rebuilds rows from the users the table already holds.
        UpdateFriendsListByCalletorId(null);
        UIField field = mSearchFriendsMenu.GetComponentInChildren<UIField>();
        field.SetValidationText(TextManager.Get.RequestText(muserIsNotFoundName));
        DetachFromFriendEvents();
    }

    private void HandleEventHandlerFindUserssuccess(object sender, EventArgsFindUsers e)
    {
        UpdateFriendsListByCalletorId(e.List);
        DetachFromFriendEvents();
    }

    private void HandleFriendsManagerGetFindByEmailFailed(object sender, EventArgsWebError e)
    {
        // Both email handlers are removed before anything else, so neither one responds to a later
        // search.
        FriendsManager.Get.FindByEmailSucceeded -= HandleFriendsManagerGetFindByEmailSucceeded;
        FriendsManager.Get.FindByEmailFailed -= HandleFriendsManagerGetFindByEmailFailed;

        HakitsuManager.ShowGenericErrorMessages(e.ErrorId);

        UIField field = mSearchFriendsMenu.GetComponentInChildren<UIField>();
        field.SetValidationText(TextManager.Get.RequestText(mEmailIsNotFoundName));

        // As on the name path, null adds nothing but still rebuilds the result rows.
        UpdateFriendsListByEmail(null);
    }

    private void HandleFriendsManagerGetFindByEmailSucceeded(object sender, EventArgsFindUser e)
    {
        FriendsManager.Get.FindByEmailSucceeded -= HandleFriendsManagerGetFindByEmailSucceeded;
        FriendsManager.Get.FindByEmailFailed -= HandleFriendsManagerGetFindByEmailFailed;

        UpdateFriendsListByEmail(e.User);
    }

    private void DetachFromFriendEvents()
    {
        FriendsManager.Get.FoundUserByCalletorId -= HandleEventHandlerFindUserssuccess;
        FriendsManager.Get.FriendFindByUserNameFail -= HandleEventHandlerfail;
    }

    private void AttachToFriendsEvents()
    {
        FriendsManager.Get.FoundUserByCalletorId += HandleEventHandlerFindUserssuccess;
        FriendsManager.Get.FriendFindByUserNameFail += HandleEventHandlerfail;
    }

    private void AttachToFriendListRequestEvents()
    {
        FriendsManager.Get.FriendListRequestsSucceeded += HandleFriendsManagerGetFriendListRequestsSucceeded;
        FriendsManager.Get.FriendListRequestsFailed += HandleFriendsManagerGetFriendListRequestsFailed;
    }

    private void DetachFromFriendListRequestEvents()
    {
        FriendsManager.Get.FriendListRequestsSucceeded -= HandleFriendsManagerGetFriendListRequestsSucceeded;
        FriendsManager.Get.FriendListRequestsFailed -= HandleFriendsManagerGetFriendListRequestsFailed;
    }

    private void AttachToFriendListEvents()
    {
        FriendsManager.Get.FriendListFail += HandleFriendsManagerGetFriendListFail;
        FriendsManager.Get.FriendListSucceeded += HandleFriendsManagerGetFriendListSucceeded;
    }

    private void DetachFromFriendListEvents()
    {
        FriendsManager.Get.FriendListFail -= HandleFriendsManagerGetFriendListFail;
        FriendsManager.Get.FriendListSucceeded -= HandleFriendsManagerGetFriendListSucceeded;
    }
    #endregion
}
