using System;
using UnityEngine;
using Xunit;

// The Dojo, as the game loads it after the start (Host.Boot) and sign-in, with the host's scene
// (host/DojoScene.cs); then frames up to coding.
public abstract class DojoTest : GameTest
{
    // An object of the Dojo scene by slash path from its root, with that component.
    protected T Ui<T>(string path) where T : Component
    {
        return Ui(path).GetComponent<T>();
    }

    protected GameObject Ui(string path)
    {
        return Host.Find("DojoScene/" + path);
    }

    // Enters the Dojo with the match through the loading scene, and runs it until the player to
    // move codes.
    protected void PlayInDojo(MatchData match)
    {
        HakitsuManager.Get.EnterDojo(match);
        EnterThroughLoadingScene();
        RunUntil(TurnStage.CodeCustomisation);
    }

    // Frames until the game, through the loading scene's LoadLevel, has loaded the Dojo.
    protected void EnterThroughLoadingScene()
    {
        RunUntil(() => Application.loadedLevelName == "Dojo");
    }

    // The button, then the loading scene's LoadLevel, to the menu scene.
    protected static void LeaveForTheMenu(Component button)
    {
        Tap(button);
        Assert.Equal("SlimLoadingScene", Application.loadedLevelName);
        EngineLoop.RunFrame();
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    // Pass-and-play picked with taps in the debug settings page's game mode list, from the main
    // menu's options button.
    protected static void PassAndPlay()
    {
        Open(Menu.MenuType.OptionsMenu);
        Tap("OptionsMenu/SettingPage/DojoSpecific/GameMode/Popup List");
        Tap("OptionsMenu/SettingPage/DojoSpecific/GameMode/Popup List/PassAndPlay");
    }

    // The first bot's line: coded, executed and sent.
    protected void PlayOneStep(string line = "Move(\"forward\",1);")
    {
        Tap(Ui<SelectBot>("BotButtons/Bot0"));
        TypeLine(4, line);
        EngineLoop.RunFrame();
        Tap(Ui<ExecuteButton>("RightPanel/Content/Execute"));
        RunUntil(TurnStage.ConfirmMoves);
        Tap(Ui<SendButton>("UI Root (2D)/UICamera/Anchor/Panel/sendButton"));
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

    // The signed-in player's match, listed in the lobby and opened from its row, into the Dojo.
    protected void OpenNetworkMatch()
    {
        Open(Menu.MenuType.LobbyMenu);
        RunUntil(() => GameObject.Find("Container/Entry 0 Container") != null);
        Tap("LobbyMenu/EntriesScrollPanel/DragPanel/Container/Entry 0 Container");
        EnterThroughLoadingScene();
    }

    // Taps a line of the editor, types the text on the keyboard (Shift before a capital, the 123
    // key when the key is on the other layout) and presses Enter.
    protected void TypeLine(int lineNumber, string text)
    {
        Tap(CodeEditor.MainCodeEditor.CodeLineList[lineNumber - 1]);
        foreach (char c in text)
        {
            KeyboardKey key = Ui<KeyboardKey>("Keyboard/Key" + (int)char.ToLower(c));
            if (!key.gameObject.activeSelf)
            {
                Tap(Ui<KeyboardKey>("Keyboard/" + KeyboardKey.KeyType.Number));
            }
            if (char.IsUpper(c))
            {
                Ui<KeyboardKey>("Keyboard/" + KeyboardKey.KeyType.Shift).gameObject.SendMessage("OnPress", true, SendMessageOptions.RequireReceiver);
            }
            Tap(key);
        }
        Tap(Ui<KeyboardKey>("Keyboard/" + KeyboardKey.KeyType.Enter));
    }

    // A tap on a board tile (Host.TapTile), then the frames in which its touch begins and lifts.
    protected void TapTile(Vector2 tile)
    {
        Host.TapTile((int)tile.x, (int)tile.y);
        EngineLoop.RunFrames(2);
    }

    // A tap on a button, taken by the UI kit.
    protected static void Tap(Component button)
    {
        Host.Tap(button.gameObject);
    }

}
