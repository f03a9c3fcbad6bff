// Stand-in for the Unity engine: Animation, AnimationState, AnimationClip, AnimationEvent. There is
// no clip data: a state is made on first use of a name, has the length of the clip added under that
// name (0 without one), and its time runs with Time.time while it is enabled. Nothing is animated;
// the frame loop sends a playing clip's events, once a play, as its time passes theirs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Loop = 2
    }

    public enum QueueMode
    {
        CompleteOthers = 0,
        PlayNow = 2
    }

    // A clip has no curves here, so whoever makes it sets its length.
    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> mEvents = new List<AnimationEvent>();

        public float length { get; set; }

        // Kept in order of time.
        public void AddEvent(AnimationEvent evt)
        {
            mEvents.Insert(mEvents.FindLastIndex(e => e.time <= evt.time) + 1, evt);
        }
    }

    // The name of the method the clip calls on its object's behaviours, and when.
    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationState
    {
        private readonly string mName;
        private bool mEnabled;
        private float mSpeed = 1f;
        private float mTime;
        private float mMark;
        private int mEventsSent;
        internal AnimationClip mClip;

        public WrapMode wrapMode;
        public float weight;

        internal AnimationState(string name)
        {
            mName = name;
        }

        public string name
        {
            get { return mName; }
        }

        public float length
        {
            get { return mClip == null ? 0f : mClip.length; }
        }

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                Freeze();
                mEnabled = value;
            }
        }

        public float speed
        {
            get { return mSpeed; }
            set
            {
                Freeze();
                mSpeed = value;
            }
        }

        public float time
        {
            get { return mEnabled ? mTime + (Time.time - mMark) * mSpeed : mTime; }
            set
            {
                mTime = value;
                mMark = Time.time;
                mEventsSent = mClip == null ? 0 : mClip.mEvents.FindAll(e => e.time < value).Count;
            }
        }

        public float normalizedTime
        {
            get { return time / length; }
            set { time = value * length; }
        }

        internal bool Playing
        {
            get { return mEnabled && (wrapMode == WrapMode.Loop || time < length); }
        }

        // The events the time has reached since the last call, to the object's behaviours by name.
        internal void SendEvents(GameObject go)
        {
            while (mEnabled && mClip != null && mEventsSent < mClip.mEvents.Count && mClip.mEvents[mEventsSent].time <= time)
            {
                go.SendMessage(mClip.mEvents[mEventsSent++].functionName, SendMessageOptions.RequireReceiver);
            }
        }

        private void Freeze()
        {
            mTime = time;
            mMark = Time.time;
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        // Play state is not copied by Instantiate: a copy starts with no states (nor added clips).
        [NonSerialized]
        private readonly List<AnimationState> mStates = new List<AnimationState>();
        [NonSerialized]
        private readonly Queue<string> mQueue = new Queue<string>();

        public AnimationState this[string name]
        {
            get
            {
                StartQueued();
                return GetState(name);
            }
        }

        public bool isPlaying
        {
            get
            {
                StartQueued();
                return AnyPlaying();
            }
        }

        public bool IsPlaying(string name)
        {
            StartQueued();
            return GetState(name).Playing;
        }

        // Plays the first clip.
        public bool Play()
        {
            if (mStates.Count == 0)
            {
                return false;
            }
            return Play(mStates[0].name);
        }

        // Stops the others; a clip already playing goes on without rewinding.
        public bool Play(string name)
        {
            mQueue.Clear();
            StartState(name);
            return true;
        }

        private void StartState(string name)
        {
            AnimationState state = GetState(name);
            foreach (AnimationState s in mStates)
            {
                if (s != state)
                {
                    s.enabled = false;
                }
            }
            if (!state.Playing)
            {
                state.time = 0f;
            }
            state.enabled = true;
            state.weight = 1f;
        }

        public void CrossFade(string name)
        {
            Play(name);
        }

        public void CrossFade(string name, float fadeLength)
        {
            Play(name);
        }

        public void PlayQueued(string name, QueueMode mode)
        {
            if (mode == QueueMode.PlayNow || !isPlaying)
            {
                Play(name);
                return;
            }
            mQueue.Enqueue(name);
        }

        public void CrossFadeQueued(string name)
        {
            PlayQueued(name, QueueMode.CompleteOthers);
        }

        public void CrossFadeQueued(string name, float fadeLength, QueueMode mode)
        {
            PlayQueued(name, mode);
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            GetState(newName).mClip = clip;
        }

        internal void SendEvents()
        {
            foreach (AnimationState s in mStates.ToArray())
            {
                s.SendEvents(gameObject);
            }
        }

        public int GetClipCount()
        {
            return mStates.Count;
        }

        public IEnumerator GetEnumerator()
        {
            return mStates.ToArray().GetEnumerator();
        }

        private AnimationState GetState(string name)
        {
            foreach (AnimationState s in mStates)
            {
                if (s.name == name)
                {
                    return s;
                }
            }
            AnimationState state = new AnimationState(name);
            mStates.Add(state);
            return state;
        }

        private bool AnyPlaying()
        {
            foreach (AnimationState s in mStates)
            {
                if (s.Playing)
                {
                    return true;
                }
            }
            return false;
        }

        // A queued clip starts once nothing else plays.
        private void StartQueued()
        {
            while (mQueue.Count > 0 && !AnyPlaying())
            {
                StartState(mQueue.Dequeue());
            }
        }
    }
}
