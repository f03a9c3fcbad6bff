using UnityEngine;
using Xunit;

public class WebTestHarnessTests : GameTest
{
    public WebTestHarnessTests()
    {
        UseResourceFile("WebTests.xml",
            "<WebTests><List><WebTest><MethodName>MatchCreate</MethodName>" +
            "<ErrorType>UsernameExists</ErrorType><NumTimes>2</NumTimes></WebTest></List></WebTests>");
    }

    [Fact]
    public void ListedMethodFailsItsSetNumberOfTimes()
    {
        WebTestHarness harness = Spawn<WebTestHarness>("WebTestHarness");

        Assert.Equal(WebError.NotSet, harness.DoTest("MatchJoin"));
        Assert.Equal(WebError.UsernameExists, harness.DoTest("MatchCreate"));
        Assert.Equal(WebError.UsernameExists, harness.DoTest("MatchCreate"));
        Assert.Equal(WebError.NotSet, harness.DoTest("MatchCreate"));
    }

    [Fact]
    public void SecondHarnessDestroysItself()
    {
        WebTestHarness first = Spawn<WebTestHarness>("WebTestHarness");
        WebTestHarness second = Spawn<WebTestHarness>("WebTestHarness2");

        Assert.True(second == null);
        Assert.Null(GameObject.Find("WebTestHarness2"));
        Assert.Same(first, WebTestHarness.Get);
    }
}
