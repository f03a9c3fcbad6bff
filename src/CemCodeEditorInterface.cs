/*
 * Holds the editor text as an array of lines split from a single string and hands it back on
 * request, with settings created in Initialise. SetListUILabels, OnSubmit and SetCodeEditor have
 * empty bodies.
 */
using System.Collections.Generic;
using System.Diagnostics;
using com.clever.cemTools;
using com.clever.commonTools;
using com.clever.sim.challenges;
using GCH;
using P31RestKit;
using UnityEngine;
using Debug = UnityEngine.Debug;
using SimLoader = com.clever.cemTools.SimLoader;

public class CemCodeEditorInterface : ICodeEditor
{
    private CodeEditorSettings mSettings;

    /// <summary>
    /// Starts as one empty line, so GetEditorText returns a one-element array rather than null
    /// before any contents are set.
    /// </summary>
    private string[] strContents = new string[] { string.Empty };

    public CemCodeEditorInterface()
    {
    }

    public void SetStringContents(string str)
    {
        // A null string is ignored and the previous lines are kept.
        if (str == null)
            return;

        // Splits on '\n' only, so "a\r\nb" gives "a\r" and "b".
        strContents = str.Split('\n');
    }

    private void LogContents()
    {
        Debug.Log("Got contents:");
        for (int i = 0; i < strContents.Length; i++)
        {
            Debug.Log(i + ": " + strContents[i]);
        }
    }

    public void Initialise()
    {
        mSettings = new CodeEditorSettings();
    }

	public void SetListUILabels(IList<UILabel> labels)
	{
	}

    /// <summary>
    /// Returns the field's own array, not a copy.
    /// </summary>
    public string[] GetEditorText()
    {
        return strContents;
    }

    /// <summary>
    /// Null until Initialise has run.
    /// </summary>
    public CodeEditorSettings GetEditorSettings()
    {
        return mSettings;
    }

    public void OnSubmit()
    {
    }

    public void SetCodeEditor(CodeEditor theEditor)
    {
    }

}
