/*
 * Describes a bot preset: its name, its ordered list of actions, two weapons, a color scheme, a
 * skin purchase id and a loadout that names one part per body slot. BotConfig can make a shallow
 * copy or a copy with its own loadout and WeaponAttached, and it can flatten the loadout into a
 * list of strings. BotAction pairs an action name with its parameter count and its action point
 * cost.
 */
using System;
using System.Collections.Generic;

[Serializable()]
public class BotConfig //preset config
{
	public Weapon WeaponAttached;
	public Weapon WeaponAttachedRightHand;

    // List actions in order of their string encoding (starting at 0)
	private List<BotAction> mActions = new List<BotAction>();

	public string Name { get; set; }
    public List<BotAction> Actions { get { return mActions; } set { mActions = value; } }
    public BotLoadOutConfigs TheBotLoadOutConfigs { get; set; }
    public BotColorManager.ColorSet ColorScheme { get; set; }
    public string SkinPurchaseId { get; set; }

    /// <summary>
    /// MemberwiseClone copies references, so the clone shares the Actions list, both weapons and
    /// the loadout with this config, and a change made to one of them through either object shows
    /// in both.
    /// </summary>
    public BotConfig Clone()
    {
        return (BotConfig)MemberwiseClone();
    }

    /// <summary>
    /// Starts from a shallow copy, then replaces TheBotLoadOutConfigs and WeaponAttached with the
    /// results of their own Clone methods, while the Actions list stays shared with the original.
    /// Throws NullReferenceException if either of those two members is null.
    /// </summary>
    public BotConfig DeepCloneConfigOnly()
    {
        BotConfig lClonedBotCfg = (BotConfig)MemberwiseClone();
        lClonedBotCfg.TheBotLoadOutConfigs = TheBotLoadOutConfigs.Clone();
        lClonedBotCfg.WeaponAttached = WeaponAttached.Clone();
        lClonedBotCfg.WeaponAttachedRightHand = WeaponAttachedRightHand;
        return lClonedBotCfg;
    }

    /// <summary>
    /// Flattens the loadout's slot names into a new list in a fixed order, so any reader of the
    /// list finds a slot by its position rather than by its name. Throws NullReferenceException if
    /// TheBotLoadOutConfigs is null.
    /// </summary>
    public List<string> FetchTheBotLoadOutConfigsList()
    {
        List<string> lSquashedBotConfig = new List<string>();
        lSquashedBotConfig.Add(TheBotLoadOutConfigs.FootLeft);
        lSquashedBotConfig.Add(TheBotLoadOutConfigs.FootRight);
        lSquashedBotConfig.Add(TheBotLoadOutConfigs.Head);
        lSquashedBotConfig.Add(TheBotLoadOutConfigs.LowerLegLeft);
        lSquashedBotConfig.Add(TheBotLoadOutConfigs.LowerLegRight);
        lSquashedBotConfig.Add(TheBotLoadOutConfigs.LowerRightArm);
        lSquashedBotConfig.Add(TheBotLoadOutConfigs.Pelvis);
        lSquashedBotConfig.Add(TheBotLoadOutConfigs.ShoulderArmourLeft);
        lSquashedBotConfig.Add(TheBotLoadOutConfigs.ShoulderArmourLeft);
        lSquashedBotConfig.Add(TheBotLoadOutConfigs.ShoulderArmourRight);        
        lSquashedBotConfig.Add(TheBotLoadOutConfigs.Torso);
        lSquashedBotConfig.Add(TheBotLoadOutConfigs.UpperLeftArm);
        lSquashedBotConfig.Add(TheBotLoadOutConfigs.UpperLegLeft);
        lSquashedBotConfig.Add(TheBotLoadOutConfigs.UpperLegRight);
        lSquashedBotConfig.Add(TheBotLoadOutConfigs.UpperRightArm);
        lSquashedBotConfig.Add(TheBotLoadOutConfigs.WeaponLeftArm);
        
        return lSquashedBotConfig;
    }
}

[Serializable()]
public class BotLoadOutConfigs
{
	public BotType BotRigType;

    public string Torso { get; set; }

    public string Head { get; set; }

    public string UpperRightArm { get; set; }

    public string UpperLeftArm { get; set; }

    public string LowerRightArm { get; set; }

    public string WeaponLeftArm { get; set; }

    public string ShoulderArmourLeft { get; set; }

    public string ShoulderArmourRight { get; set; }

    public string Pelvis { get; set; }

    public string UpperLegRight { get; set; }

    public string UpperLegLeft { get; set; }

    public string LowerLegRight { get; set; }

    public string LowerLegLeft { get; set; }

    public string FootRight { get; set; }

    public string FootLeft { get; set; }

    /// <summary>
    /// A shallow copy is enough for the slot strings, because strings are replaced rather than
    /// edited, so reassigning a slot on the copy leaves the original unchanged.
    /// </summary>
    public BotLoadOutConfigs Clone()
    {
        return (BotLoadOutConfigs)MemberwiseClone();
    }
}
// ---------------------------------------------
// BotAction - defines what actions bot instances can perform, their parameters, and their costs
// ---------------------------------------------

[Serializable()]
public class BotAction
{
    // --------------
    // Constructors
    // --------------

    public BotAction()
    { }

    /// <summary>
    /// Sets all three properties at once. The parameterless constructor leaves Name null and both
    /// numbers at zero.
    /// </summary>
    public BotAction(string name, int numParams, int actionPoints)
    {
        Name = name;
        NumParameters = numParams;
        ActionPoints = actionPoints;
    }

    // --------------
    // Properites
    // --------------

    public string Name { get; set; }
    public int NumParameters { get; set; }
    public int ActionPoints { get; set; }
}
