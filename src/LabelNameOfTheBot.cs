/*
 * Shows the name of the bot config at index BotID on this object's UILabel. Initialise does the
 * lookup and needs Start to have cached the label first.
 */
using UnityEngine;

public class LabelNameOfTheBot : CalletorBehaviour
{
    [IgnoreValidation]
    public int BotID;

    private UILabel mNameLabel;

    #region Calletor Lifetime

    protected override void Awake()
    {
        base.Awake();
    }

    // Use this for initialization
    void Start()
    {
        mNameLabel = gameObject.GetComponent<UILabel>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    #endregion

    #region Public Funcs..

    public void Initialise()
    {
        mNameLabel.text = HakitsuManager.Get.GetBotConfig(BotID).Name;
    }

    #endregion
}
