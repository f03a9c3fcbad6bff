/*
 * Drives an undo button in the code editor UI. Awake caches the first child sprite and label, and
 * Enable greys them out and gates presses. OnPress swaps between the pressed and normal sprites
 * and, on a release over its own collider during code customisation, removes one code line. In
 * code-finger mode the removal goes through CodeFingerManager. Otherwise it chooses a line in the
 * main CodeEditor, deletes it and sends OnSubmit to the editor's object.
 */
using UnityEngine;

public class DojoUndoButton : CalletorBehaviour 
{
	 UISprite mButtonSprite;
	 UILabel mButtonLabel;
 
	
    string mNormalButtonName = "undoButton";
	string mPressedButtonName = "undoButtonPressed";

	bool mEnabled;
    
    protected override void Awake()
    {
        base.Awake();

        // GetComponentInChildren returns the first match on this object or its children, so that
        // sprite and label are the ones recoloured and re-skinned.
        mButtonSprite = (UISprite)gameObject.GetComponentInChildren<UISprite>();
		mButtonLabel = (UILabel)gameObject.GetComponentInChildren<UILabel>();

		// Starts enabled so presses work before any call to Enable.
		mEnabled = true;
    }

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// Only the flag and the colours change; the collider stays on, so OnPress still fires and
    /// returns at once while disabled.
    /// </summary>
    public void Enable(bool enabled)
    {
        mEnabled = enabled;

        if (mEnabled)
        {
            mButtonSprite.color = Color.white;
			mButtonLabel.color = Color.white;
        }
        else
        {
            mButtonSprite.color = Color.grey;
			mButtonLabel.color = Color.grey;
        }
    }

    void OnPress(bool isPressed)
    {
        if (!mEnabled)
            return;

	
        // Presses outside code customisation are ignored completely, so the sprite does not change
        // either.
        if (DojoManager.Get.TurnStage != TurnStage.CodeCustomisation)
        {
            return;
        }

        if (isPressed)
        {
            mButtonSprite.spriteName = mPressedButtonName;
        }
        else
        {
            mButtonSprite.spriteName = mNormalButtonName;

            // A release counts as a click only if the last UI raycast hit this button; releasing
            // after dragging off only restores the normal sprite.
            if (UICamera.lastHit.collider == this.collider)
            {
				if(DojoManager.Get.CodeFinger)
				{
					CodeFingerManager.Get.DeleteLine();
					CodeFingerManager.Get.EndFunction();
				}
				else
				{
					// The default target is the second-to-last entry of CodeLineList, so the list
					// is assumed to hold at least two lines.
					CodeLine xLastCodeLine = CodeEditor.MainCodeEditor.CodeLineList[CodeEditor.MainCodeEditor.CodeLineList.Count - 2];
	                CodeLine xFirstEmptyLine = CodeEditor.MainCodeEditor.GetFirstEmptyCodeLine();
					
	                if (xFirstEmptyLine)
	                {
	                    // For example, a first empty line numbered 5 selects index 3. That line
	                    // replaces the default only when it exists and its collider is enabled.
	                    CodeLine xOtherLastLine = CodeEditor.MainCodeEditor.CodeLineList[xFirstEmptyLine.NumberLine - 2];
	                    if (xOtherLastLine && xOtherLastLine.collider.enabled)
	                    {
	                        xLastCodeLine = xOtherLastLine;
	                    }
	                }
					// A blank chosen line within NumLines stops here, and nothing is deleted or
					// submitted.
					if(xLastCodeLine.CodeText.text == string.Empty && xLastCodeLine.NumberLine <= CodeEditor.MainCodeEditor.NumLines)
					return;
					CodeEditor.MainCodeEditor.DeleteLine(xLastCodeLine);
					
					// DontRequireReceiver keeps SendMessage from logging an error when no
					// component handles OnSubmit.
					CodeEditor.MainCodeEditor.gameObject.SendMessage("OnSubmit",SendMessageOptions.DontRequireReceiver);
				}
            }
        }
    }
}
