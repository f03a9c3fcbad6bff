/*
 * Hides the top-right question mark and help button while the credits menu is initialised and
 * shows them again when this component is disabled. Both are found by name in Awake, which only
 * works if they are active at that moment.
 */
using UnityEngine;

public class CreditsMenu : Menu
{
    private GameObject mQuestionMark;
    private GameObject mHelpButton;

    private readonly string mQuestionMarkName = "QuestionMarkAnchorTopRight";
    private readonly string mHelpButtonName = "HelpButton";

    protected override void Awake()
    {
        base.Awake();

        mQuestionMark = GameObject.Find(mQuestionMarkName);
        mHelpButton = GameObject.Find(mHelpButtonName);
    }

    private void OnDisable()
    {
        mQuestionMark.SetActive(true);
        mHelpButton.SetActive(true);
    }

    public override void Initialise()
    {
        mQuestionMark.SetActive(false);
        mHelpButton.SetActive(false);
    }
}
