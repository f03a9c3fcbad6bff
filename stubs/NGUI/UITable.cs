// Stand-in for the NGUI-style UI kit: UITable, which stacks its children top to bottom.
using UnityEngine;

public class UITable : MonoBehaviour
{
    // Set to lay the children out at the end of this frame.
    public bool repositionNow;

    void LateUpdate()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    // Each child goes right below the one before, by the height of its widgets.
    public void Reposition()
    {
        Matrix4x4 toTable = transform.worldToLocalMatrix;
        float y = 0f;
        foreach (Transform child in transform)
        {
            Vector3 min;
            Vector3 max;
            Vector3 pos = child.localPosition;
            if (!NGUIMath.BoundsOf(NGUIMath.Map(NGUIMath.WidgetCorners(child), toTable), out min, out max))
            {
                min = pos;
                max = pos;
            }
            float top = max.y - pos.y;
            child.localPosition = new Vector3(pos.x, y - top, pos.z);
            y -= max.y - min.y;
        }
    }
}
