// Stand-in for the Unity engine: Input, Touch and Screen. There is no input device: the mouse is
// never pressed, and the touches are those the host gives (a tap begins, then ends on the next
// frame); the screen has a fixed size.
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
        internal Vector2 mPosition;
        private Vector2 mDeltaPosition;
        internal TouchPhase mPhase;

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
        private static Touch[] sTouches = new Touch[0];
        private static int sTapFrame;

        // A finger touches the screen here: the touch begins in this frame and ends in the next.
        public static void Tap(Vector2 position)
        {
            Touch touch = new Touch();
            touch.mPosition = position;
            touch.mPhase = TouchPhase.Began;
            sTouches = new[] { touch };
            sTapFrame = EngineLoop.sFrame;
        }

        // At the start of each frame: a touch that began in an earlier frame ends, an ended one goes.
        internal static void NextFrame(int frame)
        {
            if (sTouches.Length > 0 && sTouches[0].mPhase == TouchPhase.Began && frame > sTapFrame)
            {
                sTouches[0].mPhase = TouchPhase.Ended;
            }
            else if (sTouches.Length > 0 && sTouches[0].mPhase == TouchPhase.Ended)
            {
                sTouches = new Touch[0];
            }
        }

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
