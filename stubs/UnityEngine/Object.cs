// Stand-in for the Unity engine: Object, the base of every engine object, with Instantiate, Destroy and the null comparison of destroyed objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string mName = "";
        internal bool mDestroyed;

        public Object()
        {
        }

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            // Equals compares references only, so a destroyed object does not equal null here;
            // Unity's Equals applies the same null rule as ==.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        internal static bool IsNull(Object o)
        {
            return (object)o == null || o.mDestroyed;
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, true, position, rotation);
        }

        // The object goes at the end of the frame, as in the engine; between frames (a tap from the
        // host, which the engine would take inside a frame) at the end of the next one.
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyNow(obj);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            // allowDestroyingAssets is ignored here; Unity refuses to destroy an asset unless it
            // is true.
            DestroyNow(obj);
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            Component c = target as Component;
            if ((object)c != null)
            {
                go = c.mGameObject;
            }
            // The GameObject is marked whether it is a root or a child; Unity's DontDestroyOnLoad
            // works only on root objects and warns for the others.
            if ((object)go != null)
            {
                go.mKeepOnLoad = true;
            }
        }

        // The components (or GameObjects) of that type on active objects of the scene.
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.mComponents)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        found.Add(c);
                    }
                }
            }
            Array result = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
            for (int i = 0; i < found.Count; i++)
            {
                result.SetValue(found[i], i);
            }
            return (Object[])result;
        }

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if ((object)c != null)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the Transform of a GameObject is not allowed; destroy the GameObject instead.");
                    return;
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null)
                {
                    EngineLoop.Disable(mb);
                    if (mb.mAwoken)
                    {
                        EngineLoop.Send(mb, "OnDestroy");
                    }
                    EngineLoop.StopCoroutines(mb);
                }
                if ((object)c.mGameObject != null)
                {
                    c.mGameObject.mComponents.Remove(c);
                }
                c.mDestroyed = true;
                return;
            }
            obj.mDestroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            go.CollectTree(tree, true);
            foreach (GameObject g in tree)
            {
                foreach (MonoBehaviour mb in g.Behaviours())
                {
                    EngineLoop.Disable(mb);
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (MonoBehaviour mb in g.Behaviours())
                {
                    if (mb.mAwoken && !mb.mDestroyed)
                    {
                        EngineLoop.Send(mb, "OnDestroy");
                    }
                    EngineLoop.StopCoroutines(mb);
                }
            }
            Transform parent = go.mTransform.mParent;
            if ((object)parent != null)
            {
                parent.mChildren.Remove(go.mTransform);
                go.mTransform.mParent = null;
            }
            foreach (GameObject g in tree)
            {
                g.mDestroyed = true;
                foreach (Component c in g.mComponents)
                {
                    c.mDestroyed = true;
                }
            }
        }

        private static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if ((object)go == null && (object)comp == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.mName = original.mName + "(Clone)";
                return copy;
            }
            if ((object)comp != null)
            {
                go = comp.mGameObject;
            }

            // The hierarchy first (objects, transforms, components), then the fields, so that a field
            // pointing inside the hierarchy can be re-pointed at the copy.
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyStructure(go, null, map);
            List<KeyValuePair<object, object>> pairs = new List<KeyValuePair<object, object>>(map);
            foreach (KeyValuePair<object, object> pair in pairs)
            {
                Component from = pair.Key as Component;
                if ((object)from != null && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map);
                    Behaviour b = from as Behaviour;
                    if ((object)b != null)
                    {
                        ((Behaviour)pair.Value).mEnabled = b.mEnabled;
                    }
                }
            }
            root.name = go.name + "(Clone)";
            Transform rt = root.mTransform;
            if (place)
            {
                rt.mLocalPosition = position;
                rt.mLocalRotation = rotation;
            }
            else
            {
                rt.mLocalPosition = go.mTransform.position;
                rt.mLocalRotation = go.mTransform.rotation;
            }
            List<GameObject> tree = new List<GameObject>();
            root.CollectTree(tree, true);
            foreach (GameObject g in tree)
            {
                g.mInScene = true;
                EngineLoop.Register(g);
            }
            if (root.Live)
            {
                EngineLoop.Activate(root);
            }
            if ((object)comp != null)
            {
                return (Object)map[comp];
            }
            return root;
        }

        private static GameObject CopyStructure(GameObject from, GameObject parent, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(from.name, false);
            g.mActiveSelf = from.mActiveSelf;
            g.layer = from.layer;
            map[from] = g;
            map[from.mTransform] = g.mTransform;
            g.mTransform.mLocalPosition = from.mTransform.mLocalPosition;
            g.mTransform.mLocalRotation = from.mTransform.mLocalRotation;
            g.mTransform.mLocalScale = from.mTransform.mLocalScale;
            if ((object)parent != null)
            {
                g.mTransform.mParent = parent.mTransform;
                parent.mTransform.mChildren.Add(g.mTransform);
            }
            foreach (Component c in from.mComponents)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.mGameObject = g;
                g.mComponents.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in from.mTransform.mChildren)
            {
                CopyStructure(child.mGameObject, g, map);
            }
            return g;
        }

        // Copies the fields the engine would keep (values, engine objects, arrays and lists of them,
        // serializable classes), down to the engine's own base classes; other fields keep the value
        // the copy's constructor gave them.
        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && !IsCoreType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    // Readonly fields are copied here as well, while Unity's serializer skips
                    // readonly fields and leaves the value the copy's constructor gave them.
                    object value = f.GetValue(from);
                    bool keep;
                    object copy = CopyValue(value, map, out keep);
                    if (keep)
                    {
                        f.SetValue(to, copy);
                    }
                }
            }
        }

        private static bool IsCoreType(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
        }

        private static object CopyValue(object value, Dictionary<object, object> map, out bool keep)
        {
            keep = true;
            if (value == null)
            {
                return null;
            }
            Object o = value as Object;
            if ((object)o != null)
            {
                object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : value;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string)
            {
                return value;
            }
            object done;
            // A serializable object reached from two fields maps to one shared copy here; Unity's
            // serializer stores such classes inline, so each field would get a copy of its own.
            if (map.TryGetValue(value, out done))
            {
                return done;
            }
            Array array = value as Array;
            if (array != null && array.Rank == 1)
            {
                Array newArray = (Array)array.Clone();
                map[value] = newArray;
                for (int i = 0; i < array.Length; i++)
                {
                    bool k;
                    object item = CopyValue(array.GetValue(i), map, out k);
                    newArray.SetValue(k ? item : null, i);
                }
                return newArray;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList newList = (IList)Activator.CreateInstance(t);
                map[value] = newList;
                foreach (object item in (IList)value)
                {
                    bool k;
                    object copy = CopyValue(item, map, out k);
                    newList.Add(k ? copy : null);
                }
                return newList;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate) && (t.Namespace == null || !t.Namespace.StartsWith("System")))
            {
                object newObject = RuntimeHelpers.GetUninitializedObject(t);
                map[value] = newObject;
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                {
                    foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        bool k;
                        object copy = CopyValue(f.GetValue(value), map, out k);
                        f.SetValue(newObject, k ? copy : null);
                    }
                }
                return newObject;
            }
            keep = false;
            return null;
        }
    }
}
