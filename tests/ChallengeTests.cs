using System;
using UnityEngine;
using Xunit;

// Jobs 27 and 28: challenges, the bootcamp and help points.
public class HelpPointTests : GameTest
{
    // Job 28: the header's help button shows the help points of the screen on show; a tapped point
    // shows its message; a screen coming up hides the points.
    [Fact]
    public void HelpButtonShowsTheScreensHelpPointsAndATappedPointShowsItsMessage()
    {
        Boot();
        MenuManager.Get.ChangeMenuTo(Menu.MenuType.DifficultyMenu);
        EngineLoop.RunFrame();
        GameObject icon = Scene("DifficultyMenu/HP_CODING_LEVEL_01/Icon");
        Assert.False(icon.activeSelf);

        Tap("HelpButton");

        Assert.True(icon.activeSelf);
        Tap("DifficultyMenu/HP_CODING_LEVEL_01");
        Assert.Equal(Text("HELP_CODING_LEVEL"), Message());
        Assert.True(icon.activeSelf);

        MenuManager.Get.ChangeMenuTo(Menu.MenuType.DifficultyMenu);
        Assert.False(icon.activeSelf);
    }
}

// The challenge jobs in the Dojo: the booted first scene signs in, a challenge loads the Dojo scene
// (through the loading scene), which comes up with its challenge menus and message box.
public class ChallengeDojoTests : DojoTest
{
    private void Press(string path)
    {
        Host.Tap(Ui(path));
    }

