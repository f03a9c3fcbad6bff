// Stand-in for the Unity engine: Input, Touch and Screen. There is no input device: nothing is
// pressed and there are no touches; the screen has a fixed size.
using System;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        private int mFingerId;
        private Vector2 mPosition;
        private Vector2 mDeltaPosition;
        private TouchPhase mPhase;

        public int fingerId
        {
            get { return mFingerId; }
        }

        public Vector2 position
        {
            get { return mPosition; }
        }

        public Vector2 deltaPosition
        {
            get { return mDeltaPosition; }
        }

        public TouchPhase phase
        {
            get { return mPhase; }
        }
    }

    public static class Input
    {
        private static readonly Touch[] sTouches = new Touch[0];

        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

        public static int touchCount
        {
            get { return sTouches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])sTouches.Clone(); }
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= sTouches.Length)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return sTouches[index];
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }

        public static Resolution currentResolution
        {
            get
            {
                Resolution r = new Resolution();
                r.width = width;
                r.height = height;
                return r;
            }
        }
    }
}
