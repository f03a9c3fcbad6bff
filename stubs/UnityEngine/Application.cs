// Stand-in for the Unity engine: Application (paths, platform, language and level loading).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android
    }

    public enum SystemLanguage
    {
        Chinese,
        English
    }

    public static class Application
    {
        // The folder named by GAME_PERSISTENT_DATA, else "PersistentData" under the current directory.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        // The folder that holds the Resources folder.
        public static string dataPath
        {
            get
            {
                string resources = Resources.Folder();
                return resources == null ? Directory.GetCurrentDirectory() : Path.GetDirectoryName(resources);
            }
        }

        public static bool isEditor
        {
            get { return Environment.GetEnvironmentVariable("GAME_EDITOR") == "1"; }
        }

        public static RuntimePlatform platform
        {
            // A fixed Android in this stub, unlike Unity, which reports the platform actually
            // running.
            get { return RuntimePlatform.Android; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static int targetFrameRate { get; set; }

        public static int loadedLevel
        {
            get { return EngineLoop.sLoadedLevel; }
        }

        public static string loadedLevelName
        {
            get
            {
                if (EngineLoop.sLoadedLevelName != null)
                {
                    return EngineLoop.sLoadedLevelName;
                }
                return EngineLoop.LevelNames.Count > 0 ? EngineLoop.LevelNames[0] : "";
            }
        }

        public static void LoadLevel(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                Debug.LogError("Cannot load a level without a name.");
                return;
            }
            // A name not yet listed is added and loaded here, unlike Unity, which refuses a level
            // missing from the build settings.
            int index = EngineLoop.LevelNames.IndexOf(name);
            if (index < 0)
            {
                EngineLoop.LevelNames.Add(name);
                index = EngineLoop.LevelNames.Count - 1;
            }
            EngineLoop.LoadLevel(name, index);
        }

        public static void LoadLevelAsync(string name)
        {
            // Loads at once in this stub, unlike Unity, which loads in the background.
            LoadLevel(name);
        }

        public static void LoadLevelAsync(int index)
        {
            if (index < 0 || index >= EngineLoop.LevelNames.Count)
            {
                Debug.LogError("Level " + index + " couldn't be loaded because it is not in EngineLoop.LevelNames.");
                return;
            }
            EngineLoop.LoadLevel(EngineLoop.LevelNames[index], index);
        }
    }
}
