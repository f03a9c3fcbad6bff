// Stand-in for the NGUI-style UI kit: NGUIMath, widget bounds.
using System.Collections.Generic;
using UnityEngine;

public static class NGUIMath
{
    // World bounds of the widgets on and below trans; with none, an empty box at its position.
    public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
    {
        Vector3 min;
        Vector3 max;
        if (!BoundsOf(WidgetCorners(trans), out min, out max))
        {
            return new Bounds(trans.position, Vector3.zero);
        }
        return new Bounds(0.5f * (min + max), max - min);
    }

    // Bounds of the widgets on and below trans, in trans's own local space.
    public static Bounds CalculateRelativeWidgetBounds(Transform trans)
    {
        Vector3 min;
        Vector3 max;
        if (!BoundsOf(Map(WidgetCorners(trans), trans.worldToLocalMatrix), out min, out max))
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }
        return new Bounds(0.5f * (min + max), max - min);
    }

    internal static Vector3[] WidgetCorners(Transform trans)
    {
        List<Vector3> corners = new List<Vector3>();
        foreach (UIWidget w in trans.GetComponentsInChildren<UIWidget>())
        {
            corners.AddRange(w.WorldCorners());
        }
        return corners.ToArray();
    }

    internal static Vector3[] Map(Vector3[] points, Matrix4x4 m)
    {
        Vector3[] mapped = new Vector3[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            mapped[i] = m.MultiplyPoint3x4(points[i]);
        }
        return mapped;
    }

    // Box around the points; false when there are none.
    internal static bool BoundsOf(Vector3[] points, out Vector3 min, out Vector3 max)
    {
        min = Vector3.zero;
        max = Vector3.zero;
        for (int i = 0; i < points.Length; i++)
        {
            Vector3 p = points[i];
            if (i == 0)
            {
                min = p;
                max = p;
                continue;
            }
            min = new Vector3(System.Math.Min(min.x, p.x), System.Math.Min(min.y, p.y), System.Math.Min(min.z, p.z));
            max = new Vector3(System.Math.Max(max.x, p.x), System.Math.Max(max.y, p.y), System.Math.Max(max.z, p.z));
        }
        return points.Length > 0;
    }
}
