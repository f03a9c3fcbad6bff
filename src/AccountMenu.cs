/*
 * Account screen that hides the shared question-mark and help buttons each time it is initialised
 * and shows them again when disabled. It passes field validation text on to a SocialSubMenu child.
 */
using Calletor.Generic;
using UnityEngine;

public class AccountMenu : Menu
{
	private readonly string mQuestionMarkName = "QuestionMarkAnchorTopRight";
    private readonly string mHelpButtonName = "HelpButton";
	
	private SocialSubMenu mSubMenu;
    private GameObject    mQuestionMark;
    private GameObject    mHelpButton;
    

    protected override void Awake()
    {
        base.Awake();
        mQuestionMark = GameObject.Find(mQuestionMarkName);
        mHelpButton = GameObject.Find(mHelpButtonName);
    }

	void OnEnable()
	{
	}

    void OnDisable()
    {
        mQuestionMark.SetActive(true);
        mHelpButton.SetActive(true);
    }
	
	public override void Initialise()
	{
		mQuestionMark.SetActive(false);
        mHelpButton.SetActive(false);

        // The sub menu is looked up again on every Initialise.
        mSubMenu = GetComponentInChildren<SocialSubMenu>();
        mSubMenu.Initialise();
	}
	
	public void SetValidationText(UIField.FieldType fieldType, string text)
	{
		mSubMenu.SetValidationText(fieldType, text);
	}
	
	public void ClearValidationText()
	{
		// Clearing works by re-initialising the sub menu.
		mSubMenu.Initialise();
	}
}
