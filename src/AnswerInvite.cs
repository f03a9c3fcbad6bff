/*
 * Handles one match invitation. Accept opens the new-game menu for MatchData as a joined rather
 * than created match; Decline tells MatchManager and refreshes the lobby.
 */
using System;

public class AnswerInvite : CalletorBehaviour
{
    public AnswerInvite()
        : base()
    {
    }

    /// <summary>
    /// Must be set before Accept or Decline is called.
    /// </summary>
    public MatchData MatchData { get; set; }

    void OnEnable()
    {
        // Subscribed only while enabled; success and failure of a sent move both refresh the
        // lobby.
        MatchManager.Get.SendMoveSucceeded += HandleSendMoveSucceeded;
        MatchManager.Get.SendMoveFailed += HandleSendMoveFailed;
    }

    void OnDisable()
    {
        MatchManager.Get.SendMoveSucceeded -= HandleSendMoveSucceeded;
        MatchManager.Get.SendMoveFailed -= HandleSendMoveFailed;
    }

    void HandleSendMoveFailed(object sender, EventArgs e)
    {
        LobbyMenu.Get.RefreshLobby();
    }

    void HandleSendMoveSucceeded(object sender, SendMoveEventArgs e)
    {
        LobbyMenu.Get.RefreshLobby();
    }

    /// <summary>
    /// Enters the new game.
    /// </summary>
    public void Accept()
    {
        MenuManager.Get.EnterNewGameMenu(MatchData, false);
    }

    public void Decline()
    {
        MatchManager.Get.Decline(MatchData.MatchId);
        LobbyMenu.Get.RefreshLobby();
    }
}
