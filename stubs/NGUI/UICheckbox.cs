// Stand-in for the NGUI-style UI kit: UICheckbox, a check box, or a radio button when it has a radio root.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
    // Check boxes under the same root act as one radio group.
    public Transform radioButtonRoot;
    public bool startsChecked;

    // What the scene wires: the object told of each change, and the function it is told with
    // (the new state is its argument).
    public GameObject eventReceiver;
    public string functionName = "OnActivate";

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
                    if (other != this && other.mChecked)
                    {
                        other.isChecked = false;
                    }
                }
            }
            if (mChecked != value)
            {
                mChecked = value;
                GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
                receiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    void Start()
    {
        if (startsChecked)
        {
            isChecked = true;
        }
    }

    // A tap toggles a check box; a radio button stays checked.
    void OnClick()
    {
        isChecked = radioButtonRoot != null || !mChecked;
    }
}
