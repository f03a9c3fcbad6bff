/*
 * Holds the description of one bot load-out item (its sprite and game object names, details, an
 * optional action, its slot type and where it is attached) and classifies weapon items by that
 * slot type.
 */
using System;
using UnityEngine;
public class BotLoadOut
{   
    public enum LoadOutType
    {
        Head,
        Arm,
        ShoulderArmour,
        Torso,
        Pelvis,
        LegLower,
        LegUpper,
        Feet, 
        WeaponRanged,
        WeaponMeelee,
        WeaponSpecial,
    }
    
    /// <summary>
    /// Leaves every property at its default, so TheLoadOutItemType reads as Head and IsWeapon
    /// returns false until it is set.
    /// </summary>
    public BotLoadOut()
    {
    }
    
    /// <summary>
    /// Sets Action to null explicitly; neither constructor sets AttachedOn or MarketPlaceId.
    /// </summary>
    public BotLoadOut(string sptiteName, string gameObjectName, BotLoadOutDetails botDetails, LoadOutType loadOutType)
    {
        SpriteName = sptiteName;
        TheLoadOutItemType = loadOutType;
        GameObjectName = gameObjectName;
        Action = null;
        Details = botDetails;
    }
    
    public BotLoadOut(string sptiteName, string gameObjectName, BotLoadOutDetails botDetails, BotAction action, LoadOutType loadOutType)
    {
        SpriteName = sptiteName;
        TheLoadOutItemType = loadOutType;
        GameObjectName = gameObjectName;
        Details = botDetails;
        Action = action;
    }
    
    /// <summary>
    /// True only for the three Weapon members of LoadOutType; every body-part slot returns false.
    /// </summary>
    public bool IsWeapon()
    {
        return (TheLoadOutItemType == LoadOutType.WeaponMeelee) || (TheLoadOutItemType == LoadOutType.WeaponRanged) || (TheLoadOutItemType == LoadOutType.WeaponSpecial);
    }
    
    public String SpriteName
    {
        get;
        set;
    }
    
    public String GameObjectName
    {
        get;
        set;
    }
    
    public BotLoadOutDetails Details
    {
        get;
        set;
    }
    
    public LoadOutType TheLoadOutItemType
    {
        get;
        set;
    }
    
    public BotAction Action
    {
        get;
        set;
    }
    
    public BotType AttachedOn
    {
        get;
        set;
    }
    
    /// <summary>
    /// The Market Place ID to identify this item.
    /// </summary>
    /// <value>The market place identifier.</value>
    public string MarketPlaceId
    {
        get; 
        set;
    }
}
