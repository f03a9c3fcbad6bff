using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The Dojo scene's objects with the inspector values the scene gives them (cameras, managers, UI,
// keyboard and code editors), built once HakitsuManager.EnterDojo has loaded the level after the
// start (Host.Boot) and sign-in; then frames up to coding.
public abstract class DojoTest : GameTest
{
    protected GameObject DojoRoot;

    // An object under the scene root by slash path (made on the way), with that component.
    protected T Ui<T>(string path) where T : Component
    {
        GameObject go = Ui(path);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    protected GameObject Ui(string path)
    {
        Transform t = DojoRoot.transform;
        foreach (string name in path.Split('/'))
        {
            Transform child = t.FindChild(name);
            t = child != null ? child : Child(t.gameObject, name).transform;
        }
        return t.gameObject;
    }

    // Enters the Dojo with the match through the loading scene, and runs it until the player to
    // move codes.
    protected void PlayInDojo(MatchData match)
    {
        HakitsuManager.Get.EnterDojo(match);
        EnterThroughLoadingScene();
        RunUntil(TurnStage.CodeCustomisation);
    }

    // The loading scene's LoadLevel takes the game to the Dojo, whose scene is built.
    protected void EnterThroughLoadingScene()
    {
        Assert.Equal("SlimLoadingScene", Application.loadedLevelName);
        EngineLoop.RunFrame();
        Assert.Equal("Dojo", Application.loadedLevelName);
        BuildDojo();
    }

    // The button, then the loading scene's LoadLevel, to the menu scene.
    protected static void LeaveForTheMenu(Component button)
    {
        button.SendMessage("OnClick");
        Assert.Equal("SlimLoadingScene", Application.loadedLevelName);
        EngineLoop.RunFrame();
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    // Pass-and-play picked in the debug settings page, from the main menu's options button.
    protected static void PassAndPlay()
    {
        Tap("MainMenu/OptionsMenuButton");
        Scene("OptionsMenu/SettingPage/DojoSpecific/GameMode/Popup List").GetComponent<UIPopupList>().selection = HakitsuManager.GameMode.PassAndPlay.ToString();
    }

    // The first bot's line: coded, executed and sent.
    protected void PlayOneStep(string line = "Move(\"forward\",1);")
    {
        Ui<SelectBot>("BotButtons/Bot0").SendMessage("OnClick");
        TypeLine(4, line);
        EngineLoop.RunFrame();
        Tap(Ui<ExecuteButton>("RightPanel/Content/Execute"));
        RunUntil(TurnStage.ConfirmMoves);
        Ui<SendButton>("UI Root (2D)/UICamera/Anchor/Panel/sendButton").SendMessage("OnClick");
    }

    // A match of the signed-in player against the opponent (C2 by default) on the town arena, both
    // sides set up at once as for pass-and-play.
    protected static MatchData NewMatch(CodingStyle style, string opponentId = "C2")
    {
        return MatchData.CreatePassAndPlayMatchData(new NewGameMenu.MatchSetup(0, 1, "town_arena", MatchModes.HackTheCore, style), AuthenticationManager.Get.PlayerId, opponentId, style);
    }

    protected static void RunUntil(TurnStage stage)
    {
        RunUntil(() => DojoManager.Get.TurnStage == stage);
    }

    // The Dojo scene: built inactive and switched on at once, as a loaded scene comes up.
    protected void BuildDojo()
    {
        DojoRoot = new GameObject("DojoScene");
        DojoRoot.SetActive(false);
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
        Ui<BackButton>("TopBar/Left").menuTo = Menu.MenuType.PreviousMenu;
        top.leftSprite = Ui("TopBar/LeftSprite");
        top.rightButton = Ui("TopBar/Right");
        Ui<ReviewMatchButton>("TopBar/Right");
        top.rightSprite = Ui("TopBar/RightSprite");
        // The help data names no point for the cores: their ids stay empty, as an unset field is.
        Ui<HelpPoint>("HelpPoints/PlayerCore").UniqueId = Ui<HelpPoint>("HelpPoints/OpponentCore").UniqueId = string.Empty;
        Ui<HelpPoint>("HelpPoints/PlayerCore").ChildObject = Ui("HelpPoints/PlayerCore/Icon");
        Ui<HelpPoint>("HelpPoints/OpponentCore").ChildObject = Ui("HelpPoints/OpponentCore/Icon");
        Ui<DojoHelpPointManager>("DojoHelpPointManager").PlayerCoreHPPoint = Ui<DOJOCoreHelpButton>("HelpPoints/PlayerCore");
        Ui<DojoHelpPointManager>("DojoHelpPointManager").OpponentCoreHPPoint = Ui<DOJOCoreHelpButton>("HelpPoints/OpponentCore");
        // The scene's HelpManager, which makes the Dojo the screen on show, and two of its points.
        Ui<HelpManager>("HelpManager");
        Ui<HelpManagerAssistant>("HelpManager").HelpMenuType = HelpManager.HelpScreens.DojoArena;
        Host.HelpPoint(Ui("HelpPoints"), "HP_DOJO_01", HelpManager.HelpScreens.DojoArena);
        Host.HelpPoint(Ui("HelpPoints"), "HP_DOJO_15", HelpManager.HelpScreens.DojoArena);
        Ui<UIAnchor>("UI Root (2D)/UICamera/Anchor").uiCamera = Ui<Camera>("UI Root (2D)/UICamera");
        Ui<DojoMenuManager>("UI Root (2D)/UICamera/Anchor/Panel/DojoMenuManager");
        Ui<SendButton>("UI Root (2D)/UICamera/Anchor/Panel/sendButton");
        Ui<ReturnToLobbyButton>("UI Root (2D)/UICamera/Anchor/Panel/lobbyButton");
        foreach (string name in new[] { "DojoMenu", "InfoLeftPanel", "retryButton", "replayButton" })
        {
            Ui("UI Root (2D)/UICamera/Anchor/Panel/" + name);
        }
        Ui<UIAnchor>("RightPanel");
        Ui<UISprite>("RightPanel/Content/Execute/Background");
        Ui<UISprite>("RightPanel/Content/Execute/Highlight");
        Ui<BoxCollider>("RightPanel/Content/Execute");
        Ui<ExecuteButton>("RightPanel/Content/Execute");
        Ui<UISprite>("RightPanel/Content/Undo/Background");
        Ui<UILabel>("RightPanel/Content/Undo/Label");
        Ui<BoxCollider>("RightPanel/Content/Undo");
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
        Ui<UISprite>("CodeEditorContainer/Reset/Background");
        Ui<ResetCodeEditor>("CodeEditorContainer/Reset");
        GameObject output = Ui("OutputCodeEditor");
        Ui<UISlicedSprite>("OutputCodeEditor/Background");
        Ui<UILabel>("OutputCodeEditor/ErrorPanel/ErrorLabel");
        Ui<AudioSource>("OutputCodeEditor/ErrorPanel");
        Ui("OutputCodeEditor/DebugPanel");
        Ui("OutputCodeEditor/CoreInfoPanel");
        Ui<UILabel>("OutputCodeEditor/RespawnWarning/Label");
        output.AddComponent<OutputCodeEditor>();
        Ui<UILabel>("MessageBox/Label").transform.localScale = new Vector3(24f, 24f, 1f);
        Ui<BoxCollider>("MessageBox");
        Ui("MessageBox/background");
        Ui("MessageBox/backgroundOK");
        Ui("MessageBox/Sprite (OK)");
        Ui<MessageBox>("MessageBox");
        Ui<CodeExecutionPanel>("CodeExecutionPanel").Panel = Ui("CodeExecutionPanel/Panel");
        Ui<CodeExecutionPanel>("CodeExecutionPanel").MyCodeEditor = BuildCodeEditor("CodeExecutionPanel/Panel/CodeEditor", CodeEditor.InterfaceType.CodeExecution);
        Ui<CodeExecutionPanel>("CodeExecutionPanel").CemCamParent = Ui("CodeExecutionPanel/CemCamParent");
        Ui<SelectedBotTracker>("SelectedBotTracker");
        ContextMenuManager context = Ui<ContextMenuManager>("ContextMenu");
        context.MenuBlocker = Ui("ContextMenu/Blocker");
        context.MenuPausedNormal = Ui("ContextMenu/PausedNormal");
        context.MenuConfirmResign = Ui("ContextMenu/ConfirmResign");
        context.MenuExecutingNoCode = Ui("ContextMenu/ExecutingNoCode");
        ContextButton("ContextMenu/Pause", "ButtonBackDojo");
        ContextButton("ContextMenu/PausedNormal/Resign", "ButtonResign");
        ContextButton("ContextMenu/ConfirmResign/Confirm", "ButtonConfirmResign");
        Ui<ArenaClick>("K_SceneSpecifics/ArenaHolder");
        Ui<CodeFingerManager>("CodeFingerManager");
        Ui<MeshRenderer>("BoardGrid/Tile");
        Ui<BoardGridManager>("BoardGrid").OriginalTile = Ui<BoardGridTile>("BoardGrid/Tile");
        Ui<AudioSource>("WinLosePopUp");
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
        DojoRoot.SetActive(true);
    }

    // A context menu button: a tap sends the method to the menu.
    protected void ContextButton(string path, string method)
    {
        Ui<SendMessageOnClick>(path).Message = new Message { MethodName = method, MessageRecipient = Ui("ContextMenu") };
    }

    // A network match of the signed-in player against the other account, stored on the web service
    // stand-in with the player to move.
    protected void StoreNetworkMatch(MatchData match, GameServer.Account opponent)
    {
        match.MatchId = "M1";
        GameServer.GameMatch stored = new GameServer.GameMatch { MatchId = match.MatchId, Payload = MatchDataVersioning.ToByteArray(match), Status = TurnBasedMatchStatus.InProgress, CurrentParticipant = match.CurrentPlayerId };
        foreach (string id in new[] { match.CurrentPlayerId, opponent.CalletorId })
        {
            stored.Participants.Add(new GameServer.Participant { CalletorId = id, Status = TurnBasedParticipantStatus.Active });
        }
        Server.Matches.Add(stored);
    }

    // The signed-in player's match, listed and opened as a lobby row opens it, into the Dojo.
    protected void OpenNetworkMatch()
    {
        List<MatchDisplayInfo> rows = null;
        MatchManager.Get.ListMatchesSucceeded += (sender, e) => rows = e.Matches;
        MatchManager.Get.ListMatches();
        RunUntil(() => rows != null);
        LoadMatchOnClick row = Spawn<LoadMatchOnClick>("MatchRow");
        row.SetMatch(rows[0].Match, rows[0].HaveOpponent, rows[0].MyTurn, rows[0].MatchStatus);
        row.SendMessage("OnClick");
        RunUntil(() => Application.loadedLevelName == "SlimLoadingScene");
        EnterThroughLoadingScene();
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

    // A tap on a board tile: the arena's tile event, as its raycast would raise it.
    protected void TapTile(Vector2 tile)
    {
        ArenaClick arena = Ui<ArenaClick>("K_SceneSpecifics/ArenaHolder");
        arena.SelectedPos = tile;
        arena.SendMessage("OnTileClick");
        EngineLoop.RunFrame();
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
