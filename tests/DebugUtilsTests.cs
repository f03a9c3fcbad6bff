using System;
using System.IO;
using System.Linq;
using Xunit;

public class DebugUtilsTests : GameTest
{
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
            Host.Boot();
            DebugUtils.LogMessage("plain {0}", tag);
            DebugUtils.LogMessage(MessageFilter.Combat, "combat {0}", tag);
            DebugUtils.LogMessage(MessageFilter.Network, "network {0}", tag);
            UnityEngine.EngineLoop.RunFrame();
        }
        finally
        {
            Console.SetOut(console);
        }

        string log = File.ReadAllText(Path.Combine(UnityEngine.Application.persistentDataPath, "CalletorLogFile.xml"));
        foreach (var expect in new[] { ("plain", plain), ("combat", combat), ("network", network) })
        {
            string message = expect.Item1 + " " + tag;
            Assert.Equal(expect.Item2, output.ToString().Contains(message));
            Assert.Equal(expect.Item2, log.Contains(message));
        }
    }
}
