/*
 * Wraps a CTinyJS interpreter in a MonoBehaviour. Run builds a fresh engine on each call through
 * InitaliseJS and then executes the program text, so nothing defined by an earlier run survives.
 * The file also defines the per-argument descriptors for natives and the exception types rooted at
 * JSException, which subclasses catch by type to report errors. JSFunctions backs the print, cls
 * and Object.dump natives and gathers printed text in a StringBuilder that is mirrored to an
 * optional UI label.
 */
using UnityEngine;
using System;
using TinyJS_Script;
using System.Text;

/// <summary>
/// Describes what one native argument expects: flags plus an upper and a lower limit, each limit
/// enabled only by its Use flag; a constructor that skips a field leaves it at 0 or false.
/// </summary>
public class JSArgumentDescriptor
{
	public int		mExpectedFlags;
	public bool		mUseUpperLimit;
	public int		mUpperLimit;
	public bool		mUseLowerLimit;
	public int		mLowerLimit;

	
	public JSArgumentDescriptor (bool useUpperLimit, int upperLimit, bool useLowerLimit, int lowerLimit)
	{
		mUseUpperLimit = useUpperLimit;
		mUpperLimit = upperLimit;
		mUseLowerLimit = useLowerLimit;
		mLowerLimit = lowerLimit;
	}
	
	public JSArgumentDescriptor (int expectedFlags)
	{
		mExpectedFlags = expectedFlags;
	}
	
	public JSArgumentDescriptor (int expectedFlags, bool useUpperLimit, int upperLimit, bool useLowerLimit, int lowerLimit)
	{
		mExpectedFlags = expectedFlags;
		mUseUpperLimit = useUpperLimit;
		mUpperLimit = upperLimit;
		mUseLowerLimit = useLowerLimit;
		mLowerLimit = lowerLimit;
	}

}
public class JSController : MonoBehaviour
{
	
	protected CTinyJS					mJSEngine;
	protected JSFunctions				mJSFunctions;
	
	public virtual void Run(string program)
	{	
		// Called before every execution, so each run starts with a new engine and freshly
		// registered natives.
		InitaliseJS();
		
		// Script errors thrown here are not caught in this class and reach the caller;
		// HakitzuJSController relies on that to catch them by type.
		mJSEngine.execute(program);
	}
	
	protected virtual void InitaliseJS()
	{	
		JavaScriptSettings settings = new JavaScriptSettings();
		settings.mCalletorLintEnabled = true;
		mJSEngine = null;
		mJSEngine = new CTinyJS(settings);
		
		// Created with no console label, so the print native registered below shows its text on no
		// label.
		mJSFunctions = new JSFunctions(null);
		JSCallback jsPrint = new JSCallback(mJSFunctions.JSPrint);
		JSCallback jsClear = new JSCallback(mJSFunctions.JSClear);
		JSCallback jsDump = new JSCallback(mJSFunctions.JSDump);
		
		// All three base natives receive the same userdata slot by ref.
		mJSEngine.addNative("function print(text)", jsPrint, ref mJSFunctions.userdata);
		
		mJSEngine.addNative("function cls()", jsClear, ref mJSFunctions.userdata);
		
		mJSEngine.addNative("function Object.dump()", jsDump, ref mJSFunctions.userdata);
	}
}

/// <summary>
/// HakitzuJSController reads no line from this type and re-checks every program line instead.
/// </summary>
public class GenericParserException : JSException
{
	public GenericParserException(string message) : base(message)
	{
	}
}

public class ParamTooLargeException : GenericParameterException
{
	/// <summary>
	/// Message example: ("Turn", 2) gives "Turn Parameter 2 is too big".
	/// </summary>
	public ParamTooLargeException(string functionName, int parameterNumber) : base(functionName,parameterNumber,functionName + " Parameter " +  parameterNumber + " is too big")
	{
	}
}

public class NegativeParamException : GenericParameterException
{
	public NegativeParamException(string functionName, int parameterNumber) : base(functionName, parameterNumber, functionName + " Parameter " +  parameterNumber + " is Negative")
	{
	}
}

/// <summary>
/// Base for errors tied to a function and a number; the number is a parameter index for the
/// too-large and negative cases but an action-point amount for the overspend subclass.
/// </summary>
public class GenericParameterException : JSException
{
	public string mFunctionName;
	public int mNumberParameter; 
	public GenericParameterException(string functionName, int numberParameter,string message) : base(message)
	{
		mFunctionName = functionName;
		mNumberParameter = numberParameter;
	}
}

