/*
 * Keeps one lobby statistic label current. The LabelId chosen in the inspector decides which value
 * it shows and which events refresh it. Every label listens to the lobby menu's LobbyRefresh.
 * Match and victory labels also listen for loaded leaderboards, and the challenges label listens
 * for a successful login. OnDestroy unhooks the same set.
 */
using UnityEngine;
using System;

public class LobbyLabel : CalletorBehaviour
{
    private const string LABEL_EMPTY = "-";
	private LobbyMenu mLobbyMenu;

	public enum LabelId { Victories = 0, CompletedMatches, CompletedChallenges, Stars, SinglePlayer };
	public LabelId label;

	private UILabel mLabel;

	void Start ()
	{
		mLabel = GetComponent<UILabel>();
		
        // Needs an object named LobbyMenu carrying a LobbyMenu component in the scene.
        mLobbyMenu = GameObject.Find("LobbyMenu").GetComponent<LobbyMenu>();
		mLobbyMenu.LobbyRefresh += UpdateLabel;

        
		if (label == LabelId.CompletedMatches || label == LabelId.Victories)
		{
			LeaderboardsManager.Get.LeaderboardsLoaded += UpdateLabel;
        }
        else if (label == LabelId.CompletedChallenges)
        {
            AuthenticationManager.Get.AuthenticationSucceeded += UpdateLabel;
        }
	}

	void OnDestroy ()
	{
		if (mLobbyMenu != null)
		{
			mLobbyMenu.LobbyRefresh -= UpdateLabel;
		}

		// Mirrors the subscriptions made in Start so the managers drop this handler.
		if (label == LabelId.CompletedMatches || label == LabelId.Victories)
		{
			LeaderboardsManager.Get.LeaderboardsLoaded -= UpdateLabel;
		}
		else if (label == LabelId.CompletedChallenges)
		{
			AuthenticationManager.Get.AuthenticationSucceeded -= UpdateLabel;
		}
	}

	private void UpdateLabel(object sender, System.EventArgs args)
	{
		switch (label)
		{
		case LabelId.Victories:
			UpdateVictories();
			break;
		case LabelId.CompletedMatches:
			UpdateCompletedMatchCount();
			break;
		case LabelId.CompletedChallenges:
			UpdateChallengesDone();
			break;
		case LabelId.Stars:
			UpdateStars();
			break;
		case LabelId.SinglePlayer:
			UpdateSinglePLayer();
			break;
		}
	}
	
	void UpdateVictories()
    {
		if (AuthenticationManager.Get.IsAuthenticated() == false)
        {
			// Without a login, every statistic except SinglePlayer shows "-".
			mLabel.text = LABEL_EMPTY;
			return;
		}
		int numVictories = LeaderboardsManager.Get.GetTotalVictories();
		// A -1 from the manager is shown as 0.
		if(numVictories == -1)
        {
			numVictories = 0;
		}
		mLabel.text = numVictories.ToString();
	}
	
	void UpdateCompletedMatchCount()
    {
		if (AuthenticationManager.Get.IsAuthenticated() == false)
        {
			mLabel.text = LABEL_EMPTY;
			return;
		}
		int completedMatches = LeaderboardsManager.Get.GetNumCompletedMatches();
		if(completedMatches == -1)
        {
			completedMatches = 0;
		}
		mLabel.text = completedMatches.ToString();
	}
	
	void UpdateChallengesDone()
	{
        if (AuthenticationManager.Get.IsAuthenticated() == false)
        {
            mLabel.text = LABEL_EMPTY;
            return;
        }
        int challengesCompleted = ChallengeManager.Get.GetTotalNumChallengesCompleted();
        int totalChallenges = ChallengeManager.Get.GetTotalChallenges();
        // Shown as completed over total, such as 12/40.
        mLabel.text = challengesCompleted + "/" + totalChallenges;
	}

	void UpdateStars()
	{
        if (AuthenticationManager.Get.IsAuthenticated() == false)
        {
            mLabel.text = LABEL_EMPTY;
            return;
        }
        // Same completed-over-total form, for stars earned against stars available.
        mLabel.text = string.Format("{0}/{1}", ChallengeManager.Get.GetTotalStarsEarned(), ChallengeManager.Get.GetTotalNumStars());
	}

	void UpdateSinglePLayer()
	{
        // Fixed localised text, shown whether or not the player is logged in.
        mLabel.text = TextManager.Get.RequestText("MAINMENU_SINGLEPLAYER_LABEL");
	}
}
