// Stand-in for the Unity engine: Physics, rays and collisions, colliders and Rigidbody. Nothing is
// simulated: a ray hits nothing and no collision happens.
using System;

namespace UnityEngine
{
    public struct RaycastHit
    {
        private Collider mCollider;
        private Vector3 mPoint;

        // A hit on the collider (the UI kit's stand-in notes the one under a tap).
        public RaycastHit(Collider collider)
        {
            mCollider = collider;
            mPoint = collider.transform.position;
        }

        public Collider collider
        {
            get { return mCollider; }
        }

        public Vector3 point
        {
            get { return mPoint; }
        }

        public Transform transform
        {
            get { return mCollider != null ? mCollider.transform : null; }
        }
    }

    public struct ContactPoint
    {
        private Vector3 mPoint;

        public Vector3 point
        {
            get { return mPoint; }
        }
    }

    public class Collision
    {
        private Collider mCollider;
        private ContactPoint[] mContacts = new ContactPoint[0];

        public Collider collider
        {
            get { return mCollider; }
        }

        public Transform transform
        {
            get { return mCollider != null ? mCollider.transform : null; }
        }

        public ContactPoint[] contacts
        {
            get { return mContacts; }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity
        {
            get { return new Vector3(0f, -9.81f, 0f); }
        }

        /// <summary>
        /// Every Raycast overload here reports no hit with a default hitInfo, unlike Unity, which
        /// tests the ray against the scene's colliders.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return new RaycastHit[0];
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public Vector3 extents
        {
            get { return size * 0.5f; }
            set { size = value * 2f; }
        }
    }

    public class SphereCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public Vector3 velocity;
    }
}
