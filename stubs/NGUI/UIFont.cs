// Stand-in for the NGUI-style UI kit: UIFont, measuring text with a plain size per character.
using System;
using UnityEngine;

public class UIFont : MonoBehaviour
{
    public enum SymbolStyle
    {
        None,
        Uncolored,
        Colored,
    }

    // When set, text is measured with the replacement font.
    public UIFont replacement { get; set; }

    // Size of the text in lines: each character is one unit wide and each line one unit high.
    public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
    {
        if (replacement != null)
        {
            return replacement.CalculatePrintedSize(text, encoding, symbolStyle);
        }
        return PlainPrintedSize(text);
    }

    internal static Vector2 PlainPrintedSize(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return new Vector2(0f, 0f);
        }
        string[] lines = text.Split('\n');
        int width = 0;
        foreach (string line in lines)
        {
            width = Math.Max(width, line.Length);
        }
        return new Vector2(width, lines.Length);
    }
}
