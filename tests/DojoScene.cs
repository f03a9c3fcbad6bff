using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// The Dojo scene's objects for a signed-in player, with the inspector values the scene gives them:
// the kept managers of the first scene, then the Dojo's cameras, managers and UI. BuildDojo takes
// the match as HakitsuManager.EnterDojo leaves it and runs the frames up to coding.
public abstract class DojoTest : SignedInTest
{
    protected GameObject Scene;

    // An object under the scene root by slash path (made on the way), with that component.
    protected T Ui<T>(string path) where T : Component
    {
        GameObject go = Ui(path);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    protected GameObject Ui(string path)
    {
        Transform t = Scene.transform;
        foreach (string name in path.Split('/'))
        {
            Transform child = t.FindChild(name);
            t = child != null ? child : Child(t.gameObject, name).transform;
        }
        return t.gameObject;
    }

    // The managers kept from the first scene that the Dojo uses.
    private void StartKeptManagers()
    {
        Spawn<MatchModeManager>("MatchModeManager");
        Spawn<BotPool>("BotPool", p => Child(p.gameObject, "PooledBots"));
        Spawn<AchievementsManager>("AchievementsManager");
        Spawn<LeaderboardsManager>("LeaderboardsManager");
        Spawn<LoadingScreenHandler>("LoadingScreenHandler");
        HakitsuManager.Get.gameObject.AddComponent<MatchManager>();
        HakitsuManager.Get.gameObject.AddComponent<ChallengeManager>();
    }

    // The signed-in player (C1) with the kept managers. Call inside a UserInitialiseServer.
    protected void SignInWithKeptManagers()
    {
        LoginToken.Create("ada@mail.test", Utils.Encrypt("pw"));
        StartAndSignIn();
        StartKeptManagers();
    }

    // Enters the Dojo with the match in that game mode through the loading scene, builds the scene
    // and runs it until the player to move codes. On a device, where the stored game mode counts.
    protected void PlayInDojo(MatchData match, HakitsuManager.GameMode mode)
    {
        Environment.SetEnvironmentVariable("GAME_EDITOR", null);
        HakitsuManager.Get.CurrentGameMode = mode;
        HakitsuManager.Get.EnterDojo(match);
        Spawn<LoadLevel>("LoadLevel");
        EngineLoop.RunFrame();
        Assert.Equal("Dojo", Application.loadedLevelName);
        BuildDojo();
        RunUntil(TurnStage.CodeCustomisation);
    }

    // A pass-and-play match of the signed-in player (C1) against C2 on the town arena.
    protected static MatchData NewMatch(CodingStyle style)
    {
        return MatchData.CreatePassAndPlayMatchData(new NewGameMenu.MatchSetup(0, 1, "town_arena", MatchModes.HackTheCore, style), "C1", "C2", style);
    }

    protected static void RunUntil(TurnStage stage)
    {
        for (int i = 0; i < 2000 && DojoManager.Get.TurnStage != stage; i++)
        {
            EngineLoop.RunFrame();
        }
        Assert.Equal(stage, DojoManager.Get.TurnStage);
    }

    // The Dojo scene: built inactive and switched on at once, as a loaded scene comes up.
    protected void BuildDojo()
    {
        Scene = new GameObject("DojoScene");
        Scene.SetActive(false);
        GameObject gameCam = Ui("GameCam");
        gameCam.AddComponent<Camera>();
        gameCam.AddComponent<CameraFade>();
        Ui<DojoCamera>("GameCam").NameOfCamera = "Spectator Cam";
        gameCam.GetComponent<DojoCamera>().AddAutomatically = false;
        Ui<Camera>("UI Root (2D)/UICamera");
        Ui<UICamera>("UI Root (2D)/UICamera");
        Ui<AudioSource>("UI Root (2D)/UICamera");
        Ui<DojoManager>("K_SceneSpecifics");
        Ui("K_SceneSpecifics/ArenaHolder");
        Ui<DojoCameraManager>("DojoCameraManager");
        Ui<BotSkinManager>("BotSkinManager");
        Ui<BotEffectManager>("BotEffectManager");
        Ui<DojoHelpPointManager>("DojoHelpPointManager");
        Ui<DojoAudioManager>("DojoAudioManager");
        Ui<MeshRenderer>("SelectionIcon/Direction_Selection_Icon/selection_icon");
        Ui<MeshRenderer>("SelectionIcon/Core_Selection_Icon/selection_icon_core");
        TopBar top = Ui<TopBar>("TopBar");
        top.leftButton = Ui("TopBar/Left");
        top.leftSprite = Ui("TopBar/LeftSprite");
        top.rightButton = Ui("TopBar/Right");
        top.rightSprite = Ui("TopBar/RightSprite");
        Ui<HelpPoint>("HelpPoints/PlayerCore").ChildObject = Ui("HelpPoints/PlayerCore/Icon");
        Ui<HelpPoint>("HelpPoints/OpponentCore").ChildObject = Ui("HelpPoints/OpponentCore/Icon");
        Ui<DojoHelpPointManager>("DojoHelpPointManager").PlayerCoreHPPoint = Ui<DOJOCoreHelpButton>("HelpPoints/PlayerCore");
        Ui<DojoHelpPointManager>("DojoHelpPointManager").OpponentCoreHPPoint = Ui<DOJOCoreHelpButton>("HelpPoints/OpponentCore");
        Ui<UIAnchor>("UI Root (2D)/UICamera/Anchor").uiCamera = Ui<Camera>("UI Root (2D)/UICamera");
        Ui<DojoMenuManager>("UI Root (2D)/UICamera/Anchor/Panel/DojoMenuManager");
        Ui<SendButton>("UI Root (2D)/UICamera/Anchor/Panel/sendButton");
        foreach (string name in new[] { "DojoMenu", "InfoLeftPanel", "lobbyButton", "retryButton", "replayButton" })
        {
            Ui("UI Root (2D)/UICamera/Anchor/Panel/" + name);
        }
        Ui<UIAnchor>("RightPanel");
        Ui<UISprite>("RightPanel/Content/Execute/Background");
        Ui<UISprite>("RightPanel/Content/Execute/Highlight");
        Ui<BoxCollider>("RightPanel/Content/Execute");
        Ui<ExecuteButton>("RightPanel/Content/Execute");
        Ui<DojoUndoButton>("RightPanel/Content/Undo");
        foreach (InfoPanelManager.InfoPanelType type in new[] { InfoPanelManager.InfoPanelType.Move, InfoPanelManager.InfoPanelType.Turn })
        {
            Ui<UISprite>("LeftPanel/Functions/" + type + "/Icon");
            Ui<UISprite>("LeftPanel/Functions/" + type + "/Highlight");
            Ui<InfoPanelButton>("LeftPanel/Functions/" + type).infoPanelType = type;
        }
        Ui<InfoPanelManager>("InfoPanelManager");
        for (int i = 0; i < 2; i++)
        {
            foreach (string part in new[] { "Background", "Checkmark", "Sprite" })
            {
                Ui<UISprite>("BotButtons/Bot" + i + "/" + part);
            }
            Ui<UILabel>("BotButtons/Bot" + i + "/Label");
            Ui<SelectBot>("BotButtons/Bot" + i).botIndex = i;
        }
        BuildKeyboard();
        BuildCodeEditor("CodeEditorContainer/CodeEditor", CodeEditor.InterfaceType.DojoCodeEditor);
        GameObject output = Ui("OutputCodeEditor");
        Ui<UISlicedSprite>("OutputCodeEditor/Background");
        Ui<UILabel>("OutputCodeEditor/ErrorPanel/ErrorLabel");
        Ui<AudioSource>("OutputCodeEditor/ErrorPanel");
        Ui("OutputCodeEditor/DebugPanel");
        Ui("OutputCodeEditor/CoreInfoPanel");
        Ui<UILabel>("OutputCodeEditor/RespawnWarning/Label");
        output.AddComponent<OutputCodeEditor>();
        Ui<CodeExecutionPanel>("CodeExecutionPanel").Panel = Ui("CodeExecutionPanel/Panel");
        Ui<CodeExecutionPanel>("CodeExecutionPanel").MyCodeEditor = BuildCodeEditor("CodeExecutionPanel/Panel/CodeEditor", CodeEditor.InterfaceType.CodeExecution);
        Ui<CodeExecutionPanel>("CodeExecutionPanel").CemCamParent = Ui("CodeExecutionPanel/CemCamParent");
        Ui<SelectedBotTracker>("SelectedBotTracker");
        ContextMenuManager context = Ui<ContextMenuManager>("ContextMenu");
        context.MenuBlocker = Ui("ContextMenu/Blocker");
        context.MenuPausedNormal = Ui("ContextMenu/PausedNormal");
        context.MenuConfirmResign = Ui("ContextMenu/ConfirmResign");
        context.MenuExecutingNoCode = Ui("ContextMenu/ExecutingNoCode");
        Ui<ArenaClick>("K_SceneSpecifics/ArenaHolder");
        Ui<CodeFingerManager>("CodeFingerManager");
        Ui<MeshRenderer>("BoardGrid/Tile");
        Ui<BoardGridManager>("BoardGrid").OriginalTile = Ui<BoardGridTile>("BoardGrid/Tile");
        WinLosePopUpHandler winLose = Ui<WinLosePopUpHandler>("WinLosePopUp");
        winLose.LabelVictory = Ui<UILabel>("WinLosePopUp/Victory");
        winLose.LabelCodingCredit = Ui<UILabel>("WinLosePopUp/Credits");
        winLose.LabelOptionalMessage = Ui<UILabel>("WinLosePopUp/Message");
        winLose.LabelMultiplier = Ui<UILabel>("WinLosePopUp/Multiplier");
        winLose.MultiplierDecal = Ui<UISprite>("WinLosePopUp/Decal");
        winLose.MultiplierDecal2 = Ui<UISprite>("WinLosePopUp/Decal2");
        DojoGraphicsManager graphics = Ui<DojoGraphicsManager>("DojoGraphicsManager");
        graphics.MarkerXminYmin = Ui("K_SceneSpecifics/ArenaHolder/MarkerXminYmin");
        graphics.MarkerXmaxYmax = Ui("K_SceneSpecifics/ArenaHolder/MarkerXmaxYmax");
        graphics.MarkerXmaxYmax.transform.localPosition = new Vector3(8f, 0f, 10f);
        graphics.ChallengeGoalMarker = Ui("K_SceneSpecifics/ArenaHolder/ChallengeGoal");
        Scene.SetActive(true);
    }

    // The on-screen keyboard: a key per letter, digits and the symbols of a call on the 123 layout,
    // Shift, Number (layout switch) and Enter.
    private void BuildKeyboard()
    {
        Ui<CustomKeyboard>("Keyboard");
        foreach (char c in "abcdefghijklmnopqrstuvwxyz0123456789()\",;")
        {
            bool letter = char.IsLetter(c);
            Ui<UILabel>("Keyboard/Key" + (int)c + "/Label").text = c.ToString();
            Ui<KeyboardKey>("Keyboard/Key" + (int)c).keyType = letter ? KeyboardKey.KeyType.ASCII : KeyboardKey.KeyType.Symbol;
        }
        foreach (KeyboardKey.KeyType type in new[] { KeyboardKey.KeyType.Shift, KeyboardKey.KeyType.Number, KeyboardKey.KeyType.Enter })
        {
            Ui<KeyboardKey>("Keyboard/" + type).keyType = type;
        }
    }

    // A code editor (the player's, or the one that shows the running code): its first line, which
    // it copies into the others.
    private CodeEditor BuildCodeEditor(string path, CodeEditor.InterfaceType type)
    {
        Ui<UIPanel>(path);
        Ui<UIDraggablePanel>(path);
        string line = path + "/CodePanel/CodeLinesPanel/Line";
        UILabel label = Ui<UILabel>(line + "/CodeLine/Label");
        label.font = Ui<UIFont>("Font");
        label.lineWidth = 2000;
        Ui<UILabel>(line + "/CodeLine/LineNumberText");
        Ui<UISprite>(line + "/CodeLine/Background");
        Ui<BoxCollider>(line + "/CodeLine");
        Ui<UIDragPanelContents>(line + "/CodeLine");
        Ui<KeyboardLabel>(line + "/CodeLine");
        Ui<K_UIInput>(line + "/CodeLine");
        Ui<CodeLine>(line + "/CodeLine");
        CodeEditor editor = Ui<CodeEditor>(path);
        editor.FirstCodeLine = Ui<DuplicateCodeLine>(line);
        editor.NumLines = 14;
        editor.Interface = type;
        editor.AutoInitialise = type == CodeEditor.InterfaceType.DojoCodeEditor;
        return editor;
    }

    // Taps a line of the editor, types the text on the keyboard (Shift before a capital, the 123
    // key when the key is on the other layout) and presses Enter.
    protected void TypeLine(int lineNumber, string text)
    {
        CodeEditor.MainCodeEditor.CodeLineList[lineNumber - 1].SendMessage("OnClick");
        foreach (char c in text)
        {
            KeyboardKey key = Ui<KeyboardKey>("Keyboard/Key" + (int)char.ToLower(c));
            if (!key.gameObject.activeSelf)
            {
                Press(Ui<KeyboardKey>("Keyboard/" + KeyboardKey.KeyType.Number));
            }
            if (char.IsUpper(c))
            {
                Ui<KeyboardKey>("Keyboard/" + KeyboardKey.KeyType.Shift).gameObject.SendMessage("OnPress", true, SendMessageOptions.RequireReceiver);
            }
            Press(key);
        }
        Press(Ui<KeyboardKey>("Keyboard/" + KeyboardKey.KeyType.Enter));
    }

    // A tap on a button: the kit notes the hit under the touch, then presses and releases.
    protected static void Tap(Component button)
    {
        object hit = new RaycastHit();
        typeof(RaycastHit).GetField("mCollider", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(hit, button.collider);
        UICamera.lastHit = (RaycastHit)hit;
        button.gameObject.SendMessage("OnPress", true, SendMessageOptions.RequireReceiver);
        button.gameObject.SendMessage("OnPress", false, SendMessageOptions.RequireReceiver);
    }

    private static void Press(KeyboardKey key)
    {
        key.gameObject.SendMessage("OnPress", true, SendMessageOptions.RequireReceiver);
        key.gameObject.SendMessage("OnPress", false, SendMessageOptions.RequireReceiver);
    }
}