/// <summary>
/// Keeps the received and expected tokens, but HakitzuJSController's catch uses only the line
/// number to choose which line to re-check.
/// </summary>
public class TokenMismatchException : JSException
{
	public string mGotTokenID;
	public string mGotTokenString;
	public string mExpectedToken;
	public TokenMismatchException(string gotTokenID, string gotTokenString, string expectedToken): base("Got token " + gotTokenID + " String " + gotTokenString + " expected token " + expectedToken )
	{
		mGotTokenID = gotTokenID;
		mGotTokenString = gotTokenString;
		mExpectedToken = expectedToken;
	}
}

public class UnsupportedOperationException : JSException
{
	public string mOperator;
	public string mType;
	public UnsupportedOperationException( string xOperator, string type) : base(xOperator + " Operator unsupported in " + type + " Type")
	{
		mOperator = xOperator;
		mType = type;
	}

}

public class LoopException : JSException
{
	public string mLoopType;
	/// <summary>
	/// Message example: loopType "for" gives "for Max Loop iterations exceeded ".
	/// </summary>
	public LoopException( string loopType): base(loopType + " Max Loop iterations exceeded ")
	{
		mLoopType = loopType;
	}
	
}

public class IllegalOperationException : JSException
{
	public IllegalOperationException(string message) : base(message)
	{
	}
}

public class UnrecognisedFunctionException : JSException
{
	public string mFunctionName;
	public UnrecognisedFunctionException( string functionName): base(" Unrecognised function call " + functionName)
	{
		mFunctionName = functionName;
	}
}

public class ParameterTypeException : JSException
{
	public string mFunctionName = string.Empty;
	public int mNumberOfArguments;
	public int mNumberOfWrongParameter;
	public string mTypeOfArg = string.Empty;
	public ParameterTypeException(string functionName, int numberOfArguments, int numberOfWrongParameter , string typeOfArgument) : base( functionName + "expects " + numberOfArguments + " Argument number " +numberOfWrongParameter + "of type " + typeOfArgument)
	{
		mFunctionName = functionName;
		mNumberOfArguments = numberOfArguments;
		mNumberOfWrongParameter = numberOfWrongParameter;
		mTypeOfArg = typeOfArgument;
	}
}

/// <summary>
/// The variable data stays private here; the catch in HakitzuJSController uses only the line
/// number.
/// </summary>
public class NumberParsingException : JSException
{
	string mVarData;

	public NumberParsingException (string varData, string message) : base(message)
	{
		mVarData = varData;
	}

}

/// <summary>
/// Every script error type in this program derives from this class, and through it from the
/// engine's script exception type.
/// </summary>
public class JSException : CTinyJS.CScriptException
{
	public string					mDebugMessage;
	
	public JSException()
	{
	}
	
	public JSException(string message)
	: base(message)
	{
	}
	
	public JSException(string message, Exception inner)
	: base(message,inner)
	{
	}
}
public class JSExecution : MonoBehaviour
{
	void Initialise()
	{
		
	}
	void Start()
	{
		
	}
}
/// <summary>
/// Callbacks for the base natives; printed text builds up in stringBuilder until cls replaces it.
/// </summary>
public class JSFunctions
{
	public object					userdata; 
	public StringBuilder			stringBuilder;
	//Debug
	private UILabel					mConsoleLabel;
	
	/// <summary>
	/// A null label is allowed and leaves mConsoleLabel unset; the builder is created in every
	/// case.
	/// </summary>
	public JSFunctions (UILabel consoleLabel)
	{
		if (consoleLabel != null)
		{
			mConsoleLabel = consoleLabel;
		}
			
		stringBuilder = new StringBuilder();
	}
	
	
	/// <summary>
	/// Reads the script's "text" argument, appends it as a new line and redraws the label with all
	/// text so far, so print("a") then print("b") shows "a" and "b" on separate lines; without a
	/// label nothing is stored.
	/// </summary>
	public void JSPrint(CScriptVar v, object userdata)
	{
		string outputString = v.getParameter("text").getString();
		if (mConsoleLabel != null)
		{
			stringBuilder.AppendLine(outputString);
			if (mConsoleLabel != null)
			{
			mConsoleLabel.text = string.Empty;
			mConsoleLabel.text = stringBuilder.ToString();
			}
		}

	}
	
	/// <summary>
	/// Swaps in a new builder, so prints after cls start from empty text even when there is no
	/// label.
	/// </summary>
	public void JSClear(CScriptVar v, object userdata)
	{
		if (mConsoleLabel != null)
		{
			mConsoleLabel.text = string.Empty;
		}
		stringBuilder = new StringBuilder();
	}
	
	public void JSDump(CScriptVar v, object userdata)
	{
	}
	
}
