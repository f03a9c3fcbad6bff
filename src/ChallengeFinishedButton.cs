/*
 * Forwards a click on a challenge-finished popup button to PopUpManager as replay, next or menu,
 * chosen by the inspector value challengeFinishedType; NONE does nothing.
 */
using UnityEngine;

public class ChallengeFinishedButton : CalletorBehaviour
{
    public enum ChallengeFinishedType
    {
        NONE,
        REPLAY,
        NEXT,
        MENU
    };
    public ChallengeFinishedType challengeFinishedType;

    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnClick()
    {
        // Each case only notifies PopUpManager; what follows is left to it.
        switch (challengeFinishedType)
        {
            case ChallengeFinishedType.REPLAY:
                PopUpManager.Get.NotifyChallengeFinishedReplayClicked();
                break;
            case ChallengeFinishedType.NEXT:
                PopUpManager.Get.NotifyChallengeFinishedNextClicked();
                break;
            case ChallengeFinishedType.MENU:
                PopUpManager.Get.NotifyChallengeFinishedMenuClicked();
                break;
            default:
                break;
        }
    }
}
