using UnityEngine;

/// <summary>
/// Choice in the bot picker; botID is the bot config index assigned to the slot being edited.
/// </summary>
public class BotSelection : CalletorBehaviour
{
    [IgnoreValidation]
    public int botID;

    public GameObject Fade;

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnClick()
    {
        Fade.SetActive(false);
        // The target slot is the one recorded in SelectedBot by the last ClickOnBot click.
        NewGameMenu.Get.ChangeBot(NewGameMenu.Get.SelectedBot, botID);
    }
}
