// The start: the engine's part. Boot lists the levels and registers each one's scene builder (the
// objects the scene holds, with the inspector values the code reads), then loads the first; Main
// runs frames until stopped, taking typed lines as the device's input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

public static partial class Host
{
    // The scene's root objects by name, also while hidden, where GameObject.Find no longer sees them.
    public static readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();

    public static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        bool stopped = false;
        Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopped = true; };
        // The device's input: typed lines, taken between frames.
        ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
        Thread reader = new Thread(() =>
        {
            for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
            {
                typed.Enqueue(line);
            }
        });
        reader.IsBackground = true;
        reader.Start();
        Boot();
        string shown = string.Empty, level = string.Empty, message = null, screen = string.Empty;
        while (!stopped)
        {
            string line;
            while (typed.TryDequeue(out line))
            {
                try
                {
                    Command(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Host: " + e.Message);
                }
            }
            EngineLoop.RunFrame();
            // There is no screen: the level, the menu on show, the message box and the start
            // screen's texts are printed when they change; a level that has just loaded shows its
            // menus until MenuManager's first frame.
            if (Application.loadedLevelName == level)
            {
                shown = Print("showing", string.Join(", ", Objects.Values.Where(o => o != null && o.activeSelf && o.GetComponent<Menu>() != null).Select(o => o.name)), shown);
            }
            level = Print("level", Application.loadedLevelName, level);
            GameObject box = GameObject.Find("MessageBox");
            message = Print("message", box != null ? box.transform.Find("Label").GetComponent<UILabel>().text : null, message);
            screen = Print("screen", string.Join(" | ", GUI.Shown), screen);
            Thread.Sleep(16);
        }
    }

    static string Print(string what, string now, string before)
    {
        if (now != before && !string.IsNullOrWhiteSpace(now))
        {
            Console.WriteLine("Host: " + what + " " + now);
        }
        return now;
    }

    // A typed line: "tap <object path>", "drag <object path> <dx> <dy>", "type <field path> <text>"
    // (then Enter), "tile <x> <y>" or "show <object path>" (prints the texts of the labels under it).
    public static void Command(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2);
        string rest = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "tap":
                Tap(rest);
                break;
            case "drag":
                string[] by = rest.Split(' ');
                Drag(string.Join(" ", by.Take(by.Length - 2)), float.Parse(by[by.Length - 2]), float.Parse(by[by.Length - 1]));
                break;
            case "type":
                string[] field = rest.Split(new[] { ' ' }, 2);
                Type(field[0], field.Length > 1 ? field[1] : string.Empty);
                break;
            case "tile":
                string[] xy = rest.Split(' ');
                TapTile(int.Parse(xy[0]), int.Parse(xy[1]));
                break;
            case "show":
                Console.WriteLine(string.Join(Environment.NewLine, Find(rest).GetComponentsInChildren<UILabel>().Select(l => l.text)));
                break;
            default:
                Console.WriteLine("Host: tap <object path> | drag <object path> <dx> <dy> | type <field path> <text> | tile <x> <y> | show <object path>");
                break;
        }
    }

    // An object of the scene by path from its root, e.g. "LoginMenu/Login/Email".
    public static GameObject Find(string path)
    {
        string[] parts = path.Split(new[] { '/' }, 2);
        GameObject root = Objects[parts[0]];
        return parts.Length == 1 ? root : root.transform.Find(parts[1]).gameObject;
    }

    public static void Tap(string path)
    {
        Tap(Find(path));
    }

    // A tap on the object: a touch on the screen, taken by the UI kit where it hits the object.
    public static void Tap(GameObject go)
    {
        Input.Tap(Vector2.zero);
        Taken(go, UICamera.Tap(go));
    }

    // A touch the kit did not take says why, as the host says other errors.
    static void Taken(GameObject go, bool taken)
    {
        if (!taken)
        {
            throw new InvalidOperationException(go.name + " takes no touch: " + (!go.activeInHierarchy ? "it is hidden" : go.collider == null ? "it has no collider" : "its collider is off"));
        }
    }

    // A drag on the object by (dx, dy) screen pixels: a press, the move and the release, taken by
    // the UI kit.
    public static void Drag(string path, float dx, float dy)
    {
        GameObject go = Find(path);
        Taken(go, UICamera.Drag(go, new Vector2(dx, dy)));
    }

    // Types into the text field's input and presses Enter, which hands the text to the scene's receiver.
    public static void Type(string field, string text)
    {
        Find(field + "/Input").SendMessage("OnInput", text + "\n", SendMessageOptions.RequireReceiver);
    }

    // A tap on a board tile: a touch, and the arena's tile event, as its raycast would raise it.
    public static void TapTile(int x, int y)
    {
        ArenaClick arena = Find("DojoScene/K_SceneSpecifics/ArenaHolder").GetComponent<ArenaClick>();
        Input.Tap(new Vector2(x, y));
        arena.SelectedPos = new Vector2(x, y);
        arena.SendMessage("OnTileClick");
    }

    // The start: the levels as the build lists them, each with its scene's builder; the first is
    // the Android start screen, which loads MainMenu once the expansion file is there.
    public static void Boot()
    {
        Objects.Clear();
        EngineLoop.LevelNames.Clear();
        EngineLoop.LevelNames.AddRange(new[] { "OBBLoader", "MainMenu", "SlimLoadingScene", "Dojo", "ChopShop2", "MarketPlace" });
        EngineLoop.LevelBuilders["OBBLoader"] = () => Activate(Root("OBBLoader", typeof(OBBLoader)));
        EngineLoop.LevelBuilders["MainMenu"] = MenuScene;
        EngineLoop.LevelBuilders["SlimLoadingScene"] = () => Activate(Root("LoadLevel", typeof(LoadLevel)));
        EngineLoop.LevelBuilders["Dojo"] = DojoScene;
        EngineLoop.LevelBuilders["ChopShop2"] = ChopShopScene;
        EngineLoop.LevelBuilders["MarketPlace"] = MarketScene;
        Application.LoadLevel("OBBLoader");
    }

    // A root that DontDestroyOnLoad kept from an earlier load of the scene.
    static bool Kept(string name)
    {
        GameObject go;
        return Objects.TryGetValue(name, out go) && go != null;
    }

    // The menu scene, at the start and on every return, beside what DontDestroyOnLoad kept.
    static void MenuScene()
    {
        // The kept root: MatchManager and ChallengeManager live on it through the Dojo load.
        if (!Kept("HakitsuManager"))
        {
            Activate(Root("HakitsuManager", typeof(HakitsuManager), typeof(MatchManager), typeof(ChallengeManager)));
        }
        // Persistent managers, AuthenticationManager before PlayerManager's OnEnable.
        foreach (Type manager in new[] { typeof(TextManager), typeof(WebTestHarness), typeof(TutorialManager), typeof(NotificationsManager),
            typeof(AuthenticationManager), typeof(IapManager), typeof(PurchaseManager), typeof(PlayerManager), typeof(RewardsManager),
            typeof(AchievementsManager), typeof(LeaderboardsManager), typeof(FriendsManager), typeof(SocialManager), typeof(GcManager),
            typeof(EtcManager), typeof(AdMobComboManager), typeof(MatchModeManager), typeof(WeaponManager), typeof(UserSearchManager),
            typeof(AuthListener), typeof(LoadingScreenHandler), typeof(GcPlayerLoader), typeof(HakitsuNewsHandler) })
        {
            if (!Kept(manager.Name))
            {
                Activate(Root(manager.Name, manager));
            }
        }
        if (!Kept("BotPool"))
        {
            GameObject pool = Root("BotPool", typeof(BotPool));
            Child(pool, "PooledBots");
            Activate(pool);
        }

        Activate(Root("UICamera", typeof(Camera), typeof(AudioSource), typeof(UICamera)));
        Activate(UiRoot("QuestionMarkAnchorTopRight"));
        Activate(UiRoot("HelpButton"));
        GameObject topBar = UiRoot("TopBar");
        TopBar bar = topBar.AddComponent<TopBar>();
        ButtonMenu back = Button<ButtonMenu>(topBar, "LeftButton");
        back.menuTo = Menu.MenuType.PreviousMenu;
        bar.leftButton = back.gameObject;
        bar.leftSprite = Child(topBar, "LeftSprite");
        bar.rightButton = Child(topBar, "RightButton");
        bar.rightSprite = Child(topBar, "RightSprite");
        Activate(topBar);
        Activate(MessageBoxOn(UiRoot("MessageBox")));
        PopUps();

        Menus();
        Activate(Root("MenuManager", typeof(MenuManager)));
    }

    // The scene's pop-ups of PopupConfig and the PopUpManager that finds them.
    static void PopUps()
    {
        foreach (string name in new[] { "LoadingPopUp", "SendFailedPopUp", "RetryCancelPopUp" })
        {
            GameObject popUp = UiRoot(name);
            Child(popUp, "Label", typeof(UILabel));
            popUp.AddComponent<PopUpLabel>();
            if (name != "LoadingPopUp")
            {
                Button<SendFailedButton>(popUp, "RetryButton").sendFailedType = SendFailedButton.SendFailedType.retry;
                Button<SendFailedButton>(popUp, "CancelButton").sendFailedType = SendFailedButton.SendFailedType.send;
            }
            Activate(popUp);
        }
        Activate(Root("PopUpManager", typeof(PopUpManager)));
    }

    // The menus of Hackitsu_GameConfig that have a Menu class, each with what it looks up.
    static void Menus()
    {
        foreach (Type menu in new[] { typeof(SplashScreenMenu), typeof(ChopShopMenu), typeof(DojoMenu), typeof(CreditsMenu), typeof(OptionsMenuPlayer) })
        {
            Activate(UiRoot(menu.Name, menu));
        }

        // The main menu: a button to each menu a player reaches from it.
        GameObject mainMenu = UiRoot("MainMenu", typeof(MainMenu));
        foreach (Menu.MenuType menu in new[] { Menu.MenuType.LobbyMenu, Menu.MenuType.NewGameMenu, Menu.MenuType.DifficultyMenu, Menu.MenuType.FriendsMenu,
            Menu.MenuType.Leaderboards, Menu.MenuType.Achievements, Menu.MenuType.AccountMenu, Menu.MenuType.NewsMenu, Menu.MenuType.OptionsMenu,
            Menu.MenuType.ChopShopMenu, Menu.MenuType.MarketPlaceMenu })
        {
            Button<ButtonMenu>(mainMenu, menu + "Button").menuTo = menu;
        }
        Activate(mainMenu);
        OptionsMenu();

        GameObject news = UiRoot("NewsMenu");
        NewsMenu newsMenu = news.AddComponent<NewsMenu>();
        newsMenu.UiTableGameObject = Child(news, "Table", typeof(UITable));
        newsMenu.DragPanel = Child(news, "DragPanel", typeof(UIPanel), typeof(UIDraggablePanel)).GetComponent<UIDraggablePanel>();
        newsMenu.GridNewsItem = Child(news, "NewsItem", typeof(BoxCollider), typeof(UIDragPanelContents), typeof(UINewsItem));
        UINewsItem item = newsMenu.GridNewsItem.GetComponent<UINewsItem>();
        item.Icon = Child(item.gameObject, "Icon", typeof(UISprite)).GetComponent<UISprite>();
        item.LblDate = Child(item.gameObject, "Date", typeof(UILabel)).GetComponent<UILabel>();
        item.LblTitle = Child(item.gameObject, "Title", typeof(UILabel)).GetComponent<UILabel>();
        item.LblBodyText = Child(item.gameObject, "BodyText", typeof(UILabel)).GetComponent<UILabel>();
        item.LineTop = Child(item.gameObject, "LineTop", typeof(UISprite)).GetComponent<UISprite>();
        item.LineBottom = Child(item.gameObject, "LineBottom", typeof(UISprite)).GetComponent<UISprite>();
        Activate(news);

        NewGameMenu();

        GameObject leaderboards = UiRoot("Leaderboards");
        LeaderboardUI board = leaderboards.AddComponent<LeaderboardUI>();
        board.EntriesPanel = Child(leaderboards, "EntriesPanel", typeof(UIPanel)).GetComponent<UIPanel>();
        board.EntriesParent = Child(board.EntriesPanel.gameObject, "Entries");
        board.UserPosParent = Child(leaderboards, "UserPos");
        board.Title = Child(leaderboards, "Title", typeof(UILabel)).GetComponent<UILabel>();
        // A pip per board, the first one selected; the arrow, time-range and friends-only buttons.
        board.Pips = new UISprite[10];
        for (int i = 0; i < board.Pips.Length; i++)
        {
            board.Pips[i] = Child(leaderboards, "Pip" + i, typeof(UISprite)).GetComponent<UISprite>();
            board.Pips[i].spriteName = i == 0 ? "PipSelected" : "Pip";
        }
        foreach (string button in new[] { "ButtonPageLeft", "ButtonPageRight", "ButtonTableDay", "ButtonTableMonth", "ButtonTableHistory" })
        {
            Send(Button<SendMessageOnClick>(leaderboards, button), leaderboards, button);
        }
        board.FriendsCheckbox = Child(leaderboards, "FriendsOnly", typeof(BoxCollider), typeof(UICheckbox)).GetComponent<UICheckbox>();
        board.FriendsCheckbox.eventReceiver = leaderboards;
        board.FriendsCheckbox.functionName = "ButtonFriendsOnly";
        Activate(leaderboards);

        GameObject achievements = UiRoot("Achievements");
        AchievementsUI achievementsUI = achievements.AddComponent<AchievementsUI>();
        achievementsUI.AchievementsTotal = Child(achievements, "Total", typeof(UILabel)).GetComponent<UILabel>();
        achievementsUI.Points = Child(achievements, "Points", typeof(UILabel)).GetComponent<UILabel>();
        achievementsUI.EntriesContainer = Child(achievements, "Entries");
        Activate(achievements);

        // The friends menu: its two tabs, the search screen (a field handing its text to SetID, the
        // search button, the results table), the friends table and the Facebook/Game Center imports.
        GameObject friends = UiRoot("FriendsMenu", typeof(FriendsMenu), typeof(FriendsMenuManager));
        GameObject search = Child(friends, "SearchFriendsScreen", typeof(SocialSubMenu), typeof(SearchFriendsTable));
        Field(search, "SearchField", UIField.FieldType.User, friends, "SetID");
        Button<FriendsButton>(search, "SearchButton").ButtonType = SocialButton.SocialButtonType.SearchFriends;
        Child(Child(search, "Panel", typeof(UIPanel)), "Table", typeof(UITable));
        GameObject select = Child(friends, "SelectFriendsScreen", typeof(SocialSubMenu), typeof(SelectFriendsTable));
        Child(Child(select, "Panel", typeof(UIPanel)), "Table", typeof(UITable));
        GameObject import = Child(friends, "AddFriends (FB/GC)");
        Button<FriendsButton>(import, "FacebookButton").ButtonType = SocialButton.SocialButtonType.AddFacebookFriend;
        Button<FriendsButton>(import, "GameCenterButton").ButtonType = SocialButton.SocialButtonType.AddGameCenterFriend;
        Button<FriendsMenuButton>(friends, "SearchTab").CurrentFriendsLoginScreenType = FriendsMenuManager.FriendsScreenType.SearchFriends;
        Button<FriendsMenuButton>(friends, "FriendsTab").CurrentFriendsLoginScreenType = FriendsMenuManager.FriendsScreenType.SelectFriends;
        Activate(friends);

        LoginMenu();
        AccountMenu();
        LobbyMenu();
        ChallengeMenus();
    }

    // The message box of a scene, on that object: its label, backgrounds and OK sprite.
    static GameObject MessageBoxOn(GameObject box)
    {
        box.AddComponent<BoxCollider>();
        Child(box, "Label", typeof(UILabel)).transform.localScale = new Vector3(24f, 24f, 1f);
        Child(box, "background");
        Child(box, "backgroundOK");
        Child(box, "Sprite (OK)");
        box.AddComponent<MessageBox>();
        return box;
    }

    // OptionsMenu holds the debug settings page: the game mode and region lists its Awake finds (a
    // tap opens one), the player's ids, the list of cheats (a row each, from the CheatRow prefab)
    // and the button that runs the cheat picked.
    static void OptionsMenu()
    {
        GameObject options = UiRoot("OptionsMenu", typeof(OptionsMenu));
        GameObject page = Child(options, "SettingPage");
        GameObject dojo = Child(page, "DojoSpecific");
        Child(Child(dojo, "GameMode"), "Popup List", typeof(BoxCollider), typeof(UIPopupList));
        Child(Child(dojo, "Regions"), "Popup List", typeof(BoxCollider), typeof(UIPopupList));
        SettingPage settings = page.AddComponent<SettingPage>();
        settings.CheatItemPrefab = (GameObject)Resources.Load("CheatRow");
        settings.CheatUIGrid = Child(page, "CheatGrid", typeof(UIPanel), typeof(UIGrid), typeof(CheatListView)).GetComponent<UIGrid>();
        settings.PlayerId = Child(dojo, "PlayerId", typeof(UIInput)).GetComponent<UIInput>();
        settings.CalletorId = Child(dojo, "CalletorId", typeof(UIInput)).GetComponent<UIInput>();
        SendMessageOnClick cheatButton = Button<SendMessageOnClick>(page, "CheatButton");
        Send(cheatButton, settings.CheatUIGrid.gameObject, "InvokeCheat");
        settings.CheatButton = cheatButton.gameObject;
        Activate(options);
    }

    // NewGameMenu (and the skin manager its bot views use): the two bot slots with the picker of the four saved bots, the four bot views,
    // the coding-style buttons, the arena carousel, the match-mode switch and the start button.
    static void NewGameMenu()
    {
        Activate(Root("BotSkinManager", typeof(BotSkinManager)));
        GameObject newGame = UiRoot("NewGameMenu", typeof(NewGameMenu), typeof(NewGameMenuBotsHandler));
        GameObject fade = Child(newGame, "Fade");
        GameObject picker = Child(newGame, "BotSelection");
        for (int i = 0; i < 4; i++)
        {
            Child(newGame, "BotItem" + i);
            BotSelection choice = Button<BotSelection>(picker, "BotChoice" + i);
            choice.botID = i;
            choice.Fade = fade;
        }
        for (int i = 0; i < 2; i++)
        {
            ClickOnBot slot = Button<ClickOnBot>(Child(newGame, "LeftBot" + (i + 1)), "Bot");
            slot.BotID = i;
            slot.mBotSelection = picker;
            slot.Fade = fade;
            Child(newGame, "BotCamera" + i);
        }
        GameObject styles = Child(newGame, "CheatsCenterBottomAnchor", typeof(CodingStyleSelection));
        foreach (CodingStyle style in new[] { CodingStyle.FreeCoding, CodingStyle.AutoComplete, CodingStyle.AutoCompleteBoost, CodingStyle.CodeFinger })
        {
            CodeStyleButton button = Child(styles, style.ToString(), typeof(BoxCollider), typeof(UISprite), typeof(CodeStyleButton)).GetComponent<CodeStyleButton>();
            button.CodingStyle = style;
            button.SpriteIcon = button.GetComponent<UISprite>();
        }
        // The carousel takes presses and drags on itself, handing the drags to its panel; the arena
        // cards sit 300 apart in the panel.
        GameObject arenas = Child(newGame, "SelectArenaScrollPanel", typeof(BoxCollider), typeof(AudioSource), typeof(UIDragPanelContents),
            typeof(SelectArena), typeof(ScrollPanelSelectionArenaManager));
        GameObject cards = Child(arenas, "DragPanel", typeof(UIPanel), typeof(UIDraggablePanel));
        arenas.GetComponent<UIDragPanelContents>().draggablePanel = cards.GetComponent<UIDraggablePanel>();
        for (int i = 0; i < SelectArena.STR_ARENAS.Length; i++)
        {
            GameObject card = Child(cards, SelectArena.STR_ARENAS[i], typeof(UISprite), typeof(ScrollPanelSelectionArenaContainer));
            card.GetComponent<ScrollPanelSelectionArenaContainer>().ContainerId = i;
            card.transform.localPosition = new Vector3(300f * i, 0f, 0f);
        }
        Child(newGame, "SelectionArenaDotsAnchor");
        Child(newGame, "ArenaName", typeof(UILabel));
        Child(newGame, "ArenaIcon", typeof(UISprite));
        Child(newGame, "LabelSelectArena");
        Child(newGame, "LabelSelectArena2");
        UiNewGameMode mode = Child(newGame, "MatchMode", typeof(UiNewGameMode)).GetComponent<UiNewGameMode>();
        mode.LabelNormal = Child(mode.gameObject, "LabelNormal");
        mode.LabelBlitz = Child(mode.gameObject, "LabelBlitz");
        Send(Button<SendMessageOnClick>(mode.gameObject, "MatchModeButton"), mode.gameObject, "MatchModeButtonPressed");
        Child(newGame, "FaderStartButtonBackground", typeof(UISprite), typeof(BoxCollider));
        Send(Button<SendMessageOnClick>(newGame, "StartButton"), newGame, "StartGame");
        Child(newGame, "ConfirmResign");
        Child(newGame, "MarketPlaceButton");
        Child(newGame, "ChopShopButton");
        Activate(newGame);
    }

    static void Send(SendMessageOnClick button, GameObject recipient, string method)
    {
        button.Message = new Message();
        button.Message.MessageRecipient = recipient;
        button.Message.MethodName = method;
    }

    // LobbyMenu: a statistic label (the lobby's refresh needs one listening), the join and create
    // buttons, and the match list HakitsuBrowser fills with its rows.
    static void LobbyMenu()
    {
        GameObject lobby = UiRoot("LobbyMenu", typeof(LobbyMenu));
        Child(lobby, "VictoriesLabel", typeof(UILabel), typeof(LobbyLabel));
        Button<CreateGameButton>(lobby, "JoinGameButton").JoinGame = true;
        Button<CreateGameButton>(lobby, "CreateGameButton");
        GameObject entries = Child(lobby, "EntriesScrollPanel");
        Child(Child(entries, "DragPanel", typeof(UIPanel), typeof(MatchesDragPanel)), "Container");
        entries.AddComponent<HakitsuBrowser>().yOffset = 20;
        Activate(lobby);
    }

    // HelpManager, the header's help button (it shows the help points of the screen on show), the
    // coding styles (DifficultyMenu) and the challenge groups with their challenges (ChallengesMenu).
    static void ChallengeMenus()
    {
        GameObject help = Root("HelpManager", typeof(HelpManager));
        Activate(help);
        Objects["HelpButton"].AddComponent<BoxCollider>();
        Objects["HelpButton"].AddComponent<SendMessageOnClick>().Message = new Message { MethodName = "ShowHelpPointsRelatedToCurrentScreen", MessageRecipient = help };

        GameObject styles = UiRoot("DifficultyMenu", typeof(DifficultyMenu));
        styles.AddComponent<HelpManagerAssistant>().HelpMenuType = HelpManager.HelpScreens.CodingLevel;
        foreach (CodingStyle style in new[] { CodingStyle.CodeFinger, CodingStyle.AutoCompleteBoost, CodingStyle.AutoComplete, CodingStyle.FreeCoding })
        {
            DifficultyLevel level = Child(styles, style.ToString(), typeof(UISprite), typeof(BoxCollider), typeof(DifficultyLevel)).GetComponent<DifficultyLevel>();
            level.CodingStyle = style;
            level.LockSprite = Child(level.gameObject, "Lock", typeof(UISprite)).GetComponent<UISprite>();
        }
        HelpPoint(styles, "HP_CODING_LEVEL_01", HelpManager.HelpScreens.CodingLevel);
        Activate(styles);

        GameObject challenges = UiRoot("ChallengesMenu", typeof(ChallengesMenu));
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

    public static void HelpPoint(GameObject screen, string id, HelpManager.HelpScreens type)
    {
        HelpPoint point = Child(screen, id, typeof(BoxCollider), typeof(HelpPoint)).GetComponent<HelpPoint>();
        point.UniqueId = id;
        point.ScreenType = type;
        point.ChildObject = Child(point.gameObject, "Icon", typeof(UISprite));
    }

    // LoginMenu with its sub-screens; the fields hand their text to LoginScreenHandler; the
    // create-account and reset screens go back to the login screen.
    static void LoginMenu()
    {
        GameObject login = UiRoot("LoginMenu", typeof(LoginMenu), typeof(LoginScreenHandler), typeof(LoginMenuManager));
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
        Button<LoginMenuButton>(screen, "BackButton").CurrentLoginLoginScreenType = LoginMenuManager.LoginScreenType.Login;

        screen = Child(login, "SelectAvatar", typeof(SocialSubMenu));
        Child(screen, "Avatar", typeof(UITexture));
        Button<LoginButton>(screen, "AvatarButton").ButtonType = SocialButton.SocialButtonType.Avatar;
        // Continue: signs in with the email and password the new account was made with.
        Button<LoginButton>(screen, "ContinueButton").ButtonType = SocialButton.SocialButtonType.Login;

        screen = Child(login, "RetrievePassword", typeof(SocialSubMenu));
        Field(screen, "ResetEmail", UIField.FieldType.Email, login, "SetEmail");
        Button<LoginButton>(screen, "ResetPasswordButton").ButtonType = SocialButton.SocialButtonType.ResetPassword;
        Button<LoginMenuButton>(screen, "BackButton").CurrentLoginLoginScreenType = LoginMenuManager.LoginScreenType.Login;
        Activate(login);
    }

    // AccountMenu: the profile screen's password and email fields, its buttons and log out.
    static void AccountMenu()
    {
        GameObject account = UiRoot("AccountMenu", typeof(AccountMenu));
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

    // The scale the kit's root gives the UI: the screen's height is two world units, so a pixel of
    // the UI is a small part of a unit.
    static Vector3 UiScale
    {
        get { return Vector3.one * (2f / Screen.height); }
    }

    static GameObject UiRoot(string name, params Type[] components)
    {
        GameObject go = Root(name, components);
        go.transform.localScale = UiScale;
        return go;
    }

    // A child at its parent's scale, as the kit adds one.
    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localScale = Vector3.one;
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
