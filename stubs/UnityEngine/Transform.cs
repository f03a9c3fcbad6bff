// Stand-in for the Unity engine: Transform, the position, rotation, scale and place in the hierarchy of a GameObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();
        internal Vector3 mLocalPosition = Vector3.zero;
        internal Quaternion mLocalRotation = Quaternion.identity;
        internal Vector3 mLocalScale = Vector3.one;

        internal Transform()
        {
        }

        // Setting the parent keeps the world position, rotation and scale, as the engine does.
        public Transform parent
        {
            get { return mParent; }
            set
            {
                Transform newParent = IsNull(value) ? null : value;
                if (ReferenceEquals(newParent, mParent))
                {
                    return;
                }
                for (Transform t = newParent; (object)t != null; t = t.mParent)
                {
                    if (ReferenceEquals(t, this))
                    {
                        Debug.LogError("A Transform cannot be parented under itself or its children.");
                        return;
                    }
                }
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = LossyScale();
                bool was = mGameObject.Live;
                if ((object)mParent != null)
                {
                    mParent.mChildren.Remove(this);
                }
                mParent = newParent;
                if ((object)mParent != null)
                {
                    mParent.mChildren.Add(this);
                }
                position = worldPosition;
                rotation = worldRotation;
                mLocalScale = (object)mParent == null ? worldScale : Divide(worldScale, mParent.LossyScale());
                bool now = mGameObject.Live;
                if (!was && now)
                {
                    EngineLoop.Activate(mGameObject);
                }
                else if (was && !now)
                {
                    EngineLoop.Deactivate(mGameObject);
                }
            }
        }

        public int childCount
        {
            get { return mChildren.Count; }
        }

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here. Unity
        /// instead throws its own exception for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index)
        {
            return mChildren[index];
        }

        // Going over a copy lets the loop body reparent or destroy children.
        public IEnumerator GetEnumerator()
        {
            return mChildren.ToArray().GetEnumerator();
        }

        // A child by name, or a descendant by slash path "A/B/C"; inactive ones are found too.
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.mChildren)
                {
                    if (child.mGameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if ((object)next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public Vector3 localPosition
        {
            get { return mLocalPosition; }
            set { mLocalPosition = value; }
        }

        public Vector3 position
        {
            get { return (object)mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
            set { mLocalPosition = (object)mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion localRotation
        {
            get { return mLocalRotation; }
            set { mLocalRotation = value; }
        }

        public Quaternion rotation
        {
            get { return (object)mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { mLocalRotation = (object)mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 localScale
        {
            get { return mLocalScale; }
            set { mLocalScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return mLocalRotation.eulerAngles; }
            set { mLocalRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * new Vector3(0f, 0f, 1f); }
        }

        // Rotations and translations are in the object's own space, the engine's default.
        public void Rotate(Vector3 eulerAngles)
        {
            Rotate(eulerAngles.x, eulerAngles.y, eulerAngles.z);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            mLocalRotation = mLocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            mLocalRotation = mLocalRotation * Quaternion.AngleAxis(angle, axis);
        }

        public void Translate(float x, float y, float z)
        {
            position = position + rotation * new Vector3(x, y, z);
        }

        // Turns the forward axis at the point, keeping the world up axis up.
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 f = Vector3.Normalize(worldPosition - position);
            if (f == Vector3.zero)
            {
                return;
            }
            Vector3 r = Vector3.Normalize(Cross(Vector3.up, f));
            if (r == Vector3.zero)
            {
                r = Vector3.Normalize(Cross(new Vector3(0f, 0f, -1f), f));
            }
            Vector3 u = Cross(f, r);
            rotation = FromAxes(r, u, f);
        }

        // Exact for any chain of parents: the columns are where the local axes and origin land.
        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Vector3 o = TransformPoint(Vector3.zero);
                Vector3 x = TransformPoint(new Vector3(1f, 0f, 0f)) - o;
                Vector3 y = TransformPoint(new Vector3(0f, 1f, 0f)) - o;
                Vector3 z = TransformPoint(new Vector3(0f, 0f, 1f)) - o;
                Matrix4x4 m = new Matrix4x4();
                m.m00 = x.x; m.m01 = y.x; m.m02 = z.x; m.m03 = o.x;
                m.m10 = x.y; m.m11 = y.y; m.m12 = z.y; m.m13 = o.y;
                m.m20 = x.z; m.m21 = y.z; m.m22 = z.z; m.m23 = o.z;
                m.m33 = 1f;
                return m;
            }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get { return localToWorldMatrix.inverse; }
        }

        // A point of this transform's space in world space, and back.
        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = mLocalPosition + mLocalRotation * Scale(mLocalScale, p);
            return (object)mParent == null ? q : mParent.TransformPoint(q);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = (object)mParent == null ? p : mParent.InverseTransformPoint(p);
            return Divide(Quaternion.Inverse(mLocalRotation) * (q - mLocalPosition), mLocalScale);
        }

        internal Vector3 LossyScale()
        {
            return (object)mParent == null ? mLocalScale : Scale(mParent.LossyScale(), mLocalScale);
        }

        private static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        // A zero scale has no inverse; that axis is left as it is.
        private static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? a.x : a.x / b.x, b.y == 0f ? a.y : a.y / b.y, b.z == 0f ? a.z : a.z / b.z);
        }

        private static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        // The rotation that turns the x, y, z axes into r, u, f (orthonormal).
        private static Quaternion FromAxes(Vector3 r, Vector3 u, Vector3 f)
        {
            float trace = r.x + u.y + f.z;
            if (trace > 0f)
            {
                float s = (float)Math.Sqrt(trace + 1f) * 2f;
                return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
            }
            if (r.x > u.y && r.x > f.z)
            {
                float s = (float)Math.Sqrt(1f + r.x - u.y - f.z) * 2f;
                return new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            if (u.y > f.z)
            {
                float s = (float)Math.Sqrt(1f + u.y - r.x - f.z) * 2f;
                return new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            float s2 = (float)Math.Sqrt(1f + f.z - r.x - u.y) * 2f;
            return new Quaternion((f.x + r.z) / s2, (f.y + u.z) / s2, 0.25f * s2, (r.y - u.x) / s2);
        }
    }
}
