/*
 * Purchase metadata for a weapon: its chassis, prefab, hand, animation and effect name lists, and
 * the WeaponFunction entries whose values fill its stat text. FetchStatDescription picks a
 * localized format string by StatDescriptionId and the argument pattern by StatType.
 */
using System;
using System.Collections.Generic;

public class WeaponMetaData : PurchaseMetaData
{
    public WeaponMetaData()
    {
      
    }

    public WeaponClassDisplayName WeaponClass { get; set; }

    public WeaponClass WeaponType { get; set; }

    public BotType Chassis { get; set; }

    public string PrefabName { get; set; }

    public string StatDescriptionId { get; set; }

    /// <summary>
    /// The Text Id associated with the text that should display in the InfoPanel
    /// when the user hovers over the weapon in the market place
    /// at time of creaton 
    /// "MENU_WEAPON_DESCRIPTION{0}"
    /// {0} represenst a formating option which could be 
    /// GENERIC, ARMOUR etc
    /// </summary>
    public string InfoPanelWeaponTextId { get; set; }

    /// <summary>
    /// XmlSerializer stores these by member name, and the purchases versioning rewrites stored
    /// DualFunctionBaseAndAp text to BaseRangeAndAp; NotSet, the default, makes
    /// FetchStatDescription return an empty string.
    /// </summary>
    public enum StatTextType
    {
        NotSet = 0,
        BaseAndApAndRange,
        BaseDropOffAndAp,
        BaseSplashAndAp,
        BaseSplashRangeAndAP,
        DualFunctionBaseAndAp,
        BaseRangeAndAp,
        
    }

    public enum WeaponAttached
    {
        LeftHand,
        RightHand
    }
    
    public StatTextType StatType { get; set; }

    public WeaponAttached AttachedTo { get; set; }

    public List<WeaponFunction> WeaponFunctions
    {
        get { return mWeaponFunctions; }
        set { mWeaponFunctions = value; }
    }

    public List<string> AttackAnimations
    {
        get { return mAttackAnimations; }
        set { mAttackAnimations = value; }
    }

    public List<string> HitAnimations
    {
        get { return mHitAnimations; }
        set { mHitAnimations = value; }
    }

    public List<string> ImpactEffects
    {
        get { return mImpactEffects; }
        set { mImpactEffects = value; }
    }

    public List<string> AttackEffects
    {
        get { return mAttackEffects; }
        set { mAttackEffects = value; }
    }

    // Builds the stat text shown for the weapon, filled with the values of its functions
    public string FetchStatDescription()
    {
        string description = string.Empty;
        switch (StatType)
        {
            // Placeholders take arguments in order: {0} to {2} are the second function's damage,
            // range and AP cost and {3} to {5} the first's, so at least two functions are needed
            // or the index throws.
            case StatTextType.DualFunctionBaseAndAp:
                description = TextManager.Get.RequestText(StatDescriptionId);
                description = string.Format(description,
                    mWeaponFunctions[1].Damage, mWeaponFunctions[1].Range, mWeaponFunctions[1].ActionPointCost,
                    mWeaponFunctions[0].Damage, mWeaponFunctions[0].Range, mWeaponFunctions[0].ActionPointCost);
                break;

            // Passes the same arguments in the same order as BaseRangeAndAp: damage, range and AP
            // cost of the first function.
            case StatTextType.BaseAndApAndRange:
                description = TextManager.Get.RequestText(StatDescriptionId);
                WeaponFunction primary = mWeaponFunctions[0];
                description = string.Format(description, primary.Damage, primary.Range, primary.ActionPointCost);
                break;

            // Passes damage, drop-off, range and AP cost; every case except the dual one needs
            // only one function, and string.Format throws if the text uses an index past the
            // arguments given.
            case StatTextType.BaseDropOffAndAp:
                description = TextManager.Get.RequestText(StatDescriptionId);
                description = string.Format(description,
                    mWeaponFunctions[0].Damage, mWeaponFunctions[0].DamageDropOff,
                    mWeaponFunctions[0].Range, mWeaponFunctions[0].ActionPointCost);
                break;

            case StatTextType.BaseSplashAndAp:
                description = TextManager.Get.RequestText(StatDescriptionId);
                description = string.Format(description,
                    mWeaponFunctions[0].Damage, mWeaponFunctions[0].SplashDamage, mWeaponFunctions[0].ActionPointCost);
                break;

            case StatTextType.BaseSplashRangeAndAP:
                description = TextManager.Get.RequestText(StatDescriptionId);
                description = string.Format(description,
                    mWeaponFunctions[0].Damage, mWeaponFunctions[0].SplashDamage,
                    mWeaponFunctions[0].Range, mWeaponFunctions[0].ActionPointCost);
                break;

            case StatTextType.BaseRangeAndAp:
                description = TextManager.Get.RequestText(StatDescriptionId);
                description = string.Format(description,
                    mWeaponFunctions[0].Damage, mWeaponFunctions[0].Range, mWeaponFunctions[0].ActionPointCost);
                break;

            default:
                description = string.Empty;
                break;
        }
        return description;
    }

    /// <summary>
    /// These four lists start null, unlike WeaponFunctions, which starts empty, so code reading
    /// them must handle null.
    /// </summary>
    private List<string> mAttackAnimations;
    private List<string> mHitAnimations;
    private List<string> mImpactEffects;
    private List<string> mAttackEffects;
    private List<WeaponFunction> mWeaponFunctions = new List<WeaponFunction>();
}
