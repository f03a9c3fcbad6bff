using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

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
        // The device's expansion folder, with the main expansion file the start screen waits for.
        Directory.CreateDirectory(Path.Combine(TempFolder, "obb"));
        File.WriteAllText(Path.Combine(TempFolder, "obb", "main.1.obb"), "expansion");
        Environment.SetEnvironmentVariable("GAME_EXPANSION_FOLDER", Path.Combine(TempFolder, "obb"));
        foreach (string setting in new[] { "GAME_EDITOR", "GAME_PHOTO_FILE", "FACEBOOK_USER_ID", "FACEBOOK_USER_NAME", "GAMECENTER_PLAYER_ID", "GAMECENTER_ALIAS" })
        {
            Environment.SetEnvironmentVariable(setting, null);
        }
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

    // The web service stand-in StartServer started.
    protected GameServer Server
    {
        get { return mServer; }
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

    // Points GAME_RESOURCES at a temporary copy of Resources with this one file written over.
    protected void UseResourceFile(string path, string text)
    {
        string folder = Path.Combine(TempFolder, "Resources");
        string repo = Path.Combine(RepoRoot, "Resources");
        foreach (string copy in Directory.GetFiles(repo, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(folder, Path.GetRelativePath(repo, copy));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(copy, target, true);
        }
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

    // Frames until the condition holds (replies come over real HTTP), failing after five seconds.
    protected static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 1000 && !done(); i++)
        {
            EngineLoop.RunFrame();
            Thread.Sleep(5);
        }
        Assert.True(done());
    }

    // An object of the scene by path from its root, e.g. "LoginMenu/Login/Email".
    protected static GameObject Scene(string path)
    {
        return Host.Find(path);
    }

    protected static void Tap(string path)
    {
        Host.Tap(path);
    }

    protected static void Type(string field, string text)
    {
        Host.Type(field, text);
    }

    protected static bool Showing(string menu)
    {
        return Host.Objects[menu].activeSelf;
    }

    // The message box's text while it shows, else null.
    protected static string Message()
    {
        return Showing("MessageBox") ? Scene("MessageBox/Label").GetComponent<UILabel>().text : null;
    }

    protected static string Text(string id)
    {
        return TextManager.Get.RequestText(id);
    }

    // A player who has played on this device before: signed in once with the token (in the editor,
    // so not sent to bootcamp) and given a star for the first bootcamp challenge. The token is kept.
    protected void PlayedBefore(Func<LoginToken> token)
    {
        Environment.SetEnvironmentVariable("GAME_EDITOR", "1");
        token();
        Boot();
        RunUntil(() => PlayerManager.Get.CurrentSaveData != null);
        HakitsuManager.Get.SaveStarRating("bootcamp", 0, CodingStyle.CodeFinger, 1);
        EngineLoop.RunFrame();
        ResetScene();
        Environment.SetEnvironmentVariable("GAME_EDITOR", null);
    }

    // Ada's account on the web service stand-in; she has played here before and her token is stored.
    protected GameServer.Account Ada()
    {
        GameServer.Account ada = StartServer().CreateAccount("ada@mail.test", Utils.Encrypt("password1"), "Ada");
        PlayedBefore(() => LoginToken.Create("ada@mail.test", Utils.Encrypt("password1")));
        return ada;
    }

    // Ada, who has played here before, signed in at the start (Host.Boot).
    protected void SignIn()
    {
        Ada();
        Boot();
        RunUntil(() => PlayerManager.Get.IsPlayerLoaded);
    }

    // The start: the start screen finds the expansion file and loads the menu scene, whose first
    // frame MenuManager shows the first menu or signs in on.
    protected static void Boot()
    {
        Host.Boot();
        RunUntil(() => Application.loadedLevelName == "MainMenu");
        EngineLoop.RunFrame();
    }

    // A menu opened with the main menu's button, back there first.
    protected static void Open(Menu.MenuType menu)
    {
        BackToTheMainMenu();
        Tap("MainMenu/" + menu + "Button");
    }

    // The top bar's back button, while another menu shows.
    protected static void BackToTheMainMenu()
    {
        if (!Showing("MainMenu"))
        {
            Tap("TopBar/LeftButton");
        }
        Assert.True(Showing("MainMenu"));
    }

    // The debug settings page under OptionsMenu, from the main menu's button: a row for every
    // public static method of Cheats; tapping a row selects it and the cheat button runs it.
    protected static void RunCheat(string cheat)
    {
        if (!Showing("OptionsMenu"))
        {
            Open(Menu.MenuType.OptionsMenu);
        }
        CheatListViewItem[] rows = Scene("OptionsMenu/SettingPage/CheatGrid").GetComponentsInChildren<CheatListViewItem>();
        Assert.Equal(typeof(Cheats).GetMethods(BindingFlags.Public | BindingFlags.Static).Length, rows.Length);
        Host.Tap(rows.Single(r => r.GetComponentInChildren<UILabel>().text == cheat).gameObject);
        Tap("OptionsMenu/SettingPage/CheatButton");
    }
}
