// Stand-in for the NGUI-style UI kit: UIInput, a text field shown through its label.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;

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
}
