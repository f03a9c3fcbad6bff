using System;
using UnityEngine;
using Xunit;

// Jobs 27 and 28: challenges, the bootcamp and help points.
public class HelpPointTests : GameTest
{
    [Fact]
    public void HelpButtonShowsTheScreensHelpPointsAndATappedPointShowsItsMessage()
    {
        Host.Boot();
        EngineLoop.RunFrame();
        MenuManager.Get.ChangeMenuTo(Menu.MenuType.DifficultyMenu);
        EngineLoop.RunFrame();
        GameObject icon = Scene("DifficultyMenu/HP_CODING_LEVEL_01/Icon");
        Assert.False(icon.activeSelf);

        Tap("HelpButton");

        Assert.True(icon.activeSelf);
        Tap("DifficultyMenu/HP_CODING_LEVEL_01");
        Assert.Equal(Text("HELP_CODING_LEVEL"), Message());
    }
}
