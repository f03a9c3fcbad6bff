/// <summary>
/// Purchase metadata recording which BotType chassis an item belongs to.
/// </summary>
public class ChassisMetaData : PurchaseMetaData
{
    public ChassisMetaData()
    {
    }

    public BotType Chassis { get; set; }
}
