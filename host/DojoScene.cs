// The Dojo scene's objects with the inspector values the scene gives them (cameras, managers, UI,
// keyboard and code editors, the challenge menus and the review pop-ups).
using UnityEngine;

public static partial class Host
{
    // The Dojo scene: built inactive and switched on at once, as a loaded scene comes up.
    static void DojoScene()
    {
        // The root is made inactive and entered in Objects as DojoScene, where Ui starts every
        // path. Everything that follows therefore stays asleep until Activate(dojo) at the end.
        GameObject dojo = Root("DojoScene");
        GameObject gameCam = Ui("GameCam");
        gameCam.AddComponent<Camera>();
        gameCam.AddComponent<CameraFade>();
        // Ui<T> finds GameCam again, the object made above, and adds DojoCamera to it. The next
        // step turns off AddAutomatically on that same component.
        Ui<DojoCamera>("GameCam").NameOfCamera = "Spectator Cam";
        gameCam.GetComponent<DojoCamera>().AddAutomatically = false;
        // UiScale is 2 over the screen height, so a 1080-pixel screen gives about 0.00185 on each
        // axis.
        Ui("UI Root (2D)").transform.localScale = UiScale;
        // Ui<T> adds a component only when the object lacks it, so these three calls put a Camera,
        // a UICamera and an AudioSource on one object.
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
        // The top bar's buttons and sprites are made by path on first use. The left button goes to
        // the previous menu and the right one carries the review-match button.
        TopBar top = Ui<TopBar>("TopBar");
        top.leftButton = Ui("TopBar/Left");
        Ui<BoxCollider>("TopBar/Left");
        Ui<BackButton>("TopBar/Left").menuTo = Menu.MenuType.PreviousMenu;
        top.leftSprite = Ui("TopBar/LeftSprite");
        top.rightButton = Ui("TopBar/Right");
        Ui<BoxCollider>("TopBar/Right");
        Ui<ReviewMatchButton>("TopBar/Right");
        top.rightSprite = Ui("TopBar/RightSprite");
        // The help data names no point for the cores: their ids stay empty, as an unset field is.
        Ui<HelpPoint>("HelpPoints/PlayerCore").UniqueId = Ui<HelpPoint>("HelpPoints/OpponentCore").UniqueId = string.Empty;
        Ui<BoxCollider>("HelpPoints/PlayerCore");
        Ui<BoxCollider>("HelpPoints/OpponentCore");
        // Each core point shows its Icon child.
        Ui<HelpPoint>("HelpPoints/PlayerCore").ChildObject = Ui("HelpPoints/PlayerCore/Icon");
        Ui<HelpPoint>("HelpPoints/OpponentCore").ChildObject = Ui("HelpPoints/OpponentCore/Icon");
        // The core help buttons go on the same objects as the core HelpPoints, and the help point
        // manager holds them.
        Ui<DojoHelpPointManager>("DojoHelpPointManager").PlayerCoreHPPoint = Ui<DOJOCoreHelpButton>("HelpPoints/PlayerCore");
        Ui<DojoHelpPointManager>("DojoHelpPointManager").OpponentCoreHPPoint = Ui<DOJOCoreHelpButton>("HelpPoints/OpponentCore");
        // The scene's HelpManager, which makes the Dojo the screen on show, and two of its points.
        Ui<HelpManager>("HelpManager");
        Ui<HelpManagerAssistant>("HelpManager").HelpMenuType = HelpManager.HelpScreens.DojoArena;
        // HelpPoint makes a child named by the id with a collider, a HelpPoint and an icon. It
        // goes through Child rather than Ui, so each call adds a new object.
        HelpPoint(Ui("HelpPoints"), "HP_DOJO_01", HelpManager.HelpScreens.DojoArena);
        HelpPoint(Ui("HelpPoints"), "HP_DOJO_15", HelpManager.HelpScreens.DojoArena);
        // The anchor follows the camera on the UICamera object.
        Ui<UIAnchor>("UI Root (2D)/UICamera/Anchor").uiCamera = Ui<Camera>("UI Root (2D)/UICamera");
        Ui<DojoMenuManager>("UI Root (2D)/UICamera/Anchor/Panel/DojoMenuManager");
        Ui<BoxCollider>("UI Root (2D)/UICamera/Anchor/Panel/sendButton");
        Ui<SendButton>("UI Root (2D)/UICamera/Anchor/Panel/sendButton");
        Ui<BoxCollider>("UI Root (2D)/UICamera/Anchor/Panel/lobbyButton");
        Ui<ReturnToLobbyButton>("UI Root (2D)/UICamera/Anchor/Panel/lobbyButton");
        // Bare objects with no components.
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
        // Move and Turn get a button each, with the path built from the enum's name, e.g.
        // LeftPanel/Functions/Move. Each button's infoPanelType is set to that value.
        foreach (InfoPanelManager.InfoPanelType type in new[] { InfoPanelManager.InfoPanelType.Move, InfoPanelManager.InfoPanelType.Turn })
        {
            Ui<UISprite>("LeftPanel/Functions/" + type + "/Icon");
            Ui<UISprite>("LeftPanel/Functions/" + type + "/Highlight");
            Ui<BoxCollider>("LeftPanel/Functions/" + type);
            Ui<InfoPanelButton>("LeftPanel/Functions/" + type).infoPanelType = type;
        }
        Ui<InfoPanelManager>("InfoPanelManager");
        // Two bot buttons, Bot0 and Bot1, with botIndex 0 and 1. Each has three sprites, a label
        // and a collider.
        for (int i = 0; i < 2; i++)
        {
            foreach (string part in new[] { "Background", "Checkmark", "Sprite" })
            {
                Ui<UISprite>("BotButtons/Bot" + i + "/" + part);
            }
            Ui<UILabel>("BotButtons/Bot" + i + "/Label");
            Ui<BoxCollider>("BotButtons/Bot" + i);
            Ui<SelectBot>("BotButtons/Bot" + i).botIndex = i;
        }
        BuildKeyboard();
        // The player's editor, the only interface type that auto-initialises.
        BuildCodeEditor("CodeEditorContainer/CodeEditor", CodeEditor.InterfaceType.DojoCodeEditor);
        Ui<UISprite>("CodeEditorContainer/Reset/Background");
        Ui<BoxCollider>("CodeEditorContainer/Reset");
        Ui<ResetCodeEditor>("CodeEditorContainer/Reset");
        // The output panel's parts are made first, and the OutputCodeEditor is added on its object
        // after them.
        GameObject output = Ui("OutputCodeEditor");
        Ui<UISlicedSprite>("OutputCodeEditor/Background");
        Ui<UILabel>("OutputCodeEditor/ErrorPanel/ErrorLabel");
        Ui<AudioSource>("OutputCodeEditor/ErrorPanel");
        Ui("OutputCodeEditor/DebugPanel");
        Ui("OutputCodeEditor/CoreInfoPanel");
        Ui<UILabel>("OutputCodeEditor/RespawnWarning/Label");
        output.AddComponent<OutputCodeEditor>();
        // The message box lies under the Dojo root, so it wakes with that root and needs no
        // Activate of its own.
        MessageBoxOn(Ui("MessageBox"));
        Ui<CodeExecutionPanel>("CodeExecutionPanel").Panel = Ui("CodeExecutionPanel/Panel");
        // The panel's editor shows the running code and does not auto-initialise.
        Ui<CodeExecutionPanel>("CodeExecutionPanel").MyCodeEditor = BuildCodeEditor("CodeExecutionPanel/Panel/CodeEditor", CodeEditor.InterfaceType.CodeExecution);
        Ui<CodeExecutionPanel>("CodeExecutionPanel").CemCamParent = Ui("CodeExecutionPanel/CemCamParent");
        Ui<SelectedBotTracker>("SelectedBotTracker");
        ContextMenuManager context = Ui<ContextMenuManager>("ContextMenu");
        context.MenuBlocker = Ui("ContextMenu/Blocker");
        context.MenuPausedNormal = Ui("ContextMenu/PausedNormal");
        context.MenuConfirmResign = Ui("ContextMenu/ConfirmResign");
        context.MenuExecutingNoCode = Ui("ContextMenu/ExecutingNoCode");
        // Every context button sends its method to the ContextMenu object, which holds the
        // manager. ButtonCancel is sent from both the resign menu and the executing-no-code menu.
        ContextButton("ContextMenu/Pause", "ButtonBackDojo");
        ContextButton("ContextMenu/PausedNormal/ReturnToLobby", "ButtonReturnToLobby");
        ContextButton("ContextMenu/PausedNormal/Resume", "ButtonResume");
        ContextButton("ContextMenu/PausedNormal/Resign", "ButtonResign");
        ContextButton("ContextMenu/ConfirmResign/Confirm", "ButtonConfirmResign");
        ContextButton("ContextMenu/ConfirmResign/Cancel", "ButtonCancel");
        ContextButton("ContextMenu/ExecutingNoCode/Confirm", "ButtonConfirmExecuting");
        ContextButton("ContextMenu/ExecutingNoCode/Cancel", "ButtonCancel");
        // A challenge's briefing and post-challenge menus, which hold what the challenge shows, and its pause menu.
        context.MenuPreChallenge = Ui("ContextMenu/PreChallenge");
        context.LabelChallengeGoal = Ui<UILabel>("ContextMenu/PreChallenge/Goal");
        context.LabelChallengeTitle = Ui<UILabel>("ContextMenu/PreChallenge/Title");
        context.SpriteCodeStyle = Ui<UISprite>("ContextMenu/PreChallenge/CodeStyle");
        ContextButton("ContextMenu/PreChallenge/OK", "ButtonOK");
        context.MenuPostChallenge = Ui("ContextMenu/PostChallenge");
        context.LabelChallengeComplete = Ui<UILabel>("ContextMenu/PostChallenge/Complete");
        context.CodingCreditsEarned = Ui<UILabel>("ContextMenu/PostChallenge/Credits");
        // Three stars, in order Star1 to Star3.
        context.Stars = new[] { Ui<UISprite>("ContextMenu/PostChallenge/Star1"), Ui<UISprite>("ContextMenu/PostChallenge/Star2"), Ui<UISprite>("ContextMenu/PostChallenge/Star3") };
        ContextButton("ContextMenu/PostChallenge/1-Retry", "ButtonRetry");
        // Only a sprite: the tap goes to BackgroundNext.
        Ui<UISprite>("ContextMenu/PostChallenge/2-Next/SpriteRetry");
        ContextButton("ContextMenu/PostChallenge/2-Next/BackgroundNext", "ButtonNext");
        context.MenuPausedChallenge = Ui("ContextMenu/PausedChallenge");
        ContextButton("ContextMenu/PausedChallenge/Resume", "ButtonResume");
        ContextButton("ContextMenu/PausedChallenge/Briefing", "ButtonShowBriefing");
        ContextButton("ContextMenu/PausedChallenge/Help", "HelpButton");
        ContextButton("ContextMenu/PausedChallenge/Menu", "ButtonMenu");
        // ArenaClick on ArenaHolder is what the host's tile command finds and sends OnTileClick
        // to.
        Ui<ArenaClick>("K_SceneSpecifics/ArenaHolder");
        Ui<CodeFingerManager>("CodeFingerManager");
        Ui<MeshRenderer>("BoardGrid/Tile");
        // The board manager's original tile is the Tile object, which gets a mesh renderer and a
        // BoardGridTile.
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
        // Only the max marker is moved, to (8, 0, 10). The min marker stays at the holder's
        // origin.
        graphics.MarkerXmaxYmax.transform.localPosition = new Vector3(8f, 0f, 10f);
        graphics.ChallengeGoalMarker = Ui<MeshRenderer>("K_SceneSpecifics/ArenaHolder/ChallengeGoal").gameObject;
        // The review pop-ups with their buttons: the first one's like, problem and cancel answers,
        // the positive one's store review, Facebook and cancel, the negative one's feedback mail and cancel.
        GameObject review = Ui<ReviewManager>("Review").gameObject;
        // Each pop-up button is a new child with a collider and SendMessageOnClick, sending its
        // method to the Review object.
        Send(Button<SendMessageOnClick>(Ui("Review/ReviewPopup"), "LikeButton"), review, "OnLike");
        Send(Button<SendMessageOnClick>(Ui("Review/ReviewPopup"), "ProblemButton"), review, "OnProblem");
        Send(Button<SendMessageOnClick>(Ui("Review/ReviewPopup"), "CancelButton"), review, "OnCancel");
        Send(Button<SendMessageOnClick>(Ui("Review/PositiveReview"), "ReviewButton"), review, "OnReview");
        Send(Button<SendMessageOnClick>(Ui("Review/PositiveReview"), "FacebookButton"), review, "OnFacebook");
        Send(Button<SendMessageOnClick>(Ui("Review/PositiveReview"), "CancelButton"), review, "OnCancel");
        Send(Button<SendMessageOnClick>(Ui("Review/NegativeReview"), "EmailButton"), review, "OnEmail");
        Send(Button<SendMessageOnClick>(Ui("Review/NegativeReview"), "CancelButton"), review, "OnCancel");
        // PopUps makes its pop-ups and PopUpManager as separate roots, not under the Dojo root,
        // and activates them before the Dojo wakes.
        PopUps();
        // Last, so every field above is set when the root's behaviours get Awake and OnEnable.
        Activate(dojo);
    }

