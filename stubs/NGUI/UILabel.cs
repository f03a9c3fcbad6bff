// Stand-in for the NGUI-style UI kit: UILabel, a text widget.
using UnityEngine;

/// <summary>
/// Measures its text unwrapped, ignoring lineWidth and maxLineCount, which NGUI uses to wrap.
/// </summary>
public class UILabel : UIWidget
{
    string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value; }
    }

    public UIFont font { get; set; }

    public bool supportEncoding { get; set; }

    public int lineWidth { get; set; }

    public int maxLineCount { get; set; }

    internal override Vector2 LocalSize()
    {
        if (font != null)
        {
            return font.CalculatePrintedSize(mText, false, UIFont.SymbolStyle.None);
        }
        return UIFont.PlainPrintedSize(mText);
    }
}
