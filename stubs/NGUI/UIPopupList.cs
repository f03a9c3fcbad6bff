// Stand-in for the NGUI-style UI kit: UIPopupList, a list of choices with one selected.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public delegate void OnSelectionChange(string item);

    public List<string> items = new List<string>();

    // Called with the new selection whenever it changes.
    public OnSelectionChange onSelectionChange;

    string mSelection;

    public string selection
    {
        get { return mSelection; }
        set
        {
            if (mSelection == value)
            {
                return;
            }
            mSelection = value;
            if (onSelectionChange != null)
            {
                onSelectionChange(value);
            }
        }
    }
}
