// Stand-in for the NGUI-style UI kit: UIAnchor, which pins an object to a side of the screen.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public Camera uiCamera;

    // Offset from the anchor point, as a fraction of the screen.
    public Vector2 relativeOffset = Vector2.zero;
}
