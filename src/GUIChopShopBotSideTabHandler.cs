/*
 * Manages four side-tab checkboxes that choose which bot slot is being edited, plus the padlock,
 * unlock-requirement text and credit cost shown for a locked slot. When a tab becomes checked, its
 * handler raises the ChangeCodeWalkerSlot event through GUIChopShopEventManager with the new and
 * previous slots, then either hides the padlock with the unlock sound or shows the locked overlay.
 * The slot handler works it from outside: it reads the selection with FetchSelectedSlot, toggles
 * the tabs during lift animations with SetActiveSlots, and hides the padlocks of bought slots with
 * SetPurchaseSuccessSlot. mSelectedCheckBox holds the previous slot and starts as NotSet, so the
 * first OnSideTab1Checked call selects slot 1 without raising the event.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIChopShopBotSideTabHandler : CalletorBehaviour
{
    public UICheckbox SideTab1;
    public UICheckbox SideTab2;
    public UICheckbox SideTab3;
    public UICheckbox SideTab4;

    public GameObject BotPadLock;
    public UILabel CreditLabel;
    public UILabel UnlockRequirement;

    public AudioClip AudioClipUnlockdeSlot;
    public AudioClip AudioClipLockedSlot;

    /// <summary>
    /// The last slot passed to SendEventOfClick, sent as the old slot of the next event; NotSet
    /// until the first tab selection.
    /// </summary>
    private CodeWalkerSlot mSelectedCheckBox;

    /// <summary>
    /// Holds only the tabs that have a UIButton, so SetActiveSlots skips any tab without one.
    /// </summary>
    private List<UIButton> mButtons;
    
    protected override void Awake()
    {
        base.Awake();
        mSelectedCheckBox = CodeWalkerSlot.NotSet;
        mButtons = new List<UIButton>();
        UIButton tmpButton = SideTab1.GetComponent<UIButton>();
        if (tmpButton != null)
        {
            mButtons.Add(tmpButton);
        }

        tmpButton = SideTab2.GetComponent<UIButton>();
        if (tmpButton != null)
        {
            mButtons.Add(tmpButton);
        }

        tmpButton = SideTab3.GetComponent<UIButton>();
        if (tmpButton != null)
        {
            mButtons.Add(tmpButton);
        }

        tmpButton = SideTab4.GetComponent<UIButton>();
        if (tmpButton != null)
        {
            mButtons.Add(tmpButton);
        }
    }

    /// <summary>
    /// Checks tabs in order 1 to 4 and returns the first checked one, or NotSet when none is
    /// checked.
    /// </summary>
    public CodeWalkerSlot FetchSelectedSlot()
    {
        if (SideTab1.isChecked)
        {
            return CodeWalkerSlot.Slot1;
        }
        else if ( SideTab2.isChecked ) 
        {
            return CodeWalkerSlot.Slot2;
        }
        else if( SideTab3.isChecked ) 
        {
            return CodeWalkerSlot.Slot3;
        }
        else if( SideTab4.isChecked ) 
        {
            return CodeWalkerSlot.Slot4;
        }

        return CodeWalkerSlot.NotSet;
    }

    public void DeactivePadLock()
    {
        BotPadLock.SetActive( false );
    }

    /// <summary>
    /// Enables or disables every collected tab button at once, which blocks or allows slot
    /// switching.
    /// </summary>
    public void SetActiveSlots(bool status)
    {
        foreach (UIButton btn in mButtons)
        {
            btn.isEnabled = status;
        }
    }

    /// <summary>
    /// The event is raised before IsNextSlotUnlocked is read, and that property asks the data
    /// manager when it is read, so the padlock and sound reflect the unlock state after the event's
    /// handlers have run.
    /// </summary>
    private void SendEventOfClick(CodeWalkerSlot cSlot)
    {
        ChangeCodeWalkerEventArgs evArgs = new ChangeCodeWalkerEventArgs(cSlot, mSelectedCheckBox);
        
        GUIChopShopEventManager.Get.OnChangeCodeWalkerSlot(this, evArgs);

        if (evArgs.IsNextSlotUnlocked) {

            // Slot unlocked
            if (BotPadLock.activeSelf)
            {
                BotPadLock.SetActive(false);
            }
            
            NGUITools.PlaySound(AudioClipUnlockdeSlot, 1f, 1f);
        }
        else
        {
            // Only slots 3 and 4 have requirement text; for a locked slot 1 or 2 the label keeps
            // the text it last showed.
            if( cSlot == CodeWalkerSlot.Slot3 )
            {
                UnlockRequirement.text = RewardsManager.Get.GetUnlockRequirement("CODE_WALKER_SLOT_3");
            }
            else if( cSlot == CodeWalkerSlot.Slot4 )
            {
                UnlockRequirement.text = RewardsManager.Get.GetUnlockRequirement("CODE_WALKER_SLOT_4");
            }

            // Slot pad locked
            BotPadLock.SetActive( true );

            // The displayed cost comes from the data manager for this slot.
            uint creditsToUnlock = UIChopShopDataManager.Get.FetchCreditToUnlockCodeWalkerSlot(cSlot);
            CreditLabel.text = creditsToUnlock.ToString();
            NGUITools.PlaySound(AudioClipLockedSlot, 1f, 1f);
        }
        // Set in both branches, so a locked slot still becomes the old slot of the next event.
        mSelectedCheckBox = cSlot;
    }

    /// <summary>
    /// Hides the child named PadLock under tab 3 or 4; other slots and a missing child are ignored.
    /// </summary>
    public void SetPurchaseSuccessSlot ( CodeWalkerSlot slot )
    {
        if( slot == CodeWalkerSlot.Slot3 )
        {
            Transform padLock = SideTab3.transform.FindChild("PadLock");
            if (padLock != null)
            {
                padLock.gameObject.SetActive(false);
            }
        }
        else if( slot == CodeWalkerSlot.Slot4 )
        {
            Transform padLock = SideTab4.transform.FindChild("PadLock");
            if (padLock != null)
            {
                padLock.gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Hands the buy press to the slot handler, which buys the slot whose tab is checked.
    /// </summary>
    private void PressedBuyButton()
    {
        GUIChopShopBotSlotHandler.Get.PurchaseCurrentSlot();
    }
    
    private void OnSideTab1Checked()
    {
        // When no slot has been recorded yet, slot 1 is taken without raising the change event or
        // touching the padlock; the slot handler reaches this path by sending this message after
        // its data loads.
        if (mSelectedCheckBox == CodeWalkerSlot.NotSet)
        {
            // This is the first time player is entering the ChopShop
            mSelectedCheckBox = CodeWalkerSlot.Slot1;
            return;
        }

        // Each tab handler acts only when its box is now checked, so unchecking a box raises
        // nothing.
        if (SideTab1.isChecked)
        {
            SendEventOfClick(CodeWalkerSlot.Slot1);
        }
    }
    
    private void OnSideTab2Checked()
    {
        if (SideTab2.isChecked)
        {
            SendEventOfClick(CodeWalkerSlot.Slot2);
        }
    }
    
    private void OnSideTab3Checked()
    {
        if (SideTab3.isChecked)
        {
            SendEventOfClick(CodeWalkerSlot.Slot3);
        }
    }
    
    private void OnSideTab4Checked()
    {
        if (SideTab4.isChecked)
        {
            SendEventOfClick(CodeWalkerSlot.Slot4);
        }
    }
}
