/*
 * A turn stage that first runs the bootcamp helper's ShowChallengeGoal steps. It then either opens
 * the PreChallenge menu once and keeps waiting, or ends at once, which happens only for bootcamp
 * challenges after number 0.
 */
using UnityEngine;

public class TurnStageShowChallengeGoal : TurnStageBase
{
    /// <summary>
    /// Makes sure OpenMenu runs only once while Update keeps returning false.
    /// </summary>
    private bool lPreChallengeMenu = false;

    public TurnStageShowChallengeGoal()
    {
    }

    public override bool Update()
    {
        if (ChallengeManager.Get.ChallengeHelper != null && ChallengeManager.Get.ChallengeHelper.HasRemainingSteps(TurnStage.ShowChallengeGoal))
        {
            ChallengeManager.Get.ChallengeHelper.Update(new Vector2(0.0f, 0.0f), FacingDir.YPositive);
            return false;
        }  

        if (!ChallengeManager.Get.IsBootcampRound() || ChallengeManager.Get.IsFirstChallenge())
        {
            if (!lPreChallengeMenu)
            {
                // Switch to PreChallenge ContextMenu
                ContextMenuManager.Get().OpenMenu(ContextMenuManager.ContextState.PreChallenge);
                lPreChallengeMenu = true;
            }

            return false;
        }

        return true;
    }

    public override void EndStage()
    {
    }
}
