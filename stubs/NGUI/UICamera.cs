// Stand-in for the NGUI-style UI kit: UICamera, holding the touch and hit the engine last reported,
// and taking a tap and a drag as the kit does.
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

    // The kit's touch hits only a shown object's collider that is on, and notes the hit.
    static bool Hit(GameObject go)
    {
        if (go.collider == null || !go.collider.enabled || !go.activeInHierarchy)
        {
            return false;
        }
        lastHit = new RaycastHit(go.collider);
        return true;
    }

    // A tap on the object: where the touch hits it, the press, the release and the click. False
    // where nothing is hit.
    public static bool Tap(GameObject go)
    {
        if (!Hit(go))
        {
            return false;
        }
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        return true;
    }

    // A drag on the object: where the touch hits it, the press, the drag by the delta (the touch's
    // totalDelta grows by it) and the release; a drag is no click. False where nothing is hit.
    public static bool Drag(GameObject go, Vector2 delta)
    {
        if (!Hit(go))
        {
            return false;
        }
        currentTouch = new MouseOrTouch();
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        currentTouch.totalDelta = currentTouch.totalDelta + delta;
        go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        currentTouch = null;
        return true;
    }
}