    // An object under the Dojo scene's root by slash path (made on the way), with that component.
    static T Ui<T>(string path) where T : Component
    {
        // Ui creates any missing object on the path first. An existing component is then reused,
        // so repeated calls on one path share it.
        GameObject go = Ui(path);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>
    /// Walks the slash path from the DojoScene root with one FindChild per name, making each
    /// missing child with Child. For TopBar/Left it finds or makes TopBar, then Left under it.
    /// </summary>
    static GameObject Ui(string path)
    {
        // The root must already be in Objects, or this lookup throws.
        Transform t = Objects["DojoScene"].transform;
        foreach (string name in path.Split('/'))
        {
            Transform child = t.FindChild(name);
            t = child != null ? child : Child(t.gameObject, name).transform;
        }
        return t.gameObject;
    }

    // A context menu button: a tap on its collider sends the method to the menu.
    static void ContextButton(string path, string method)
    {
        // The collider is what takes the tap.
        Ui<BoxCollider>(path);
        Ui<SendMessageOnClick>(path).Message = new Message { MethodName = method, MessageRecipient = Ui("ContextMenu") };
    }

    // The on-screen keyboard: a key per letter, digits and the symbols of a call on the 123 layout,
    // Shift, Number (layout switch) and Enter.
    static void BuildKeyboard()
    {
        Ui<CustomKeyboard>("Keyboard");
        // Keys are named by character code: a is Key97, ( is Key40 and the double quote is Key34.
        // Letters become ASCII keys and digits and symbols become Symbol keys, each labelled with
        // its own character.
        foreach (char c in "abcdefghijklmnopqrstuvwxyz0123456789()\",;")
        {
            bool letter = char.IsLetter(c);
            Ui<UILabel>("Keyboard/Key" + (int)c + "/Label").text = c.ToString();
            Ui<BoxCollider>("Keyboard/Key" + (int)c);
            Ui<KeyboardKey>("Keyboard/Key" + (int)c).keyType = letter ? KeyboardKey.KeyType.ASCII : KeyboardKey.KeyType.Symbol;
        }
        // Shift, Number and Enter are named by the enum value, e.g. Keyboard/Shift.
        foreach (KeyboardKey.KeyType type in new[] { KeyboardKey.KeyType.Shift, KeyboardKey.KeyType.Number, KeyboardKey.KeyType.Enter })
        {
            Ui<BoxCollider>("Keyboard/" + type);
            Ui<KeyboardKey>("Keyboard/" + type).keyType = type;
        }
    }

    // A code editor (the player's, or the one that shows the running code): its first line, which
    // it copies into the others.
    static CodeEditor BuildCodeEditor(string path, CodeEditor.InterfaceType type)
    {
        Ui<UIPanel>(path);
        Ui<UIDraggablePanel>(path);
        // The path of the single template line under the code lines panel.
        string line = path + "/CodePanel/CodeLinesPanel/Line";
        UILabel label = Ui<UILabel>(line + "/CodeLine/Label");
        // Both editors take their font from the same Font object under the root.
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
        // The template line holds DuplicateCodeLine, and the editor is given 14 lines.
        editor.FirstCodeLine = Ui<DuplicateCodeLine>(line);
        editor.NumLines = 14;
        editor.Interface = type;
        // True only for the Dojo's own editor, so the code execution editor waits to be
        // initialised.
        editor.AutoInitialise = type == CodeEditor.InterfaceType.DojoCodeEditor;
        return editor;
    }
}
