/*
 * Opens the bot-picking panel for one of the two left-side bots. A click records this object's
 * BotID as the menu's selected slot, shows the fade and the selection panel, lines the panel up
 * with the clicked bot and switches which bot camera is live. Scene objects are looked up by name
 * in Start, and the panel and fade are hidden on the first Update.
 */
using UnityEngine;

public class ClickOnBot : CalletorBehaviour
{
    private const string mBotGameObject1Name = "LeftBot1";
    private const string mBotGameObject2Name = "LeftBot2";
    private const string mBotCamera0Name = "BotCamera0";
    private const string mBotCamera1Name = "BotCamera1";

    public GameObject mBotSelection;

    public GameObject Fade;

    GameObject mBotGameObject1;

    GameObject mBotGameObject2;

    GameObject mBotCamera0;

    GameObject mBotCamera1;
 
    [IgnoreValidation]
    public int BotID;

    public BotVisualsConfig[] Bots3D;

    private bool mFirstFrame = true;

    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {
        mBotGameObject1 = GameObject.Find(mBotGameObject1Name);
        mBotGameObject2 = GameObject.Find(mBotGameObject2Name);
        mBotCamera0 = GameObject.Find(mBotCamera0Name);
        mBotCamera1 = GameObject.Find(mBotCamera1Name);
    }

    // Update is called once per frame
    void Update()
    {
        // Hiding waits for the first Update, so these objects stay active through every Start
        // call, where GameObject.Find, which skips inactive objects, may still need to locate
        // them.
        if (mFirstFrame)
        {
            Fade.SetActive(false);
            mFirstFrame = false;
            mBotSelection.SetActive(false);
        }
    }

    void OnClick()
    {

        // BotSelection later passes this slot number back to NewGameMenu.ChangeBot, so BotID here
        // is expected to be 0 or 1.
        NewGameMenu.Get.SelectedBot = BotID;

        Fade.SetActive(true);
        mBotSelection.SetActive(true);


        // The parent's name picks the branch. Under LeftBot1 camera 1 is shown and camera 0
        // hidden; under LeftBot2 it is the reverse. Any other parent leaves the panel position and
        // both cameras as they were.
        switch (transform.parent.gameObject.name)
        {
            case mBotGameObject1Name:
            {
                mBotSelection.transform.localPosition = new Vector3(0, mBotGameObject1.transform.localPosition.y, 0);
                mBotCamera0.SetActive(false);
                mBotCamera1.SetActive(true);
                break;
            }
            case mBotGameObject2Name:
            {
                mBotSelection.transform.localPosition = new Vector3(0, mBotGameObject2.transform.localPosition.y, 0);
                mBotCamera1.SetActive(false);
                mBotCamera0.SetActive(true);
                break;
            }
        }
    }
}
