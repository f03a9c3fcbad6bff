using System;
using System.Collections.Generic;
using System.Xml.Serialization;


/// <summary>
/// Serialized with the element name "Root"; FromFile reads the "Version" element from it.
/// </summary>
[XmlRoot ("Root")]
public class Purchases
{
    // Version used by serializer to decide how to load file
    public int Version
    {
        get { return mVersion; }
        set
        {
            mVersion = value;
        }
    }

    /// <summary>
    /// Unsigned, so these values can never be negative.
    /// </summary>
    public uint CurrentCodingCredits { get; set; }
    public uint CurrentBytes { get; set; }
    public uint ConversionRate { get; set; }
    public uint ConversionIncrements { get; set; }

    // All valid purchase Items for a build
    public List<PurchaseItem> Items
    {
        get { return mList; }
        set { mList = value; }
    }


    public List<WeaponClassPurchaseDetail> WeaponPurchaseDetails
    {
        get { return mWeaponPurchaseDetails; }
        set  { mWeaponPurchaseDetails = value; }
    }


    // private data - use to manage data
    private int mVersion;
    private List<PurchaseItem> mList = new List<PurchaseItem>();

    private List<WeaponClassPurchaseDetail> mWeaponPurchaseDetails = 
        new List<WeaponClassPurchaseDetail>();

}