    // The game as one run from the start, as a new player on a device: the start screen, an account
    // made and signed in, which goes into bootcamp round 1 (job 28); each round's steps show in turn
    // and guide the orders (tiles tapped as touches), Execute plays it and moves on to the next
    // round, the last gives the bootcamp's star; Next leaves for the challenges menu, whose back
    // button leads to the main menu, whose button opens the lobby.
    [Fact]
    public void NewPlayerMakesAnAccountPlaysTheBootcampRoundsAndReachesTheLobby()
    {
        StartServer();
        Boot();
        Tap("LoginMenu/Login/CreateAccountButton");
        Type("LoginMenu/CreateAccount/CreateEmail", "ada@mail.test");
        Type("LoginMenu/CreateAccount/Nick", "Ada");
        Type("LoginMenu/CreateAccount/CreatePassword", "password1");
        Tap("LoginMenu/CreateAccount/CreateUserButton");
        RunUntil(() => Scene("LoginMenu/SelectAvatar").activeSelf);
        Tap("LoginMenu/SelectAvatar/ContinueButton");
        RunUntil(() => Application.loadedLevelName == "SlimLoadingScene");
        EnterThroughLoadingScene();
        PlayBootcamp();
        Assert.Equal(Text("CHALLENGE_COMPLETE"), Ui<UILabel>("ContextMenu/PostChallenge/Complete").text);
        Assert.Equal(3, HakitsuManager.Get.GetStarRating("bootcamp", 0, CodingStyle.CodeFinger));
        Tap(Ui<BoxCollider>("ContextMenu/PostChallenge/2-Next/BackgroundNext"));
        RunUntil(() => Application.loadedLevelName == "MainMenu" && Showing("ChallengesMenu"));
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(AuthListener)));
        Tap("TopBar/LeftButton");
        RunUntil(() => Showing("MainMenu"));
        Tap("MainMenu/LobbyMenuButton");
        Assert.True(Showing("LobbyMenu"));
    }

    // Job 27: with a coding style picked and an open challenge picked, the challenge is won with the
    // stars its action points left give, paying credits and unlocking the next one; Next plays that
    // one, where a short order loses; Retry plays it again, where an order past its action points
    // can't run. The pause menu's help shows the Dojo's help points, the briefing's among them
    // (job 28); its Menu leaves through the loading scene for the challenges menu (job 25).
    [Fact]
    public void ChallengeWonWithStarsUnlocksTheNextWhichIsLostRetriedOverspentAndLeft()
    {
        SignIn();
        Open(Menu.MenuType.DifficultyMenu);
        Tap("DifficultyMenu/CodeFinger");
        string combat = "ChallengesMenu/ScrollPanel/DragPanel/DragPanelContents/combat/";
        Assert.True(Showing("ChallengesMenu"));
        Assert.False(GameTest.Scene(combat + "Challenge1/PadlockIcon").activeSelf);
        Assert.True(GameTest.Scene(combat + "Challenge2/PadlockIcon").activeSelf);
        uint credits = PurchaseManager.Get.GetCurrentCodingCredits();

        Tap(combat + "Challenge1");
        EnterThroughLoadingScene();
        StartChallenge("combat", 0);
        Order("Move", 3, 6);
        Tap(Ui<ExecuteButton>("RightPanel/Content/Execute"));
        RunUntil(() => Ui("ContextMenu/PostChallenge").activeSelf);

        Assert.Equal(Text("CHALLENGE_COMPLETE"), Ui<UILabel>("ContextMenu/PostChallenge/Complete").text);
        Assert.All(new[] { "Star1", "Star2", "Star3" }, star => Assert.Equal("StarCompleteLarge", Ui<UISprite>("ContextMenu/PostChallenge/" + star).spriteName));
        Assert.Equal(credits + 50, PurchaseManager.Get.GetCurrentCodingCredits());
        Assert.Equal(3, HakitsuManager.Get.GetStarRating("combat", 0, CodingStyle.CodeFinger));
        Assert.True(Ui<BoxCollider>("ContextMenu/PostChallenge/2-Next/BackgroundNext").enabled);

        Press("ContextMenu/PostChallenge/2-Next/BackgroundNext");
        StartChallenge("combat", 1);
        Order("Move", 3, 7);
        Tap(Ui<ExecuteButton>("RightPanel/Content/Execute"));
        RunUntil(() => Ui("ContextMenu/PostChallenge").activeSelf);

        Assert.Equal(Text("CHALLENGE_FAILED"), Ui<UILabel>("ContextMenu/PostChallenge/Complete").text);
        Assert.False(Ui<BoxCollider>("ContextMenu/PostChallenge/2-Next/BackgroundNext").enabled);
        Assert.Equal(0, HakitsuManager.Get.GetStarRating("combat", 1, CodingStyle.CodeFinger));
        Press("ContextMenu/PostChallenge/1-Retry");
        StartChallenge("combat", 1);
        Order("Move", 3, 3);
        EngineLoop.RunFrame();
        Assert.True(DojoManager.Get.ActionPointsOverspent());
        Assert.False(Ui<BoxCollider>("RightPanel/Content/Execute").enabled);

        Press("ContextMenu/Pause");
        Press("ContextMenu/PausedChallenge/Help");
        Assert.True(Ui("HelpPoints/HP_DOJO_01/Icon").activeSelf && Ui("HelpPoints/HP_DOJO_15/Icon").activeSelf);
        Press("ContextMenu/Pause");
        LeaveForTheMenu(Ui<SendMessageOnClick>("ContextMenu/PausedChallenge/Menu"));
        // The menu scene comes up on the menu HakitsuManager kept.
        EngineLoop.RunFrame();
        Assert.True(Showing("ChallengesMenu"));
    }

    // The bootcamp played in a typed coding style ("b" rounds, typed lines as their steps ask)
    // raises the coding rank to that style, which opens the next style's challenges.
    [Fact]
    public void BootcampPlayedInATypedStyleRaisesTheCodingRank()
    {
        SignIn();
        Open(Menu.MenuType.DifficultyMenu);
        Assert.False(GameTest.Scene("DifficultyMenu/AutoComplete").collider.enabled);
        Tap("DifficultyMenu/AutoCompleteBoost");
        Tap("ChallengesMenu/ScrollPanel/DragPanel/DragPanelContents/bootcamp/Challenge1");
        EnterThroughLoadingScene();
        StartChallenge("bootcamp", 0);
        TypeRound(0, "Move(\"forward\",3);");
        TypeRound(1, "Turn(\"left\",1);", "Move(\"forward\",2);");
        TypeRound(2, "Move(\"forward\",2);", "Turn(\"right\",1);", "Move(\"forward\",2);");

        Assert.Equal(CodingStyle.AutoCompleteBoost, PlayerManager.Get.CurrentSaveData.CodingRank);
        Assert.Equal(string.Format(Text("CHALLENGE_BOOTCAMP_POST"), HakitsuManager.GetCodingStyleName(CodingStyle.AutoComplete)), Ui<UILabel>("ContextMenu/PostChallenge/Credits").text);
    }

    // The bootcamp played again by a player who passed it before pays no credits a second time.
    [Fact]
    public void BootcampPassedBeforePaysNoCreditsWhenPlayedAgain()
    {
        SignIn();
        Open(Menu.MenuType.DifficultyMenu);
        Tap("DifficultyMenu/CodeFinger");
        uint credits = PurchaseManager.Get.GetCurrentCodingCredits();
        Tap("ChallengesMenu/ScrollPanel/DragPanel/DragPanelContents/bootcamp/Challenge1");
        EnterThroughLoadingScene();
        PlayBootcamp();
        Assert.Equal(credits, PurchaseManager.Get.GetCurrentCodingCredits());
    }

    // The bootcamp's three rounds played with CodeFinger orders, up to its post-challenge menu.
    private void PlayBootcamp()
    {
        StartChallenge("bootcamp", 0);
        PlayRound(0, "Move 3 5");
        PlayRound(1, "Turn 4 8", "Move 5 8");
        PlayRound(2, "Move 3 6", "Turn 2 6", "Move 1 6");
        Assert.True(Ui("ContextMenu/PostChallenge").activeSelf);
    }

    // Types each line the steps ask for on the lines from 4.
    private void TypeRound(int round, params string[] lines)
    {
        Round(round, () =>
        {
            RunUntil(TurnStage.CodeCustomisation);
            for (int i = 0; i < lines.Length; i++)
            {
                TypeLine(4 + i, lines[i]);
                EngineLoop.RunFrame();
            }
        });
    }

    // For each order ("Move x y" onto the tile, "Turn x y" toward it) the function the step names
    // and its green tile.
    private void PlayRound(int round, params string[] orders)
    {
        Round(round, () =>
        {
            foreach (string order in orders)
            {
                string[] o = order.Split(' ');
                string step = o[0] == "Turn" ? "TURN" : "MOVE";
                RunUntil(() => Ui<UILabel>("MessageBox/Label").text == Text("BOOTCAMP_TAP_" + step));
                Press("LeftPanel/Functions/" + o[0]);
                Assert.Equal(Text("BOOTCAMP_TAP_TILE_" + step), Ui<UILabel>("MessageBox/Label").text);
                TapTile(new Vector2(int.Parse(o[1]), int.Parse(o[2])));
            }
        });
    }

    // A bootcamp round: its intro tapped away, the orders given, Execute when the last step asks,
    // then on to the next round or the post-challenge menu.
    private void Round(int round, Action orders)
    {
        RunUntil(() => MessageBox.IsVisible() && Ui<UILabel>("MessageBox/Label").text == Text("BOOTCAMP_0" + round + "_INTRO"));
        Assert.Equal(round, DojoManager.Get.GetChallengeConfig().Number);
        Press("MessageBox");
        orders();
        Assert.Equal(Text("BOOTCAMP_TAP_EXECUTE"), Ui<UILabel>("MessageBox/Label").text);
        Tap(Ui<ExecuteButton>("RightPanel/Content/Execute"));
        RunUntil(() => DojoManager.Get.GetChallengeConfig().Number != round || Ui("ContextMenu/PostChallenge").activeSelf);
    }

    // The briefing of that challenge shows; OK starts the steps or the coding.
    private void StartChallenge(string set, int number)
    {
        RunUntil(() => Ui("ContextMenu/PreChallenge").activeSelf && DojoManager.Get.TurnStage == TurnStage.ShowChallengeGoal
            && Ui<UILabel>("ContextMenu/PreChallenge/Title").text == Text(ChallengeConfig.MakeFileName(set, number) + "_title_pre"));
        Press("ContextMenu/PreChallenge/OK");
        RunUntil(() => DojoManager.Get.TurnStage == TurnStage.CodeCustomisation || DojoManager.Get.TurnStage == TurnStage.Tutorial);
    }

    // A CodeFinger order: the function's button, then the board tile; a frame passes.
    private void Order(string function, int x, int y)
    {
        Press("LeftPanel/Functions/" + function);
        TapTile(new Vector2(x, y));
    }
}
