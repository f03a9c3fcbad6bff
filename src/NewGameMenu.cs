/*
 * Drives the pre-match setup screen. It gathers the two chosen bot config indices, the arena id
 * and the coding style into a MatchSetup, then either creates or joins a networked match or saves
 * a pass-and-play match to file and enters the dojo. Initialise prepares the bot labels, the bot
 * previews, every scroll-panel camera and the coding-style picker, and it locks arena choice when
 * match data was supplied. While enabled, the menu listens to MatchManager for the send result; a
 * failure opens a popup whose Retry runs StartGame again and whose Cancel returns to the lobby.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class NewGameMenu : Menu
{
    /// <summary>
    /// Value holder handed to the MatchData factory methods. Bot1Index and Bot2Index are bot config
    /// indices that ChangeBot sets.
    /// </summary>
    public class MatchSetup
    {
        public MatchModes MatchMode;
        public int Bot1Index;
        public int Bot2Index;
        public string ArenaName;
        public CodingStyle CodingStyle;

        public MatchSetup(int bot1Index, int bot2Index, string arenaName, MatchModes matchMode, CodingStyle codingStyle)
        {
            Bot1Index = bot1Index;
            Bot2Index = bot2Index;
            ArenaName = arenaName;
            MatchMode = matchMode;
            CodingStyle = codingStyle;
        }
    }

    #region Private Members..

    /// <summary>
    /// Names passed to GameObject.Find in Start. They must match the scene exactly, and Find only
    /// sees objects that are active at that moment.
    /// </summary>
    private const string mBotScrollPanelGameObjectName          = "BotsSelection";
    private const string mCodingStyleSelectionGameObjectName    = "CheatsCenterBottomAnchor";
    private const string mSelectArenaGameObjectName             = "SelectArenaScrollPanel";
    private const string mSelectionArenaDotsAnchorGameObjectName= "SelectionArenaDotsAnchor";
    private const string mMarketPlaceButtonName                 = "MarketPlaceButton";
    private const string mChopShopButtonName                    = "ChopShopButton";
    private const string mArenaIconName                         = "ArenaIcon";
    private const string mBot2NameLabelName                     = "Bot2NameLabel";
    private const string mBot1NameLabelName                     = "Bot1NameLabel";
    private const string mConfirmResignName                     = "ConfirmResign";

    private const string mCityLevelBigLockedSpriteName = "cityLevelBigLocked";
    private const string mOilLevelBigLockedSpriteName = "oilLevelBigLocked";
    private const string mRockLevelBigLockedSpriteName = "rockLevelBigLocked";
    private const string mFoundryLevelBigLockedSpriteName = "foundryLevelBigLocked";

    private const string mCityLevelBigSpriteName = "cityLevelBig";

    private const string mStartButtonNormalSpriteName = "startButton";
    private const string mStartButtonPressedSpriteName = "startButtonHighlight";

    private const string mSendButtonNormalSpriteName = "sendButton";
    private const string mSendButtonPressedSpriteName = "sendButtonHighlight";

    #endregion

    #region Fields..

    private NewGameMenuBotsHandler  mBotHandler;

    /// <summary>
    /// The bot slot, 0 or 1, currently being picked. ClickOnBot sets it and BotSelection hands it
    /// back to ChangeBot.
    /// </summary>
    private int                     mSelectedBot;

    /// <summary>
    /// Until ChangeBot replaces them, slot 0 uses config 0 and slot 1 uses config 1.
    /// </summary>
    private int                     mBot1Index = 0;

    private int                     mBot2Index = 1;

    /// <summary>
    /// Holds the arena id, not the display name. SelectArena.UpdateArenaIcon overwrites it as the
    /// player scrolls.
    /// </summary>
    private string                  mArenaName = SelectArena.STR_TOWN_ARENA;

    private CircularScrollPanelCamera[] mCameras;

    private GameObject              mStartButton;

    private bool                    mIsTheScrollPanelLocked = false;

    /// <summary>
    /// Null means this player is starting a new match. Non-null means the match already exists and
    /// its arena is fixed. SetupMatch sets it, and StartGame clears it after creating a match.
    /// </summary>
    private MatchData               mInitialMatchData;

    /// <summary>
    /// When true, a successful send also reports a match start to achievements.
    /// </summary>
    private bool                    mCreatedMatch;

    /// <summary>
    /// These flags keep each pair of event subscriptions single. Repeated attach calls add no
    /// duplicate handlers, and a detach without an earlier attach does nothing.
    /// </summary>
    private bool                    mAttachedToSendTurnEvents;

    private bool                    mAttachedToSendRetryEvents;

    private LabelNameOfTheBot[]     mBotNames;

    private GameObject              mConfirmResignMenu;

    private GameObject              mLabel1;

    private GameObject              mLabel2;

    private CodingStyleSelection    mCodingStyleSelection;

    private SelectArena             mSelectArena;

    private GameObject              mSelectionArenaDotsAnchor;

    private GameObject              mMarketPlaceButton;

    private GameObject              mChopShopButton;

    /// <summary>
    /// Passed to CreateMatch; stays empty unless SetupMatch supplies an id.
    /// </summary>
    private string                  mFriendId = string.Empty;

    #endregion

    #region Properties..

    /// <summary>
    /// Assigned in Awake without a check, so if several instances exist, Get returns the one that
    /// woke last.
    /// </summary>
    private static NewGameMenu mInstance = null;

    public static NewGameMenu Get
    {
        get
        {
            return mInstance;
        }
    }

    public int SelectedBot
    {
        get { return mSelectedBot; }
        set { mSelectedBot = value; }
    }

    public string ArenaName
    {
        get{ return mArenaName;}
        set{ mArenaName = value;}
    }

    public NewGameMenuBotsHandler BotHandler
    {
        get
        {
            return mBotHandler;
        }
        set
        {
            mBotHandler = value;
        }
    }

    /// <summary>
    /// Becomes true in StartGame and stays so until the next Initialise.
    /// </summary>
    public bool IsTheScrollPanelLocked
    {
        get { return mIsTheScrollPanelLocked; }
    }

    #endregion

    #region Calletor Lifetime..

    protected override void Awake()
    {
        base.Awake();

        mInstance = this;
    }

    void Start()
    {
        // Initialise uses every reference gathered here, so it must not run before Start.
        mBotNames = gameObject.GetComponentsInChildren<LabelNameOfTheBot>();

        mChopShopButton = GameObject.Find(mChopShopButtonName);
        mMarketPlaceButton = GameObject.Find(mMarketPlaceButtonName);

        mCodingStyleSelection = GameObject.Find(mCodingStyleSelectionGameObjectName).GetComponent<CodingStyleSelection>();

        mSelectArena = GameObject.Find(mSelectArenaGameObjectName).GetComponent<SelectArena>();
        mSelectionArenaDotsAnchor = GameObject.Find(mSelectionArenaDotsAnchorGameObjectName);

        mLabel1 = GameObject.Find("LabelSelectArena");
        mLabel2 = GameObject.Find("LabelSelectArena2");

        mStartButton = GameObject.Find("FaderStartButtonBackground");

        mConfirmResignMenu = GameObject.Find(mConfirmResignName);
        // Hidden only after the lookup, because Find cannot locate the object once it is inactive.
        mConfirmResignMenu.SetActive(false);
    }

    void Update()
    {

    }

    /// <summary>
    /// Subscribing on enable and unsubscribing on disable means send results are handled only while
    /// the menu is showing.
    /// </summary>
    void OnEnable()
    {
        AttachToSendTurnEvents();
    }

    void OnDestroy()
    {
    }

    void OnDisable()
    {
        DetachFromSendTurnEvents();
    }

    #endregion

    #region Public Funcs..

    /// <summary>
    /// Should be called before Initialise, which reads mInitialMatchData to decide whether arena
    /// selection is open.
    /// </summary>
    public void SetupMatch(MatchData matchData, bool createdMatch, string friendId)
    {
        mInitialMatchData = matchData;
        mCreatedMatch = createdMatch;
        mFriendId = friendId;
    }

    public MatchSetup GetMatchSetup()
    {
        // If no UiNewGameMode is present, the match mode falls back to HackTheCore.
        if (UiNewGameMode.Get() == null)
        {
            return new MatchSetup(mBot1Index, mBot2Index, mArenaName, MatchModes.HackTheCore, mCodingStyleSelection.CurrentCodingStyle);

        }
        MatchModes currentMode = UiNewGameMode.Get().GetMatchMode();
        
        return new MatchSetup(mBot1Index, mBot2Index, mArenaName, currentMode, mCodingStyleSelection.CurrentCodingStyle);
    }

    public void OnClickClose()
    {
        if (IsExitAllowed())
        {
            MenuManager.Get.ChangeMenuTo(MenuType.LobbyMenu);
        }
        else
        {
            // open the confirmation menu
            mConfirmResignMenu.SetActive(true);
        }
    }
    
    public void ButtonConfirmResign()
    {
        mConfirmResignMenu.SetActive(false);

        // With no existing match data, a first-player MatchData is built from the current setup so
        // there is a match to resign.
        if (mInitialMatchData == null)
        {
            mInitialMatchData = MatchData.CreateMatchDataForFirstPlayer(GetMatchSetup(), AuthenticationManager.Get.PlayerId);
        }

        MatchManager.Get.SendResign(mInitialMatchData);
        MenuManager.Get.ChangeMenuTo(MenuType.LobbyMenu);
    }

    public void ButtonCancel()
    {
        mConfirmResignMenu.SetActive(false);
    }

    private bool IsExitAllowed()
    {
        return true;
    }

    /// <summary>
    /// this is a standard menu call
    /// </summary>
    public override void Initialise()
    {
        // Cleared here because StartGame sets it, and a reopened menu has to scroll again.
        mIsTheScrollPanelLocked = false;

        //Load the names..
        foreach (LabelNameOfTheBot item in mBotNames)
        {
            item.Initialise();
        }


        LoadBotsNew();

        // Cameras are collected again on every Initialise and kept for LockStartButton.
        mCameras = FindObjectsOfType(typeof(CircularScrollPanelCamera)) as CircularScrollPanelCamera[];

        foreach (CircularScrollPanelCamera item in mCameras)
        {
            item.Initialise();
        }


        mCodingStyleSelection.Initialise();

        InitialisePlayerNames();

        TurnBasedMatch match = MatchManager.Get.CurrentMatch;

        if (match != null)
        {
            List<TurnBasedMatch> otherMatches = new List<TurnBasedMatch>();
            otherMatches.Add(match);
        }

        // Arena choice opens only when SetupMatch supplied no match data.
        InitArenaSelection(mInitialMatchData == null);
    }

    /// <summary>
    /// botId 0 sets the first bot and 1 sets the second; any other value is ignored. For example,
    /// ChangeBot(1, 3) makes the second bot use config 3.
    /// </summary>
    public void ChangeBot(int botId, int botNextId)
    {
        switch (botId)
        {
            case 0:
                mBot1Index = botNextId;
            break;
            case 1:
                mBot2Index = botNextId;
            break;
        }
    }

    #endregion

    #region Private

    /// <summary>
    /// The coding style is saved before branching, so both paths keep it. In network play, the
    /// outcome arrives later through HandleSendMoveSucceeded or HandleSendMoveFailed; pass-and-play
    /// enters the dojo at once.
    /// </summary>
    private void StartGame()
    {
        TopBar.Get.ShowButtons(false);
        mIsTheScrollPanelLocked = true;
        
        PlayerManager.Get.CurrentSaveData.RecentCodingStyle = mCodingStyleSelection.CurrentCodingStyle;

        if (HakitsuManager.Get.CurrentGameMode == HakitsuManager.GameMode.NetworkPlay)
        {
            MessageBox.Show(TextManager.Get.RequestText("POPUP_SENDINGDATA"), false, false);
            
            // With no match data, this player creates the match and reports the arena and bot
            // choices. Otherwise this player joins the existing match.
            if (mInitialMatchData == null)
            {
                mInitialMatchData = MatchData.CreateMatchDataForFirstPlayer(GetMatchSetup(), AuthenticationManager.Get.PlayerId);

                CalletorAnalytics.ChooseArena(mInitialMatchData.MatchConfig.ArenaName);

                MatchManager.Get.CreateMatch(mInitialMatchData, mFriendId);
                
                AnalyticsChooseBots(AuthenticationManager.Get.PlayerId);

                // have to set to null now otherwise the match will be created again when we claim control of the match..
                mInitialMatchData = null;
            }
            else
            {
                // This player is added only while the match still lacks a second player, so
                // joining again after a retry does not add them twice.
                if(!mInitialMatchData.HaveBothPlayers())
                    mInitialMatchData.AddPlayer(GetMatchSetup(), AuthenticationManager.Get.PlayerId);

                MatchManager.Get.JoinMatch(mInitialMatchData);
                
                AnalyticsChooseBots(AuthenticationManager.Get.PlayerId);
            }
        }
        else
        {
            // enter pass and play..
            MatchSetup matchSetup = GetMatchSetup();

            // The opponent id comes from MatchManager. The match data is written to the
            // pass-and-play file before entering the dojo.
            MatchData data = MatchData.CreatePassAndPlayMatchData(matchSetup, AuthenticationManager.Get.PlayerId, MatchManager.Get.OpponentId, mCodingStyleSelection.CurrentCodingStyle);

            Serialization.ToFile<MatchData>(data, HakitsuManager.Get.PassAndPlayFilename);

            HakitsuManager.Get.EnterDojo(data);
        }
    }

    /// <summary>
    /// Reports only the config whose PlayerId matches. That player needs at least two bots, each
    /// with both weapon slots filled, for the indexing below.
    /// </summary>
    private void AnalyticsChooseBots(string playerId)
    {
        foreach (PlayerConfig player in mInitialMatchData.MatchConfig.Player)
        {
            if (player.PlayerId == playerId)
            {
                CalletorAnalytics.ChooseWeaponCombo(
                    player.Bots[0].WeaponAttached.PurchaseId,
                    player.Bots[0].WeaponAttachedRightHand.PurchaseId, 
                    player.Bots[1].WeaponAttached.PurchaseId, 
                    player.Bots[1].WeaponAttachedRightHand.PurchaseId);
                    
                CalletorAnalytics.ChooseMeleeWeapon(player.Bots[0].WeaponAttached.PurchaseId);
                CalletorAnalytics.ChooseRangedWeapon(player.Bots[0].WeaponAttachedRightHand.PurchaseId);
                CalletorAnalytics.ChooseMeleeWeapon(player.Bots[1].WeaponAttached.PurchaseId);
                CalletorAnalytics.ChooseRangedWeapon(player.Bots[1].WeaponAttachedRightHand.PurchaseId);
                
                CalletorAnalytics.ChoosePaintJobCombo(player.Bots[0].SkinPurchaseId, player.Bots[1].SkinPurchaseId);
                CalletorAnalytics.ChoosePaintJob(player.Bots[0].SkinPurchaseId);
                CalletorAnalytics.ChoosePaintJob(player.Bots[1].SkinPurchaseId);
                
                CalletorAnalytics.ChooseChassisCombo(
                    player.Bots[0].TheBotLoadOutConfigs.BotRigType.ToString(), 
                    player.Bots[1].TheBotLoadOutConfigs.BotRigType.ToString());
                CalletorAnalytics.ChooseChassis(player.Bots[0].TheBotLoadOutConfigs.BotRigType.ToString());
                CalletorAnalytics.ChooseChassis(player.Bots[1].TheBotLoadOutConfigs.BotRigType.ToString());
            }
        }
    }

    /// <summary>
    /// Attached only after a send failure and detached by whichever of Retry or Cancel fires, so
    /// one popup answer is handled once.
    /// </summary>
    private void AttachToSendRetryEvents()
    {
        if (!mAttachedToSendRetryEvents)
        {
            PopUpManager.Get.SendCancel += HandleSendCancel;
            PopUpManager.Get.SendRetry += HandleSendRetry;
            mAttachedToSendRetryEvents = true;
        }
    }

    private void DetachFromSendRetryEvents()
    {
        if (mAttachedToSendRetryEvents)
        {
            PopUpManager.Get.SendCancel -= HandleSendCancel;
            PopUpManager.Get.SendRetry -= HandleSendRetry;
            mAttachedToSendRetryEvents = false;
        }
    }

    private void AttachToSendTurnEvents()
    {
        if (!mAttachedToSendTurnEvents)
        {
            MatchManager.Get.SendMoveSucceeded += HandleSendMoveSucceeded;
            MatchManager.Get.SendMoveFailed += HandleSendMoveFailed;
            mAttachedToSendTurnEvents = true;
        }
    }

    private void DetachFromSendTurnEvents()
    {
        if (mAttachedToSendTurnEvents)
        {
            MatchManager.Get.SendMoveSucceeded -= HandleSendMoveSucceeded;
            MatchManager.Get.SendMoveFailed -= HandleSendMoveFailed;
            mAttachedToSendTurnEvents = false;
        }
    }

    /// <summary>
    /// Hides the sending message, brings back the top bar buttons that StartGame hid and returns to
    /// the lobby.
    /// </summary>
    private void HandleSendMoveSucceeded(object sender, System.EventArgs e)
    {
        if (mCreatedMatch)
        {
            AchievementsManager.Get.ReportStartMatch();
        }

        MessageBox.Hide();

        TopBar.Get.ShowButtons(true);

        //Remove the menu..
        MenuManager.Get.ChangeMenuTo(MenuType.LobbyMenu);
    }

    /// <summary>
    /// Retry and Cancel handlers are attached before the popup is shown, so its buttons already
    /// have listeners.
    /// </summary>
    private void HandleSendMoveFailed(object sender, System.EventArgs e)
    {
        MessageBox.Hide();
        Debug.LogWarning("HandleSendMoveFailed");

        TopBar.Get.ShowButtons(true);

        AttachToSendRetryEvents();

        PopUpManager.Get.ShowPopUp(PopUpManager.PopUpType.SendFailed);
    }

    /// <summary>
    /// Retry runs StartGame with the current selections. In the create path mInitialMatchData was
    /// cleared after CreateMatch, so a new match data is built.
    /// </summary>
    private void HandleSendRetry(object sender, System.EventArgs e)
    {
        DetachFromSendRetryEvents();
        PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.SendFailed);
        StartGame();
    }

    private void HandleSendCancel(object sender, System.EventArgs e)
    {
        DetachFromSendRetryEvents();

        TopBar.Get.ShowButtons(true);

        PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.SendFailed);
        
        MenuManager.Get.ChangeMenuTo(MenuType.LobbyMenu);
    }

    void LoadBotsNew()
    {
        // The handler must sit on this same GameObject; InitHandler rebuilds all bot previews each
        // time.
        mBotHandler = GetComponent(typeof(NewGameMenuBotsHandler)) as NewGameMenuBotsHandler;
        
        mBotHandler.InitHandler();
    }

    /// <summary>
    /// The start button is disabled as soon as any scroll-panel camera reports IsLocked, and
    /// enabled only when none do. The argument of DisableStartButton means enable.
    /// </summary>
    public void LockStartButton()
    {
        foreach (var item in mCameras)
        {
            if (item.IsLocked)
            {
                DisableStartButton(false);

                return;
            }
        }

        DisableStartButton(true);

        return;
    }

    /// <summary>
    /// True turns the collider on and tints the sprite white. False tints it grey and turns the
    /// collider off, so the button cannot be clicked.
    /// </summary>
    void DisableStartButton(bool enable)
    {
        UISprite sp = mStartButton.GetComponent<UISprite>();

        if (enable)
        {
            mStartButton.collider.enabled = true;
            sp.color = Color.white;
        }
        else
        {
            sp.color = Color.gray;
            mStartButton.collider.enabled = false;
        }
    }

    #endregion

    #region Private

    void InitialisePlayerNames()
    {
    }

    /// <summary>
    /// For a new match, the first label, the dots, all arena icons and scrolling are enabled, and
    /// the panel centers on the town arena. For an existing match, the dots are hidden, only the
    /// agreed arena's icon stays enabled, the panel centers on it and scrolling is locked.
    /// </summary>
    void InitArenaSelection(bool matchDataIsNull)
    {
        bool exitAllowed = IsExitAllowed();

        // Shop buttons are visible only when leaving the menu is allowed.
        mChopShopButton.SetActive(exitAllowed);
        mMarketPlaceButton.SetActive(exitAllowed);

        mLabel1.SetActive(matchDataIsNull);
        mLabel2.SetActive(!matchDataIsNull);

        // turn on / off the images..
        for (int i = 0; i < mSelectArena.ArenaIcons.Count; i++)
        {
            mSelectArena.ArenaIcons[i].enabled = matchDataIsNull;
        }

        // if we are starting a new match then load the arena selection..
        if (matchDataIsNull)
        {
            mSelectionArenaDotsAnchor.SetActive(true);
            mSelectArena.Lock(false);
            ScrollPanelSelectionArenaManager.Get.SetContainerToCenter(mSelectArena.ArenaIcons[(int)ArenaTypeEnum.town_arena].transform);
        }
        else
        {
            
            mSelectionArenaDotsAnchor.SetActive(false);
            
            // determine which icon should be in the center..
            int centerArrayIndex = 0;
            // Maps the stored arena id to an icon index; for example STR_ROCK_ARENA gives
            // (int)ArenaTypeEnum.rock_arena. An unknown id falls to default and leaves index 0.
            switch (mInitialMatchData.MatchConfig.ArenaName)
            {
                case SelectArena.STR_TOWN_ARENA:
                    {
                        centerArrayIndex = (int)ArenaTypeEnum.town_arena;
                    }
                    break;
                case SelectArena.STR_RIG_ARENA:
                    {
                        centerArrayIndex = (int)ArenaTypeEnum.rig_arena;
                    }
                    break;
                case SelectArena.STR_ROCK_ARENA:
                    {
                        centerArrayIndex = (int)ArenaTypeEnum.rock_arena;
                    }
                    break;
                case SelectArena.STR_FOUNDRY_ARENA:
                    {
                        centerArrayIndex = (int)ArenaTypeEnum.Foundry_arena;
                    }
                    break;
                default:
                    break;
            }
            ScrollPanelSelectionArenaManager.Get.SetContainerToCenter(mSelectArena.ArenaIcons[centerArrayIndex].transform);
            mSelectArena.ArenaIcons[centerArrayIndex].enabled = true;
            mSelectArena.Lock(true);
        }
    }

    void SetArenaScrollPanelToFirstPlayerChoice()
    {
    }

    #endregion
}
