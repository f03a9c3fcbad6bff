// Stand-in for the Unity engine: renderers, Light and Material. Nothing is drawn; they hold values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        private Material mMaterial;
        [NonSerialized]
        private bool mOwnMaterial;

        // The first read makes this renderer its own copy of the material it shares, as in the
        // engine; an Instantiate copy shares the material until it reads it.
        public Material material
        {
            get
            {
                if (!mOwnMaterial)
                {
                    mMaterial = mMaterial == null ? new Material() : new Material(mMaterial);
                    mOwnMaterial = true;
                }
                return mMaterial;
            }
            set
            {
                mMaterial = value;
                mOwnMaterial = true;
            }
        }

        public Material[] materials
        {
            get { return new Material[] { material }; }
        }

        // There is no mesh: the world box of a unit cube placed by the transform.
        public Bounds bounds
        {
            get
            {
                Matrix4x4 m = transform.localToWorldMatrix;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                    Vector3 p = m.MultiplyPoint3x4(corner);
                    min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                    max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private float mStartWidth = 1f;
        private float mEndWidth = 1f;
        private Color mStartColor = Color.white;
        private Color mEndColor = Color.white;
        private Vector3[] mPositions = new Vector3[2];

        public void SetWidth(float start, float end)
        {
            mStartWidth = start;
            mEndWidth = end;
        }

        public void SetColors(Color start, Color end)
        {
            mStartColor = start;
            mEndColor = end;
        }

        public void SetVertexCount(int count)
        {
            Array.Resize(ref mPositions, count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            mPositions[index] = position;
        }
    }

    /// <summary>
    /// This stub has no members, while Unity's Light carries its type, colour, intensity and range.
    /// </summary>
    public class Light : Behaviour
    {
    }

    // Colours and textures by property name; "_Color" and "_MainTex" are the main ones.
    public class Material : Object
    {
        private readonly Dictionary<string, Color> mColors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();

        /// <summary>
        /// Unity offers no parameterless Material constructor; it needs a Shader or another
        /// Material. Here _Color, set to white, is the only preset property.
        /// </summary>
        public Material()
        {
            mColors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            name = source.name;
            mColors = new Dictionary<string, Color>(source.mColors);
            mTextures = new Dictionary<string, Texture>(source.mTextures);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetColor(string propertyName, Color color)
        {
            mColors[propertyName] = color;
        }

        public Color GetColor(string propertyName)
        {
            Color c;
            mColors.TryGetValue(propertyName, out c);
            return c;
        }

        public void SetTexture(string propertyName, Texture texture)
        {
            mTextures[propertyName] = texture;
        }

        public Texture GetTexture(string propertyName)
        {
            Texture t;
            mTextures.TryGetValue(propertyName, out t);
            return t;
        }
    }
}
