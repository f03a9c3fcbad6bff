using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DojoTests : DojoTest
{
    // Job 19: the second bot's button selects it; a typed call becomes its move, an unknown call
    // marks its line, and a move past the action points is refused with its line marked: Execute's
    // collider goes off and it takes no tap.
    [Fact]
    public void TypedLinesBecomeMovesOrMarkTheirLine()
    {
        SignIn();
        PlayInDojo(NewMatch(CodingStyle.FreeCoding));
        Tap(Ui<SelectBot>("BotButtons/Bot0"));
        TypeLine(4, "Move(\"forward\",1);");
        Tap(Ui<SelectBot>("BotButtons/Bot1"));
        BotState bot = DojoManager.Get.SelectedBotState;
        Assert.Same(DojoManager.Get.GetPlayerBots().ElementAt(1), bot);

        TypeLine(4, "Move(\"forward\",2);");
        Assert.Equal("Move(\"forward\",2);", CodeEditor.MainCodeEditor.CodeLineList[3].CodeText.text);
        Assert.IsType<MoveCode>(Assert.Single(bot.GetBotMoves()));

        TypeLine(5, "Move(\"forward\",20);");
        Assert.True(DojoManager.Get.ActionPointsOverspent());
        Assert.Equal(new[] { 5 }, DojoManager.Get.DojoCodeEditor.GetEditorSettings().CurrentErrorList);
        Assert.Equal(string.Format(TextManager.Get.RequestText("DOJO_CODE_AP_OVER_SPEND"), 5), Ui<UILabel>("OutputCodeEditor/ErrorPanel/ErrorLabel").text);
        EngineLoop.RunFrame();
        Assert.False(Ui<BoxCollider>("RightPanel/Content/Execute").enabled);
        Assert.Throws<InvalidOperationException>(() => Tap(Ui<ExecuteButton>("RightPanel/Content/Execute")));
        EngineLoop.RunFrame();
        Assert.Equal(TurnStage.CodeCustomisation, DojoManager.Get.TurnStage);

        TypeLine(6, "Jump();");
        EngineLoop.RunFrame();
        Assert.Equal(new[] { 6 }, DojoManager.Get.DojoCodeEditor.GetEditorSettings().CurrentErrorList);
        Assert.Equal("SpriteGradiant_white", CodeEditor.MainCodeEditor.CodeLineList[5].CodeBackground.spriteName);
        Assert.Equal(2, bot.GetBotMoves().Count);

        // The first bot, picked after this error, shows its code and keeps it when a line is typed.
        Tap(Ui<SelectBot>("BotButtons/Bot0"));
        Assert.Equal("Move(\"forward\", 1);", CodeEditor.MainCodeEditor.CodeLineList[3].CodeText.text.Trim());
        TypeLine(5, "");
        Assert.IsType<MoveCode>(Assert.Single(DojoManager.Get.SelectedBotState.GetBotMoves()));
    }

    // Job 20: CodeFinger. With Move picked, a tap two tiles ahead adds a step forward; with Turn,
    // a tap beside the bot adds a turn; undo takes the last off and reset clears the code.
    [Fact]
    public void TileTapsAddMovesUndoRemovesAndResetClears()
    {
        SignIn();
        PlayInDojo(NewMatch(CodingStyle.CodeFinger));
        Tap(Ui<SelectBot>("BotButtons/Bot0"));
        BotState bot = DojoManager.Get.SelectedBotState;
        Vector2 start = bot.GridPosition.ToUnityVector2();

        Tap(Ui<InfoPanelButton>("LeftPanel/Functions/Move"));
        TapTile(start + new Vector2(0, -2));
        Tap(Ui<InfoPanelButton>("LeftPanel/Functions/Turn"));
        TapTile(start + new Vector2(-1, -2));
        Assert.Equal(new[] { typeof(MoveCode), typeof(TurnCode) }, bot.GetBotMoves().Select(m => m.GetType()));
        Assert.Equal(start + new Vector2(0, -2), bot.FinalPosition);
        Assert.Equal("Move(\"forward\", 2);", CodeEditor.MainCodeEditor.CodeLineList[3].CodeText.text.Trim());

        Tap(Ui<DojoUndoButton>("RightPanel/Content/Undo"));
        Assert.IsType<MoveCode>(Assert.Single(bot.GetBotMoves()));
        Tap(Ui<ResetCodeEditor>("CodeEditorContainer/Reset"));
        Assert.Empty(bot.GetBotMoves());
        Assert.Equal(string.Empty, CodeEditor.MainCodeEditor.CodeLineList[3].CodeText.text);
    }

    // Job 21: a dead bot respawns before coding; on Execute the other bot strikes the bot in front
    // of it to nothing, steps into its place and hacks the core twice, the last of its lives; sent,
    // the match is over and won.
    [Fact]
    public void ExecutedTurnMovesAttacksHacksAndEndsTheGame()
    {
        SignIn();
        MatchData match = NewMatch(CodingStyle.FreeCoding);
        BotState hacker = match.MatchState.CurrentBots[0], dead = match.MatchState.CurrentBots[1], victim = match.MatchState.CurrentBots[2];
        hacker.GridPosition = new Vector2Serializable(4, 2);
        victim.GridPosition = new Vector2Serializable(4, 1);
        victim.CurrentHealth = 100;
        dead.Alive = false;
        match.MatchState.CurrentCores[1].CurrentHealth = 2;
        PassAndPlay();
        PlayInDojo(match);
        Assert.True(dead.Alive);
        Assert.Equal(dead.MaxHealth, dead.CurrentHealth);

        Tap(Ui<SelectBot>("BotButtons/Bot0"));
        TypeLine(4, hacker.RightHandWeapon.WeaponFunctions[0].FunctionName + "();");
        TypeLine(5, "Move(\"forward\",1);");
        TypeLine(6, "Hack();");
        TypeLine(7, "Hack();");
        EngineLoop.RunFrame();
        Tap(Ui<ExecuteButton>("RightPanel/Content/Execute"));
        RunUntil(TurnStage.ConfirmMoves);

        Assert.False(victim.Alive);
        Assert.Equal(new Vector2(4, 1), hacker.GridPosition.ToUnityVector2());
        Assert.Equal(0, match.MatchState.CurrentCores[1].CurrentHealth);
        Assert.True(DojoManager.Get.Won);
        Tap(Ui<SendButton>("UI Root (2D)/UICamera/Anchor/Panel/sendButton"));
        RunUntil(TurnStage.GameOver);
        Assert.Equal(TextManager.Get.RequestText("MATCH_VICTORIOUS"), Ui<UILabel>("WinLosePopUp/Victory").text);
    }

    // Job 25: the top bar's back button leaves the match through the loading scene for the lobby.
    [Fact]
    public void LobbyButtonLeavesForTheLobbyThroughTheLoadingScene()
    {
        SignIn();
        PlayInDojo(NewMatch(CodingStyle.FreeCoding));
        LeaveForTheMenu(Ui<BackButton>("TopBar/Left"));

        Assert.Equal(Menu.MenuType.LobbyMenu, HakitsuManager.Get.CurrentMenu);
        Assert.Null(HakitsuManager.Get.CurrentMatchData);
    }

    // The pause menu's Resume closes it; Execute with no code asks first and its Confirm executes;
    // the pause menu's Return to lobby leaves for the lobby.
    [Fact]
    public void PauseMenuResumesAndReturnsToLobbyAndNoCodeMenuConfirmsExecuting()
    {
        PlayAgainstBob(match => { });
        Tap(Ui<SendMessageOnClick>("ContextMenu/Pause"));
        Tap(Ui<SendMessageOnClick>("ContextMenu/PausedNormal/Resume"));
        Assert.False(Ui("ContextMenu/PausedNormal").activeSelf);

        EngineLoop.RunFrame();
        Tap(Ui<ExecuteButton>("RightPanel/Content/Execute"));
        Assert.True(Ui("ContextMenu/ExecutingNoCode").activeSelf);
        Tap(Ui<SendMessageOnClick>("ContextMenu/ExecutingNoCode/Confirm"));
        RunUntil(TurnStage.ConfirmMoves);

        Tap(Ui<SendMessageOnClick>("ContextMenu/Pause"));
        LeaveForTheMenu(Ui<SendMessageOnClick>("ContextMenu/PausedNormal/ReturnToLobby"));
        Assert.Equal(Menu.MenuType.LobbyMenu, HakitsuManager.Get.CurrentMenu);
    }

    // Jobs 26 and 24: pass-and-play, switched on in the debug page. The first player's turn is
    // written for the second with the board as it was and the moves; opened again from the lobby
    // the step replays and the second player codes; once the second has sent, the review button
    // plays the loaded turn again from the board as it was loaded.
    [Fact]
    public void PassAndPlayTurnIsSavedForTheOtherPlayerReloadsAndReplays()
    {
        SignIn();
        PassAndPlay();
        MatchData match = NewMatch(CodingStyle.FreeCoding);
        Vector2 start = match.MatchState.CurrentBots[0].GridPosition.ToUnityVector2();
        PlayInDojo(match);
        PlayOneStep();
        RunUntil(TurnStage.Review);

        MatchData saved = Serialization.FromFile<MatchData>(HakitsuManager.Get.PassAndPlayFilename);
        Assert.Equal("C2", saved.CurrentPlayerId);
        Assert.Equal(1, saved.Turn);
        Assert.Equal(start, saved.MatchState.CurrentBots[0].GridPosition.ToUnityVector2());
        Assert.Single(saved.MatchState.CurrentBots[0].GetBotMoves());

        LeaveForTheMenu(Ui<ReturnToLobbyButton>("UI Root (2D)/UICamera/Anchor/Panel/lobbyButton"));
        Spawn<LoadMatchOnClick>("MatchItem").SendMessage("OnClick");
        EnterThroughLoadingScene();
        RunUntil(TurnStage.CodeCustomisation);
        Assert.Equal("C2", DojoManager.Get.CurrentPlayerId);
        Vector2 stepped = start + new Vector2(0, -1);
        Assert.Equal(stepped, DojoManager.Get.GetCurrentBots()[0].GridPosition.ToUnityVector2());

        PlayOneStep();
        RunUntil(TurnStage.Review);
        Tap(Ui<ReviewMatchButton>("TopBar/Right"));
        Assert.Equal(start, DojoManager.Get.GetCurrentBots()[0].GridPosition.ToUnityVector2());
        RunUntil(TurnStage.OpponentMoves);
        RunUntil(TurnStage.Review);
        Assert.Equal(stepped, DojoManager.Get.GetCurrentBots()[0].GridPosition.ToUnityVector2());
    }

    // Job 22: a network turn is sent and the web service hands the turn to the opponent.
    [Fact]
    public void SentTurnGoesToTheOpponent()
    {
        GameServer.Account bob = PlayAgainstBob(match => { });
        PlayOneStep();
        RunUntil(TurnStage.Review);

        GameServer.GameMatch stored = Server.Matches.Single();
        Assert.Equal(bob.CalletorId, stored.CurrentParticipant);
        Assert.Equal(1, MatchDataVersioning.FromByteArray(stored.Payload).Turn);
    }

    // Job 22: the last hack wins; the win is sent and reported to the leaderboards, and the loser,
    // opening the match, acknowledges the end.
    [Fact]
    public void WonMatchIsSentReportedAndAcknowledgedByTheLoser()
    {
        PlayAgainstBob(OneHackFromWinning);
        PlayOneStep("Hack();");
        RunUntil(TurnStage.Disabled);

        GameServer.GameMatch stored = Server.Matches.Single();
        Assert.Equal(TurnBasedMatchOutcome.Won, stored.Participants[0].Outcome);
        Assert.Equal(1, LeaderboardsManager.Get.GetTotalVictories());

        OpenAsBob();
        RunUntil(() => stored.Status == TurnBasedMatchStatus.Ended);
        Assert.Equal(TurnBasedMatchOutcome.Lost, stored.Participants[1].Outcome);
    }

    // Job 22: a won turn whose send fails and is cancelled leaves the Dojo; opened and won again,
    // the win is sent and reported once.
    [Fact]
    public void CancelledSendLeavesAndTheWinPlayedAgainIsReportedOnce()
    {
        UseResourceFile("WebTests.xml", "<WebTests><List><WebTest><MethodName>sendWin</MethodName>" +
            "<ErrorType>Http</ErrorType><NumTimes>1</NumTimes></WebTest></List></WebTests>");
        PlayAgainstBob(OneHackFromWinning);
        PlayOneStep("Hack();");
        RunUntil(() => Scene("SendFailedPopUp").activeSelf);
        Tap("SendFailedPopUp/CancelButton");
        RunUntil(() => Application.loadedLevelName == "MainMenu");

        OpenNetworkMatch();
        RunUntil(TurnStage.CodeCustomisation);
        PlayOneStep("Hack();");
        RunUntil(TurnStage.Disabled);

        Assert.Equal(TurnBasedMatchOutcome.Won, Server.Matches.Single().Participants[0].Outcome);
        Assert.Equal(1, LeaderboardsManager.Get.GetTotalVictories());
    }

    // Job 23: resigning on one's own turn from the pause menu, confirmed, sends the resignation;
    // the opponent, opening the match, has won.
    [Fact]
    public void ResignFromTheContextMenuIsSentAndTheOpponentWins()
    {
        GameServer.Account bob = PlayAgainstBob(match => { });
        Tap(Ui<SendMessageOnClick>("ContextMenu/Pause"));
        Tap(Ui<SendMessageOnClick>("ContextMenu/PausedNormal/Resign"));
        Tap(Ui<SendMessageOnClick>("ContextMenu/ConfirmResign/Confirm"));
        RunUntil(TurnStage.GameOver);

        GameServer.GameMatch stored = Server.Matches.Single();
        Assert.Equal(TurnBasedMatchOutcome.Resigned, stored.Participants[0].Outcome);
        Assert.Equal(bob.CalletorId, stored.CurrentParticipant);

        OpenAsBob();
        RunUntil(TurnStage.GameOver);
        Assert.Equal(TextManager.Get.RequestText("MATCH_VICTORIOUS"), Ui<UILabel>("WinLosePopUp/Victory").text);
    }

    // Ada's network match against Bob, set up, stored on the web service stand-in and opened into
    // the Dojo for her turn.
    private GameServer.Account PlayAgainstBob(Action<MatchData> setUp)
    {
        SignIn();
        GameServer.Account bob = Server.CreateAccount("bob@mail.test", Utils.Encrypt("password1"), "Bob");
        MatchData match = NewMatch(CodingStyle.FreeCoding, bob.CalletorId);
        setUp(match);
        StoreNetworkMatch(match, bob);
        OpenNetworkMatch();
        RunUntil(TurnStage.CodeCustomisation);
        return bob;
    }

    // The first bot stands before the opponent's core, which one hack destroys.
    private static void OneHackFromWinning(MatchData match)
    {
        match.MatchState.CurrentBots[0].GridPosition = new Vector2Serializable(4, 1);
        match.MatchState.CurrentCores[1].CurrentHealth = 1;
    }

    // Bob, signed in on this device after Ada, opens the match from his lobby.
    private void OpenAsBob()
    {
        ResetScene();
        PlayedBefore(() => LoginToken.Create("bob@mail.test", Utils.Encrypt("password1")));
        Boot();
        RunUntil(() => PlayerManager.Get.IsPlayerLoaded);
        OpenNetworkMatch();
    }
}
