// Stand-in for the NGUI-style UI kit: UIPanel, which clips its widgets to clipRange.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    // Centre (x, y) and size (z, w) of the clip area in the panel's space; a zero size clips nothing.
    public Vector4 clipRange { get; set; }

    public bool IsVisible(Vector3 worldPos)
    {
        if (!IsClipping())
        {
            return true;
        }
        Vector3 p = transform.worldToLocalMatrix.MultiplyPoint3x4(worldPos);
        Vector4 c = clipRange;
        return p.x >= c.x - c.z * 0.5f && p.x <= c.x + c.z * 0.5f
            && p.y >= c.y - c.w * 0.5f && p.y <= c.y + c.w * 0.5f;
    }

    // A widget is visible when any part of it lies inside the clip area.
    public bool IsVisible(UIWidget w)
    {
        if (!IsClipping())
        {
            return true;
        }
        Vector3 min;
        Vector3 max;
        NGUIMath.BoundsOf(NGUIMath.Map(w.WorldCorners(), transform.worldToLocalMatrix), out min, out max);
        Vector4 c = clipRange;
        return max.x >= c.x - c.z * 0.5f && min.x <= c.x + c.z * 0.5f
            && max.y >= c.y - c.w * 0.5f && min.y <= c.y + c.w * 0.5f;
    }

    // Moves the target by as little as needed to bring its widgets inside the clip area.
    public void ConstrainTargetToBounds(Transform target, bool immediate)
    {
        if (!IsClipping())
        {
            return;
        }
        Matrix4x4 toPanel = transform.worldToLocalMatrix;
        Vector3 min;
        Vector3 max;
        if (!NGUIMath.BoundsOf(NGUIMath.Map(NGUIMath.WidgetCorners(target), toPanel), out min, out max))
        {
            min = toPanel.MultiplyPoint3x4(target.position);
            max = min;
        }
        Vector4 c = clipRange;
        float dx = Offset(min.x, max.x, c.x - c.z * 0.5f, c.x + c.z * 0.5f);
        float dy = Offset(min.y, max.y, c.y - c.w * 0.5f, c.y + c.w * 0.5f);
        if (dx == 0f && dy == 0f)
        {
            return;
        }
        Vector3 local = toPanel.MultiplyPoint3x4(target.position);
        target.position = transform.localToWorldMatrix.MultiplyPoint3x4(new Vector3(local.x + dx, local.y + dy, local.z));
    }

    bool IsClipping()
    {
        Vector4 c = clipRange;
        return c.z > 0f && c.w > 0f;
    }

    static float Offset(float min, float max, float clipMin, float clipMax)
    {
        if (min < clipMin)
        {
            return clipMin - min;
        }
        if (max > clipMax)
        {
            return clipMax - max;
        }
        return 0f;
    }
}
