/*
 * Event argument types for chop shop slot changes, item previews and rig changes; each keeps its
 * values in readonly fields set by the constructor.
 */
using System;

public class ChangeCodeWalkerEventArgs : EventArgs
{
    public readonly CodeWalkerSlot cNewSlot;
    public readonly CodeWalkerSlot cOldSlot;

    public ChangeCodeWalkerEventArgs(CodeWalkerSlot newSlot, CodeWalkerSlot oldSlot)
    {
        cNewSlot = newSlot;
        cOldSlot = oldSlot;
    }

    /// <summary>
    /// Asks the data manager on every read, so it reflects purchases made after the event was
    /// created.
    /// </summary>
    public bool IsNextSlotUnlocked
    {
        get { return UIChopShopDataManager.Get.IsCodewalkerSlotUnlock(cNewSlot); }
    }
}

public class PreviewItemToCodeWalkerEventArgs : EventArgs
{
    public readonly CSLoadOutItem NewSelectedItem;

    public PreviewItemToCodeWalkerEventArgs(CSLoadOutItem csItem)
    {
        NewSelectedItem = csItem;
    }
}

public class ChangeRigEventArgs : EventArgs
{
    public readonly BotType cNewBotType;

    public ChangeRigEventArgs(BotType newBotType)
    {
        cNewBotType = newBotType;
    }
}
