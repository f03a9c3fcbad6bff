/*
 * Defines the weapon data types and a persistent singleton that loads weapon prefabs and builds
 * Weapon objects from purchase metadata. On Awake the first WeaponManager registers itself as the
 * shared instance and loads every model under Resources/WeaponSet into a name-keyed dictionary;
 * later copies destroy themselves. CreateWeapon is static and needs no instance: it maps a prefab
 * name to a weapon type, then copies stats, animations and effects from the metadata. Function
 * lookups are delegated to PurchaseManager.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Root object for deserialising the ChopShop/WeaponData asset; the list starts empty rather than
/// null.
/// </summary>
public class WeaponData
{
    private List<Weapon> mWeapons = new List<Weapon>();

    public List<Weapon> Weapons
    {
        get
        {
            return mWeapons;
        }

        set
        {
            mWeapons = value;
        }
    }
}

/// <summary>
/// One callable action of a weapon: its name, action point cost, typed arguments and combat
/// numbers.
/// </summary>
public class WeaponFunction
{
    private List<WeaponFunctionArg> mFunctionArgs = new List<WeaponFunctionArg> ();

	public WeaponFunction(string functionName, int actionPointCost)
	{
		FunctionName = functionName;
		ActionPointCost = actionPointCost;
	    mFunctionArgs = new List<WeaponFunctionArg>();
    }

    /// <summary>
    /// Parameterless constructor for deserialisation; the field initialiser already supplies an
    /// empty argument list.
    /// </summary>
    public WeaponFunction()
    {

    }

    public string FunctionName { get; set; }

	public List<WeaponFunctionArg> FunctionArgs
	{
		get
		{
			return mFunctionArgs;
		}

		set
		{
			mFunctionArgs = value;
		}
	}

    public int ActionPointCost { get; set;  }

    public int Damage { get; set; }

    public int Range { get; set; }

    public int DamageDropOff { get; set; }

    public int SplashDamage { get; set; }

    public string MoveTypeName { get; set; }
}

/// <summary>
/// One parameter of a weapon function: a System.TypeCode and a name, with the value held as object.
/// </summary>
public class WeaponFunctionArg
{
    public string ParameterName;

    public WeaponFunctionArg()
	{

	}

	public WeaponFunctionArg(System.TypeCode type, string parameterName)
	{
		TypeOfArg = type;
		ParameterName = parameterName;
	}

	public System.TypeCode TypeOfArg { get; set; }

	public object  ArgValue { get; set; }

}

public class WeaponManager : CalletorBehaviour
{
    public static readonly string DummyRangeWeapon = "marketplace_left_forearm";
    public static readonly string DefaultIdentifierWeapon = "DefaultBotIndicator";

    /// <summary>
    /// Set by the first instance to reach Awake; Get returns null before that.
    /// </summary>
    static WeaponManager mInstance;

	WeaponData mWeaponData;

	Dictionary<string, GameObject> mWeaponModels = new Dictionary<string, GameObject> ();

	public static WeaponManager Get
	{
		get { return mInstance; }
	}

	/// <summary>
	/// base.Awake runs before the duplicate check, so base setup also happens for an instance that
	/// is about to be destroyed.
	/// </summary>
	protected override void Awake ()
	{
        base.Awake();

        // A second manager destroys its whole GameObject at once and returns before touching
        // mInstance, so the first one stays registered and nothing is loaded twice.
        if (mInstance != null && mInstance != this)
		{
			Debug.Log ("WeaponManager - we were instantiating a second copy of WeaponManager, so destroying this instance");
			DestroyImmediate (gameObject, true);
			return;
		}

		// Keeps the manager alive across scene loads so the singleton survives them.
		DontDestroyOnLoad (this);
		mInstance = this;

		//not using weapon data since replace with purchase manager
        LoadWeaponResources ();
    }

    /// <summary>
    /// Takes a function name, not a weapon name, and forwards it to PurchaseManager.
    /// </summary>
    public WeaponFunction GetWeaponFunctionByName( string name)
    {
        return PurchaseManager.Get.GetWeaponFunctionByFunctionName(name);
    }

	/// <summary>
	/// Linear search over the list loaded by LoadWeaponData, returning the first weapon of the
	/// given type or null when none matches.
	/// </summary>
	public Weapon FetchWeapon (TypeOfWeapon weaponType)
	{
		foreach (Weapon weapon in mWeaponData.Weapons)
		{
			if (weapon.WeaponType == weaponType)
			{
				return weapon;
			}
		}

		return null;
	}

	/// <summary>
	/// TryGetValue leaves prefab null when the name is not a key, so an unknown name returns null
	/// instead of throwing.
	/// </summary>
	public GameObject GetPrefabByName (string name)
	{
		GameObject prefab;
		mWeaponModels.TryGetValue (name, out prefab);
		return prefab;
	}

    /// <summary>
    /// The switch maps the prefab name to a TypeOfWeapon and the fields are then copied; names
    /// outside the switch leave WeaponType as the new Weapon sets it, and the copying still runs. A
    /// base name ending _l or _sb gives the standard type, and _lb, _hb, _eb and _fb give Light,
    /// Heavy, Electric and Fire: gatling_gun_eb gives GatlingGunElectric. Heavy_Fist and
    /// Medium_Fist map to the two fist types.
    /// </summary>
    public static Weapon CreateWeapon(WeaponMetaData weaponMetaData)
    {
        Weapon weapon = null;  

        weapon = new Weapon();

        switch (weaponMetaData.PrefabName)
        {

            case "rocket_launcher_l":
                weapon.WeaponType = TypeOfWeapon.RocketLauncher;
                break;
            case "rocket_launcher_lb":
                weapon.WeaponType = TypeOfWeapon.RocketLauncherLight;
                break;
            case "rocket_launcher_hb":
                weapon.WeaponType = TypeOfWeapon.RocketLauncherHeavy;
                break;
            case "rocket_launcher_eb":
                weapon.WeaponType = TypeOfWeapon.RocketLauncherElectric;
                break;
            case "rocket_launcher_fb":
                weapon.WeaponType = TypeOfWeapon.RocketLauncherFire;
                break;

            case "laser_body_l":
                weapon.WeaponType = TypeOfWeapon.Laser;
                break;
            case "laser_gun_hb":
                weapon.WeaponType = TypeOfWeapon.LaserHeavy;
                break;
            case "laser_gun_eb":
                weapon.WeaponType = TypeOfWeapon.LaserElectric;
                break;
            case "laser_gun_lb":
                weapon.WeaponType = TypeOfWeapon.LaserLight;
                break;
            case "laser_gun_fb":
                weapon.WeaponType = TypeOfWeapon.LaserFire;
                break;

            case "chain_blade_l":
                weapon.WeaponType = TypeOfWeapon.Chaintana;
                break;
            case "chaintana_lb":
                weapon.WeaponType = TypeOfWeapon.ChaintanaLight;
                break;
            case "chaintana_hb":
                weapon.WeaponType = TypeOfWeapon.ChaintanaHeavy;
                break;
            case "chaintana_eb":
                weapon.WeaponType = TypeOfWeapon.ChaintanaElectric;
                break;
            case "chaintana_fb":
                weapon.WeaponType = TypeOfWeapon.ChaintanaFire;
                break;

            case "power_gauntlet_l":
                weapon.WeaponType = TypeOfWeapon.PowerGauntlet;
                break;
            case "power_gauntlet_lb":
                weapon.WeaponType = TypeOfWeapon.PowerGauntletLight;
                break;
            case "power_gauntlet_hb":
                weapon.WeaponType = TypeOfWeapon.PowerGauntletHeavy;
                break;
            case "power_gauntlet_eb":
                weapon.WeaponType = TypeOfWeapon.PowerGauntletElectric;
                break;
            case "power_gauntlet_fb":
                weapon.WeaponType = TypeOfWeapon.PowerGauntletFire;
                break;

            case "pounder_sb":
                weapon.WeaponType = TypeOfWeapon.Pounder;
                break;
            case "pounder_lb":
                weapon.WeaponType = TypeOfWeapon.PounderLight;
                break;
            case "pounder_hb":
                weapon.WeaponType = TypeOfWeapon.PounderHeavy;
                break;
            case "pounder_eb":
                weapon.WeaponType = TypeOfWeapon.PounderElectric;
                break;
            case "pounder_fb":
                weapon.WeaponType = TypeOfWeapon.PounderFire;
                break;

            case "gatling_gun_sb":
                weapon.WeaponType = TypeOfWeapon.GatlingGun;
                break;
            case "gatling_gun_lb":
                weapon.WeaponType = TypeOfWeapon.GatlingGunLight;
                break;
            case "gatling_gun_hb":
                weapon.WeaponType = TypeOfWeapon.GatlingGunHeavy;
                break;
            case "gatling_gun_eb":
                weapon.WeaponType = TypeOfWeapon.GatlingGunElectric;
                break;
            case "gatling_gun_fb":
                weapon.WeaponType = TypeOfWeapon.GatlingGunFire;
                break;

            case "railgun_sb":
                weapon.WeaponType = TypeOfWeapon.RailGun;
                break;
            case "railgun_lb":
                weapon.WeaponType = TypeOfWeapon.RailGunLight;
                break;
            case "railgun_hb":
                weapon.WeaponType = TypeOfWeapon.RailGunHeavy;
                break;
            case "railgun_eb":
                weapon.WeaponType = TypeOfWeapon.RailGunElectric;
                break;
            case "railgun_fb":
                weapon.WeaponType = TypeOfWeapon.RailGunFire;
                break;

            case "power_saw_sb":
                weapon.WeaponType = TypeOfWeapon.PowerSaw;
                break;
            case "power_saw_lb":
                weapon.WeaponType = TypeOfWeapon.PowerSawLight;
                break;
            case "power_saw_hb":
                weapon.WeaponType = TypeOfWeapon.PowerSawHeavy;
                break;
            case "power_saw_eb":
                weapon.WeaponType = TypeOfWeapon.PowerSawElectric;
                break;
            case "power_saw_fb":
                weapon.WeaponType = TypeOfWeapon.PowerSawFire;
                break;

            // Only the flamethrower family also sets RangedWeaponWithoutProjectile.
            case "flamethrower_sb":
                weapon.RangedWeaponWithoutProjectile = true;
                weapon.WeaponType = TypeOfWeapon.FlameThrower;
                break;
            case "flamethrower_lb":
                weapon.RangedWeaponWithoutProjectile = true;
                weapon.WeaponType = TypeOfWeapon.FlameThrowerLight;
                break;
            case "flamethrower_hb":
                weapon.RangedWeaponWithoutProjectile = true;
                weapon.WeaponType = TypeOfWeapon.FlameThrowerHeavy;
                break;
            case "flamethrower_eb":
                weapon.RangedWeaponWithoutProjectile = true;
                weapon.WeaponType = TypeOfWeapon.FlameThrowerElectric;
                break;
            case "flamethrower_fb":
                weapon.RangedWeaponWithoutProjectile = true;
                weapon.WeaponType = TypeOfWeapon.FlameThrowerFire;
                break;

            case "laser_axe_sb":
                weapon.WeaponType = TypeOfWeapon.LaserAxe;
                break;
            case "laser_axe_lb":
                weapon.WeaponType = TypeOfWeapon.LaserAxeLight;
                break;
            case "laser_axe_hb":
                weapon.WeaponType = TypeOfWeapon.LaserAxeHeavy;
                break;
            case "laser_axe_eb":
                weapon.WeaponType = TypeOfWeapon.LaserAxeElectric;
                break;
            case "laser_axe_fb":
                weapon.WeaponType = TypeOfWeapon.LaserAxeFire;
                break;

            case "combat_rifle_sb":
                weapon.WeaponType = TypeOfWeapon.CombatRifle;
                break;
            case "combat_rifle_lb":
                weapon.WeaponType = TypeOfWeapon.CombatRifleLight;
                break;
            case "combat_rifle_hb":
                weapon.WeaponType = TypeOfWeapon.CombatRifleHeavy;
                break;
            case "combat_rifle_eb":
                weapon.WeaponType = TypeOfWeapon.CombatRifleElectric;
                break;
            case "combat_rifle_fb":
                weapon.WeaponType = TypeOfWeapon.CombatRifleFire;
                break;

            case "Heavy_Fist":
                weapon.WeaponType = TypeOfWeapon.FistHeavy;
                break;

            case "Medium_Fist":
                weapon.WeaponType = TypeOfWeapon.FistMedium;
                break;

        }

        // Range, damage, splash and drop-off come from the first weapon function alone, so the
        // metadata needs at least one; the display name is resolved through TextManager from its
        // text id.
        weapon.PurchaseId = PurchaseManager.Get.FindPurchaseIdPrefabName(weaponMetaData.PrefabName);
        weapon.Range = weaponMetaData.WeaponFunctions[0].Range;
        weapon.BaseDamage = weaponMetaData.WeaponFunctions[0].Damage;
        weapon.SplashDamage = weaponMetaData.WeaponFunctions[0].SplashDamage;
        weapon.DamageDropOff = weaponMetaData.WeaponFunctions[0].DamageDropOff;
        weapon.ModelName = weaponMetaData.PrefabName;
        weapon.WeaponName = TextManager.Get.RequestText(weaponMetaData.DisplayNameTextId);
        weapon.Animations = weaponMetaData.AttackAnimations;
        weapon.WeaponFunctions = weaponMetaData.WeaponFunctions;
        weapon.HitAnimations = weaponMetaData.HitAnimations;
        weapon.WeaponTextId = weaponMetaData.InfoPanelWeaponTextId;
        weapon.AttackEffects = weaponMetaData.AttackEffects;
        weapon.ImpactEffects = weaponMetaData.ImpactEffects;
        return weapon;
    }
	#region Loading Weapon Data

	void LoadWeaponData ()
	{
		// Starts with an empty WeaponData so a missing asset leaves an empty list; a found asset
		// replaces it.
		mWeaponData = new WeaponData();
        TextAsset textAsset = Resources.Load("ChopShop/WeaponData", typeof(TextAsset)) as TextAsset;
        if (textAsset != null)
        {
            mWeaponData = Serialization.DeserialiseFromTextAsset<WeaponData>(textAsset);
        }
    }
    #endregion Loading Weapon Data

    /// <summary>
    /// Loads every asset under Resources/WeaponSet, keyed by name for GetPrefabByName. The cast
    /// expects each asset to be a GameObject and throws InvalidCastException otherwise, and
    /// Dictionary.Add throws ArgumentException when two assets share a name.
    /// </summary>
    void LoadWeaponResources ()
	{
		string path = "WeaponSet";

		// A new dictionary replaces the old one, so a repeated call drops earlier entries before
		// reloading.
		mWeaponModels = new Dictionary<string, GameObject> ();
		Object[] models = Resources.LoadAll (path);
		foreach (Object model in models)
		{
			GameObject modelActual = (GameObject)model;
			mWeaponModels.Add (modelActual.name, modelActual);
		}
	}
}
