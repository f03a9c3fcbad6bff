/*
 * Handles clicks on a lobby match row. In pass-and-play it resumes the match saved to the
 * pass-and-play file, or opens the new-game menu if there is none. Otherwise it asks MatchManager
 * to load the row's match, shows a loading pop-up and waits for the success or failure event. The
 * subscription lasts for a single load, because both handlers hide the pop-up and detach.
 */
using UnityEngine;
using System;
using System.IO;

public class LoadMatchOnClick : CalletorBehaviour
{
    /// <summary>
    /// Set by HakitsuBrowser through SetMatch when the table is built in network play.
    /// </summary>
    private TurnBasedMatch mMatch;
    private bool mMyTurn;
    private HakitsuStatus mStatus;
    /// <summary>
    /// True only while a load started by this row is pending; OnClick uses it to ignore further
    /// clicks until a result arrives.
    /// </summary>
    private bool mAttachedToEvents;

    protected override void Awake()
    {
        base.Awake();
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void AttachToEvents()
    {
        if (!mAttachedToEvents)
        {
            MatchManager.Get.LoadMatchSucceeded += HandleLoadMatchSucceeded;
            MatchManager.Get.LoadMatchFailed += HandleLoadMatchFailed;
            mAttachedToEvents = true;
        }
    }

    void DetachFromEvents()
    {
        if (mAttachedToEvents)
        {
            MatchManager.Get.LoadMatchSucceeded -= HandleLoadMatchSucceeded;
            MatchManager.Get.LoadMatchFailed -= HandleLoadMatchFailed;
            mAttachedToEvents = false;
        }
    }

    private void OnClick()
    {
        if (HakitsuManager.Get.CurrentGameMode == HakitsuManager.GameMode.PassAndPlay)
        {
            MatchData singlePlayerMatch = null;

            if (File.Exists(HakitsuManager.Get.PassAndPlayFilename))
            {
                singlePlayerMatch = Serialization.FromFile<MatchData>(HakitsuManager.Get.PassAndPlayFilename);
            }

            // A missing file and a null result from deserialisation both lead to starting a new
            // game.
            if (singlePlayerMatch != null)
            {
                HakitsuManager.Get.EnterDojo(singlePlayerMatch);
            }
            else
            {
                MenuManager.Get.EnterNewGameMenu(null, true, string.Empty);
            }
            return;
        }

        if (mAttachedToEvents)
        {
            return;
        }

        // Subscribes before LoadMatch so that a result raised during the call is not missed.
        AttachToEvents();

        MatchManager.Get.LoadMatch(mMatch);

        PopUpManager.Get.ShowPopUp(PopUpManager.PopUpType.Loading);
    }

    public void SetMatch(TurnBasedMatch match, bool haveOpponent, bool myTurn, HakitsuStatus status)
    {
        mMatch = match;
        mMyTurn = myTurn;
        mStatus = status;
    }

    void HandleLoadMatchFailed(object sender, System.EventArgs e)
    {
        PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.Loading);
        DetachFromEvents();
        // refresh the lobby in case the opponent was deleted (meaning we need to remove the item!)
        LobbyMenu lobby = GameObject.Find("LobbyMenu").GetComponent<LobbyMenu>();
        if (lobby != null)
        {
            lobby.RefreshLobby();
        }
    }

    void HandleLoadMatchSucceeded(object sender, LoadMatchEventArgs e)
    {
        DetachFromEvents();
        PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.Loading);
        // Stamps the loaded data with the status captured when the row was built, so the dojo sees
        // the same status the lobby showed.
        e.MatchData.HakitsuMatchStatus = mStatus;
        HakitsuManager.Get.EnterDojo(e.MatchData);
    }
}
