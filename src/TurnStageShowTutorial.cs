/*
 * A turn stage that slides in the dojo UI and switches the camera to code customisation. It waits
 * for the slide to finish, runs any Tutorial steps of the bootcamp helper, then ends.
 */
using System;
using UnityEngine;

public class TurnStageShowTutorial : TurnStageBase
{
	private bool mPanelHasSlidIn;
	
	public TurnStageShowTutorial()
	{
		// Subscribing before SlideInUi means a completion raised during that call is still caught.
		DojoManager.Get.SlideInCompleted += HandleSlideInCompleted;
		DojoMenuManager.Get.SlideInUi();
		DojoCameraManager.Get().ActivateModeCodeCustomisation();
	}
	
	public override bool Update()
	{
		if( false == this.mPanelHasSlidIn )
		{
			return false;
		}

        if (ChallengeManager.Get.ChallengeHelper != null && ChallengeManager.Get.ChallengeHelper.HasRemainingSteps(TurnStage.Tutorial))
        {
            ChallengeManager.Get.ChallengeHelper.Update(new Vector2(0.0f, 0.0f), FacingDir.YPositive);
            return false;
        }

        return true;
	}
	
	public override void EndStage()
	{
		
	}
	
	private void HandleSlideInCompleted (object sender, EventArgs e)
	{
		this.mPanelHasSlidIn = true;
		DojoManager.Get.SlideInCompleted -= HandleSlideInCompleted;
	}
}
