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

    // An object of the booted scene by path from its root, e.g. "LoginMenu/Login/Email".
    protected static GameObject Scene(string path)
    {
        string[] parts = path.Split(new[] { '/' }, 2);
        GameObject root = Host.Objects[parts[0]];
        return parts.Length == 1 ? root : root.transform.Find(parts[1]).gameObject;
    }

    protected static void Tap(string path)
    {
        Scene(path).SendMessage("OnClick", SendMessageOptions.RequireReceiver);
    }

    // Types into the field's input and presses Enter, which hands the text to the scene's receiver.
    protected static void Type(string field, string text)
    {
        Scene(field + "/Input").SendMessage("OnInput", text + "\n", SendMessageOptions.RequireReceiver);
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
        Host.Boot();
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

    // The start and its first frame, on which MenuManager shows the first menu or signs in.
    protected static void Boot()
    {
        Host.Boot();
        EngineLoop.RunFrame();
    }

    // The debug settings page lists every public static method of Cheats as a row; tapping a row
    // selects it and the cheat button, a SendMessageOnClick to the list, runs it.
    protected static void RunCheat(string cheat)
    {
        UIGrid grid = SettingsPage().CheatUIGrid;
        SendMessageOnClick cheatButton = Spawn<SendMessageOnClick>("CheatButton", b => b.Message = new Message { MethodName = "InvokeCheat", MessageRecipient = grid.gameObject });
        EngineLoop.RunFrame();

        CheatListViewItem[] rows = grid.GetComponentsInChildren<CheatListViewItem>();
        Assert.Equal(typeof(Cheats).GetMethods(BindingFlags.Public | BindingFlags.Static).Length, rows.Length);
        rows.Single(r => r.GetComponentInChildren<UILabel>().text == cheat).SendMessage("OnClick");
        cheatButton.SendMessage("OnClick");
    }

    // The debug settings page: the game mode and region lists, and the list of cheats.
    protected static SettingPage SettingsPage()
    {
        GameObject dojo = new GameObject("DojoSpecific");
        Child(Child(dojo, "GameMode"), "Popup List").AddComponent<UIPopupList>();
        Child(Child(dojo, "Regions"), "Popup List").AddComponent<UIPopupList>();
        GameObject row = new GameObject("CheatRow");
        Child(row, "Label").AddComponent<UILabel>();
        Child(row, "Background").AddComponent<UISlicedSprite>();
        row.AddComponent<CheatListViewItem>();
        UIGrid grid = Spawn<UIGrid>("CheatGrid", g => g.gameObject.AddComponent<CheatListView>());
        grid.gameObject.AddComponent<UIPanel>();
        return Spawn<SettingPage>("SettingPage", p => { p.CheatItemPrefab = row; p.CheatUIGrid = grid; p.PlayerId = Child(dojo, "PlayerId").AddComponent<UIInput>(); p.CalletorId = Child(dojo, "CalletorId").AddComponent<UIInput>(); });
    }
}
