// Stand-in for the Unity engine: Time, moved by the frame loop (a fixed 1/60 s a frame).
namespace UnityEngine
{
    public static class Time
    {
        public static float time
        {
            get { return (float)EngineLoop.sNow; }
        }

        public static float deltaTime
        {
            get { return EngineLoop.FrameTime; }
        }

        public static float smoothDeltaTime
        {
            get { return EngineLoop.FrameTime; }
        }

        public static float timeSinceLevelLoad
        {
            get { return (float)(EngineLoop.sNow - EngineLoop.sLevelLoadTime); }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)EngineLoop.sNow; }
        }
    }
}
