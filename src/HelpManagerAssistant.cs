/*
 * When enabled, it hides the previous screen's help points and then makes its own screen the
 * current help screen.
 */
using UnityEngine;

public class HelpManagerAssistant : CalletorBehaviour
{
	public HelpManager.HelpScreens HelpMenuType = HelpManager.HelpScreens.NotSet;

	protected void OnEnable()
	{
		if(HelpManager.Get != null)
		{
			// Hiding runs before the screen switch, so the arena's camera unlock is based on the
			// screen being left.
			HelpManager.Get.HideActiveHelpPoints();
			HelpManager.Get.CurrentActiveHelpScreen = HelpMenuType;
		}
	}
}
