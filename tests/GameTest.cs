using System;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Per test: a fresh persistent-data folder, the repo's Resources, an empty scene and level list,
// and the singletons that don't clear themselves in OnDestroy set back to null; the web service
// stand-in, if the test started one, stopped.
public abstract class GameTest : IDisposable
{
    protected static readonly string RepoRoot = FindRoot();
    private static readonly Type[] sSingletons =
    {
        typeof(WebTestHarness), typeof(TextManager), typeof(TutorialManager), typeof(PopUpManager), typeof(HakitsuNewsHandler), typeof(GcManager)
    };

    protected readonly string TempFolder;
    private GameServer mServer;

    protected GameTest()
    {
        TempFolder = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(TempFolder);
        Environment.SetEnvironmentVariable("GAME_PERSISTENT_DATA", Path.Combine(TempFolder, "data"));
        Environment.SetEnvironmentVariable("GAME_RESOURCES", Path.Combine(RepoRoot, "Resources"));
        Environment.SetEnvironmentVariable("GAME_EDITOR", null);
        ResetScene();
    }

    public void Dispose()
    {
        ResetScene();
        Directory.Delete(TempFolder, true);
        if (mServer != null)
        {
            mServer.Stop();
            Environment.SetEnvironmentVariable("GAME_HOST_MAP", null);
        }
    }

    // A fresh web service stand-in on this machine, with the game's host name pointed at it.
    protected GameServer StartServer()
    {
        mServer = GameServer.Start(0);
        Environment.SetEnvironmentVariable("GAME_HOST_MAP", "gamecenter.example=127.0.0.1:" + mServer.Port);
        return mServer;
    }

    protected static void ResetScene()
    {
        EngineLoop.Reset();
        EngineLoop.LevelNames.Clear();
        foreach (Type type in sSingletons)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                if (field.FieldType == type)
                {
                    field.SetValue(null, null);
                }
            }
        }
    }

    private static string FindRoot()
    {
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "Game.csproj")))
        {
            dir = dir.Parent;
        }
        return dir.FullName;
    }

    // Points GAME_RESOURCES at a temporary Resources folder holding this one file.
    protected void UseResourceFile(string path, string text)
    {
        string folder = Path.Combine(TempFolder, "Resources");
        string file = Path.Combine(folder, path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, text);
        Environment.SetEnvironmentVariable("GAME_RESOURCES", folder);
    }

    // A behaviour as a scene holds it: added to an inactive object, set up, then activated.
    protected static T Spawn<T>(string name, Action<T> setup = null) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        if (setup != null)
        {
            setup(component);
        }
        go.SetActive(true);
        return component;
    }

    protected static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }
}
