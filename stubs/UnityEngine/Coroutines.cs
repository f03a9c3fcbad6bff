// Stand-in for the Unity engine: the values a coroutine yields (YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine).
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    // A running coroutine; yielding it waits until it ends.
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoutine;
        internal object mWait;
        internal double mWaitUntil;
        internal int mSteppedFrame;
        internal bool mDone;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            mOwner = owner;
            mRoutine = routine;
        }
    }
}
