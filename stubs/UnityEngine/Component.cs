// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines and Invoke).
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return (object)mGameObject == null ? null : mGameObject.mTransform; }
        }

        // A component's name is its GameObject's name.
        public override string name
        {
            get { return (object)mGameObject == null ? base.name : mGameObject.name; }
            set
            {
                if ((object)mGameObject == null)
                {
                    base.name = value;
                }
                else
                {
                    mGameObject.name = value;
                }
            }
        }

        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return mGameObject.GetComponent(type);
        }

        public T GetComponentInChildren<T>()
        {
            return mGameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return mGameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return mGameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName)
        {
            mGameObject.SendMessage(methodName, false, null, SendMessageOptions.RequireReceiver);
        }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public Light light
        {
            get { return GetComponent<Light>(); }
        }

        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                {
                    return;
                }
                mEnabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if ((object)mb != null)
                {
                    if (value)
                    {
                        if (mb.mAwoken && (object)mGameObject != null && mGameObject.Live)
                        {
                            EngineLoop.Enable(mb);
                        }
                    }
                    else
                    {
                        EngineLoop.Disable(mb);
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        internal bool mStarted;
        // OnEnable sent and OnDisable not yet: the behaviour gets Start, Update and the rest.
        internal bool mEnabledSent;

        // Runs the routine at once up to its first yield, then from the frame loop.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if ((object)mGameObject == null || !mGameObject.Live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, false, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return StartCoroutine(methodName, true, value);
        }

        private Coroutine StartCoroutine(string methodName, bool hasValue, object value)
        {
            MethodInfo method = EngineLoop.FindMessage(GetType(), methodName, hasValue, value);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)method.Invoke(this, EngineLoop.Arguments(method, hasValue, value));
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError((e.InnerException ?? e).ToString());
                return null;
            }
            return StartCoroutine(routine);
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(this);
        }

        public void Invoke(string methodName, float time)
        {
            EngineLoop.AddInvoke(this, methodName, time);
        }
    }
}
