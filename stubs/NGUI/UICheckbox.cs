// Stand-in for the NGUI-style UI kit: UICheckbox, a check box, or a radio button when it has a radio root.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
    // Check boxes under the same root act as one radio group.
    public Transform radioButtonRoot;

    bool mChecked;

    public bool isChecked
    {
        get { return mChecked; }
        set
        {
            if (value && radioButtonRoot != null)
            {
                foreach (UICheckbox other in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
                {
                    if (other != this)
                    {
                        other.mChecked = false;
                    }
                }
            }
            mChecked = value;
        }
    }
}
