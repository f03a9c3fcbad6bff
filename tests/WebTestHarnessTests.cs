using UnityEngine;
using Xunit;

public class WebTestHarnessTests : GameTest
{
    // WebTests names a method as the code sends it; the harness fails it that many times before
    // anything is sent. Here the start's sign-in from the stored token.
    [Fact]
    public void NamedMethodFailsItsSetNumberOfTimes()
    {
        UseResourceFile("WebTests.xml",
            "<WebTests><List><WebTest><MethodName>userInitialise</MethodName>" +
            "<ErrorType>Http</ErrorType><NumTimes>1</NumTimes></WebTest></List></WebTests>");
        LoginToken.Create("ada@mail.test", Utils.Encrypt("password1"));

        Host.Boot();
        EngineLoop.RunFrame();

        Assert.True(Showing("LoginMenu"));
        Assert.True(Scene("LoginMenu/Login").activeSelf);
        Assert.Equal(Text("WEB_ERROR_CONNECT_TO_INTERNET"), Message());
    }
}
