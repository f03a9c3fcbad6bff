/*
 * Validates the player's typed bot code line by line, turns valid lines into move objects, and
 * shows a bot's moves or its stored error text in the editor. OnSubmit drives the flow:
 * SetCurrentErrorList runs SyntaxEvaluation on each editable line, which splits a statement into
 * action name and parameters, checks them through ValidActionCall against the actions registered
 * for the selected bot, and records a StringInfo for each valid line. OnSubmit then builds moves
 * through MoveFactory, hands them to DojoManager and flags lines that overspend action points. The
 * action lists are static and shared: DeserialiseActionList loads the defaults and SetupActionList
 * adds weapon actions whenever a bot is selected. SetCodeEditor must come before Initialise, which
 * writes the coding style into the editor, and Initialise must come before any parsing.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using Object = UnityEngine.Object;

/// <summary>
/// Parsing and additions to editable box near the User Interface
/// </summary>
public class DojoCodeEditor : ICodeEditor
{
    #region UIVariables
    K_UIInput mUIInput;
    private TextAsset mCodeEditorText;
    /// <summary>
    /// Parsed action records for the lines that passed SyntaxEvaluation in the current pass;
    /// cleared at the start of SetCurrentErrorList and read by OnSubmit to create moves.
    /// </summary>
    private List<StringInfo> mStringInfoList;
    private CodeEditorSettings mCodeEditorSettings;
    /// <summary>
    /// Scratch list reused by SyntaxEvaluation: cleared for every line, filled by ValidActionCall,
    /// then copied into that line's StringInfo, so no StringInfo shares it.
    /// </summary>
    private List<string> mParameterList;
    private string mCodeString;
    /// <summary>
    /// Holds the raw editor text of the last failed submit; while it is non-empty,
    /// GetEditorStringFromCodeFunction returns empty strings instead of generated lines.
    /// </summary>
    private string mTempErrorCode;
    List<CodeLine> mCodeLineList;
    /// <summary>
    /// Identifies the bot whose edited move set OnSubmit sends to DojoManager.
    /// </summary>
    int mBotId;
    /// <summary>
    /// Collects each evaluated editable line's raw text during SetCurrentErrorList; OnSubmit
    /// replaces it on each call and stores its text as the bot's error code when validation fails.
    /// </summary>
    StringBuilder mBuilder;
    CodeEditor mCodeEditor;

    public string TempErrorCode { get => mTempErrorCode; set => mTempErrorCode = value; }
    public string CodeString { get => mCodeString; set => mCodeString = value; }
    public CodeEditorSettings CodeEditorSetting { get => mCodeEditorSettings; set => mCodeEditorSettings = value; }
    #endregion

    /// <summary>
    /// Default actions loaded by DeserialiseActionList; static, so shared by every instance, and
    /// the base that SetupActionList rebuilds from.
    /// </summary>
    public static List<CalletorAction> mxOverallActionList = new List<CalletorAction>();
    /// <summary>
    /// Actions usable by the selected bot, defaults plus its weapon functions, searched by
    /// GetActionData; rebuilt by SetupActionList and emptied by DeserialiseActionList.
    /// </summary>
    public static List<CalletorAction> mxActionList = new List<CalletorAction>();

    public delegate void EventHandler(object sender, EventArgs e);

    /// <summary>
    /// Raised only from OnSubmit, after the code has passed validation and the action point check.
    /// </summary>
    public event DojoCodeEditor.EventHandler LineEdited;

    #region Events

    private void OnLineEdited()
    {
        if (null != LineEdited)
            LineEdited(this, new EventArgs());
    }
    #endregion

    /// <summary>
    /// SetErrorTextOnLabel passes each member's name to TextManager as the text key, so renaming a
    /// member changes which message is found; the switch there decides how many format arguments
    /// each message receives.
    /// </summary>
    public enum ErrorCode
    {
        DOJO_CODE_TEXT_AFTER_END_BRACKET = 0,
        DOJO_CODE_TEXT_AFTER_SEMI_COLON,
        DOJO_CODE_ERR_SEMI_COLON,
        DOJO_CODE_NO_SEMI_COLON,
        DOJO_CODE_ERR_NO_FUNCTION,
        DOJO_CODE_ERR_FUNCTION,
        DOJO_CODE_ERR_MISSING_OPEN_BRACKETS,
        DOJO_CODE_ERR_MISSING_CLOSE_BRACKETS,
        DOJO_CODE_ERR_NUM_PARAM,
        DOJO_CODE_ERR_PARAM,
        DOJO_CODE_NO_PARAM,
        DOJO_CODE_INVALID_PARAM,
        DOJO_CODE_ERR_NUM_PARAM_TOO_LARGE,
        DOJO_CODE_ERR_NEGPARAM,
        DOJO_CODE_PARENTHESIS_MISMATCH,
        DOJO_CODE_AP_OVER_SPEND,
        DOJO_CODE_ERR_PARAM_SHOULD_BE_NUMBER,
    };

    public int BotID
    {
        get { return mBotId; }
        set { mBotId = value; }
    }

    /// <summary>
    /// Set the code editor
    /// </summary>
    public void SetCodeEditor(CodeEditor theEditor)
    {
        mCodeEditor = theEditor;
    }

    /// <summary>
    /// For a new bot selected
    /// </summary>
    /// <param name="botState"></param>
    /// <param name="typeLastFunction"></param>
    public void NewBotSelected(BotState botState, bool typeLastFunction)
    {
        // The editor is made writable and cleared for every selection; read-only is applied again
        // below only for a dead bot or a bot owned by another player.
        CodeEditorSetting.ReadOnly = false;
        mCodeEditor.ApplySettings(CodeEditorSetting);
        ClearEditor(false);
        OutputCodeEditor.Get.ShowRespawnWarning(false, 0);
        // A dead bot gets an empty, read-only editor with its respawn counter and returns before
        // the submit at the end.
        if (!botState.Alive)
        {
            List<BaseFunction> aFunctions = new List<BaseFunction>();
            InitialiseEditorStringsFromBotMoveFunctions(aFunctions, false);
            OutputCodeEditor.Get.ShowRespawnWarning(true, botState.RespawnCounter);
            CodeEditorSetting.ReadOnly = true;
            mCodeEditor.ApplySettings(CodeEditorSetting);
            return;
        }

        // The error flag is read from DojoManager's selected bot, not from the botState argument.
        // Without an error the editor shows one generated line per move; with one it replays, line
        // for line, the raw text stored by the failed OnSubmit.
        if (!DojoManager.Get.SelectedBotState.HasError)
        {
            // Cleared before generating lines, since GetEditorStringFromCodeFunction returns empty
            // strings while it holds text.
            mTempErrorCode = string.Empty;
            InitialiseEditorStringsFromBotMoveFunctions(botState.GetBotMoves(), typeLastFunction);
        }
        else
        {
            OutputCodeEditor.Get.ShowCoreInfoPanel(false);
            int iCounter = 0;
            foreach (string sLine in GetEditorText(DojoManager.Get.SelectedBotState.ErrorCode))
            {
                mCodeEditor.SetCodeForLine(sLine, iCounter, false);
                iCounter++;
            }
        }

        if (botState.Player != DojoManager.Get.aMatchDataDoNotUse.CurrentPlayerId)
        {
            CodeEditorSetting.ReadOnly = true;
            mCodeEditor.ApplySettings(CodeEditorSetting);
        }
        // Re-validates what was just written so the error list, moves and panels match the
        // displayed code, also for a read-only bot.
        OnSubmit();
    }

    /// <summary>
    /// for a new core selected
    /// </summary>
    /// <param name="playerCore"></param>
    public void NewCoreSelected(PlayerCore playerCore)
    {
        ClearEditor(true);
        CodeEditorSetting.ReadOnly = true;
        mCodeEditor.ApplySettings(CodeEditorSetting);
    }

    /// <summary>
    /// Set new text on the editable code label.
    /// </summary>
    /// <param name="functions"></param>
    private void InitialiseEditorStringsFromBotMoveFunctions(List<BaseFunction> functions, bool typeLastFunction)
    {
        int iCounter = 0;
        mCodeEditor.EndTyping();
        string baseFunctionString = string.Empty;
        foreach (BaseFunction auxBaseFunction in functions)
        {
            baseFunctionString = GetEditorStringFromCodeFunction(auxBaseFunction, iCounter);
            mCodeEditor.SetCodeForLine(baseFunctionString, iCounter, typeLastFunction && iCounter == functions.Count - 1);
            iCounter++;
        }

    }

    /// <summary>
    /// Joins generated lines with a newline and adds none after the last: moves A and B give A,
    /// newline, B. An empty list gives an empty string.
    /// </summary>
    private string GetSourceFromFunctions(List<BaseFunction> functions)
    {
        string baseFunctionString;
        string SourceString = string.Empty;

        for (int iIndex = 0; iIndex < functions.Count; iIndex++)
        {
            baseFunctionString = GetEditorStringFromCodeFunction(functions[iIndex], iIndex);
            SourceString += baseFunctionString;
            if (iIndex < functions.Count - 1)
            {
                SourceString += "\n";
            }
        }
        return SourceString;

    }

    public void SetListUILabels(IList<UILabel> labels)
    {
        // this actually isn't required anymore.
    }

    public void SetupActionList(BotState selectedBotState)
    {
        // clear available actions
        CodeEditorSetting.AvailableActionList.Clear();
        // All three registries are rebuilt together, so the names the editor accepts, the names
        // MoveFactory can create and the entries GetActionData finds stay the same set. Defaults
        // come first, then the main weapon's functions, then the right-hand weapon's if one is
        // present; a name present twice resolves to its first entry in GetActionData.
        MoveFactory.Get.Clear();
        mxActionList.Clear();
        // add default ones back
        foreach (CalletorAction auxFunctionData in mxOverallActionList)
        {
            CodeEditorSetting.AvailableActionList.Add(auxFunctionData.name);
            MoveFactory.Get.Register(auxFunctionData.name, auxFunctionData.moveTypeName);
            mxActionList.Add(auxFunctionData);
        }

        // add weapon ones for bot
        foreach (WeaponFunction auxFunctionData in selectedBotState.Weapon.WeaponFunctions)
        {
            CalletorAction aCalletorAction = new CalletorAction(auxFunctionData);
            if (aCalletorAction != null)
            {
                CodeEditorSetting.AvailableActionList.Add(aCalletorAction.name);
                MoveFactory.Get.Register(aCalletorAction.name, aCalletorAction.moveTypeName);
                mxActionList.Add(aCalletorAction);
            }
        }

        if (selectedBotState.RightHandWeapon != null)
        {
            // add weapon ones for bot
            foreach (WeaponFunction auxFunctionData in selectedBotState.RightHandWeapon.WeaponFunctions)
            {
                CalletorAction aCalletorAction = new CalletorAction(auxFunctionData);
                if (aCalletorAction != null)
                {
                    CodeEditorSetting.AvailableActionList.Add(aCalletorAction.name);
                    MoveFactory.Get.Register(aCalletorAction.name, aCalletorAction.moveTypeName);
                    mxActionList.Add(aCalletorAction);
                }
            }
        }
    }

    private void OnBotSelected(object sender, BotSelectedArgs e)
    {
        // Keeps the available actions in step with the newly selected bot's weapons.
        SetupActionList(e.BotState);
    }

    private void OnDisable()
    {
        // Undoes the subscription made in Initialise.
        DojoManager.Get.BotSelected -= OnBotSelected;
    }

    public void Initialise()
    {
        // Subscribes before anything else, so the handler is attached even when the settings asset
        // is missing and the method returns early.
        DojoManager.Get.BotSelected += OnBotSelected;

        mStringInfoList = new List<StringInfo>();
        mTempErrorCode = new string(string.Empty.ToCharArray());
        mParameterList = new List<string>();
        OutputCodeEditor.Get.HideErrorPanel();
        OutputCodeEditor.Get.ShowCoreInfoPanel(false);
        OutputCodeEditor.Get.ShowDebugPanel(true);

        mCodeEditorText = Resources.Load<TextAsset>("Javascript");
        string sSettingsFileName = "JavascriptSettings";
        TextAsset auxSettingsFile = Resources.Load<TextAsset>(sSettingsFileName);
        // Without the settings asset the method stops here, leaving CodeEditorSetting unset and
        // skipping the action list and coding style.
        if (null == auxSettingsFile)
        {
            return;
        }
        mCodeEditorSettings = Serialization.DeserialiseFromTextAsset<CodeEditorSettings>(auxSettingsFile);
        // Must follow the settings load, because DeserialiseActionList clears CodeEditorSetting's
        // action list.
        DeserialiseActionList();
        if( DojoManager.Get)
        {
            // mCodeEditor must already have been set through SetCodeEditor by this point.
            mCodeEditor.PlayerCodingStyle  = DojoManager.Get.GetCodingStyle();
        }
    }

    public string[] GetEditorText()
    {
        // Splits on the newline character only, so text with carriage-return line endings leaves a
        // trailing carriage return on each line.
        return mCodeEditorText.text.Split("\n"[0]);
    }

    public string[] GetEditorText(string text)
    {
        // Used by NewBotSelected to replay stored error text line by line.
        return text.Split("\n"[0]);
    }

    public CodeEditorSettings GetEditorSettings()
    {
        return CodeEditorSetting;
    }

    /// <summary>
    /// Removes quotes from strings, E.G. turns "Text" into Text
    /// also trims and brings all to lowercase
    /// </summary>
    /// <param name="s"></param>
    /// <returns>converted string - defaults to input string</returns>
    public static string ExtractParamFromEnclosedString(string s)
    {
        // Outer whitespace is trimmed first, then every leading and trailing quote is removed, not
        // only one pair: a padded "Go" becomes go, and ""x"" becomes x. Spaces between the quotes
        // and the text stay.
        char xC34 = '"';
        string sReturn = s.Trim();
        sReturn = sReturn.TrimEnd(xC34);
        sReturn = sReturn.TrimStart(xC34);
        sReturn = sReturn.ToLower();
        return sReturn;
    }

    /// <summary>
    /// Parse the code in the editable text, and identify the command and the parameters
    /// </summary>
    public void OnSubmit()
    {
        // A fresh builder for each submit; SetCurrentErrorList appends the editable lines to it.
        mBuilder = new StringBuilder();
        BotState botState = DojoManager.Get.SelectedBotState;
        SetCurrentErrorList();
        // A syntax error stops the submit before any move is built. The raw text is saved on the
        // bot so NewBotSelected can show it again, and the moves held by DojoManager are not
        // updated.
        if (CodeEditorSetting.CurrentErrorList.Count != 0)
        {
            botState.ErrorCode = mBuilder.ToString();
            botState.HasError = true;
            mTempErrorCode = new string(mBuilder.ToString().ToCharArray());
            return;
        }

        List<BaseFunction> auxFunctionList = new List<BaseFunction>();
        // mStringInfoList holds only lines that passed SyntaxEvaluation; lines for which
        // MoveFactory returns null are dropped, and each created move keeps its editor line number
        // for error reporting.
        foreach (StringInfo auxStringInfo in mStringInfoList)
        {
            BaseFunction aux = MoveFactory.Get.Create(auxStringInfo);
            if (null != aux)
            {
                auxFunctionList.Add(aux);
                aux.LineNumber = auxStringInfo.LineNumber;
            }
        }

        // Collects the editor line numbers flagged for overspending.
        List<int> xByteList = new List<int>();
        // Moves are pushed before the overspend check, so DojoManager holds the edited set even
        // when lines are then flagged.
        DojoManager.Get.UpdateEditedMoveSet(BotID, auxFunctionList, mCodeEditor.GatherEditorCode());

        // Walks the moves from last to first, starting from the total spend and subtracting each
        // move's cost after checking it, so a line is flagged while the spend up to and including
        // it is still at or above the available points. Example: costs 4, 4, 4 with 8 available:
        // 12 flags the third line, 8 flags the second, 4 leaves the first, and SetErrorTextOnLabel
        // runs for the third line, then the second.
        if (DojoManager.Get.ActionPointsOverspent())
        {
            botState.HasError = false;
            mTempErrorCode = string.Empty;
            int iTotalUsedAp = (int)DojoManager.Get.GetCurrentActionPointSpend();
            for (int iIndex = auxFunctionList.Count - 1; iIndex >= 0; iIndex--)
            {
                if (iTotalUsedAp >= DojoManager.Get.GetAvailableActionPoints())
                {

                    SetErrorTextOnLabel(ErrorCode.DOJO_CODE_AP_OVER_SPEND, auxFunctionList[iIndex].LineNumber, string.Empty, 0, 0, string.Empty);
                    xByteList.Add(auxFunctionList[iIndex].LineNumber);
                }

                iTotalUsedAp -= auxFunctionList[iIndex].CalculateCardAPCost();
            }

            // Lines were added from last to first, so the final entry is the earliest flagged
            // line; the loop adds only that one to CurrentErrorList and stops. In the example
            // above that is the second line.
            int iIndexFirstOffendingLine = xByteList.Count - 1;
            while (iIndexFirstOffendingLine >= 0)
            {
                CodeEditorSetting.CurrentErrorList.Add(xByteList[iIndexFirstOffendingLine]);
                break;

            }
        }
        else
        {
            // No syntax error and no overspend: clears the error state, restores the debug panel
            // and raises LineEdited.
            botState.HasError = false;
            mTempErrorCode = string.Empty;
            OutputCodeEditor.Get.HideErrorPanel();
            OutputCodeEditor.Get.ShowDebugPanel(true);
            OnLineEdited();
        }


    }
    public void ResetEditor()
    {
        mCodeEditor.ClearEditableText();
        CodeEditorSetting.CurrentErrorList.Clear();
        // A challenge being loaded has no bot selected yet: its text is cleared, nothing more.
        if (DojoManager.Get.SelectedBotState == null)
        {
            return;
        }
        // No line has been tapped yet when CodeFinger reset comes first.
        if (mCodeEditor.CurrentLabel != null)
        {
            mCodeEditor.ChangeLabel(mCodeEditor.CurrentLabel);
        }
        // Submits whatever text remains after the clear, so the bot's moves in DojoManager follow
        // the reset editor.
        OnSubmit();
        OutputCodeEditor.Get.HideErrorPanel();
        OutputCodeEditor.Get.ShowCoreInfoPanel(false);
        OutputCodeEditor.Get.ShowDebugPanel(true);
        // In CodeFinger mode the bot's final position and direction are recomputed after the
        // submit, so they reflect the reset moves.
        if (DojoManager.Get.CodeFinger)
        {

            DojoManager.Get.SelectedBotState.RecomputeFinalPosAndDir();
            CodeFingerManager.Get.EndFunction();
        }
    }

    /// <summary>
    /// Clear the code editor
    /// </summary>
    public void ClearEditor(bool isCoreSelected)
    {
        // Text and errors are always cleared; with isCoreSelected true the core info and debug
        // panels are left untouched.
        mCodeEditor.ClearEditableText();
        CodeEditorSetting.CurrentErrorList.Clear();
        OutputCodeEditor.Get.HideErrorPanel();

        if (!isCoreSelected)
        {
            OutputCodeEditor.Get.ShowCoreInfoPanel(false);
            OutputCodeEditor.Get.ShowDebugPanel(true);
        }

    }



    /// <summary>
    /// Get string to show in the label from the code function class
    /// </summary>
    /// <param name="auxBaseFunction"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    private string GetEditorStringFromCodeFunction(BaseFunction auxBaseFunction, int index)
    {
        // While error text from a failed submit is pending, every move yields an empty line. The
        // index argument is not used.
        if (mTempErrorCode != null && mTempErrorCode != string.Empty)
        {
            return string.Empty;
        }

        string retString = string.Empty;
        retString = auxBaseFunction.GenerateCodeLine();
        return retString;
    }


    private bool IsTheActionAvailable(string actionName)
    {
        // Exact, case-sensitive comparison; SyntaxEvaluation has already stripped the spaces from
        // the name.
        foreach (string actionList in CodeEditorSetting.AvailableActionList)
        {
            if (actionList == actionName)
            {
                return true;
            }
        }

        return false;

    }

    /// <summary>
    /// Go through the script and verify it on each line.
    /// </summary>
    private void SetCurrentErrorList()
    {
        // Editor lines are numbered from EditableLineStart, so reported numbers match the full
        // template rather than only the editable part. Once one line fails, later lines are
        // neither evaluated nor added to mBuilder, so the error list holds at most one line and
        // mStringInfoList only the valid lines before it. Blank lines pass without a record.
        List<int> currentErrorList = new List<int>();
        int iCounter = CodeEditorSetting.EditableLineStart;
        mStringInfoList.Clear();
        string[] lines = mCodeEditor.GetEditableTextLines();
        bool bAddedToErrorList = false;
        foreach (string sLine in lines)
        {
            mBuilder.AppendLine(sLine);
            if (!bAddedToErrorList && !SyntaxEvaluation(sLine.Trim(), iCounter))
            {
                currentErrorList.Add(iCounter);
                bAddedToErrorList = true;
            }

            iCounter++;
        }
        // Replaces the settings' list with a new one rather than filling the old one.
        CodeEditorSetting.CurrentErrorList = currentErrorList;
    }

    /// <summary>
    /// Evaluate the syntax of a single line
    /// </summary>
    public bool SyntaxEvaluation(string lineText, int lineCount)
    {
        string sPotentialCorrection = string.Empty; // unused in this overload.
        // This overload still records a StringInfo and may report an achievement for a valid line,
        // so calling it from elsewhere changes parser state.
        return SyntaxEvaluation(lineText, lineCount, false, ref sPotentialCorrection);
    }

    /// <summary>
    /// Write out different error codes depending on syntax error
    /// </summary>
    /// <param name="lineText"></param>
    /// <param name="lineCount"></param>
    /// <returns></returns>
    bool SyntaxEvaluation(string lineText, int lineCount, bool bApplyFix, ref string xStringToReplace)
    {
        if (lineText == string.Empty)
        {
            // Hidden or empty lines are not treated as errors.
            return true;
        }

        // All spaces are removed first, so "move ( 3 ) ;" is checked as "move(3);". Spaces inside
        // quoted string parameters are removed too.
        lineText = lineText.Replace(" ", string.Empty);
        // Extra semicolons are allowed only if nothing else follows the first: "move(3);;" is cut
        // to "move(3);", while "move(3);x;" is rejected.
        if (NumberOfCharInString(lineText, ';') > 1)
        {
            string auxText = lineText.Substring(0, lineText.IndexOf(";") + 1);
            string auxText2 = lineText.Substring(lineText.IndexOf(";") + 1, lineText.Length - (lineText.IndexOf(";") + 1));
            string sExtraText2 = auxText2.Replace(";", string.Empty);
            if (sExtraText2 != string.Empty)
            {
                SetErrorTextOnLabel(ErrorCode.DOJO_CODE_TEXT_AFTER_SEMI_COLON, lineCount, string.Empty, 0, 0, string.Empty);
                return false;

            }
            else
            {
                lineText = auxText;
            }
        }

        // Only the first '(' and the first ')' are used for splitting, even when the count checks
        // below see more.
        int startOfBracketPos = lineText.IndexOf("(");
        int endOfBracketPPos = lineText.IndexOf(")");
        mParameterList.Clear();
        // Every line must contain a semi colon
        if (NumberOfCharInString(lineText, ';') == 0)
        {
            SetErrorTextOnLabel(ErrorCode.DOJO_CODE_NO_SEMI_COLON, lineCount, string.Empty, 0, 0, string.Empty);
            // No semi colon at end of line - regardless of it's position in the line.
            return false;
        }
        // By this point the line holds exactly one semicolon, and it must be the last character.
        if (lineText.IndexOf(";") != lineText.Length - 1)
        {
            // Should only be at end of string
            SetErrorTextOnLabel(ErrorCode.DOJO_CODE_ERR_SEMI_COLON, lineCount, string.Empty, 0, 0, string.Empty);
            return false;

        }
        int iStartOfBracketCount = NumberOfCharInString(lineText, '(');
        int iEndOfBracketCount = NumberOfCharInString(lineText, ')');

        if (iStartOfBracketCount == 0)
        {
            SetErrorTextOnLabel(ErrorCode.DOJO_CODE_ERR_MISSING_OPEN_BRACKETS, lineCount, string.Empty, 0, 0, string.Empty);
            return false;
        }

        // Safe only because the check above proved at least one '(' exists; a ')' placed before
        // the '(' passes the count checks and is rejected below.
        string actionString = lineText.Substring(0, startOfBracketPos);

        if (iEndOfBracketCount == 0)
        {
            SetErrorTextOnLabel(ErrorCode.DOJO_CODE_ERR_MISSING_CLOSE_BRACKETS, lineCount, string.Empty, 0, 0, string.Empty);
            return false;
        }

        // Every '(' needs a matching ')' by count; their order is checked separately below.
        if (iStartOfBracketCount != iEndOfBracketCount)
        {
            SetErrorTextOnLabel(ErrorCode.DOJO_CODE_PARENTHESIS_MISMATCH, lineCount, actionString, 0, 0, string.Empty);
            return false;
        }
        if (lineText.IndexOf(";") < endOfBracketPPos)
        {
            // We found a semi colon before the end of the parameters
            SetErrorTextOnLabel(ErrorCode.DOJO_CODE_ERR_NO_FUNCTION, lineCount, string.Empty, 0, 0, string.Empty);
            return false;
        }
        if (endOfBracketPPos < startOfBracketPos)
        {
            SetErrorTextOnLabel(ErrorCode.DOJO_CODE_PARENTHESIS_MISMATCH, lineCount, actionString, 0, 0, string.Empty);
            return false;
        }
        // Takes everything after '(' up to and including the first ')': for "move(3);" the
        // positions 4 and 6 give "3)", and ValidActionCall strips the ')'.
        string auxParams = lineText.Substring(startOfBracketPos + 1, endOfBracketPPos - startOfBracketPos);

        // ValidActionCall shows its own error message and fills mParameterList with the validated
        // parameters.
        if (!ValidActionCall(actionString, auxParams, lineCount, ref mParameterList))
        {
            return false;
        }

        // Each valid line gets its own StringInfo holding a copy of the parameters and its editor
        // line number; OnSubmit turns these into moves.
        var stringInfo = new StringInfo();
        stringInfo.parameters = new List<string>();
        stringInfo.actionName = actionString;
        foreach (string itr in mParameterList)
        {
            stringInfo.parameters.Add(itr);
        }
        stringInfo.numberParameters = mParameterList.Count;
        stringInfo.LineNumber = lineCount;
        mStringInfoList.Add(stringInfo);
        OutputCodeEditor.Get.ShowCoreInfoPanel(false);
        OutputCodeEditor.Get.ShowDebugPanel(true);

        // Reported for each valid line on every evaluation outside challenge and CodeFinger modes,
        // so each submit reports every valid line again.
        if (!DojoManager.Get.IsChallengeMode() && !DojoManager.Get.CodeFinger)
        {
            AchievementsManager.Get.ReportValidCodeLine(mCodeEditor.PlayerCodingStyle);
        }
        return true;
    }

    /// <summary>
    /// Set error info while having a text for the error
    /// </summary>
    public void SetErrorTextOnLabel(ErrorCode errorId, int lineCount, string actionName, int numberOfParameters, int wrongNumberOfParameters, string parameterType)
    {
        // Fetches the message template keyed by the enum member's name and fills it according to
        // the switch: line only, line and action, or line, action and counts or type. Core info
        // and debug panels are hidden before the switch for every code.
        string auxErrorString = string.Empty;

        OutputCodeEditor.Get.ShowCoreInfoPanel(false);
        OutputCodeEditor.Get.ShowDebugPanel(false);
        auxErrorString = TextManager.Get.RequestText(errorId.ToString());


        switch (errorId)
        {
            case ErrorCode.DOJO_CODE_TEXT_AFTER_END_BRACKET:
            case ErrorCode.DOJO_CODE_TEXT_AFTER_SEMI_COLON:
            case ErrorCode.DOJO_CODE_ERR_SEMI_COLON:
            case ErrorCode.DOJO_CODE_NO_SEMI_COLON:
            case ErrorCode.DOJO_CODE_ERR_NO_FUNCTION:
            case ErrorCode.DOJO_CODE_ERR_MISSING_OPEN_BRACKETS:
            case ErrorCode.DOJO_CODE_ERR_MISSING_CLOSE_BRACKETS:
            case ErrorCode.DOJO_CODE_NO_PARAM:
            case ErrorCode.DOJO_CODE_AP_OVER_SPEND:
                auxErrorString = string.Format(auxErrorString, lineCount);
                break;
            case ErrorCode.DOJO_CODE_ERR_FUNCTION:
            case ErrorCode.DOJO_CODE_PARENTHESIS_MISMATCH:
                auxErrorString = string.Format(auxErrorString, lineCount, actionName);
                break;
            case ErrorCode.DOJO_CODE_ERR_NUM_PARAM:
                auxErrorString = string.Format(auxErrorString, lineCount, actionName, numberOfParameters, wrongNumberOfParameters);
                break;
            case ErrorCode.DOJO_CODE_ERR_PARAM:
            case ErrorCode.DOJO_CODE_INVALID_PARAM:
                auxErrorString = string.Format(auxErrorString, lineCount, actionName, wrongNumberOfParameters, parameterType);
                break;
            case ErrorCode.DOJO_CODE_ERR_NUM_PARAM_TOO_LARGE:
            case ErrorCode.DOJO_CODE_ERR_NEGPARAM:
            case ErrorCode.DOJO_CODE_ERR_PARAM_SHOULD_BE_NUMBER:
                auxErrorString = string.Format(auxErrorString, lineCount, actionName, wrongNumberOfParameters);
                break;
            // Every declared member is handled above, so only a value outside the enum gets here;
            // the panels are still hidden but no error panel is shown.
            default:
                //Do nothing
                return;
        }

        OutputCodeEditor.Get.ShowErrorPanel(auxErrorString);
    }

    /// <summary>
    /// Calculate the number of the specific character in a string
    /// </summary>
    /// <param name="lineText">string to calculate the characters</param>
    /// <param name="symbol">symbol to look for</param>
    /// <returns></returns>
    private int NumberOfCharInString(string lineText, char symbol)
    {
        // Plain count of exact matches; an empty string gives 0.
        int numberOfSymbols = 0;

        for (int iCharacter = 0; iCharacter < lineText.Length; iCharacter++)
        {
            if (symbol == lineText[iCharacter])
            {
                numberOfSymbols++;
            }
        }

        return numberOfSymbols;

    }

    void SwearFix(BotState myBot)
    {
        // let's update the moves in case we somehow got behind.
        int iCounter = CodeEditorSetting.EditableLineStart;
        // Verifies each move and renumbers it from EditableLineStart, the same numbering
        // SetCurrentErrorList uses.
        foreach (BaseFunction auxBaseFunction in myBot.GetBotMoves())
        {
            auxBaseFunction.Verify();

            auxBaseFunction.LineNumber = iCounter;
            iCounter++;

        }

        // Starts from the template asset's lines, not from the bot's current source.
        string[] lines = GetEditorText();

        string finalstring = GetSourceFromFunctions(myBot.GetBotMoves());

        string[] currentplayercode = finalstring.Split("\n"[0]);

        // Sized for the template prelude plus one line per generated move. An empty move list
        // still yields one empty code line, because splitting an empty string gives one element.
        string[] combinedcode = new string[currentplayercode.Length + CodeEditorSetting.EditableLineStart];


        // copy the prelude
        for (int i = 0; i < CodeEditorSetting.EditableLineStart; i++)
        {
            combinedcode[i] = lines[i];
        }

        // The closing brace takes the last slot, which the copy below never reaches.
        combinedcode[combinedcode.Length - 1] = "}";

        lines = combinedcode;

        // concat
        for (int i = 0; i < currentplayercode.Length; i++)
        {
            // Code starts one slot early and replaces the prelude's last line. Example:
            // EditableLineStart 3 and two moves give five slots: template lines at 0 and 1, moves
            // at 2 and 3, and the brace at 4.
            lines[i + CodeEditorSetting.EditableLineStart - 1] = currentplayercode[i];
        }

        // Joined with newlines and no trailing newline before being set as the bot's source.
        string text = string.Empty;
        for (int i = 0; i < lines.Length; ++i)
        {
            string code = lines[i];
            if (i < lines.Length - 1)
            {
                code = code + "\n";
            }
            text = text + code;
        }

        myBot.SetSourceCode(text);


    }

    /// <summary>
    /// Cleans up all of the players code for PG-13 content filtering.
    /// </summary>
    public void EditorCodeSwearFilter()
    {
        // Only the current player's bots are processed; each bot's source is replaced by text
        // regenerated from its moves.
        List<BotState> BotList = DojoManager.Get.aMatchDataDoNotUse.GetBotsForPlayer(DojoManager.Get.aMatchDataDoNotUse.CurrentPlayerId);

        foreach (BotState auxBot in BotList)
        {
            SwearFix(auxBot);
        }


    }

    public bool ValidActionCall(string xCommand, string parameters, int fLineCount, ref List<string> xParamList)
    {
        CalletorAction calletorAction = null;
        // The name must both appear in the settings' available list and be found in mxActionList;
        // failing either gives the no-function error.
        if (IsTheActionAvailable(xCommand))
        {
            calletorAction = GetActionData(xCommand);
        }

        // if the action name doesnt exist!
        if (calletorAction == null)
        {
            SetErrorTextOnLabel(ErrorCode.DOJO_CODE_ERR_NO_FUNCTION, fLineCount, string.Empty, 0, 0, string.Empty);
            return false;
        }

        // stores the action data for weapon actions and default actions
        if (calletorAction.name == xCommand)
        {
            int iArgIndex = 0;

            // Removes every ')', which drops the closing bracket kept by SyntaxEvaluation and any
            // other ')' in the parameters, including inside quotes.
            parameters = parameters.Replace(")", "");
            // if we havent opened or closed a string correctly... that's bad.
            if (CountNumberOfInString(parameters, '"') % 2 > 0)
            {
                SetErrorTextOnLabel(ErrorCode.DOJO_CODE_PARENTHESIS_MISMATCH, fLineCount, calletorAction.name, 0, 0, string.Empty);
                return false;
            }

            // Splits on commas outside quotes; an empty parameter text still gives one empty
            // element.
            string[] aParams = SplitRespectingQuotes(parameters, ',');

            // if there are no arguments for this action
            if (calletorAction.argList.Count == 0)
            {
                // if action given has non empty params goes to error
                if ((aParams.Length > 1) || (aParams[0] != string.Empty))
                {
                    // A zero-argument action accepts only empty brackets, which split into a
                    // single empty element.
                    SetErrorTextOnLabel(ErrorCode.DOJO_CODE_ERR_NUM_PARAM, fLineCount, calletorAction.name, calletorAction.argList.Count, aParams.Length, string.Empty);
                    return false;
                }

                //else moves on to next action if it has no params
                return true;
            }

            // The action takes arguments here, so the counts must match exactly: "a,b" gives two
            // elements, and a trailing comma adds an empty one.
            if (calletorAction.argList.Count != aParams.Length)
            {
                // Error param length does not match the number of args
                SetErrorTextOnLabel(ErrorCode.DOJO_CODE_ERR_NUM_PARAM, fLineCount, calletorAction.name, calletorAction.argList.Count, aParams.Length, string.Empty);
                return false;
            }

            // Parameters are checked in order and the first failure ends the line, reported with
            // its 1-based position. Validated parameters go into xParamList as they pass, with
            // their quotes kept.
            foreach (string param in aParams)
            {
                CalletorArgument argTuple = calletorAction.argList[iArgIndex];
                DojoCodeEditor.ErrorCode error = DojoCodeEditor.ErrorCode.DOJO_CODE_ERR_PARAM;
                bool bFailed = false;
                // deal with simple arg types
                if (argTuple.Type.Name == "String")
                {
                    //  message can be empty too
                    if (!param.StartsWith("\"") || !param.EndsWith("\""))
                    {
                        bFailed = true;
                    }
                }
                else if (argTuple.Type.Name == "Int32")
                {
                    //Check for float
                    float fNumberFloat;
                    // Whole numbers from 0 to 120 pass, parsed as float. Later checks overwrite
                    // the error code set by earlier ones: 2.5 gives the general parameter error,
                    // 150.5 gives too large, -1.5 gives negative, and text that does not parse
                    // asks for a number.
                    if (float.TryParse(param, out fNumberFloat))
                    {
                        int iNumberInt = (int)fNumberFloat;
                        float fDecimalPart = fNumberFloat - iNumberInt;
                        if (fDecimalPart != 0)
                        {
                            bFailed = true;
                        }
                        if (fNumberFloat > 120)
                        {
                            bFailed = true;
                            error = DojoCodeEditor.ErrorCode.DOJO_CODE_ERR_NUM_PARAM_TOO_LARGE;
                        }
                        if (fNumberFloat < 0)
                        {
                            bFailed = true;
                            error = DojoCodeEditor.ErrorCode.DOJO_CODE_ERR_NEGPARAM;
                        }
                    }
                    else
                    {
                        error = DojoCodeEditor.ErrorCode.DOJO_CODE_ERR_PARAM_SHOULD_BE_NUMBER;
                        bFailed = true;
                    }
                }
                else if (argTuple.Type.Name == "Double")
                {
                    //check for double.
                    float fNumberDbl;
                    // Whole numbers from 0 to 20 pass. Dividing by 1 leaves the value unchanged,
                    // so only non-zero values go through the fraction check, and 0 is whole
                    // anyway. Text that does not parse keeps the general parameter error.
                    if (float.TryParse(param, out fNumberDbl))
                    {
                        if (fNumberDbl / 1f != 0)
                        {
                            int iNumberInt = (int)fNumberDbl;
                            if (fNumberDbl - iNumberInt != 0)
                            {
                                bFailed = true;
                            }
                        }
                        if (fNumberDbl > 20)
                        {
                            bFailed = true;
                            error = DojoCodeEditor.ErrorCode.DOJO_CODE_ERR_NUM_PARAM_TOO_LARGE;
                        }
                        if (fNumberDbl < 0)
                        {
                            bFailed = true;
                            error = DojoCodeEditor.ErrorCode.DOJO_CODE_ERR_NEGPARAM;
                        }
                    }
                    else
                    {
                        bFailed = true;
                    }
                }

                if (bFailed == true)
                {
                    SetErrorTextOnLabel(error, fLineCount, xCommand, calletorAction.argList.Count, iArgIndex + 1, argTuple.Type.Name);
                    return false;
                }

                xParamList.Add(param);
                iArgIndex++;
            }

        }


        return true;
    }

    public int CountNumberOfInString(string xInput, char xVal)
    {
        int iCounter = 0;
        foreach (char xC in xInput)
        {
            if (xC.CompareTo('"') == 0)
            {
                iCounter++;
            }
        }

        return iCounter;
    }

    public string[] SplitRespectingQuotes(string xInput, char xSeparator)
    {
        // Walks the input one character at a time, toggling a quote flag on each quote character
        // and keeping the quote in the output; a separator outside quotes starts a new element.
        // Example: "a,b",3 gives "a,b" (quotes kept) and 3; an empty input gives one empty
        // element.
        List<string> xStringReturn = new List<string> { string.Empty };
        bool bInQuote = false;

        int iReturnIndex = 0;
        foreach (char xChar in xInput)
        {

            if (xChar.CompareTo('"') == 0)
            {
                bInQuote = !bInQuote;
                xStringReturn[iReturnIndex] = xStringReturn[iReturnIndex].Insert(xStringReturn[iReturnIndex].Length, xChar.ToString());
            }
            else if (bInQuote == true)
            {
                xStringReturn[iReturnIndex] = xStringReturn[iReturnIndex].Insert(xStringReturn[iReturnIndex].Length, xChar.ToString());
            }
            else if (xChar.CompareTo(xSeparator) == 0)
            {
                xStringReturn.Add(string.Empty);
                iReturnIndex++;
            }
            else
            {
                xStringReturn[iReturnIndex] = xStringReturn[iReturnIndex].Insert(xStringReturn[iReturnIndex].Length, xChar.ToString());
            }

        }

        return xStringReturn.ToArray();
    }

    public static CalletorAction GetActionData(string xName)
    {
        // Linear search returning the first action with exactly this name, or null.
        foreach (CalletorAction xAction in mxActionList)
        {
            if (xAction.name == xName)
            {
                return xAction;
            }
        }

        return null;
    }
    public void DeserialiseActionList()
    {
        // clear available actions
        CodeEditorSetting.AvailableActionList.Clear();
        // Empties the current registries before loading, so until SetupActionList runs again
        // MoveFactory has nothing registered and the editor accepts no action. A missing
        // FunctionData asset leaves the default list empty.
        MoveFactory.Get.Clear();
        mxActionList.Clear();
        mxOverallActionList = new List<CalletorAction>();

        TextAsset xActionList = Resources.Load<TextAsset>("FunctionData");
        if (xActionList != null)
        {
            mxOverallActionList = Serialization.DeserialiseFromTextAsset<List<CalletorAction>>(xActionList);
        }
    }

}
