/*
 * Describes callable actions and their typed arguments, either built directly or copied from a
 * WeaponFunction, where each WeaponFunctionArg becomes a CalletorArgument that holds its type as a
 * string. A CalletorArgument turns that string back into a System.Type on demand. It can check
 * whether a value has exactly that type and, when it has a list of allowed values, whether the
 * value is one of them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


[Serializable]
public class CalletorAction
{
	public string moveTypeName = string.Empty;

    public string name;
    public int attackPoints;

    public bool checkAvailability;

    public TypeOfWeapon weaponType;
    public int weaponTypeIndex = -1;
    public FunctionType functionType;
    public List<CalletorArgument> argList = new List<CalletorArgument>();


	public CalletorAction()
	{
	}
	public CalletorAction(string xName)
	{
		name = xName;
	}
	public CalletorAction(string xName, List<CalletorArgument> xArgList)
	{
		name = xName;
		argList = xArgList;
	}
	public CalletorAction(string xName, bool bCheckAvailability, List<CalletorArgument> xArgList)
	{
        name = xName;
        argList = xArgList;
		checkAvailability = bCheckAvailability;
	}

    /// <summary>
    /// Copies the function name, action point cost and move type name, then adds one argument per
    /// function arg in the same order; weaponType, functionType and checkAvailability keep their
    /// defaults.
    /// </summary>
    public CalletorAction(WeaponFunction xWeaponFunc)
    {
        name = xWeaponFunc.FunctionName;
        attackPoints = xWeaponFunc.ActionPointCost;
		moveTypeName = xWeaponFunc.MoveTypeName;

        foreach (WeaponFunctionArg arg in xWeaponFunc.FunctionArgs)
        {
            CalletorArgument argument = new CalletorArgument(arg);
            argList.Add(argument);
        }
    }
}

[Serializable]
public class CalletorArgument
{
    public string typeString;

    /// <summary>
    /// Resolved on every read with Type.GetType, which returns null when the stored name is not
    /// found, as with a non-assembly-qualified name from an assembly other than the calling one or
    /// mscorlib.
    /// </summary>
    public System.Type Type {
        get {
            return System.Type.GetType(typeString);
        }
    }

    public string name;
    public List<object> validArgumentList = new List<object>();

	public CalletorArgument()
	{
	}
	public CalletorArgument(System.Type xType, string xName)
	{
        typeString = xType.ToString();
        name = xName;
	}
	public CalletorArgument(System.Type xType, string xName, List<object> xValidArgList)
	{
        typeString = xType.ToString();
		name = xName;
		validArgumentList = xValidArgList;
	}

    public CalletorArgument(WeaponFunctionArg xWeaponFuncArg)
    {
        typeString = xWeaponFuncArg.TypeOfArg.ToString();
        name = xWeaponFuncArg.ParameterName;
    }

	/// <summary>
	/// xObj must not be null, since GetType is called on it, and the type test is an exact match,
	/// so a derived type fails. Allowed values are compared with object.Equals, so a boxed 3
	/// matches an allowed boxed 3; the loop keeps running after a match.
	/// </summary>
	private bool IsValidArgument(object xObj)
	{
		bool bValid = false;
		//To determine if it is a valid argument, we will first compare the type of the object provided with the "Type" of the argument
		if (xObj.GetType().Equals(Type))
		{
			//if "validArgumentList" contains no entries, then any argument of type "Type" is valid
			if (validArgumentList.Count > 0)
			{
				//if "validArgumentList" contains entries, only those entries are valid
				foreach (object objTemp in validArgumentList)
				{
					if (object.Equals(objTemp, xObj))
						bValid = true;
				}
			}
			else
			{
				bValid = true;
			}
		}
		return bValid;
	}
}

public class StringInfo
{
    public string actionName;
    public List<string> parameters;
    public int numberParameters;
    public int LineNumber;
}
