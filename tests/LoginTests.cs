using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LoginTokenTests : GameTest
{
    [Fact]
    public void TokenIsStoredEncryptedReadBackReplacedAndDeleted()
    {
        LoginToken.Create("player@mail.test", Utils.Encrypt("secret"));

        string file = Directory.GetFiles(Application.persistentDataPath)[0];
        Assert.DoesNotContain("player@mail.test", File.ReadAllText(file));
        LoginToken read = LoginToken.Read();
        Assert.Equal(LoginType.Calletor, read.LoginType);
        Assert.Equal("player@mail.test", read.Email);
        Assert.Equal(Utils.Encrypt("secret"), read.EncryptedPassword);

        GameCenterUserData gc = new GameCenterUserData();
        gc.Id = "G:1";
        LoginToken.CreateFromGameCenter(gc);
        read = LoginToken.Read();
        Assert.Equal(LoginType.GameCenter, read.LoginType);
        Assert.Equal("G:1", read.GameCenterUserData.Id);
        Assert.Null(read.Email);

        LoginToken.Delete();
        Assert.False(LoginToken.Exists());
        Assert.Null(LoginToken.Read());
    }
}

public class GcManagerTests : GameTest
{
    [Theory]
    [InlineData(null, null, false)]
    [InlineData("G:42", "Ada", true)]
    public void AuthenticateAnswersWithTheLocalPlayerOrFails(string id, string alias, bool succeeds)
    {
        Environment.SetEnvironmentVariable("GAMECENTER_PLAYER_ID", id);
        Environment.SetEnvironmentVariable("GAMECENTER_ALIAS", alias);
        GcManager manager = Spawn<GcManager>("GcManager");
        GameCenterUserData signedIn = null;
        bool failed = false;
        manager.GCAuthSucceeded += (sender, e) => signedIn = e.GameCenterUserData;
        manager.GCAuthFailed += (sender, e) => failed = true;

        manager.Authenticate();

        Environment.SetEnvironmentVariable("GAMECENTER_PLAYER_ID", null);
        Environment.SetEnvironmentVariable("GAMECENTER_ALIAS", null);
        Assert.Equal(!succeeds, failed);
        Assert.Equal(succeeds ? "G:42" : null, signedIn == null ? null : signedIn.Id);
        Assert.Equal(succeeds ? "Ada" : null, signedIn == null ? null : signedIn.Name);
    }
}
