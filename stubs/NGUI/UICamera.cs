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

    // A tap on the object: the kit notes the hit under it, then sends the press, the release and
    // the click.
    public static void Tap(GameObject go)
    {
        lastHit = go.collider != null ? new RaycastHit(go.collider) : new RaycastHit();
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    // A drag on the object: the kit notes the hit under it and sends the press, the drag by the
    // delta (the touch's totalDelta grows by it) and the release; a drag is no click.
    public static void Drag(GameObject go, Vector2 delta)
    {
        lastHit = go.collider != null ? new RaycastHit(go.collider) : new RaycastHit();
        currentTouch = new MouseOrTouch();
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        currentTouch.totalDelta = currentTouch.totalDelta + delta;
        go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        currentTouch = null;
    }
}
