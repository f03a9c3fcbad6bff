using UnityEngine;

/// <summary>
/// Input field of a code line, on the object that holds the line's label (child "Label"). A tap
/// makes the line the keyboard's current line and opens the keyboard; the keyboard's Enter and Hide
/// keys end the edit, handing the typed line to the code editor with the kit's OnSubmit message.
/// </summary>
public class K_UIInput : UIInput
{
    private UILabel LineLabel
    {
        get
        {
            if (label == null)
            {
                Transform child = transform.FindChild("Label");
                if (child != null)
                {
                    label = child.GetComponent<UILabel>();
                }
            }
            return label;
        }
    }

    //------------------------------------------------------------------------------------

    private void OnClick()
    {
        CustomKeyboard keyboard = CustomKeyboard.Get;
        CodeEditor editor = FindEditor();
        if (keyboard == null || editor == null || LineLabel == null)
        {
            return;
        }
        // ChangeLabel puts the cursor at the end of the line; KeyboardLabel moves it to the
        // tapped character when the touch is released.
        editor.ChangeLabel(LineLabel);
        keyboard.Open();
    }

    //------------------------------------------------------------------------------------

    public void ProcessEnterPress()
    {
        Submit();
    }

    //------------------------------------------------------------------------------------

    /// <summary>
    /// The typed line is handed over before the keyboard closes, so hiding keeps the edit.
    /// </summary>
    public void PressHide()
    {
        Submit();
        CustomKeyboard.Get.Close();
    }

    //------------------------------------------------------------------------------------

    /// <summary>
    /// Writes the keyboard's text into this field and its label, then sends OnSubmit to this line
    /// (CodeLine resets its colour) and to each object above it up to the code editor, which
    /// parses the code.
    /// </summary>
    private void Submit()
    {
        CustomKeyboard keyboard = CustomKeyboard.Get;
        if (keyboard.CurrentLabel == LineLabel)
        {
            text = keyboard.Text;
        }

        gameObject.SendMessage("OnSubmit", SendMessageOptions.DontRequireReceiver);
        for (Transform t = transform.parent; t != null; t = t.parent)
        {
            t.gameObject.SendMessage("OnSubmit", SendMessageOptions.DontRequireReceiver);
            if (t.GetComponent<CodeEditor>() != null)
            {
                break;
            }
        }
    }

    //------------------------------------------------------------------------------------

    private CodeEditor FindEditor()
    {
        for (Transform t = transform.parent; t != null; t = t.parent)
        {
            CodeEditor editor = t.GetComponent<CodeEditor>();
            if (editor != null)
            {
                return editor;
            }
        }
        return null;
    }
}
