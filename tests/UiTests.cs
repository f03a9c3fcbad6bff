/*
 * Drives UI components through the GameTest frame loop and checks what they show. It covers page
 * dots laid out around a template, a released drag panel easing back, pop-ups showing text and
 * passing taps on as events, a news handler's single instance, and a sprite's alpha moving up and
 * down. Objects built by hand are kept inactive while their components are set up, and only then
 * activated.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class UIGridPaginatesTests : GameTest
{
    [Fact]
    public void DotsAreCentredOnTheTemplateAndSpareOnesHidden()
    {
        GameObject root = new GameObject("Pages");
        // Unity holds back Awake and OnEnable while an object is inactive, so the grid only starts
        // once the template child and its sprite are in place.
        root.SetActive(false);
        GameObject template = Child(root, "PageButton");
        template.AddComponent<UISprite>();
        template.transform.localPosition = new Vector3(100f, 5f, 0f);
        UIGridPaginates grid = root.AddComponent<UIGridPaginates>();
        root.SetActive(true);

        for (int i = 0; i < 4; i++)
        {
            grid.RegisterNewPaginates();
        }
        grid.PositionPagenates2();
        // Dots are 15 apart and centred on the template's x of 100. For four dots that gives 100 −
        // 1.5 × 15 = 77.5, then 92.5, 107.5 and 122.5. Equal compares whole sequences, so the root
        // holds exactly four children.
        Assert.Equal(new[] { 77.5f, 92.5f, 107.5f, 122.5f }, Dots(root).Select(d => d.transform.localPosition.x));

        grid.DeactiveAllPaginates();
        for (int i = 0; i < 3; i++)
        {
            grid.RegisterNewPaginates();
        }
        // Three dots centre on 100 − 15 = 85. The fourth stays a child but becomes inactive, and
        // only the first dot gets the selected sprite.
        grid.PositionPagenates2();

        List<GameObject> dots = Dots(root);
        Assert.Equal(new[] { 85f, 100f, 115f }, dots.Take(3).Select(d => d.transform.localPosition.x));
        Assert.Equal(new[] { true, true, true, false }, dots.Select(d => d.activeSelf));
        Assert.Equal("selectedPage", dots[0].GetComponent<UISprite>().spriteName);
        Assert.Equal("unselectedPage", dots[1].GetComponent<UISprite>().spriteName);
    }

    private static List<GameObject> Dots(GameObject root)
    {
        List<GameObject> dots = new List<GameObject>();
        foreach (Transform t in root.transform)
        {
            dots.Add(t.gameObject);
        }
        return dots;
    }
}

public class MatchesDragPanelTests : GameTest
{
    [Fact]
    public void ReleasedPullDownSpringsBackHalvingTheDistance()
    {
        GameObject go = new GameObject("Matches");
        go.SetActive(false);
        Child(go, "Grid");
        go.AddComponent<AudioSource>();
        go.AddComponent<MatchesDragPanel>().pullDownMax = 50f;
        // The panel starts 80 below rest with pullDownMax 50, and each frame halves the offset:
        // −40, −20, −10. On the fourth frame it is expected at 0, not −5.
        go.transform.localPosition = new Vector3(0f, -80f, 0f);
        go.SetActive(true);

        List<float> ys = new List<float>();
        for (int i = 0; i < 5; i++)
        {
            EngineLoop.RunFrame();
            ys.Add(go.transform.localPosition.y);
        }

        Assert.Equal(new[] { -40f, -20f, -10f, 0f, 0f }, ys);
    }
}

public class PopUpManagerTests : GameTest
{
    [Fact]
    public void PopUpsStartHiddenShowWithTextAndRelayTaps()
    {
        Boot();
        PopUpManager manager = PopUpManager.Get;
        GameObject loading = Scene("LoadingPopUp"), sendFailed = Scene("SendFailedPopUp"), retryCancel = Scene("RetryCancelPopUp");
        Assert.False(loading.activeSelf || sendFailed.activeSelf || retryCancel.activeSelf);

        manager.ShowPopUp(PopUpManager.PopUpType.SendFailed, "Your move was not sent");
        Assert.True(sendFailed.activeSelf);
        Assert.False(loading.activeSelf || retryCancel.activeSelf);
        Assert.Equal("Your move was not sent", sendFailed.GetComponentInChildren<UILabel>().text);

        List<string> events = new List<string>();
        manager.SendRetry += (s, e) => events.Add("retry");
        manager.SendCancel += (s, e) => events.Add("cancel");
        // Cancel is tapped before retry, so the recorded order shows that each button raised its
        // own event.
        Tap("SendFailedPopUp/CancelButton");
        Tap("SendFailedPopUp/RetryButton");
        Assert.Equal(new[] { "cancel", "retry" }, events);
    }
}

public class HakitsuNewsHandlerTests : GameTest
{
    [Fact]
    public void AwakeReadsNewsAndASecondHandlerRemovesOnlyItself()
    {
        HakitsuNewsHandler first = Spawn<HakitsuNewsHandler>("News");
        HakitsuNewsHandler second = Spawn<HakitsuNewsHandler>("News2");

        Assert.Equal(new[] { "Welcome", "New challenges" }, first.NewsCollection.NewsList.Select(n => n.Title));
        // The second handler's component is destroyed, so it compares equal to null, but its
        // GameObject still exists.
        Assert.True(second == null);
        Assert.NotNull(GameObject.Find("News2"));
        Assert.Same(first, HakitsuNewsHandler.Get);
    }
}

public class SpriteFaderTests : GameTest
{
    [Fact]
    public void AlphaFallsFromMaxToMinThenRisesEachLegInFadeTime()
    {
        GameObject go = new GameObject("Glow");
        go.SetActive(false);
        UISprite sprite = go.AddComponent<UISprite>();
        sprite.color = new Color(0.5f, 0.25f, 1f, 1f);
        SpriteFader fader = go.AddComponent<SpriteFader>();
        fader.MinAlpha = 0.2f;
        fader.MaxAlpha = 0.8f;
        fader.FadeTime = 0.5f;
        fader.StartDirection = SpriteFader.FadeDir.Down;
        go.SetActive(true);

        List<float> alphas = new List<float>();
        for (int i = 0; i < 90; i++)
        {
            EngineLoop.RunFrame();
            alphas.Add(sprite.alpha);
        }

        // The fade covers 0.6 alpha per 0.5 s. A first frame of 0.78 matches one 1/60 s step down
        // from 0.8, which puts the bottom near frame 30 and the top near frame 60.
        Assert.Equal(0.78f, alphas[0], 3);
        Assert.Equal(0.2f, alphas.Min(), 4);
        Assert.InRange(alphas.IndexOf(alphas.Min()), 29, 30);
        Assert.Equal(0.8f, alphas.Skip(1).Max(), 4);
        Assert.InRange(alphas.IndexOf(alphas.Skip(1).Max()), 59, 60);
        // After 90 frames (1.5 s) the third leg is falling again. The colour check confirms that
        // only alpha changes.
        Assert.True(alphas[89] < 0.3f);
        Assert.Equal(new Color(0.5f, 0.25f, 1f, sprite.alpha), sprite.color);
    }
}
