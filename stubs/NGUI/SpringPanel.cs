// Stand-in for the NGUI-style UI kit: SpringPanel, which moves a panel to a position (here at once).
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    // Puts the panel at the local position pos, shifting its clip area back, and stops any momentum.
    public static void Begin(GameObject go, Vector3 pos, float strength)
    {
        Vector3 delta = pos - go.transform.localPosition;
        UIDraggablePanel drag = go.GetComponent<UIDraggablePanel>();
        if (drag != null)
        {
            drag.Stop();
            drag.MoveRelative(delta);
            return;
        }
        go.transform.localPosition = pos;
        UIPanel panel = go.GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector4 c = panel.clipRange;
            panel.clipRange = new Vector4(c.x - delta.x, c.y - delta.y, c.z, c.w);
        }
    }
}
