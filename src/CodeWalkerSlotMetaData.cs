/// <summary>
/// Purchase metadata holding the CodeWalkerSlot that a slot purchase item refers to.
/// </summary>
public class CodeWalkerSlotMetaData : PurchaseMetaData
{
    public CodeWalkerSlotMetaData()
    {
    }

    public CodeWalkerSlot SlotId;
}
