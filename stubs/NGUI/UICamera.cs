// Stand-in for the NGUI-style UI kit: UICamera, holding the touch and hit the engine last reported,
// and taking a tap as the kit does.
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

    // A tap on the object: the kit's touch hits only a shown object's collider that is on; it notes
    // the hit, then sends the press, the release and the click. False where nothing is hit.
    public static bool Tap(GameObject go)
    {
        if (go.collider == null || !go.collider.enabled || !go.activeInHierarchy)
        {
            return false;
        }
        lastHit = new RaycastHit(go.collider);
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        return true;
    }
}
