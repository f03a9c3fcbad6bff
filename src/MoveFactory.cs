/*
 * Turns a parsed code line into an executable function object. MoveFactory maps each registered
 * action name to a type name and builds the matching BaseFunction subclass. On that object,
 * Initialise reads the parameters and the action data, Verify normalises the direction, and
 * CalculateCardAPCost prices the function. GenerateCodeLine writes it back as text, and
 * GenerateSequenceElements expands it into sequence elements for a bot. A name must be registered
 * before Create can recognise it. The XmlInclude attributes let XML serialization handle the
 * derived types through BaseFunction references.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

#region BaseMoveCodes
/// <summary>
/// Used to create the derived function objects
/// Due to the ID at the end of these functions (Ex, Move1, Move2, Turn1, Turn2)
/// we can't simply just create using the name given to us from the string
/// so we need to register what names the user can use before creation
/// </summary>
public class MoveFactory
{
    /// <summary>
    /// A single shared instance, created on the first access to Get.
    /// </summary>
    private static MoveFactory sInstance = null;
    /// <summary>
    /// Keys are the action names that reach Create; values are type names matched by
    /// CreateFunction's switch.
    /// </summary>
    private Dictionary<string, string> mxRegistry = new Dictionary<string, string>();

    public static MoveFactory Get
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new MoveFactory();
            }
            return sInstance;
        }
    }

    public void Register(string xID, string xTypeName)
    {
        // Dictionary.Add throws ArgumentException on a duplicate key, so each ID can be registered
        // only once until Clear is called.
        mxRegistry.Add(xID, xTypeName);
    }

    public void Clear()
    {
        // After this, Create returns null for every name until names are registered again.
        mxRegistry.Clear();
    }

    public BaseFunction Create(StringInfo xStringInfo)
    {
        // The lookup uses actionName exactly, with the dictionary's default case-sensitive string
        // comparison.
        string xID = xStringInfo.actionName;
        string xTypeName = string.Empty;

        if (mxRegistry.TryGetValue(xID, out xTypeName))
        {
            // The resolved type is used only for this log check; construction goes through the
            // CreateFunction switch either way.
            Type type = Type.GetType(xTypeName);
            if (type == null)
            {
                Debug.LogError("Null Type !!!");
            }

            // Registered type names must match a case in CreateFunction, since Initialise is
            // called straight on its result.
            BaseFunction xFunction = CreateFunction(xTypeName);
            xFunction.Initialise(xStringInfo);
            return xFunction;
        }

        return null;
    }

    /// <summary>
    /// Maps a type name to a new instance through an explicit switch; any name without a case
    /// returns null.
    /// </summary>
    public static BaseFunction CreateFunction(string xTypeName)
    {
        BaseFunction xFunc = null;

        switch (xTypeName)
        {
            case "MoveCode":
                xFunc = new MoveCode();
                break;
            case "TurnCode":
                xFunc = new TurnCode();
                break;
            case "SentryCode":
                xFunc = new SentryCode();
                break;
            case "HackCode":
                xFunc = new HackCode();
                break;
            case "RangedAttackCode":
                xFunc = new RangedAttackCode();
                break;
            case "MeleeAttackCode":
                xFunc = new MeleeAttackCode();
                break;
            case "PunchCode":
                xFunc = new PunchCode();
                break;
            case "ChaintanaSlashCode":
                xFunc = new ChaintanaSlashCode();
                break;
            case "StrikeCode":
                xFunc = new StrikeCode();
                break;
            case "LaserAxeSwingCode":
                xFunc = new LaserAxeSwingCode();
                break;
            case "PowerSawCode":
                xFunc = new PowerSawCode();
                break;
            case "FlameThrowerCode":
                xFunc = new FlameThrowerCode();
                break;
            case "PounderSmashCode":
                xFunc = new PounderSmashCode();
                break;
            default:
                xFunc = null;
                break;
        }

        return xFunc;
    }
}

[System.Xml.Serialization.XmlInclude(typeof(MoveCode))]
[System.Xml.Serialization.XmlInclude(typeof(TurnCode))]
[System.Xml.Serialization.XmlInclude(typeof(PowerSawCode))]
[System.Xml.Serialization.XmlInclude(typeof(FlameThrowerCode))]
[System.Xml.Serialization.XmlInclude(typeof(PounderSmashCode))]
[System.Xml.Serialization.XmlInclude(typeof(StrikeCode))]
[System.Xml.Serialization.XmlInclude(typeof(LaserAxeSwingCode))]
[System.Xml.Serialization.XmlInclude(typeof(PunchCode))]
[System.Xml.Serialization.XmlInclude(typeof(ChaintanaSlashCode))]
[System.Xml.Serialization.XmlInclude(typeof(SentryCode))]
[System.Xml.Serialization.XmlInclude(typeof(HackCode))]
[System.Xml.Serialization.XmlInclude(typeof(AttackCode))]
public abstract class BaseFunction
{
    public string FunctionType = "NotSet"; //Used to pass to the execution system what type of function this is
    /// <summary>
    /// Defaults to one, so codes without a step count act as a single step.
    /// </summary>
    public int NumSteps = 1;
    public string CallingFunctionName;

    /// <summary>
    /// Filled from action data in Initialise and stays 0 when no action data is found.
    /// </summary>
    public int ActionPointsCost;
	
    public int LineNumber;
    /// <summary>
    /// Set only by the move and turn codes; their Verify turns unrecognised words into "Invalid".
    /// </summary>
    public string Direction;

    public string tab = "       "; //used for generating code lines

    protected BaseFunction()
    {
    }

    /// <summary>
    /// Implementations append their elements to the shared list rather than replacing it.
    /// </summary>
    public abstract void GenerateSequenceElements(BotState xBotState,
                                                  ref List<SequenceElement> xSequenceList);

    /// <summary>
    /// The base check does nothing; the move and turn codes override it to validate Direction.
    /// </summary>
    public virtual void Verify()
    {
        
    }

    public virtual void Initialise(StringInfo xInfo)
    {
        // The name as written by the player; GenerateCodeLine and PunchCode read it.
        CallingFunctionName = xInfo.actionName;

        CalletorAction xAction = DojoCodeEditor.GetActionData(xInfo.actionName);
        if (xAction != null)
        {
            ActionPointsCost = xAction.attackPoints;
        }
    }

    /// <summary>
    /// A CallingFunctionName of X produces the tab followed by X();.
    /// </summary>
    public virtual string GenerateCodeLine()
    {
        return tab + CallingFunctionName + "();";
    }

    public virtual BaseFunction Clone()
    {
        // Shallow copy: value fields are copied, and reference fields such as strings point to the
        // same objects.
        BaseFunction function = (BaseFunction) MemberwiseClone();

        return function;
    }

    public virtual int CalculateCardAPCost()
    {
        // The base cost is flat, whatever NumSteps holds; the move and turn codes multiply it.
        return ActionPointsCost;
    }

    /// <summary>
    /// One error element stands in for code that could not be turned into real actions.
    /// </summary>
    public void AddErrorSequenceElement(BotState xBotState, ref List<SequenceElement> xSequenceList)
    {
        ErrorSequenceElement xNew = new ErrorSequenceElement(xBotState);
        xSequenceList.Add(xNew);
    }
}
#endregion

#region Derivations

public class MoveCode : BaseFunction
{
    /// <summary>
    /// Accepted direction words, grouped by the kind of sequence element they produce.
    /// </summary>
    public static readonly List<string> MoveSidewaysStrings;
    public static readonly List<string> MoveForwardStrings;
    public static readonly List<string> MoveBackwardStrings;
    
    public const string CODE_FORWARD = "forward";
    public const string CODE_FORWARDS = "forwards";
    public const string CODE_BACK = "back";
    public const string CODE_BACKWARD = "backward";
    public const string CODE_BACKWARDS = "backwards";
    public const string CODE_RIGHT = "right";
    public const string CODE_LEFT = "left";

    /// <summary>
    /// Runs once before MoveCode is first used, so the lists are always filled when Verify or
    /// GenerateSequenceElements reads them.
    /// </summary>
    static MoveCode()
    {
        MoveSidewaysStrings = new List<string>() { CODE_RIGHT, CODE_LEFT };
        MoveForwardStrings = new List<string>() { CODE_FORWARD, CODE_FORWARDS };
        MoveBackwardStrings = new List<string>() { CODE_BACK, CODE_BACKWARD, CODE_BACKWARDS };
    }

    public MoveCode() : base()
    {
    }

    public override int CalculateCardAPCost()
    {
        int apCost = 0;
        // Cost scales per step: 3 steps at 2 points cost 6, and zero or negative steps cost
        // nothing.
        if (NumSteps > 0) { apCost = NumSteps * ActionPointsCost; }
        return apCost;
    }

    public override void Verify()
    {
        // Uses string ==, so matching is exact and case-sensitive: "Left" is a miss.
        bool directionMiss = true;
        foreach (string s in MoveForwardStrings)
        {
            if (Direction == s)
                directionMiss = false;
        }
        foreach (string s in MoveBackwardStrings)
        {
            if (Direction == s)
                directionMiss = false;
        }
        foreach (string s in MoveSidewaysStrings)
        {
            if (Direction == s)
                directionMiss = false;
        }
        
        // A direction already set to "Invalid" is left alone; any other unmatched value, including
        // null, becomes "Invalid".
        if (Direction != "Invalid")
        {
            if (directionMiss)
            {
                Direction = "Invalid";
            }
        }

        base.Verify();
    }

    public override void Initialise(StringInfo xInfo)
    {
        base.Initialise(xInfo);

        //Function specific inititialisation below
        int xOutValue = 0;
        // The parameters must have at least two entries. If the second is empty or not an integer,
        // Direction stays null and NumSteps stays 1.
        if (xInfo.parameters[1] == string.Empty ||
            !int.TryParse(xInfo.parameters[1], out xOutValue))
        {
            return;
        }

        Direction = DojoCodeEditor.ExtractParamFromEnclosedString(xInfo.parameters[0]);
        // Reached only after TryParse accepted the same string, so this conversion gives the value
        // already checked.
        NumSteps = System.Convert.ToInt32(xInfo.parameters[1]);
    }

    public override string GenerateCodeLine()
    {
        // For example, Direction "left" with 3 steps yields the tab, the name, then ("left", 3);.
        return tab + CallingFunctionName + "(\"" + Direction + "\", " + NumSteps + ");";
    }

    public override void GenerateSequenceElements(BotState xBotState,
                                                  ref List<SequenceElement> xSequenceList)
    {
        RunSequenceElement xNew = null;

        // Forward adds one RunSequenceElement that receives this function, and with it NumSteps,
        // instead of one element per step.
        if (MoveForwardStrings.Contains(Direction) && NumSteps > 0)
        {
            xNew = new RunSequenceElement(xBotState, this);
            xSequenceList.Add(xNew);
        }
        else if (MoveBackwardStrings.Contains(Direction) && NumSteps > 0)
        {
            // Backward and sideways add one element per step: "back" with 2 steps gives two
            // MoveBackwardSequenceElements.
            for (int i = 0; i < NumSteps; ++i)
            {
                MoveBackwardSequenceElement xBack = new MoveBackwardSequenceElement(xBotState);
                xSequenceList.Add(xBack);
            }
        }
        else if (MoveSidewaysStrings.Contains(Direction) && NumSteps > 0)
        {
            for (int i = 0; i < NumSteps; ++i)
            {
                MoveSidewaysSequenceElement xSideways = new MoveSidewaysSequenceElement(xBotState, Direction);
                xSequenceList.Add(xSideways);
            }
        }
        else
        {
            // A null or "Invalid" direction, or a step count of zero or less, adds one error
            // element.
            AddErrorSequenceElement(xBotState, ref xSequenceList);
        }
    }
}

public class TurnCode : BaseFunction
{
    /// <summary>
    /// Only "right" and "left" are valid turn directions.
    /// </summary>
    public static readonly List<string> TurnStrings;

    public const string CODE_RIGHT = "right";
    public const string CODE_LEFT = "left";

    static TurnCode()
    {
        TurnStrings = new List<string>() { CODE_RIGHT, CODE_LEFT };
    }

    public TurnCode()
        : base()
    {
    }

    public override int CalculateCardAPCost()
    {
        int apCost = 0;
        // Same pricing as MoveCode: 2 turns at 3 points cost 6.
        if (NumSteps > 0) { apCost = NumSteps * ActionPointsCost; }
        return apCost;
    }

    public override void Verify()
    {
        // Same exact-match rule as MoveCode.Verify, against TurnStrings only.
        bool directionMiss = true;
        foreach (string s in TurnStrings)
        {
            if (Direction == s)
                directionMiss = false;
        }
        if (Direction != "Invalid")
        {
            if (directionMiss)
            {
                Direction = "Invalid";
            }
        }
    }

    public override void Initialise(StringInfo xInfo)
    {
        base.Initialise(xInfo);

        //Function specific inititialisation below
        int xOutValue = 0;
        // Same parameter rule as MoveCode: a missing or non-integer count leaves Direction null
        // and NumSteps 1.
        if (xInfo.parameters[1] == string.Empty ||
            !int.TryParse(xInfo.parameters[1], out xOutValue))
        {
            return;
        }
        Direction = DojoCodeEditor.ExtractParamFromEnclosedString(xInfo.parameters[0]);
        NumSteps = System.Convert.ToInt32(xInfo.parameters[1]);
    }

    public override string GenerateCodeLine()
    {
        return tab + CallingFunctionName + "(\"" + Direction + "\", " + NumSteps + ");";
    }

    #region Sequence Element Generation

    public override void GenerateSequenceElements(BotState xBotState,
                                                  ref List<SequenceElement> xSequenceList)
    {
        // Both the step count and the direction are checked here; an "Invalid" direction
        // produces an error element.
        if (NumSteps > 0 && TurnStrings.Contains(Direction))
        {
            //Turn Sequence Element each valid step in the specified direction
            for (int i = 0; i < NumSteps; ++i)
            {
                // Each step turns once, so "right" with 2 steps adds two right-turn elements.
                TurnSequenceElement xNewTurn = new TurnSequenceElement(xBotState, Direction);
                xSequenceList.Add(xNewTurn);
            }
        }
        else
        {
            //If reached here, then there was a parse error
            AddErrorSequenceElement(xBotState, ref xSequenceList);
        }
    }

    #endregion
}

public class HackCode : BaseFunction
{
    /// <summary>
    /// Taken from the match config during Initialise, not from the code line.
    /// </summary>
    public int HackAmount; 

    public HackCode()
        : base()
    {
    }

    public override void Initialise(StringInfo xInfo)
    {
        base.Initialise(xInfo);
        FunctionType = "HackCode";

        HackAmount = DojoManager.Get.GetMatchConfig().HackAmount;
        // Replaces the cost base.Initialise took from action data, so a hack is priced by the
        // match config. DojoManager must already hold a match config.
        ActionPointsCost = DojoManager.Get.GetMatchConfig().HackAPCost;
    }

    public override void GenerateSequenceElements(BotState xBotState,
                                                  ref List<SequenceElement> xSequenceList)
    {
        // One hack element carries the configured amount.
        HackSequenceElement xNew = new HackSequenceElement(xBotState, HackAmount);
        xSequenceList.Add(xNew);
    }
}

public class SentryCode : BaseFunction
{
    public SentryCode() : base()
    {
    }

    public override void Initialise(StringInfo xInfo)
    {
        base.Initialise(xInfo);
        // Set after base.Initialise; a sentry takes no parameters and adds a single start element.
        FunctionType = "SentryCode";

    }


    public override void GenerateSequenceElements(BotState xBotState,
                                                  ref List<SequenceElement> xSequenceList)
    {
        SentryStartSequenceElement xNew = new SentryStartSequenceElement(xBotState);
        xSequenceList.Add(xNew);
    }
}

public class AttackCode : BaseFunction
{
    public AttackCode()
        : base()
    {
    }

    public override void Initialise(StringInfo xInfo)
    {
        base.Initialise(xInfo);

        // Looks up the action data a second time to read moveTypeName; FunctionType stays "NotSet"
        // if the action is unknown.
        CalletorAction xAction = DojoCodeEditor.GetActionData(xInfo.actionName);
        if (xAction != null)
        {
            FunctionType = xAction.moveTypeName;
        }
    }

    public override void GenerateSequenceElements(BotState xBotState,
                                                  ref List<SequenceElement> xSequenceList)
    {
        // A generic attack element; the weapon codes below override this with their own element
        // types.
        AttackSequenceElement xNew = new AttackSequenceElement(xBotState);
        xSequenceList.Add(xNew);
    }
}

/// <summary>
/// Adds nothing to AttackCode and serves as the base for the melee weapon codes.
/// </summary>
public class MeleeAttackCode : AttackCode
{
    public MeleeAttackCode()
        : base()
    {
    }
}

/// <summary>
/// Adds nothing to AttackCode; FlameThrowerCode derives from it.
/// </summary>
public class RangedAttackCode : AttackCode
{
    public RangedAttackCode()
        : base()
    {
    }
}

//Attack functions


public class PunchCode : MeleeAttackCode
{
    /// <summary>
    /// Set in Initialise from the calling name.
    /// </summary>
    public PowerGauntletSequenceElement.PunchType mxPunchType;

    public PunchCode() : base()
    {
        
    }

    public override void Initialise(StringInfo xInfo)
    {
        base.Initialise(xInfo);

        // Only the exact name "StrongPunch" gives a strong punch; any other punch name gives a
        // light one.
        if (CallingFunctionName == "StrongPunch")
            mxPunchType = PowerGauntletSequenceElement.PunchType.StrongPunch;
        else
            mxPunchType = PowerGauntletSequenceElement.PunchType.LightPunch;
    }

    public override void GenerateSequenceElements(BotState xBotState, ref List<SequenceElement> xSequenceList)
    {
        // One gauntlet element per call.
        PowerGauntletSequenceElement xNew = new PowerGauntletSequenceElement(xBotState);
        xSequenceList.Add(xNew);
    }
}

public class StrikeCode : MeleeAttackCode
{
    public StrikeCode() : base()
    {

    }

    public override void Initialise(StringInfo xInfo)
    {
        // Only passes through, so FunctionType still comes from AttackCode's action lookup.
        base.Initialise(xInfo);
    }

    public override void GenerateSequenceElements(BotState xBotState, ref List<SequenceElement> xSequenceList)
    {

        FistSequenceElement xNew = null;

        // A single fist element per call, with no parameters beyond the bot.
        xNew = new FistSequenceElement(xBotState);

        xSequenceList.Add(xNew);

    }

}
public class ChaintanaSlashCode : MeleeAttackCode
{
    public ChaintanaSlashCode() : base()
    {

    }

    public override void Initialise(StringInfo xInfo)
    {
        base.Initialise(xInfo);
    }

    public override void GenerateSequenceElements(BotState xBotState, ref List<SequenceElement> xSequenceList)
    {
        ChaintanaSequenceElement xNew = null;
        
        // A single chaintana element per call.
        xNew = new ChaintanaSequenceElement(xBotState);
               
        xSequenceList.Add(xNew);
        
    }

}
public class PounderSmashCode : MeleeAttackCode
{
    public PounderSmashCode()
        : base()
    {

    }

    public override void Initialise(StringInfo xInfo)
    {
        base.Initialise(xInfo);
    }

    public override void GenerateSequenceElements(BotState xBotState, ref List<SequenceElement> xSequenceList)
    {
        PounderSequenceElement xNew = null;

        // A single pounder element per call.
        xNew = new PounderSequenceElement(xBotState);

        xSequenceList.Add(xNew);

    }

}
/// <summary>
/// The only ranged weapon code here; the others derive from MeleeAttackCode.
/// </summary>
public class FlameThrowerCode : RangedAttackCode
{
    public FlameThrowerCode()
        : base()
    {

    }

    public override void Initialise(StringInfo xInfo)
    {
        base.Initialise(xInfo);
    }

    public override void GenerateSequenceElements(BotState xBotState, ref List<SequenceElement> xSequenceList)
    {
        FlameThrowerSequenceElement xNew = null;

        // A single flamethrower element per call.
        xNew = new FlameThrowerSequenceElement(xBotState);

        xSequenceList.Add(xNew);

    }

}
public class LaserAxeSwingCode : MeleeAttackCode
{
    public LaserAxeSwingCode()
        : base()
    {

    }

    public override void Initialise(StringInfo xInfo)
    {
        base.Initialise(xInfo);
    }

    public override void GenerateSequenceElements(BotState xBotState, ref List<SequenceElement> xSequenceList)
    {
        LaserAxeSequenceElement xNew = null;

        // A single laser axe element per call.
        xNew = new LaserAxeSequenceElement(xBotState);

        xSequenceList.Add(xNew);

    }
}

public class PowerSawCode : MeleeAttackCode
{
    public PowerSawCode()
        : base()
    {

    }

    public override void Initialise(StringInfo xInfo)
    {
        base.Initialise(xInfo);
    }

    public override void GenerateSequenceElements(BotState xBotState, ref List<SequenceElement> xSequenceList)
    {
        PowerSawSequenceElement xNew = null;

        // A single power saw element per call.
        xNew = new PowerSawSequenceElement(xBotState);

        xSequenceList.Add(xNew);
    }
}
#endregion
