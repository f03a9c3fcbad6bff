/*
 * A button that resets the main code editor when clicked, but only while enabled. Awake caches the
 * editor from CodeEditor.MainCodeEditor and the first child sprite. Enable switches whether clicks
 * act and tints that sprite white or grey to match.
 */
using UnityEngine;


public class ResetCodeEditor : CalletorBehaviour
{
    private CodeEditor mCodeEditor;
    private bool mEnabled;
    private UISprite mButtonSprite;

    //==========================================================================================
    // Unity Methods
    //==========================================================================================
    protected override void Awake()
    {
        base.Awake();

        mButtonSprite = gameObject.GetComponentInChildren<UISprite>();
        // Cached once in Awake, so MainCodeEditor must already be set when this object wakes.
        mCodeEditor = CodeEditor.MainCodeEditor;
        mEnabled = true;
    }

    private void Start()
    {   
    }

    private void Update()
    {
    }

    //==========================================================================================
    // Methods
    //========================================================================================== 
    private void OnClick()
    {
        if (!mEnabled) return;
        
        // Expects the editor's interface to be a DojoCodeEditor; any other type casts to null and
        // the next call throws.
        DojoCodeEditor codeEditor = mCodeEditor.CodeEditorInterface as DojoCodeEditor;
        codeEditor.ResetEditor();
    }

    public void Enable(bool enabled)
    {
        mEnabled = enabled;

        if (mEnabled)
            mButtonSprite.color = Color.white;
        else
            mButtonSprite.color = Color.grey;
    }
}
