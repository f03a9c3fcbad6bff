/*
 * Runs player scripts through the base interpreter and turns each script error into an error label
 * and a marked line in the Dojo code editor. It also registers the game natives Move, Turn, Hack
 * and Sentry. Run resets the editor's error list and calls base.Run, which rebuilds the engine
 * through the overridden InitaliseJS. It then catches the first exception by type and converts its
 * 1-based program line to editor coordinates. HakitzuJSFunctions holds the callbacks bound to
 * those natives, and one userdata slot is passed by ref to every game registration.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TinyJS_Script;


public class HakitzuJSFunctions
{
	/// <summary>
	/// Passed by ref to every game native registration in InitaliseJS, so all of them share this
	/// one slot.
	/// </summary>
	public object					userdata; 
	public HakitzuJSController 		mOwner;

	public HakitzuJSFunctions (HakitzuJSController owner)
	{
		mOwner = owner;
	}

	public void JSMove(CScriptVar v, object userdata)
	{
	}
	
	public void JSTurn(CScriptVar v, object userdata)
	{
	}
	
	public void JSSentry(CScriptVar v, object userdata)
	{
	}
	
	public void JSHack(CScriptVar v, object userdata)
	{
	}
	
	public void JSWeaponStub(CScriptVar v, object userdata)
	{
	}

}

/// <summary>
/// Carries the overspent action-point amount in the inherited mNumberParameter, so Run reads that
/// field as an amount, not a parameter index; for example ("Move", 3) gives the message "Move
/// Overspent AP by 3".
/// </summary>
public class HakitziAPOverSpendException : GenericParameterException
{
	public HakitziAPOverSpendException(string functionName, int negativeAP) : base(functionName, negativeAP, functionName + " Overspent AP by " + negativeAP)
	{
	}
}

public class HakitzuJSController : JSController {
	
	protected HakitzuJSFunctions mHakFunctions;
    public bool mSyntaxPass = false;

	
	public override void Run(string program)
	{
		// A null editor interface skips the whole body, so the program is not executed at all.
		DojoCodeEditor editor = (DojoCodeEditor)CodeEditor.MainCodeEditor.CodeEditorInterface;
		
		if(editor != null)
		{
			// A new list per run drops error lines marked by an earlier run.
			editor.CodeEditorSetting.CurrentErrorList = new List<int>();
			int startOffset = editor.CodeEditorSetting.EditableLineStart - 1;
			
			try
			{	
				base.Run(program);
			}		
			catch
			(ParameterTypeException paramException)
			{
				// The label takes the 0-based program line (mLineNumber - 1), while the error list
				// below takes the editor line; each catch follows this same split.
				editor.SetErrorTextOnLabel(DojoCodeEditor.ErrorCode.DOJO_CODE_ERR_PARAM, paramException.mLineNumber -1, paramException.mFunctionName, paramException.mNumberOfArguments, paramException.mNumberOfWrongParameter, paramException.mTypeOfArg);
				editor.CodeEditorSetting.CurrentErrorList.Add(paramException.mLineNumber + startOffset);
			}
			catch 
			(NumberParsingException numberParsing)
			{
				editor.SetErrorTextOnLabel(DojoCodeEditor.ErrorCode.DOJO_CODE_ERR_PARAM, numberParsing.mLineNumber -1, string.Empty, 0, 0, string.Empty);
				editor.CodeEditorSetting.CurrentErrorList.Add(numberParsing.mLineNumber + startOffset);
			}
			catch
			(UnrecognisedFunctionException functionException)
			{
				editor.SetErrorTextOnLabel(DojoCodeEditor.ErrorCode.DOJO_CODE_ERR_FUNCTION, functionException.mLineNumber -1, functionException.mFunctionName, 0, 0, string.Empty);
				editor.CodeEditorSetting.CurrentErrorList.Add(functionException.mLineNumber + startOffset);
				
			}
			catch 
			(IllegalOperationException opException)
			{
				editor.SetErrorTextOnLabel(DojoCodeEditor.ErrorCode.DOJO_CODE_ERR_FUNCTION, opException.mLineNumber -1, string.Empty, 0, 0, string.Empty);
				editor.CodeEditorSetting.CurrentErrorList.Add(opException.mLineNumber + startOffset);
				
			}
			catch 
			(LoopException loopException)
			{
				editor.SetErrorTextOnLabel(DojoCodeEditor.ErrorCode.DOJO_CODE_ERR_FUNCTION, loopException.mLineNumber -1, string.Empty, 0, 0, string.Empty);
				editor.CodeEditorSetting.CurrentErrorList.Add(loopException.mLineNumber + startOffset);
				
			}
			catch 
			(UnsupportedOperationException opException)
			{
				editor.SetErrorTextOnLabel(DojoCodeEditor.ErrorCode.DOJO_CODE_ERR_FUNCTION, opException.mLineNumber -1, string.Empty, 0, 0, string.Empty);
				editor.CodeEditorSetting.CurrentErrorList.Add(opException.mLineNumber + startOffset);
			}
			catch 
			(TokenMismatchException tokenMismatch)
			{
				// Only the offending line is re-checked; indexing lines[mLineNumber - 1] requires
				// the reported line to lie between 1 and the number of lines in the program.
				string[] lines = program.Split('\n');
				editor.SyntaxEvaluation(lines[tokenMismatch.mLineNumber -1],tokenMismatch.mLineNumber + editor.GetEditorSettings().EditableLineStart- 1 );
				editor.CodeEditorSetting.CurrentErrorList.Add(tokenMismatch.mLineNumber + startOffset);
			}
			catch 
			(ParamTooLargeException numberException)
			{
				editor.SetErrorTextOnLabel(DojoCodeEditor.ErrorCode.DOJO_CODE_ERR_NUM_PARAM_TOO_LARGE, numberException.mLineNumber -1, numberException.mFunctionName, numberException.mNumberParameter, 0, string.Empty);
				editor.CodeEditorSetting.CurrentErrorList.Add(numberException.mLineNumber + startOffset);
			}
			catch 
			(NegativeParamException numberException)
			{
				editor.SetErrorTextOnLabel(DojoCodeEditor.ErrorCode.DOJO_CODE_ERR_NEGPARAM, numberException.mLineNumber -1, numberException.mFunctionName, numberException.mNumberParameter, 0, string.Empty);
				editor.CodeEditorSetting.CurrentErrorList.Add(numberException.mLineNumber + startOffset);
			}
			catch
			(HakitziAPOverSpendException apOverSpend)
			{
				// mNumberParameter holds the overspent amount here and is shown on the label as
				// the numeric detail.
				editor.SetErrorTextOnLabel(DojoCodeEditor.ErrorCode.DOJO_CODE_AP_OVER_SPEND, apOverSpend.mLineNumber -1, apOverSpend.mFunctionName, apOverSpend.mNumberParameter, 0, string.Empty);
				editor.CodeEditorSetting.CurrentErrorList.Add(apOverSpend.mLineNumber + startOffset);
			}
			catch(GenericParserException genericException)
			{
				//Just delegate to the syntax evaluation and get it to figure out what is wrong
                editor.CodeEditorSetting.CurrentErrorList.Clear();
                string[] lines = program.Split('\n');
                for (int i = 0;i < lines.Length; i++)
                {
                    int realLine = i + editor.GetEditorSettings().EditableLineStart;
                    if(!editor.SyntaxEvaluation(lines[i],realLine -1))
                    {
                        editor.CodeEditorSetting.CurrentErrorList.Add(realLine);
                    }
                }
			}
			catch (Exception genericException)
			{
				// Any other exception is only logged, so no editor line is marked for it.
				Debug.LogException(genericException);
			}
		}
	}
	
	
	
	protected override void InitaliseJS()
	{
		// The base call must come first because it replaces mJSEngine; natives added before it
		// would be lost with the old engine.
		base.InitaliseJS();
		mHakFunctions= new HakitzuJSFunctions(this);
		
		JSCallback jsMove = new JSCallback(mHakFunctions.JSMove);
		JSCallback jsTurn = new JSCallback(mHakFunctions.JSTurn);
		JSCallback jsHack = new JSCallback(mHakFunctions.JSHack);
		JSCallback jsSentry = new JSCallback(mHakFunctions.JSSentry);
		JSCallback jsWeapon = new JSCallback(mHakFunctions.JSWeaponStub);

		// Move and Turn share this list: the first argument sets only expected flags 32, and the
		// second sets flags 16 with both limits enabled, upper 20 and lower 0.
		List<JSArgumentDescriptor> argumentDescriptors = new List<JSArgumentDescriptor>();

		argumentDescriptors.Add(new JSArgumentDescriptor(32));
		argumentDescriptors.Add(new JSArgumentDescriptor(16 , true ,20 , true , 0));
		
		
		mJSEngine.addNative("function Move( direction, distance)", jsMove, ref mHakFunctions.userdata, argumentDescriptors);
		
		mJSEngine.addNative("function Turn( direction, number)", jsTurn, ref mHakFunctions.userdata, argumentDescriptors);
		
		// Hack and Sentry take no arguments and are registered without descriptors.
		mJSEngine.addNative("function Hack()", jsHack, ref mHakFunctions.userdata);
		mJSEngine.addNative("function Sentry()", jsSentry, ref mHakFunctions.userdata);
		
	}
}
