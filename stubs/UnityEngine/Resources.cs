// Stand-in for the Unity engine: Resources and TextAsset. Data files come from the Resources folder, prefabs
// from their text views there (PrefabView); missing art comes back as a blank placeholder of the type asked for.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private byte[] mBytes;

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            mBytes = bytes;
        }

        // Decoded as UTF-8 unless a byte order mark says otherwise.
        public string text
        {
            get
            {
                using (StreamReader reader = new StreamReader(new MemoryStream(mBytes), Encoding.UTF8, true))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public byte[] bytes
        {
            get { return mBytes; }
        }
    }

    public static class Resources
    {
        private static readonly string[] sTextExtensions = { ".xml", ".txt", ".bytes" };
        private static readonly Dictionary<string, Object> sPlaceholders = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        // A TextAsset when <path>.xml, .txt or .bytes exists; the asset of <path>.prefab (its root, or
        // the root's component of the type asked for); otherwise a placeholder (a GameObject prefab
        // when no type is asked for), or null for a missing TextAsset.
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = FindTextFile(path);
                if (file != null)
                {
                    return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
                }
            }
            if (typeof(TextAsset).IsAssignableFrom(type))
            {
                return null;
            }
            string view = Resolve(Folder(), path + ".prefab", false);
            if (view != null)
            {
                Object asset = View(view);
                GameObject root = asset as GameObject;
                if (typeof(Component).IsAssignableFrom(type) && (object)root != null)
                {
                    return root.GetComponent(type);
                }
                return type.IsInstanceOfType(asset) ? asset : null;
            }
            // Unity returns null when no asset is at the path. This stub returns the blank
            // placeholder instead, so a null check after Load does not catch a missing GameObject
            // here.
            return Placeholder(path, type);
        }

        private static Object View(string file)
        {
            string key = "view|" + file;
            Object cached;
            if (!sPlaceholders.TryGetValue(key, out cached) || Object.IsNull(cached))
            {
                cached = PrefabView.Build(file);
                sPlaceholders[key] = cached;
            }
            return cached;
        }

        // The TextAssets and prefab views in that folder.
        public static Object[] LoadAll(string path)
        {
            List<Object> found = new List<Object>();
            string folder = Resolve(Folder(), path, true);
            if (folder != null)
            {
                List<string> files = new List<string>(Directory.GetFiles(folder));
                files.Sort(StringComparer.Ordinal);
                foreach (string file in files)
                {
                    if (Array.IndexOf(sTextExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
                    {
                        found.Add(new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file)));
                    }
                    else if (Path.GetExtension(file).ToLowerInvariant() == ".prefab")
                    {
                        found.Add(View(file));
                    }
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// Unity frees assets that are no longer referenced and returns an AsyncOperation. Here the
        /// body is empty: nothing is freed, and the cache of placeholders and prefab views keeps
        /// every entry.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }

        // The next Load of that asset makes a new one.
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (string key in new List<string>(sPlaceholders.Keys))
            {
                if (ReferenceEquals(sPlaceholders[key], assetToUnload))
                {
                    sPlaceholders.Remove(key);
                }
            }
        }

        internal static void ClearCache()
        {
            sPlaceholders.Clear();
        }

        // GAME_RESOURCES, else "Resources" beside the running program, else the first "Resources"
        // folder walking up from the current directory.
        internal static string Folder()
        {
            string env = Environment.GetEnvironmentVariable("GAME_RESOURCES");
            if (!string.IsNullOrEmpty(env))
            {
                return Path.GetFullPath(env);
            }
            string beside = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (Directory.Exists(beside))
            {
                return Path.GetFullPath(beside);
            }
            for (DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
            {
                string candidate = Path.Combine(dir.FullName, "Resources");
                if (Directory.Exists(candidate))
                {
                    return candidate;
                }
            }
            return null;
        }

        private static string FindTextFile(string path)
        {
            string folder = Folder();
            foreach (string extension in sTextExtensions)
            {
                string file = Resolve(folder, path + extension, false);
                if (file != null)
                {
                    return file;
                }
            }
            return null;
        }

        // The file or folder at that relative path, matching names without regard to case as the
        // engine does.
        private static string Resolve(string root, string path, bool folder)
        {
            if (root == null || !Directory.Exists(root))
            {
                return null;
            }
            string current = root;
            string[] parts = path.Split(new char[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length; i++)
            {
                bool last = i == parts.Length - 1;
                string exact = Path.Combine(current, parts[i]);
                if ((last && !folder) ? File.Exists(exact) : Directory.Exists(exact))
                {
                    current = exact;
                    continue;
                }
                string match = null;
                string[] entries = (last && !folder) ? Directory.GetFiles(current) : Directory.GetDirectories(current);
                foreach (string entry in entries)
                {
                    if (string.Equals(Path.GetFileName(entry), parts[i], StringComparison.OrdinalIgnoreCase))
                    {
                        match = entry;
                        break;
                    }
                }
                if (match == null)
                {
                    return null;
                }
                current = match;
            }
            return current;
        }

        // One blank asset per path and type, like a loaded asset; a prefab stays outside the scene.
        private static Object Placeholder(string path, Type type)
        {
            string key = type.FullName + "|" + path.ToLowerInvariant();
            Object cached;
            if (sPlaceholders.TryGetValue(key, out cached) && !Object.IsNull(cached))
            {
                return cached;
            }
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Object result = null;
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                result = new GameObject(name, false);
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                if (!type.IsAbstract)
                {
                    result = new GameObject(name, false).AddComponent(type);
                }
            }
            else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
            {
                try
                {
                    result = (Object)Activator.CreateInstance(type, true);
                }
                catch (MissingMethodException)
                {
                    result = (Object)RuntimeHelpers.GetUninitializedObject(type);
                }
                result.name = name;
            }
            if ((object)result != null)
            {
                sPlaceholders[key] = result;
            }
            return result;
        }
    }
}
