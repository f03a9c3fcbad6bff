/*
 * Turns a press into either opening the new-game menu directly or starting matchmaking and then
 * routing the player by its outcome. The global matchmaking flag and the event subscriptions are
 * set together on a join press. Whichever of the three outcome handlers fires first clears both of
 * them together.
 */
using UnityEngine;

public class CreateGameButton : CalletorBehaviour
{
	public bool JoinGame;

	/// <summary>
	/// Guards against subscribing the handlers twice, which would run each outcome twice.
	/// </summary>
	private bool mAttachedToEvents;
	
	protected override void Awake()
	{
		base.Awake();
	}

	private void AttachToEvents()
	{
		if (mAttachedToEvents == false)
		{
			MatchManager.Get.MatchmakingCancelled += HandleMatchmakingCancelled;
			MatchManager.Get.MatchmakingFailed += HandleMatchmakingFailed;
			MatchManager.Get.MatchmakingSucceeded += HandleMatchmakingSucceeded;
		
			mAttachedToEvents = true;
		}
	}

	private void DetachFromEvents()
	{
		if (mAttachedToEvents == true)
		{
			MatchManager.Get.MatchmakingCancelled -= HandleMatchmakingCancelled;
			MatchManager.Get.MatchmakingFailed -= HandleMatchmakingFailed;
			MatchManager.Get.MatchmakingSucceeded -= HandleMatchmakingSucceeded;
			
			mAttachedToEvents = false;
		}
	}

	private void OnClick () 
	{
		// Ignores presses while any matchmaking is in progress, so a second search cannot start.
		if (HakitsuManager.Get.IsMatchMaking == true)
		{
			return;
		}
		
		if (JoinGame == true)
		{
			AttachToEvents();
			HakitsuManager.Get.IsMatchMaking = true;
			MatchManager.Get.FindMatch();
		}
		else
		{
			MenuManager.Get.EnterNewGameMenu (null, true, string.Empty);
		}
	}

	private void HandleMatchmakingSucceeded (object sender, MatchmakingEventArgs e)
	{
		HakitsuManager.Get.IsMatchMaking = false;
		DetachFromEvents();

		// Only the first person who pressed 'Get opponent' should be on this screen
		if (MatchManager.Get.FirstParticipant == true)
		{
			MenuManager.Get.EnterNewGameMenu (null, true, string.Empty);
		}
		else if (e.MatchData == null)  
		{
			// A participant who was not first, and who has no match data, gets the no-match
			// message and stays on this screen.
			MessageBox.Show(TextManager.Get.RequestText("LOBBY_JOIN_NOMATCH"), true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
		}
		else
		{
			MenuManager.Get.EnterNewGameMenu(e.MatchData, true, string.Empty);
		}
	}

	private void HandleMatchmakingFailed (object sender, System.EventArgs e)
	{
		HakitsuManager.Get.IsMatchMaking = false;
		DetachFromEvents();
	}

	private void HandleMatchmakingCancelled (object sender, System.EventArgs e)
	{
		HakitsuManager.Get.IsMatchMaking = false;
		DetachFromEvents();
	}
}
