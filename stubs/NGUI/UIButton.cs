// Stand-in for the NGUI-style UI kit: UIButton.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    // A button is on while its collider is: the kit's touch hits only a collider that is on.
    public bool isEnabled
    {
        get { return collider != null && collider.enabled; }
        set
        {
            if (collider != null)
            {
                collider.enabled = value;
            }
        }
    }
}
