using UnityEngine;

/// <summary>
/// The two rig check boxes (Heavy and Medium). A click on the unselected rig raises the rig-change
/// event; the slot handler sets the shown rig back through SetBotType.
/// </summary>
public class GUIChopShopRigSelection : CalletorBehaviour
{
    public UICheckbox ChkBoxHeavy;
    public UICheckbox ChkBoxMedium;

    private UIButton[] mRigButtons;
    private BotType mSelectedBotType = BotType.NotSet;

    public BotType SelectedBotType
    {
        get { return mSelectedBotType; }
    }

    protected override void Awake()
    {
        base.Awake();

        mRigButtons = GetComponentsInChildren<UIButton>(true);
    }

    /// <summary>
    /// Checks the box of the rig; silent leaves the rig-change event unsent, which is what callers
    /// want when they only show a rig they have already applied.
    /// </summary>
    public void SetBotType(BotType botType, bool silent)
    {
        mSelectedBotType = botType;
        ChkBoxHeavy.isChecked = (botType == BotType.Heavy);
        ChkBoxMedium.isChecked = (botType == BotType.Medium);

        if (!silent)
        {
            GUIChopShopEventManager.Get.OnChangeCodeWalkerRig(this, new ChangeRigEventArgs(botType));
        }
    }

    public void SetEnableRigButtons(bool val)
    {
        foreach (UIButton button in mRigButtons)
        {
            button.isEnabled = val;
        }
    }

    /// <summary>
    /// As with the tab bar, the kit sends the click to checked and unchecked boxes alike, so only
    /// the box that became checked counts.
    /// </summary>
    void OnClickHeavy()
    {
        if (ChkBoxHeavy.isChecked && mSelectedBotType != BotType.Heavy)
        {
            SetBotType(BotType.Heavy, false);
        }
    }

    void OnClickMedium()
    {
        if (ChkBoxMedium.isChecked && mSelectedBotType != BotType.Medium)
        {
            SetBotType(BotType.Medium, false);
        }
    }
}
