// Stand-in for the Unity engine: GameObject, the scene object that holds a Transform and the other components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal List<Component> mComponents = new List<Component>();
        internal Transform mTransform;
        internal bool mActiveSelf = true;
        internal bool mInScene;
        internal bool mKeepOnLoad;
        private bool mChanging;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        // inScene false makes an object outside the scene (a loaded prefab): it gets no messages
        // and GameObject.Find does not see it.
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            mInScene = inScene;
            if (inScene)
            {
                EngineLoop.Register(this);
            }
        }

        /// <summary>
        /// Any int is stored as the layer here; Unity accepts only layers 0 to 31 and logs an error
        /// for any other value.
        /// </summary>
        public int layer { get; set; }

        public Transform transform
        {
            get { return mTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (mDestroyed || !mActiveSelf)
                {
                    return false;
                }
                Transform parent = mTransform.mParent;
                return (object)parent == null || parent.mGameObject.activeInHierarchy;
            }
        }

        // Active in the scene: what gets the engine's messages.
        internal bool Live
        {
            get { return mInScene && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (mDestroyed || mActiveSelf == value)
            {
                return;
            }
            // As the engine does, a call from this object's own OnEnable/OnDisable is refused.
            if (mChanging)
            {
                Debug.LogError("GameObject is already being activated or deactivated.");
                return;
            }
            bool was = Live;
            mActiveSelf = value;
            bool now = Live;
            mChanging = true;
            if (!was && now)
            {
                EngineLoop.Activate(this);
            }
            else if (was && !now)
            {
                EngineLoop.Deactivate(this);
            }
            mChanging = false;
        }

        // Searches the active objects of the scene by name, or by a slash path "A/B/C" (a leading
        // slash makes A a root).
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.mTransform;
                bool match = true;
                for (int i = parts.Length - 1; i >= 0; i--)
                {
                    if ((object)t == null || t.mGameObject.name != parts[i])
                    {
                        match = false;
                        break;
                    }
                    t = t.mParent;
                }
                if (match && (!rooted || (object)t == null))
                {
                    return go;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            // Only abstract and non-component types are refused here, so a second Transform, or a
            // second component of a type marked DisallowMultipleComponent, is still added; Unity
            // refuses both.
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: cannot add a " + componentType.Name);
                return null;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.mType) == null)
                {
                    AddComponent(require.mType);
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.mGameObject = this;
            mComponents.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null && Live)
            {
                EngineLoop.Wake(mb);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        // Depth first over this object and its children, active objects only.
        public T GetComponentInChildren<T>()
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(tree, false);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.mComponents)
                {
                    if (c is T)
                    {
                        return (T)(object)c;
                    }
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(tree, includeInactive);
            List<T> found = new List<T>();
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.mComponents)
                {
                    if (c is T)
                    {
                        found.Add((T)(object)c);
                    }
                }
            }
            return found.ToArray();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, false, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            SendMessage(methodName, true, value, options);
        }

        // Calls the method of that name (public or not) on every MonoBehaviour of this object; an
        // inactive object gets nothing.
        internal void SendMessage(string methodName, bool hasValue, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (MonoBehaviour mb in Behaviours())
                {
                    if (!mb.mDestroyed && EngineLoop.Send(mb, methodName, hasValue, value))
                    {
                        received = true;
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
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

        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        // A copy of the list, so that callers may add or remove components while going through it.
        internal List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in mComponents)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null)
                {
                    list.Add(mb);
                }
            }
            return list;
        }

        // This object and its descendants, depth first; without includeInactive, only the active ones.
        internal void CollectTree(List<GameObject> tree, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            tree.Add(this);
            foreach (Transform child in mTransform.mChildren)
            {
                child.mGameObject.CollectTree(tree, includeInactive);
            }
        }
    }
}
