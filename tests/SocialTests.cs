using System.Linq;
using UnityEngine;
using Xunit;

// Friends, Facebook import, leaderboards, achievements, share and review, news (jobs 29-34), from
// the start against the web service stand-in.
public class NewsTests : GameTest
{
    // Job 34: the main menu's news button lists the items of Text/News_en in the news menu's table.
    [Fact]
    public void NewsButtonListsTheNewsFile()
    {
        Ada();
        Boot();
        RunUntil(() => Showing("MainMenu"));

        Spawn<ButtonMenu>("NewsButton", b => b.menuTo = Menu.MenuType.NewsMenu).SendMessage("OnClick");

        Assert.True(Showing("NewsMenu"));
        UINewsItem[] rows = Scene("NewsMenu/Table").GetComponentsInChildren<UINewsItem>();
        Assert.Equal(new[] { "Welcome", "New challenges" }, rows.Select(r => r.LblTitle.text));
        Assert.Equal("NewsIconChallenges", rows[1].Icon.spriteName);
    }
}
