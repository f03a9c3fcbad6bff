// Stand-in for the Unity engine: Camera. Nothing is drawn; the camera holds its settings and does
// the real projection maths between world, viewport and screen points.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float orthographicSize = 5f;
        public bool orthographic;
        public RenderTexture targetTexture;

        // The first enabled camera among the live objects.
        public static Camera main
        {
            get
            {
                // Unity's Camera.main picks the first enabled camera tagged MainCamera; this stub
                // ignores tags, so any enabled camera found first is returned.
                foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
                {
                    Camera c = o as Camera;
                    if (c != null && c.enabled)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public static Camera mainCamera
        {
            get { return main; }
        }

        public float fov
        {
            get { return fieldOfView; }
            set { fieldOfView = value; }
        }

        public float near
        {
            get { return nearClipPlane; }
            set { nearClipPlane = value; }
        }

        public float far
        {
            get { return farClipPlane; }
            set { farClipPlane = value; }
        }

        public float aspect
        {
            // This stub only reads aspect and always derives it from the pixel rect, whereas Unity
            // also lets a script set aspect.
            get { return PixelWidth / PixelHeight; }
        }

        /// <summary>
        /// The body is empty here, so nothing is drawn; Unity's Render renders the camera's view.
        /// </summary>
        public void Render()
        {
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = CameraToWorld.inverse.MultiplyPoint3x4(position);
            float halfHeight = HalfHeightAt(local.z);
            return new Vector3(
                (local.x / (halfHeight * aspect) + 1f) * 0.5f,
                (local.y / halfHeight + 1f) * 0.5f,
                local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeightAt(position.z);
            Vector3 local = new Vector3(
                (position.x * 2f - 1f) * halfHeight * aspect,
                (position.y * 2f - 1f) * halfHeight,
                position.z);
            return CameraToWorld.MultiplyPoint3x4(local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(rect.x * Screen.width + v.x * PixelWidth, rect.y * Screen.height + v.y * PixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewport(position));
        }

        // The ray starts on the near plane under the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 v = ScreenToViewport(position);
            v.z = nearClipPlane;
            Vector3 start = ViewportToWorldPoint(v);
            if (orthographic)
            {
                return new Ray(start, transform.rotation * new Vector3(0f, 0f, 1f));
            }
            return new Ray(start, start - transform.position);
        }

        private float PixelWidth
        {
            get { return rect.width * Screen.width; }
        }

        private float PixelHeight
        {
            get { return rect.height * Screen.height; }
        }

        // The camera looks down its +z axis; its scale does not count.
        private Matrix4x4 CameraToWorld
        {
            get { return Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one); }
        }

        private float HalfHeightAt(float depth)
        {
            if (orthographic)
            {
                return orthographicSize;
            }
            return depth * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        private Vector3 ScreenToViewport(Vector3 position)
        {
            return new Vector3((position.x - rect.x * Screen.width) / PixelWidth, (position.y - rect.y * Screen.height) / PixelHeight, position.z);
        }
    }
}
