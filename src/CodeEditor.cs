/*
 * Runs an in-game code editor built from rows of UI labels, each belonging to a CodeLine. On
 * startup it picks an ICodeEditor for the selected interface type, duplicates the template line
 * into rows and fills them with that interface's source text. It then applies that interface's
 * settings, which decide which rows and columns can be edited. Each frame it types queued text
 * into one label a character at a time, redraws error and highlight marks, and offers autocomplete
 * buttons under the keyboard's current text. Deleting a row rebuilds every row from that point
 * down so that a closing brace stays on the last row.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CodeEditor : CalletorBehaviour
{
	/// <summary>
	/// Template row; Initialise duplicates it NumLines times, and InsertLine and DeleteLine create
	/// new rows through it.
	/// </summary>
	public DuplicateCodeLine FirstCodeLine;
	public int NumLines;
	public InterfaceType Interface = InterfaceType.DojoCodeEditor;
	/// <summary>
	/// Base delay in seconds between typed characters; Update varies each delay by ±50%, so 0.05
	/// gives 0.025 to 0.075 seconds.
	/// </summary>
	public float TypingSpeed = 0.05f;
	public enum InterfaceType
	{
		DojoCodeEditor,
		CodeExecution,
		ChopShop
	}
	/// <summary>
	/// While true, the next Update calls Initialise and then clears the flag; if it is false,
	/// something else must call Initialise, or Update does nothing.
	/// </summary>
	public bool AutoInitialise = true;
	/// <summary>
	/// Row components in display order; the last entry is the closing-brace row that DeleteLine and
	/// SetCodeForLine maintain.
	/// </summary>
	private List<CodeLine> mCodeLineList;
	public List<CodeLine> CodeLineList
	{
		get { return mCodeLineList; }
		set { mCodeLineList = value; }
	}
	private UIDraggablePanel mDraggablePanel;
	private ICodeEditor mCodeEditorInterface = null;
	/// <summary>
	/// Text labels of the rows, in the same order as CollectUILabels returns them; rebuilt whenever
	/// rows are added or removed.
	/// </summary>
	private IList<UILabel> mCodeLines;
	public IList<UILabel> CodeLines
	{
		get { return mCodeLines; }
		set { mCodeLines = value; }
	} 
	private UILabel mCurrentLabel;
	private GameObject mAutoComplete = null;
	/// <summary>
	/// Autocomplete buttons currently shown, keyed by the suggested string, so each suggestion is
	/// created only once.
	/// </summary>
	private Dictionary<string, GameObject> mAutoCompleteDictionary;
	private CodeEditorSettings mSettings = null;
	private bool mInitialised = false;
	public ICodeEditor CodeEditorInterface
	{
		get { return mCodeEditorInterface; }
		set { mCodeEditorInterface = value; }
	}
	public UILabel CurrentLabel
	{
		get { return mCurrentLabel; }
		set { mCurrentLabel = value; }
	}

	/// <summary>
	/// Cached by MainCodeEditor on first lookup.
	/// </summary>
	private static CodeEditor sMainCodeEditor = null;

	public UIPanel GetPanel()
	{
		return gameObject.GetComponent<UIPanel>();
	}
	public UIDraggablePanel GetDraggablePanel()
	{
		return mDraggablePanel;
	}
	protected override void Awake()
	{
		base.Awake();
		mDraggablePanel = gameObject.GetComponent<UIDraggablePanel>();
	    mAutoCompleteDictionary = new Dictionary<string, GameObject>();
	    mCachedAutoCompletePrompt = TextManager.Get.RequestText("AUTOCOMPLETE");
	    mCachedSpacePrompt        = TextManager.Get.RequestText("SPACEBAR");
	}
	public void OnDisable()
	{
	}
	
	private GameObject cursor;
	private GameObject keyboard;
	// Use this for initialization
	public void Start()
	{
		cursor = GameObject.Find("KeyboardCursor");
		keyboard = GameObject.Find("Keyboard");
	}
	public float mCursorRefreshDelay = 0.5f;
	private float mCursorRefreshTimer = 0.0f;
	
	private string mCachedAutoCompletePrompt;
	private string mCachedSpacePrompt;

	private string mTextToType = "";
	private UILabel mTargetLabel = null;
	private float mTypingTimeLeft = 0;

	public void Update()
	{
		if(AutoInitialise)
		{
			Initialise();
			AutoInitialise = false;
		}
		
		if(!mInitialised)
		{
			return;
		}

		// mTextToType holds text still to be typed into mTargetLabel; SetCodeForLine fills both,
		// and EndTyping flushes them at once.
		if(mTargetLabel != null && mTextToType != string.Empty)
		{
			mTypingTimeLeft -= Time.smoothDeltaTime;

			if(mTypingTimeLeft < 0)
			{
				// Sets the next delay before typing this character; SetCodeForLine sets it to -1
				// so the first character appears on the next frame.
				mTypingTimeLeft = TypingSpeed * (1 + UnityEngine.Random.Range(-0.5f, 0.5f));

				bool soundPlayed = false;
				char c;

				// Type the character. Keep going until a non-space character is typed, this way they all appear at once
				do
				{
					c = mTextToType[0];
					if(c != ' ')
					{
						// Only play a sound for non-space characters
						soundPlayed = true;
					}

					// A sound plays once per tick, for the non-space character that ends the loop.
					if(soundPlayed && audio != null)
					{
						audio.Play();
					}

					mTargetLabel.text += c;
					mTextToType = mTextToType.Substring(1);
				} while(c == ' ');
			}
		}

		SetupErrorsAndHighlights();

		AutoComplete();
	}

	public static CodeEditor MainCodeEditor
	{
		get
		{
			// Found through the scene object named CodeEditorContainer the first time it is
			// needed, then reused.
			if (sMainCodeEditor == null)
				sMainCodeEditor = GameObject.Find("CodeEditorContainer").GetComponentInChildren<CodeEditor>(); 
			return sMainCodeEditor; 
		}
	}

	/// <summary>
	/// Joins every row's label text with newlines, non-editable rows included; labels "a", "b", "c"
	/// give "a\nb\nc". Text still queued for typing is not included.
	/// </summary>
	public string GatherEditorCode()
	{
		StringBuilder returnString = new StringBuilder();

		for(int counter = 0; counter < mCodeLines.Count; counter++)
		{
			UILabel content = mCodeLines[counter];

			string toAdd = content.text;
			if(counter < mCodeLines.Count - 1) // Don't add a new line on the last line
			{
				toAdd += "\n";
			}
			returnString.Append(toAdd);
		}
		return returnString.ToString();
	}
	
	/// <summary>
	/// Unlike GatherEditorCode, skips null labels and rows whose CodeLine is not editable, and
	/// returns one string per line.
	/// </summary>
	public string[] GetEditableTextLines()
	{
		List<string> lines = new List<string>();;
		for(int counter = 0; counter < mCodeLines.Count; counter++)
		{
			UILabel content = mCodeLines[counter];
			
			if(content == null)
			{
			    continue;
			}

			if(!(content.transform.parent.GetComponent<CodeLine>().Editable))
			{
				continue;
			}

			string toAdd;
			// The line being typed still shows only part of its text, so the pending text is
			// appended to the label's text for it.
			if(mCodeLines[counter] == mTargetLabel)
			{
				toAdd = content.text + mTextToType;
			}
			else
			{
				toAdd = content.text;
			}

			lines.Add(toAdd);
		}
		return lines.ToArray();
	}
	
	/// <summary>
	/// Does nothing once initialised; otherwise maps the Interface setting to an implementation,
	/// with CodeExecution and ChopShop sharing one, and hands it to the overload below.
	/// </summary>
	public void Initialise()
	{
		if(mInitialised)
		{
			return;
		}
		
		ICodeEditor iCodeEditor = null;
		switch(Interface)
		{
		  case InterfaceType.DojoCodeEditor: iCodeEditor = new DojoCodeEditor();
			    break;
		  case InterfaceType.CodeExecution:
		  case InterfaceType.ChopShop: iCodeEditor = new CemCodeEditorInterface();
			    break;
			
		}
		iCodeEditor.SetCodeEditor(this);
		Initialise(iCodeEditor);
	}
	
	/// <summary>
	/// Rows are duplicated and the interface initialised only on the first call; every call reloads
	/// the source text and reapplies settings, so it can also be used to switch interfaces.
	/// </summary>
	public void Initialise(ICodeEditor newICE)
	{
		mCodeEditorInterface = newICE;
		
		if(!mInitialised)
		{
			FirstCodeLine.Duplicate(NumLines, this);
		    mCodeEditorInterface.SetListUILabels(CollectUILabels().AsReadOnly());
			mCodeEditorInterface.Initialise();
		}
			
		PopulateEditorWithSourceCode(mCodeEditorInterface.GetEditorText());
		ApplySettings(mCodeEditorInterface.GetEditorSettings());
		mInitialised = true;
	}
	
	/// <summary>
	/// Puts all queued text into the target label at once and stops typing.
	/// </summary>
	public void EndTyping()
	{
		if(mTargetLabel != null)
		{
			mTargetLabel.text += mTextToType;
			mTargetLabel = null;
		}
		mTextToType = string.Empty;
	}

	/// <summary>
	/// lineNum counts editable rows only, from 0, so 0 is the first editable row, not the first
	/// row. With typeLine true the text is queued and typed out by Update instead of set at once.
	/// </summary>
	public virtual void SetCodeForLine(string codeString, int lineNum, bool typeLine)
	{
		CodeEditorSettings settings = mCodeEditorInterface.GetEditorSettings();

		int count = 0;
		foreach(UILabel cur in mCodeLines)
		{
			if(cur.transform.parent.GetComponent<CodeLine>().Editable)
			{
				if(lineNum == count)
				{
					if(!typeLine)
					{
						cur.text = codeString;
					}
					else
					{
						mTypingTimeLeft = -1;
						mTextToType = codeString;
						mTargetLabel = cur;
					}
					// Returns while the row is above EditableLineEnd; with start 3 and end 5,
					// lineNum 1 gives 4 < 5 and returns, while lineNum 2 gives 5, which breaks and
					// adds a brace row below. The loop also falls through to that step if lineNum
					// matches no editable row.
					if(count + settings.EditableLineStart < settings.EditableLineEnd)
					{
						return;
					}
					else
					{
						break;
					}
				}
				count++;
			}
		}
		//Add a curly brace if needed
	    if (Interface != InterfaceType.ChopShop)
	    {
	        // The old brace row becomes an editable empty row, a new read-only "}" row is
	        // appended, and the editable range grows by one.
	        CodeLine endCurlyBraceLine = CodeLineList[CodeLineList.Count - 1];
	        endCurlyBraceLine.gameObject.collider.enabled = true;
	        endCurlyBraceLine.Editable = true;
	        mCodeLines[mCodeLines.Count - 1].text = "";
	        InsertLine("}");
	        settings.EditableLineEnd++;
	    }
	}

	/// <summary>
	/// Appends a read-only row with the given text at the end, then re-collects labels so
	/// mCodeLines includes it.
	/// </summary>
	public void InsertLine(string xString)
	{
		CodeLine newLine = FirstCodeLine.CreateCodeLine(CodeLineList.Count);
		newLine.gameObject.collider.enabled = false;
		newLine.Editable = false;
		newLine.CodeText.text = xString;
		CodeLineList.Add(newLine);
		mCodeLines = CollectUILabels();
		FirstCodeLine.SetCodeLine(newLine, newLine.gameObject, newLine.NumberLine);
	}

	/// <summary>
	/// Stops typing first so queued text does not reappear after clearing; read-only rows keep
	/// their text.
	/// </summary>
	public void ClearEditableText()
	{
		EndTyping();
		foreach(UILabel cur in mCodeLines)
		{
			if(cur.transform.parent.GetComponent<CodeLine>().Editable)
			{
				cur.text = "";
			}
		}
	}

	/// <summary>
	/// Blanks every label, then writes source lines in order; lines beyond the number of rows are
	/// dropped, and a null source leaves all rows empty.
	/// </summary>
	public void PopulateEditorWithSourceCode(string[] source)
	{
		int lineNum = 0;
		mCodeLines = CollectUILabels();
		for(int words = 0; words < mCodeLines.Count; words++)
		{
			mCodeLines[words].text = "";
		}
		if(source == null)
		{
			return;
		}
		foreach(string cur in source)
		{ 
			if(lineNum >= mCodeLines.Count)
			{
				break;
			}
			mCodeLines[lineNum++].text = cur;
		}
		if (Interface != InterfaceType.ChopShop)
		{
			// Outside ChopShop the third row is always replaced by a localised prompt, so at least
			// three rows must exist.
			mCodeLines[2].text = TextManager.Get.RequestText("CODE_EDITOR_ADD_YOUR_CODE_BELOW");
		}

	}
	
	/// <summary>
	/// Puts the caret at the end of the label's text; mCurrentLabel changes even if no keyboard is
	/// found.
	/// </summary>
	public void ChangeLabel(UILabel label)
	{
	    GameObject go = GameObject.Find("Keyboard");
		if(go)
		{
			CustomKeyboard keyboard = go.GetComponent<CustomKeyboard>();
			if(keyboard)
			{
				keyboard.StartText = label.text;
				keyboard.EndText = string.Empty;
				keyboard.Text = label.text;
			    keyboard.CurrentLabel = label;
			}
		}
		mCurrentLabel = label;
	}

	/// <summary>
	/// Splits the label text at the caret, so "move();" with offset 4 gives StartText "move" and
	/// EndText "();". An offset at or past the end falls back to the overload above; with no
	/// keyboard nothing changes.
	/// </summary>
	public void ChangeLabel(UILabel label, int letterOffset)
	{
	    GameObject go = GameObject.Find("Keyboard");
		CustomKeyboard keyboard = null; 
		if(go)
		{
		    keyboard = go.GetComponent<CustomKeyboard>();
		}
		if(keyboard == null)
		{
			return;
		}

		if(letterOffset < label.text.Length)
		{
			keyboard.Text = label.text;
			keyboard.StartText = keyboard.Text.Substring(0, letterOffset);
			keyboard.EndText = keyboard.Text.Substring(letterOffset, keyboard.Text.Length-letterOffset);
			keyboard.CurrentLabel = label;
			mCurrentLabel = label;
		}
		else
		{
			ChangeLabel(label);
		}
	}

   
	/// <summary>
	/// Destroys every shown suggestion button; AutoComplete calls this when the shown set no longer
	/// matches the current matches.
	/// </summary>
	public void ClearAutoComplete()
	{
		foreach(var kvp in mAutoCompleteDictionary)
		{
			Destroy(kvp.Value);
		}
		mAutoCompleteDictionary.Clear();
	}

	/// <summary>
	/// Runs each frame. It compares the keyboard's trimmed text with action names, or with string
	/// argument values inside brackets, and creates at most one new button per frame, returning
	/// right after it.
	/// </summary>
	private void AutoComplete()
	{
		if(PlayerCodingStyle == CodingStyle.FreeCoding || PlayerCodingStyle == CodingStyle.CodeFinger) 
		{
			return;
		}

		if(mCurrentLabel == null)
		{
			return;
		}

		CodeEditorSettings settings = mCodeEditorInterface.GetEditorSettings();
		// When the cursor or keyboard object is missing, the search is retried only every
		// mCursorRefreshDelay seconds, not on every frame.
		if(cursor == null || keyboard == null)
		{
			mCursorRefreshTimer += Time.deltaTime;
			if(mCursorRefreshTimer >= mCursorRefreshDelay)
			{
				if(cursor == null)
				{
					cursor = GameObject.Find("KeyboardCursor");
				}
				if(keyboard == null)
				{
					keyboard = GameObject.Find("Keyboard");
				}
				mCursorRefreshTimer = 0.0f;
			}
		}
		if(cursor == null || keyboard == null)
		{
			return;
		}

        string lowerCaseText = CustomKeyboard.Get.Text;
		lowerCaseText = lowerCaseText.Trim(new char[]{' '});

		//this is for auto-complete with args. We check to see if we have a bracket in the string, then we split the 
		//string into two parts; one to the left of the bracket, and one to the right. We then match the left hand
		//string with the main commands, then match the right hand string with any arg hints. This is a nasty way of
		//doing it, but we have no other need for tree-like data structure, so...
        string[] actionCommands = lowerCaseText.Split('(');

		int autoCompleteCount = 0;
		foreach(string actionString in settings.AvailableActionList)
		{
			// Counts every match, including an exact one, so the count check at the end can tell
			// whether the buttons still reflect the matches.
			if(IsStringMatch(lowerCaseText, actionString))
			{
				++autoCompleteCount;
				if(actionString.Length > lowerCaseText.Length)
				{
					if(!mAutoCompleteDictionary.ContainsKey(actionString))
					{
						mAutoComplete = (GameObject) Instantiate(Resources.Load("AutoComplete"));
						mAutoComplete.transform.parent = mCurrentLabel.gameObject.transform.parent;
						// Each new button goes 20 units below the previous ones, based on how many
						// are already shown.
						mAutoComplete.transform.localPosition = new Vector3(mCurrentLabel.gameObject.transform.localPosition.x + 5, mCurrentLabel.gameObject.transform.localPosition.y + ((mAutoCompleteDictionary.Count + 1) * -20), -1);
						mAutoComplete.transform.localScale = Vector3.one;
						mAutoComplete.name = "AutoComplete";

                        if (ChallengeManager.Get.ChallengeHelper != null)
                        {
                            mAutoComplete.GetComponentInChildren<BoxCollider>().enabled = false;
                        }

						mAutoCompleteDictionary.Add(actionString, mAutoComplete);

						AutoCompleteButton autoComplete = mAutoComplete.GetComponent<AutoCompleteButton>();
						if(autoComplete != null)
						{
							autoComplete.mTrimSpaces = false;
							CalletorAction action = DojoCodeEditor.GetActionData(actionString);
							if(action != null)
							{
								// In AutoCompleteBoost style, choosing an action also appends the
								// opening of its call: (" when it takes arguments, (); when it
								// takes none.
								if(PlayerCodingStyle == CodingStyle.AutoCompleteBoost)
								{
									if(action.argList.Count > 0)
									{
										autoComplete.mAppendString = "(\"";
									}
									else
									{
										autoComplete.mAppendString = "();";
									}
								}
								else
								{
									autoComplete.mAppendString = string.Empty;
								}

							}
						}

						UILabel _mAutoCompleteLabel = autoComplete.Label;
						int spaceCount = 0;
						// The suggestion is prefixed with as many spaces as the typed text starts
						// with, so it lines up under it.
						foreach(char ch in CustomKeyboard.Get.Text)
						{
							if(ch == ' ')
							{
								++spaceCount;
							}
							else
							{
								StringBuilder sb = new StringBuilder();
								for(int i = 0; i < spaceCount; ++i)
								{
									sb.Append(' ');
								}
								sb.Append(actionString);
								_mAutoCompleteLabel.text = sb.ToString();
								autoComplete.UpdateShadow();
								return;
							}
						}
					}
				}
			}
			else if(PlayerCodingStyle == CodingStyle.AutoCompleteBoost && IsStringMatch(actionCommands[0], actionString) && actionCommands.Length > 1)
			{
				// The argument being typed is the one after the last comma; for say("he the part
				// after the bracket is "he, so arg is 0 and the value compared below is he.
				string[] argsString = actionCommands[1].Split(',');
				int arg = argsString.Length - 1;
				CalletorAction action = DojoCodeEditor.GetActionData(actionCommands[0]);

			if(action != null)
			{
				if(action.argList.Count > 0 && arg < action.argList.Count && action.argList[arg].typeString == typeof(string).ToString()
					&& argsString[arg].StartsWith("\""))
				{
					string currentArgComparison = argsString[arg].Remove(0, 1).ToLower();
					currentArgComparison = currentArgComparison.TrimEnd(";".ToCharArray());
					currentArgComparison = currentArgComparison.TrimEnd(")".ToCharArray());
					currentArgComparison = currentArgComparison.TrimEnd("\"".ToCharArray());

					foreach(string arg_validString in action.argList[arg].validArgumentList)
					{
						if(IsStringMatch(currentArgComparison, arg_validString))
						{
							++autoCompleteCount;
							if(arg_validString.Length > currentArgComparison.Length)
							{
								if(!mAutoCompleteDictionary.ContainsKey(arg_validString))
								{
									//I know I repeated, but this could change I take it out of the loop O(N^2)
									mAutoComplete = (GameObject) Instantiate(Resources.Load("AutoComplete"));
									mAutoComplete.transform.parent = mCurrentLabel.gameObject.transform.parent;
									// Places the button after the printed width of the command
									// part, scaled like the label.
									float offset = mCurrentLabel.font.CalculatePrintedSize(actionCommands[0], false, UIFont.SymbolStyle.None).x * mCurrentLabel.gameObject.transform.localScale.x;
									mAutoComplete.transform.localPosition = new Vector3(mCurrentLabel.gameObject.transform.localPosition.x + (offset), mCurrentLabel.gameObject.transform.localPosition.y + ((mAutoCompleteDictionary.Count + 1) * -20), -1);
									mAutoComplete.transform.localScale = Vector3.one;
									mAutoComplete.name = "AutoComplete";

                                if (ChallengeManager.Get.ChallengeHelper != null)
                                {
                                    mAutoComplete.GetComponentInChildren<BoxCollider>().enabled = false;
                                }

									mAutoCompleteDictionary.Add(arg_validString, mAutoComplete);
	
									AutoCompleteButton autoComplete = mAutoComplete.GetComponent<AutoCompleteButton>();
									if(autoComplete != null)
									{
										autoComplete.mTrimSpaces = true;
										autoComplete.mAppendString = "\",";
										// Completion replaces text starting just after the first
										// quote in the keyboard text.
										autoComplete.mAutoCompletionStartIndex = CustomKeyboard.Get.Text.IndexOf("\"");
										//our index starts with "...blah bla(".them our actionString will be index 9, but we want to start right after the left bracket
										autoComplete.mAutoCompletionStartIndex = autoComplete.mAutoCompletionStartIndex + 1;
									}
	
									UILabel _mAutoCompleteLabel = autoComplete.Label;
									int spaceCount = 0;
									foreach(char ch in mCurrentLabel.text)
									{
										if(ch == ' ')
										{
											++spaceCount;
										}
										else
										{
											StringBuilder sb = new StringBuilder();
											for(int i = 0; i < spaceCount; ++i)
											{
												sb.Append(' ');
											}
											sb.Append(arg_validString);
											_mAutoCompleteLabel.text = sb.ToString();
											autoComplete.UpdateShadow();
											return;
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

        // The spacebar shows the autocomplete prompt and a pulse while any suggestion is shown,
        // and the normal spacebar text otherwise; the label changes only when the pulse state
        // changes.
        KeyboardKey key = CustomKeyboard.Get.GetKeyOfType(KeyboardKey.KeyType.SpaceBar);
	    if (key)
	    {
	        // Turn on or off the pulse around the spacebar
	        var pulse = FindChild(key.gameObject, "AutoCompletePulse");
	        if (mAutoCompleteDictionary.Count > 0)
	        {
	            // Found some autocomplete
	            if (pulse && !pulse.activeInHierarchy)
	            {
	                key.KeyLabel.text = mCachedAutoCompletePrompt;

	                pulse.SetActive(true);
	            }
	        }
	        else if (pulse && pulse.activeInHierarchy)
	        {
	            key.KeyLabel.text = mCachedSpacePrompt;

	            pulse.SetActive(false);
	        }
	    }

        // A count that differs from the number of buttons means the matches changed, so all
        // buttons are removed and rebuilt on later frames.
        if (autoCompleteCount != mAutoCompleteDictionary.Count)
		{
			ClearAutoComplete();
		}
	}

	private void OnSubmit()
	{
		ClearAutoComplete();
		mCodeEditorInterface.OnSubmit();
	}
	
	/// <summary>
	/// Needs mSettings, which ApplySettings sets during Initialise. When a row is next in both
	/// lists, it gets only the error mark.
	/// </summary>
	private void SetupErrorsAndHighlights()
	{
		// Marks are read in one pass, in order. CurrentErrorList and CurrentHighlightList must be
		// ascending by line number, each with its own index, so a line that matches neither list
		// is simply skipped.
		foreach(CodeLine line in mCodeLineList)
		{
			line.ClearError();
		}
		int count = 0;
		int highlightCount = 0;
		foreach(CodeLine line in mCodeLineList)
		{
			if(mSettings.CurrentErrorList.Count > count && line.NumberLine == mSettings.CurrentErrorList[count])
			{
				line.SetError();
				count++;
			}
			else if(mSettings.CurrentHighlightList.Count > highlightCount && line.NumberLine == mSettings.CurrentHighlightList[highlightCount])
			{
				line.SetCemHighlight();
				highlightCount++;
			}
			else
			{
				
			}
		}
	}
	
	/// <summary>
	/// With reloadAll false, each source line goes to the editable row of the same index through
	/// SetCodeForLine, leaving read-only rows unchanged.
	/// </summary>
	public void RefreshLines(bool reloadAll)
	{
		if(reloadAll)
		{
			PopulateEditorWithSourceCode(mCodeEditorInterface.GetEditorText());
		}
		else
		{
			int i = 0;
			foreach(string _string in mCodeEditorInterface.GetEditorText())
			{
				SetCodeForLine(_string, i++, false);
			}
		}
	}

	/// <summary>
	/// Always stores the settings for later use; editability, colours and dragging change only when
	/// RestrictEditableLines is set and rows exist.
	/// </summary>
	public void ApplySettings(CodeEditorSettings settings)
	{
		mSettings = settings;
		if(!settings.RestrictEditableLines)
		{
			return; // Ok
		}

		if(mCodeLineList == null)
		{
			return; // ok
		}
		
		if(settings.DraggablePanel)
		{
			mDraggablePanel.enabled = true;
		}
		else
		{
			mDraggablePanel.enabled = false;
		}
		foreach(CodeLine line in mCodeLineList)
		{
			// Rows from EditableLineStart to EditableLineEnd inclusive are editable unless
			// ReadOnly is set; with start 4 and end 8, rows 4 to 8 are.
			if(settings.ReadOnly || line.NumberLine < settings.EditableLineStart || line.NumberLine > settings.EditableLineEnd)
			{
				line.SetColourTextType(CodeLine.ColourTextType.Transparent);
				line.collider.enabled = false;
				line.Editable = false;
			}
			else
			{
				line.SetColourTextType(CodeLine.ColourTextType.Normal);
				line.collider.enabled = true;
				line.Editable = true;
				KeyboardLabel currentLabel = line.gameObject.GetComponent<KeyboardLabel>();
				currentLabel.Blockable = false;
				// A column restriction for this row limits typing to its column range;
				// restrictions for rows outside the editable range are passed to Validate.
				foreach(ColumnRestriction column in settings.Columns)
				{
					if(column.LineNumber < settings.EditableLineStart || column.LineNumber > settings.EditableLineEnd)
					{
						settings.Validate(column.LineNumber);
					}
					else if(column.LineNumber == line.NumberLine)
					{
						currentLabel.Blockable = true;
						currentLabel.MinLetters = column.EditableColumnStart;
						currentLabel.MaxLetters = column.EditableColumnEnd;
					}
					
				}
			}
		}
	}
	
	//this allows for creating more code lines on the fly during gameplay
	public List<UILabel> CollectUILabels()
	{
		// Expects each child of CodePanel/CodeLinesPanel to contain CodeLine/Label; list order
		// follows child order.
		List<UILabel> mLabels = new List<UILabel>();
			
		Transform mCodePanel = transform.FindChild("CodePanel");
		Transform mCodeLinesPanel = mCodePanel.FindChild("CodeLinesPanel");
		for(int x = 0; x < mCodeLinesPanel.childCount; x++)
		{
  			Transform trans = mCodeLinesPanel.GetChild(x);
			Transform mCodeLine = trans.FindChild("CodeLine");
			Transform mCodeLabel = mCodeLine.FindChild("Label");
			UILabel mCodeLabelLabel = mCodeLabel.gameObject.GetComponent<UILabel>();
			mLabels.Add(mCodeLabelLabel);
		}
		return mLabels;
	}
	
	/// <summary>
	/// False for an empty prefix. Otherwise true when the candidate, lowercased or as is, starts
	/// with the prefix: "mo" matches "Move" and so does "Mo".
	/// </summary>
	public bool IsStringMatch(string xString1, string xString2)
	{
		if(xString1 != string.Empty)
		{
			if(xString2.ToLower().StartsWith(xString1) || xString2.StartsWith(xString1))
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Scrolls the panel vertically when a point, padded up and down by fScale, leaves the clip
	/// area. With clip centre y 0, height 400 and fScale 20, the bounds become -180 and 180, so a
	/// point at 190 scrolls by -10.
	/// </summary>
	public void MaintainPosInPanel(Vector3 xPosition, float fScale)
	{	
		UIPanel pCodeEditor = GetPanel();
		Vector3 yOffset = new Vector3(0, fScale, 0);
		
		if(pCodeEditor)
		{
			if(!pCodeEditor.IsVisible(xPosition + yOffset) || !pCodeEditor.IsVisible(xPosition - yOffset))
			{
				//transformed point to clip space
				Vector3 clipPosition = pCodeEditor.transform.worldToLocalMatrix.MultiplyPoint3x4(xPosition);
			
				//clip corners of the cliping range
				Vector2 clipSize = new Vector2(pCodeEditor.clipRange.z, pCodeEditor.clipRange.w);
				clipSize *= 0.5f;
				
			
				Vector2 clipTopLeft;
				clipTopLeft.x = pCodeEditor.clipRange.x - clipSize.x;
				clipTopLeft.y = pCodeEditor.clipRange.y - clipSize.y;
			
				Vector2 clipBottomRight;
				clipBottomRight.x = pCodeEditor.clipRange.x + clipSize.x;
				clipBottomRight.y = pCodeEditor.clipRange.y + clipSize.y;
			
				float topYOffsetClip = clipTopLeft.y + yOffset.y;
				float bottomYOffsetClip = clipBottomRight.y - yOffset.y;
				float yMoveRelative = 0;
				
				if(clipPosition.y <= topYOffsetClip)
				{
					yMoveRelative = topYOffsetClip - clipPosition.y;
				}
				if(clipPosition.y >= bottomYOffsetClip)
				{
					yMoveRelative = bottomYOffsetClip - clipPosition.y;
				}
				GetDraggablePanel().MoveRelative(new Vector3(0, yMoveRelative, 0));
			}
		}
	}
	
	/// <summary>
	/// Skips the last row, which holds the brace, and walks upward over the run of empty rows,
	/// returning the highest of them. Texts "a", "", "", "}" give index 1; if the row above the
	/// brace has text, the result is null.
	/// </summary>
	public CodeLine GetFirstEmptyCodeLine()
	{
		int xCodeLine = -1;
		for(int x = mCodeLineList.Count-2; x >= 0; x--)
		{
			if(mCodeLineList[x].CodeText.text == string.Empty)
			{
				xCodeLine = x;
			}
			else
			{
				break;
			}
		}
		
		if(xCodeLine != -1)
		{
			return mCodeLineList[xCodeLine];
		}
		return null;
	}
	
	public void DeleteLine(CodeLine xCodeLine)
	{	
		EndTyping();
		// NumberLine counts from 1, so this is the row's list index.
		int lineNum = xCodeLine.NumberLine - 1; // index 0
		
		if(xCodeLine.Editable == false)
		{
			return;
		}
		
		int codeLineListOldSize = CodeLineList.Count-1;
		
		//remember old values
		List<string> textToApply = new List<string>();
		// Saves the text of the rows below the deleted one, leaving out the final brace row, so it
		// can move up one row.
		for(int x = lineNum + 1; x < CodeLineList.Count - 1; x++)
		{
			textToApply.Add(CodeLineList[x].CodeText.text);
		}

		//remove old list
		for(int x = CodeLineList.Count-1; x >= lineNum; x--)
		{
			CodeLine tCodeLine = CodeLineList[x];
			CodeLineList.RemoveAt(x);
			
			// DestroyImmediate removes the rows at once, so CollectUILabels below does not still
			// find them as children.
			DestroyImmediate(tCodeLine.transform.parent.gameObject);
		}
		
		
		//create new one based on NumLines
		CodeLine finalCodeLine = null;
		// The list never drops below NumLines + 1 rows. With 12 rows, NumLines 10 and index 4
		// deleted, indices 4 to 10 are rebuilt: six saved texts shift up and index 10 becomes "}",
		// leaving 11 rows.
		int newEditableLineMax = Math.Max(codeLineListOldSize, NumLines+1);
		int _index = 0;
		for(int x = lineNum; x < newEditableLineMax; x++)
		{
			
			CodeLine newLine = FirstCodeLine.CreateCodeLine(x);
			newLine.gameObject.collider.enabled = true;
			newLine.Editable = true;
			
			if(x == newEditableLineMax-1)
			{
				newLine.gameObject.collider.enabled = false;
				newLine.Editable = false;
			}
			newLine.CodeText.text = "";
			CodeLineList.Add(newLine);
			FirstCodeLine.SetCodeLine(newLine, newLine.gameObject, newLine.NumberLine);
			
			string textEdit = "";
			if(_index < textToApply.Count)
			{
				textEdit = textToApply[_index];
			}
		   	if(x == newEditableLineMax-1)
			{
				textEdit = "}";
			  	finalCodeLine = newLine;
			}
			
			newLine.CodeText.text = textEdit;
			_index++;
		}
		
		mCodeLines.Clear();
		mCodeLines = CollectUILabels();
		// The editable range now ends on the row just above the new brace row.
		CodeEditorInterface.GetEditorSettings().EditableLineEnd = finalCodeLine.NumberLine - 1;
		ApplySettings(CodeEditorInterface.GetEditorSettings());
		CodeLine scrollCodeLine = finalCodeLine;
		if(scrollCodeLine)
		{
			//maintain position in panel
			GetDraggablePanel().ResetPosition();
			// After the panel resets to the top, it scrolls back down only when the brace row lies
			// beyond the first NumLines rows.
			if(scrollCodeLine.NumberLine > NumLines)
			{
				MaintainPosInPanel(scrollCodeLine.transform.position, scrollCodeLine.transform.localScale.y);
			}
		}
	}
	
	public CodingStyle PlayerCodingStyle;
}

/// <summary>
/// Options an ICodeEditor gives the editor: editable row and column ranges, error and highlight row
/// numbers read by SetupErrorsAndHighlights, and action names offered by autocomplete.
/// </summary>
public class CodeEditorSettings
{
	public CodeEditorSettings()
	{
		
	}
	
	public void Validate(int line)
	{
		
	}
	
	public bool RestrictEditableLines { get; set; }
	public bool ReadOnly { get; set; } // If set, none of the lines are editable.
	public bool DraggablePanel { get; set; }
	/// <summary>
	/// Row numbers, compared with CodeLine.NumberLine; ApplySettings treats both ends as included.
	/// </summary>
	public int EditableLineStart { get; set; }
	public int EditableLineEnd { get; set; }
	private List<int> mCurrentErrorList = new List<int>();
	public List<int> CurrentErrorList { get { return mCurrentErrorList; } set { mCurrentErrorList = value; } }
	private List<ColumnRestriction> mColumnRestrictions = new List<ColumnRestriction>();
	public List<ColumnRestriction> Columns { get { return mColumnRestrictions; } set { mColumnRestrictions = value; } }
	private List<int> mCurrentHighlightList = new List<int>();	
	public List<int> CurrentHighlightList { get { return mCurrentHighlightList; } set { mCurrentHighlightList = value; } }
	
	private List<string> mAvailableActionList = new List<string>();
	public List<string> AvailableActionList { get { return mAvailableActionList; } set { mAvailableActionList = value; } }
}

/// <summary>
/// Limits editing on one row to a range of letter positions, applied through KeyboardLabel
/// MinLetters and MaxLetters.
/// </summary>
public class ColumnRestriction
{
	public ColumnRestriction()
	{	
		
	}
	public int LineNumber { get; set; }
	public int EditableColumnStart { get; set; }
	public int EditableColumnEnd { get; set; }
}
