using UnityEngine;

public class CloseMoreExtendedPanel : CalletorBehaviour
{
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
        // Deselects the function buttons first, then refreshes the challenge helper.
        InfoPanelManager.Get.UnselectFunctionsButtons();
        ChallengeManager.Get.UpdateChallengeHelper();
    }
}
