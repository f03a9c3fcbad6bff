/*
 * Opens the code-execution panel and the callout for a bot, then selects a camera mode, and
 * finishes on its first call.
 */
using UnityEngine;

public class CEMStartSequenceElement : SequenceElement
{
	private BotState Bot;
	
	public CEMStartSequenceElement(BotState bot)
	{
		type = SequenceElementType.CemStart;
		Bot = bot;
	}
	
	public override bool Update()
	{
		CodeExecutionPanel.Get().StartCem(Bot);
		DojoManager.Get.StartCallout(Bot);
		string camMode = "Debug Cam";
		// Bots of another player switch the camera to spectator mode.
		if(Bot.Player != DojoManager.Get.CurrentPlayerId)
			camMode = "Spectator Cam";
		DojoCameraManager.Get().ActivateModeUserSelectable(camMode);
		return true;	
	}
}
