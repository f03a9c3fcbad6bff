// Stand-in for the NGUI-style UI kit: UIPopupList, a list of choices with one selected; a tap opens
// it, showing its items, and a tap on an item selects it and closes the list.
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

    // The items shown while the list is open: a tappable label each, named by its item.
    readonly List<GameObject> mShown = new List<GameObject>();

    // A tap opens the list; a tap while it is open closes it.
    void OnClick()
    {
        if (mShown.Count > 0)
        {
            Close();
            return;
        }
        foreach (string item in items)
        {
            GameObject go = new GameObject(item);
            go.transform.parent = transform;
            go.AddComponent<BoxCollider>();
            go.AddComponent<UILabel>().text = item;
            go.AddComponent<Item>().list = this;
            mShown.Add(go);
        }
    }

    void Close()
    {
        foreach (GameObject go in mShown)
        {
            Destroy(go);
        }
        mShown.Clear();
    }

    // An item shown: a tap on it makes it the selection and closes the list.
    class Item : MonoBehaviour
    {
        public UIPopupList list;

        void OnClick()
        {
            list.selection = name;
            list.Close();
        }
    }
}
