// Stand-in for the NGUI-style UI kit: UIInput, a text field shown through its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;

    // What the scene wires: Enter hands the text to this function of the receiver (of this object
    // when none is named).
    public GameObject eventReceiver;
    public string functionName = "OnSubmit";

    string mText = "";
    string mDefaultText = "";

    // The label shows the typed text, or the default text while nothing is typed.
    public string text
    {
        get { return mText; }
        set
        {
            mText = value;
            ShowText();
        }
    }

    public string defaultText
    {
        get { return mDefaultText; }
        set
        {
            mDefaultText = value;
            ShowText();
        }
    }

    void ShowText()
    {
        if (label != null)
        {
            label.text = string.IsNullOrEmpty(mText) ? mDefaultText : mText;
        }
    }

    // Typed characters, as the kit's camera hands them to the selected field: backspace removes one,
    // Enter submits.
    void OnInput(string input)
    {
        foreach (char c in input)
        {
            if (c == '\n' || c == '\r')
            {
                GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
                receiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
            }
            else if (c == '\b')
            {
                text = mText.Length > 0 ? mText.Substring(0, mText.Length - 1) : mText;
            }
            else
            {
                text = mText + c;
            }
        }
    }
}
