// The start: the engine's part for the game's first scene (MainMenu). Boot creates the objects the
// scene holds, with the inspector values the code reads; Main runs frames until stopped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class Host
{
    // The scene's root objects by name, also while hidden, where GameObject.Find no longer sees them.
    public static readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();

    public static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        bool stopped = false;
        Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopped = true; };
        Boot();
        string shown = string.Empty;
        while (!stopped)
        {
            EngineLoop.RunFrame();
            // There is no screen: the menu on show is printed when it changes.
            string menus = string.Join(", ", Objects.Values.Where(o => o.activeSelf && o.GetComponent<Menu>() != null).Select(o => o.name));
            if (menus != shown && menus != string.Empty)
            {
                Console.WriteLine("Host: showing " + menus);
            }
            shown = menus;
            Thread.Sleep(16);
        }
    }

    public static void Boot()
    {
        Objects.Clear();
        Application.LoadLevel("MainMenu");

        // The kept root: MatchManager and ChallengeManager live on it through the Dojo load.
        Activate(Root("HakitsuManager", typeof(HakitsuManager), typeof(MatchManager), typeof(ChallengeManager)));
        // Persistent managers, AuthenticationManager before PlayerManager's OnEnable.
        foreach (Type manager in new[] { typeof(TextManager), typeof(WebTestHarness), typeof(TutorialManager), typeof(NotificationsManager),
            typeof(AuthenticationManager), typeof(IapManager), typeof(PurchaseManager), typeof(PlayerManager), typeof(RewardsManager),
            typeof(AchievementsManager), typeof(LeaderboardsManager), typeof(FriendsManager), typeof(SocialManager), typeof(GcManager),
            typeof(EtcManager), typeof(AdMobComboManager), typeof(MatchModeManager), typeof(WeaponManager), typeof(UserSearchManager),
            typeof(AuthListener), typeof(LoadingScreenHandler), typeof(GcPlayerLoader), typeof(HakitsuNewsHandler) })
        {
            Activate(Root(manager.Name, manager));
        }
        GameObject pool = Root("BotPool", typeof(BotPool));
        Child(pool, "PooledBots");
        Activate(pool);

        Activate(Root("UICamera", typeof(Camera), typeof(AudioSource), typeof(UICamera)));
        Activate(Root("QuestionMarkAnchorTopRight"));
        Activate(Root("HelpButton"));
        GameObject topBar = Root("TopBar");
        TopBar bar = topBar.AddComponent<TopBar>();
        bar.leftButton = Child(topBar, "LeftButton");
        bar.leftSprite = Child(topBar, "LeftSprite");
        bar.rightButton = Child(topBar, "RightButton");
        bar.rightSprite = Child(topBar, "RightSprite");
        Activate(topBar);
        GameObject messageBox = Root("MessageBox", typeof(BoxCollider), typeof(MessageBox));
        Child(messageBox, "Label", typeof(UILabel)).transform.localScale = new Vector3(24f, 24f, 1f);
        Child(messageBox, "background");
        Child(messageBox, "backgroundOK");
        Child(messageBox, "Sprite (OK)");
        Activate(messageBox);
        foreach (string name in new[] { "LoadingPopUp", "SendFailedPopUp", "RetryCancelPopUp" })
        {
            GameObject popUp = Root(name);
            Child(popUp, "Label", typeof(UILabel));
            popUp.AddComponent<PopUpLabel>();
            Activate(popUp);
        }
        Activate(Root("PopUpManager", typeof(PopUpManager)));

        Menus();
        Activate(Root("MenuManager", typeof(MenuManager)));
    }

    // The menus of Hackitsu_GameConfig that have a Menu class, each with what it looks up.
    static void Menus()
    {
        foreach (Type menu in new[] { typeof(MainMenu), typeof(SplashScreenMenu), typeof(OptionsMenu), typeof(LobbyMenu), typeof(ChopShopMenu),
            typeof(DojoMenu), typeof(CreditsMenu), typeof(OptionsMenuPlayer) })
        {
            Activate(Root(menu.Name, menu));
        }

        GameObject news = Root("NewsMenu");
        NewsMenu newsMenu = news.AddComponent<NewsMenu>();
        newsMenu.UiTableGameObject = Child(news, "Table", typeof(UITable));
        newsMenu.DragPanel = Child(news, "DragPanel", typeof(UIPanel), typeof(UIDraggablePanel)).GetComponent<UIDraggablePanel>();
        newsMenu.GridNewsItem = Child(news, "NewsItem");
        Activate(news);

        GameObject newGame = Root("NewGameMenu", typeof(NewGameMenu));
        Child(newGame, "CheatsCenterBottomAnchor", typeof(CodingStyleSelection));
        GameObject arenas = Child(newGame, "SelectArenaScrollPanel", typeof(SelectArena));
        Child(arenas, "ArenaIcon", typeof(UISprite));
        Child(newGame, "ArenaName", typeof(UILabel));
        Child(newGame, "ConfirmResign");
        Activate(newGame);

        GameObject leaderboards = Root("Leaderboards");
        LeaderboardUI board = leaderboards.AddComponent<LeaderboardUI>();
        board.EntriesPanel = Child(leaderboards, "EntriesPanel", typeof(UIPanel)).GetComponent<UIPanel>();
        board.EntriesParent = Child(board.EntriesPanel.gameObject, "Entries");
        board.UserPosParent = Child(leaderboards, "UserPos");
        board.Title = Child(leaderboards, "Title", typeof(UILabel)).GetComponent<UILabel>();
        board.Pips = new[] { Child(leaderboards, "PipSelected", typeof(UISprite)).GetComponent<UISprite>(), Child(leaderboards, "Pip", typeof(UISprite)).GetComponent<UISprite>() };
        board.FriendsCheckbox = Child(leaderboards, "FriendsOnly", typeof(UICheckbox)).GetComponent<UICheckbox>();
        Activate(leaderboards);

        GameObject achievements = Root("Achievements");
        AchievementsUI achievementsUI = achievements.AddComponent<AchievementsUI>();
        achievementsUI.AchievementsTotal = Child(achievements, "Total", typeof(UILabel)).GetComponent<UILabel>();
        achievementsUI.Points = Child(achievements, "Points", typeof(UILabel)).GetComponent<UILabel>();
        achievementsUI.EntriesContainer = Child(achievements, "Entries");
        Activate(achievements);

        GameObject friends = Root("FriendsMenu", typeof(FriendsMenu), typeof(FriendsMenuManager));
        Child(friends, "SearchFriendsScreen", typeof(SocialSubMenu));
        Child(friends, "SelectFriendsScreen", typeof(SocialSubMenu));
        Activate(friends);

        LoginMenu();
        AccountMenu();
        ChallengeMenus();
    }

    // HelpManager, the header's help button (it shows the help points of the screen on show), the
    // coding styles (DifficultyMenu) and the challenge groups with their challenges (ChallengesMenu).
    static void ChallengeMenus()
    {
        GameObject help = Root("HelpManager", typeof(HelpManager));
        Activate(help);
        Objects["HelpButton"].AddComponent<BoxCollider>();
        Objects["HelpButton"].AddComponent<SendMessageOnClick>().Message = new Message { MethodName = "ShowHelpPointsRelatedToCurrentScreen", MessageRecipient = help };

        GameObject styles = Root("DifficultyMenu", typeof(DifficultyMenu));
        styles.AddComponent<HelpManagerAssistant>().HelpMenuType = HelpManager.HelpScreens.CodingLevel;
        foreach (CodingStyle style in new[] { CodingStyle.CodeFinger, CodingStyle.AutoCompleteBoost, CodingStyle.AutoComplete, CodingStyle.FreeCoding })
        {
            DifficultyLevel level = Child(styles, style.ToString(), typeof(UISprite), typeof(BoxCollider), typeof(DifficultyLevel)).GetComponent<DifficultyLevel>();
            level.CodingStyle = style;
            level.LockSprite = Child(level.gameObject, "Lock", typeof(UISprite)).GetComponent<UISprite>();
        }
        HelpPoint(styles, "HP_CODING_LEVEL_01", HelpManager.HelpScreens.CodingLevel);
        Activate(styles);

        GameObject challenges = Root("ChallengesMenu", typeof(ChallengesMenu));
        challenges.AddComponent<HelpManagerAssistant>().HelpMenuType = HelpManager.HelpScreens.Challenge;
        GameObject scroll = Child(challenges, "ScrollPanel", typeof(ScrollPanelManager));
        GameObject contents = Child(Child(scroll, "DragPanel", typeof(UIPanel), typeof(UIDraggablePanel)), "DragPanelContents");
        string[] sets = { "bootcamp", "combat", "stealth" };
        for (int set = 0; set < sets.Length; set++)
        {
            Child(challenges, "DotGameObject" + set, typeof(UISprite));
            GameObject group = Child(contents, sets[set]);
            ScrollPanelContainer container = group.AddComponent<ScrollPanelContainer>();
            container.ContainerId = set;
            container.ShortName = sets[set];
            container.transform.localPosition = new Vector3(1000f * set, 0f, 0f);
            for (int item = 1; item <= (set == 0 ? 1 : 10); item++)
            {
                GameObject tile = Child(group, "Challenge" + item, typeof(BoxCollider), typeof(ScrollPanelItem));
                tile.GetComponent<ScrollPanelItem>().ItemId = item;
                for (int star = 1; star <= 3; star++)
                {
                    Child(tile, "ChallengeData" + star, typeof(UISprite));
                }
                Child(tile, "PadlockIcon");
                Child(tile, "ChallengeNumberLabel", typeof(UILabel));
            }
        }
        HelpPoint(challenges, "HP_CHALLENGES_01", HelpManager.HelpScreens.Challenge);
        Activate(challenges);
    }

    static void HelpPoint(GameObject screen, string id, HelpManager.HelpScreens type)
    {
        HelpPoint point = Child(screen, id, typeof(BoxCollider), typeof(HelpPoint)).GetComponent<HelpPoint>();
        point.UniqueId = id;
        point.ScreenType = type;
        point.ChildObject = Child(point.gameObject, "Icon", typeof(UISprite));
    }

    // LoginMenu with its sub-screens; the fields hand their text to LoginScreenHandler.
    static void LoginMenu()
    {
        GameObject login = Root("LoginMenu", typeof(LoginMenu), typeof(LoginScreenHandler), typeof(LoginMenuManager));
        GameObject screen = Child(login, "Login", typeof(SocialSubMenu));
        Field(screen, "Email", UIField.FieldType.Email, login, "SetEmail");
        Field(screen, "Password", UIField.FieldType.Password, login, "SetPassword");
        Button<LoginButton>(screen, "LoginButton").ButtonType = SocialButton.SocialButtonType.Login;
        Button<LoginButton>(screen, "FacebookButton").ButtonType = SocialButton.SocialButtonType.Facebook;
        LoginButton gameCenter = Button<LoginButton>(screen, "GameCenterButton");
        gameCenter.ButtonType = SocialButton.SocialButtonType.GameCenter;
        gameCenter.gameObject.AddComponent<GameCenterButton>();
        Button<LoginMenuButton>(screen, "CreateAccountButton").CurrentLoginLoginScreenType = LoginMenuManager.LoginScreenType.CreateAccount;
        Button<LoginMenuButton>(screen, "ForgotPasswordButton").CurrentLoginLoginScreenType = LoginMenuManager.LoginScreenType.RetrievePassword;

        screen = Child(login, "CreateAccount", typeof(SocialSubMenu));
        Field(screen, "CreateEmail", UIField.FieldType.Email, login, "SetEmail");
        Field(screen, "Nick", UIField.FieldType.User, login, "SetNick");
        Field(screen, "CreatePassword", UIField.FieldType.Password, login, "SetPassword");
        Button<LoginButton>(screen, "CreateUserButton").ButtonType = SocialButton.SocialButtonType.CreateUser;

        screen = Child(login, "SelectAvatar", typeof(SocialSubMenu));
        Child(screen, "Avatar", typeof(UITexture));
        Button<LoginButton>(screen, "AvatarButton").ButtonType = SocialButton.SocialButtonType.Avatar;

        screen = Child(login, "RetrievePassword", typeof(SocialSubMenu));
        Field(screen, "ResetEmail", UIField.FieldType.Email, login, "SetEmail");
        Button<LoginButton>(screen, "ResetPasswordButton").ButtonType = SocialButton.SocialButtonType.ResetPassword;
        Activate(login);
    }

    // AccountMenu: the profile screen's password and email fields, its buttons and log out.
    static void AccountMenu()
    {
        GameObject account = Root("AccountMenu", typeof(AccountMenu));
        GameObject profile = Child(account, "ProfileInformation", typeof(SocialSubMenu), typeof(ProfileScreenHandler));
        GameObject password = Child(profile, "Password");
        Field(password, "OldPassword", UIField.FieldType.OldPassword, profile, "SetOldPassword");
        Field(password, "NewPassword", UIField.FieldType.NewPassword, profile, "SetNewPassword");
        Button<ProfileScreenButton>(password, "ChangePasswordButton").CurrentProfileButtonType = ProfileScreenButton.ProfileButtonType.ChangePassword;
        GameObject email = Child(profile, "ChangeEmail");
        Field(email, "NewEmail", UIField.FieldType.ChangeEmail, profile, "SetEmail");
        Field(email, "EmailPassword", UIField.FieldType.Password, profile, "SetPassword");
        Button<ProfileScreenButton>(email, "ChangeEmailButton").CurrentProfileButtonType = ProfileScreenButton.ProfileButtonType.ChangeEmail;
        Button<logOutButton>(account, "LogOutButton");
        Activate(account);
    }

    // A text field: UIField over a UIInput showing its label, handing its text to the receiver's function.
    static void Field(GameObject parent, string name, UIField.FieldType type, GameObject receiver, string function)
    {
        GameObject go = Child(parent, name, typeof(UIField));
        go.GetComponent<UIField>().CurrentFieldType = type;
        UIInput input = Child(go, "Input", typeof(UIInput)).GetComponent<UIInput>();
        input.label = Child(input.gameObject, "Label", typeof(UILabel)).GetComponent<UILabel>();
        input.eventReceiver = receiver;
        input.functionName = function;
        Child(go, "ValidationText", typeof(UILabel));
    }

    static T Button<T>(GameObject parent, string name) where T : Component
    {
        return Child(parent, name, typeof(BoxCollider), typeof(T)).GetComponent<T>();
    }

    static GameObject Root(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        foreach (Type type in components)
        {
            go.AddComponent(type);
        }
        Objects[name] = go;
        return go;
    }

    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        foreach (Type type in components)
        {
            go.AddComponent(type);
        }
        return go;
    }

    // The scene wakes the object: Awake and OnEnable of its behaviours and its children's.
    static void Activate(GameObject go)
    {
        go.SetActive(true);
    }
}
