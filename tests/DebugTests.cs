using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 40: the cheats page, the web test harness and the debug config.
public class DebugTests : GameTest
{
    [Fact]
    public void CheatPickedFromTheSettingsPageRuns()
    {
        Ada();
        Boot();
        RunUntil(() => Showing("MainMenu"));
        uint credits = PurchaseManager.Get.GetCurrentCodingCredits();

        RunCheat("Give1000CC");
        EngineLoop.RunFrame();

        Assert.Equal(credits + 1000, PurchaseManager.Get.GetCurrentCodingCredits());
        Player player = Serialization.FromFile<Players>(Path.Combine(Application.persistentDataPath, "Players.xml")).PlayerList[0];
        Assert.Equal(credits + 1000, PurchasesVersioning.FromFile(Path.Combine(Application.persistentDataPath, player.PurchasesFilename), true).CurrentCodingCredits);
    }

    // WebTests names a method as the code sends it; the harness fails it that many times before
    // anything is sent: the start's sign-in, then the first typed one; the next goes through.
    [Fact]
    public void WebTestHarnessFailsANamedMethodItsSetNumberOfTimes()
    {
        Ada();
        UseResourceFile("WebTests.xml",
            "<WebTests><List><WebTest><MethodName>userInitialise</MethodName>" +
            "<ErrorType>Http</ErrorType><NumTimes>2</NumTimes></WebTest></List></WebTests>");

        Boot();
        Assert.True(Showing("LoginMenu"));
        Assert.Equal(Text("WEB_ERROR_CONNECT_TO_INTERNET"), Message());
        Type("LoginMenu/Login/Email", "ada@mail.test");
        Type("LoginMenu/Login/Password", "password1");
        Tap("LoginMenu/Login/LoginButton");
        Assert.False(Showing("MainMenu"));
        Tap("LoginMenu/Login/LoginButton");
        RunUntil(() => Showing("MainMenu"));
    }

    // Enabled filters in CalletorConfig, read at start; then whether a plain, a Combat and a Network
    // message get out to the console and, by the next frame, to the log file.
    [Theory]
    [InlineData("Undefined,Combat", true, true, false)]
    [InlineData("Combat", false, true, false)]
    [InlineData("All,None", true, true, true)]
    [InlineData("None,Combat", false, false, false)]
    public void ConfigFilterDecidesWhichMessagesAreLogged(string enabled, bool plain, bool combat, bool network)
    {
        string filters = string.Concat(enabled.Split(',').Select(f =>
            "<NamedFilter><Filter>" + f + "</Filter><Enabled>true</Enabled></NamedFilter>"));
        UseResourceFile("CalletorConfig.xml",
            "<DebugConfig><SkipAnims>false</SkipAnims><NamedFilters>" + filters +
            "<NamedFilter><Filter>Network</Filter><Enabled>false</Enabled></NamedFilter></NamedFilters></DebugConfig>");
        string tag = Guid.NewGuid().ToString("N");
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Boot();
            DebugUtils.LogMessage("plain {0}", tag);
            DebugUtils.LogMessage(MessageFilter.Combat, "combat {0}", tag);
            DebugUtils.LogMessage(MessageFilter.Network, "network {0}", tag);
            EngineLoop.RunFrame();
        }
        finally
        {
            Console.SetOut(console);
        }

        string log = File.ReadAllText(Path.Combine(Application.persistentDataPath, "CalletorLogFile.xml"));
        foreach (var expect in new[] { ("plain", plain), ("combat", combat), ("network", network) })
        {
            string message = expect.Item1 + " " + tag;
            Assert.Equal(expect.Item2, output.ToString().Contains(message));
            Assert.Equal(expect.Item2, log.Contains(message));
        }
    }
}
