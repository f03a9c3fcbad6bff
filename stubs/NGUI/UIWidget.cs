// Stand-in for the NGUI-style UI kit: UIWidget, the base of sprites, labels and textures.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    Color mColor = Color.white;
    Texture mMainTexture;
    Material mMaterial;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set
        {
            Color c = mColor;
            c.a = value;
            mColor = c;
        }
    }

    public Texture mainTexture
    {
        get { return mMainTexture; }
        set { mMainTexture = value; }
    }

    public Material material
    {
        get { return mMaterial; }
        set { mMaterial = value; }
    }

    // The nearest panel on this object or above it.
    public UIPanel panel
    {
        get
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                UIPanel p = t.GetComponent<UIPanel>();
                if (p != null)
                {
                    return p;
                }
            }
            return null;
        }
    }

    // Puts the widget on whole units.
    public void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        pos.x = (float)System.Math.Round(pos.x);
        pos.y = (float)System.Math.Round(pos.y);
        transform.localPosition = pos;
    }

    // Size in the widget's own space before its scale: a unit square, centred on its position.
    internal virtual Vector2 LocalSize()
    {
        return new Vector2(1f, 1f);
    }

    internal Vector3[] WorldCorners()
    {
        Vector2 size = LocalSize();
        float x = size.x * 0.5f;
        float y = size.y * 0.5f;
        Matrix4x4 m = transform.localToWorldMatrix;
        return new Vector3[]
        {
            m.MultiplyPoint3x4(new Vector3(-x, -y, 0f)),
            m.MultiplyPoint3x4(new Vector3(-x, y, 0f)),
            m.MultiplyPoint3x4(new Vector3(x, y, 0f)),
            m.MultiplyPoint3x4(new Vector3(x, -y, 0f))
        };
    }
}
