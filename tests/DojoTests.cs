using System.Linq;
using UnityEngine;
using Xunit;

public class DojoTests : DojoTest
{
    // Job 19: the second bot's button selects it; a typed call becomes its move, an unknown call
    // marks its line, and a move past the action points is refused with its line marked.
    [Fact]
    public void TypedLinesBecomeMovesOrMarkTheirLine()
    {
        using (new UserInitialiseServer())
        {
            SignInWithKeptManagers();
            PlayInDojo(NewMatch(CodingStyle.FreeCoding), HakitsuManager.GameMode.NetworkPlay);
            Ui<SelectBot>("BotButtons/Bot1").SendMessage("OnClick");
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

            TypeLine(6, "Jump();");
            EngineLoop.RunFrame();
            Assert.Equal(new[] { 6 }, DojoManager.Get.DojoCodeEditor.GetEditorSettings().CurrentErrorList);
            Assert.Equal("SpriteGradiant_white", CodeEditor.MainCodeEditor.CodeLineList[5].CodeBackground.spriteName);
            Assert.Equal(2, bot.GetBotMoves().Count);
        }
    }

    // Job 21: a dead bot respawns before coding; on Execute the other bot strikes the bot in front
    // of it to nothing, steps into its place and hacks the core twice, the last of its lives; sent,
    // the match is over and won.
    [Fact]
    public void ExecutedTurnMovesAttacksHacksAndEndsTheGame()
    {
        using (new UserInitialiseServer())
        {
            SignInWithKeptManagers();
            MatchData match = NewMatch(CodingStyle.FreeCoding);
            BotState hacker = match.MatchState.CurrentBots[0], dead = match.MatchState.CurrentBots[1], victim = match.MatchState.CurrentBots[2];
            hacker.GridPosition = new Vector2Serializable(4, 2);
            victim.GridPosition = new Vector2Serializable(4, 1);
            victim.CurrentHealth = 100;
            dead.Alive = false;
            match.MatchState.CurrentCores[1].CurrentHealth = 2;
            PlayInDojo(match, HakitsuManager.GameMode.PassAndPlay);
            Assert.True(dead.Alive);
            Assert.Equal(dead.MaxHealth, dead.CurrentHealth);

            Ui<SelectBot>("BotButtons/Bot0").SendMessage("OnClick");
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
            Ui<SendButton>("UI Root (2D)/UICamera/Anchor/Panel/sendButton").SendMessage("OnClick");
            RunUntil(TurnStage.GameOver);
            Assert.Equal(TextManager.Get.RequestText("MATCH_VICTORIOUS"), Ui<UILabel>("WinLosePopUp/Victory").text);
        }
    }
}
