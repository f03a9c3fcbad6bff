using System.Collections.Generic;

/// <summary>
/// All weapon classes that may be purchased will hold a list of human readable PurchaseIds that may be used to perform
/// state actions on the application. When processing marketlaces, it is easier to iterate over a list of these classes 
/// (rather then a list of P.I. with an additional type check) and determine which state to display to the player, 
/// (e.g. 'ElectricalClass' contains list of PurchaseIds 'LASER_ELECTRIC, 'MAUL_ELECTRIC') , because all purchase ids exist in the
/// class, further determination can be as simple as observing which prefab is currently in the active weapon of the character and,
/// determining the equilivant PurchaseId
/// </summary>

public class WeaponClassPurchaseDetail
{
    public WeaponClassPurchaseDetail()
    {

    }

    public string WeaponGroup { get; set; }

    public BotType Chassis { get; set; }
    public string TextDescriptionId { get; set; }
    public bool AllOwned { get; set; }

    public string PrefabName { get; set; }

    public List<string> PurchaseIds
    {
        get { return mPurchaseIds; }
        set {  mPurchaseIds = value; }
    }

    private List<string> mPurchaseIds = new List<string>();

}
