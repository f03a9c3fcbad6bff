/*
 * Exercises single game components spawned through the GameTest helpers and stepped by its
 * simulated frame loop. It covers text lookup from the English text resource, the title screen's
 * timed level change, the tutorial manager's single surviving instance, and the Android start
 * screen without its expansion file. Resource files and level names are set up before the spawn or
 * boot that uses them.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TextManagerTests : GameTest
{
    [Theory]
    [InlineData("WEB_ERROR_HTTP", "Could not reach the server. Please try again.")]
    [InlineData("NO_SUCH_TEXT", "ERROR - NO_SUCH_TEXT")]
    [InlineData("", "ERROR - no text id!")]
    public void AwakeLoadsEnglishTextForRequests(string id, string expected)
    {
        Spawn<TextManager>("TextManager");

        Assert.Equal(expected, TextManager.Get.RequestText(id));
    }

    [Fact]
    public void RandomisedTextUsesEveryVariantBeforeRepeating()
    {
        // The resource is replaced before the spawn, so the manager loads only this one item with
        // its three variants.
        UseResourceFile("Text/LocalisedText_en.xml",
            "<TextItems xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><Items>" +
            "<TextItem xsi:type=\"RandomisedTextItem\"><Id>HI</Id><TextList><Text>a</Text><Text>b</Text><Text>c</Text></TextList></TextItem>" +
            "</Items></TextItems>");
        TextManager manager = Spawn<TextManager>("TextManager");

        // Each round of three requests must return all three variants. So no variant repeats until
        // the other two have been used, and this holds over three full cycles.
        for (int round = 0; round < 3; round++)
        {
            HashSet<string> seen = new HashSet<string>();
            for (int i = 0; i < 3; i++)
            {
                seen.Add(manager.RequestText("HI"));
            }
            Assert.Equal(new HashSet<string> { "a", "b", "c" }, seen);
        }
    }
}

public class TitleScreenTests : GameTest
{
    [Theory]
    [InlineData("Game", "Game")]
    [InlineData("", "Menu")]
    public void LoadsNextLevelAfterTitleDuration(string nextLevel, string expected)
    {
        EngineLoop.LevelNames.AddRange(new[] { "Title", "Menu", "Game" });
        Spawn<TitleScreen>("Title", t =>
        {
            t.TitleDuration = 0.5f;
            t.NextLevel = nextLevel;
        });

        // With a 0.5 s duration, the level must stay the same for 29 frames and must have changed
        // by frame 31.
        EngineLoop.RunFrames(29);
        Assert.Equal("Title", Application.loadedLevelName);

        EngineLoop.RunFrames(2);
        Assert.Equal(expected, Application.loadedLevelName);
    }
}

public class TutorialManagerTests : GameTest
{
    [Fact]
    public void FirstManagerSurvivesLevelLoadsAndCopiesDestroyThemselves()
    {
        TutorialManager first = Spawn<TutorialManager>("TutorialManager");

        Application.LoadLevel("Menu");
        TutorialManager second = Spawn<TutorialManager>("TutorialManager2");

        // Unity's overloaded == makes a destroyed object compare equal to null, which Assert.Null
        // would miss. So these checks mean the copy destroyed itself.
        Assert.True(first != null);
        Assert.True(second == null);
        Assert.Same(first, TutorialManager.Get);
    }
}

public class StartScreenTests : GameTest
{
    // The Android start screen: without the main expansion file it shows its download button and
    // stays (with it, every test's start goes on to the menu scene).
    [Fact]
    public void StartScreenWithoutTheExpansionFileShowsItsDownloadButton()
    {
        File.Delete(Path.Combine(TempFolder, "obb", "main.1.obb"));
        Host.Boot();
        EngineLoop.RunFrames(60);

        Assert.Equal("OBBLoader", Application.loadedLevelName);
        Assert.Contains("Start Download !", GUI.Shown);
    }
}
