/// <summary>
/// Purchase metadata for a paint skin.
/// </summary>
public class SkinMetaData : PurchaseMetaData
{
    public SkinMetaData()
    {
    }
    
    // it can be needed for UI so we record it.
    public BotType Chassis { get; set; }

    // for chop shop tiles help
    public string ChopShopTileName { get; set; }

    // Identify the materials applied to the chassis parts, the chassis will locate matching asset
    // Critical for skins and paints but also used in some Bundles as a picture
    public string ResourceName { get; set; }
}
