// Stand-in for the NGUI-style UI kit: UICamera, holding the touch and hit the engine last reported.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        // How far the touch has moved since it went down, in screen pixels.
        public Vector2 totalDelta;
    }

    public static MouseOrTouch currentTouch;

    public static RaycastHit lastHit;
}
