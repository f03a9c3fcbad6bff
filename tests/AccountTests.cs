/*
 * Drives the booted game through its login and account screens against a GameServer, tapping and
 * typing into scene objects named by their paths and polling with RunUntil until the expected
 * screen, message or server change appears. Before Boot, tests set up what the game will find: an
 * account with or without a stored LoginToken, and environment variables for device identities,
 * the album picture or the host map. Assertions check the UI, the server's Account records and, in
 * places, the files written under Application.persistentDataPath.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The login menu's screens, from the start against the web service stand-in.
public class SignInTests : GameTest
{
    // Job 1: a returning player's stored token signs them in at start, on to the main menu, with
    // their encrypted save read back.
    [Fact]
    public void StoredTokenSignsAReturningPlayerInAtStart()
    {
        // Ada() is relied on to leave a stored token as well as the account, which is why the
        // tests that need the login screen delete the token straight after calling it.
        GameServer.Account ada = Ada();

        Boot();
        RunUntil(() => Showing("MainMenu"));

        Assert.False(Showing("LoginMenu"));
        Assert.Equal(ada.CalletorId, AuthenticationManager.Get.PlayerId);
        // A rating of 1 can only come from the save read back at start, so this confirms the
        // encrypted save was loaded for the signed-in player.
        Assert.Equal(1, HakitsuManager.Get.GetStarRating("bootcamp", 0, CodingStyle.CodeFinger));
        // Exactly three encrypted files are expected; the checks below rely on the email text and
        // the word "Version" not surviving encryption, so a file written in plain text would fail
        // them.
        string[] files = Directory.GetFiles(Application.persistentDataPath, "*.enc");
        Assert.Equal(3, files.Length);
        Assert.All(files, f => Assert.DoesNotContain("mail.test", File.ReadAllText(f)));
        Assert.All(files, f => Assert.DoesNotContain("Version", File.ReadAllText(f)));
    }

    // Job 2: without a token the login screen shows; the typed email and password sign in.
    [Fact]
    public void EmailAndPasswordTypedOnTheLoginScreenSignIn()
    {
        Ada();
        LoginToken.Delete();

        Boot();
        // Both the LoginMenu and its Login panel must be up, because the menu also hosts the
        // create-account, reset and avatar panels.
        Assert.True(Showing("LoginMenu") && Scene("LoginMenu/Login").activeSelf);
        Type("LoginMenu/Login/Email", "ada@mail.test");
        Type("LoginMenu/Login/Password", "password1");
        Tap("LoginMenu/Login/LoginButton");
        RunUntil(() => Showing("MainMenu"));

        Assert.Equal("ada@mail.test", LoginToken.Read().Email);
    }

    [Theory]
    [InlineData("password2", false, "LOGIN_USER_PAIR_NOT_FOUND")]
    [InlineData("password1", true, "WEB_ERROR_CONNECT_TO_INTERNET")]
    public void LoginScreenReportsWrongPasswordAndUnreachableServer(string password, bool serverDown, string message)
    {
        Ada();
        LoginToken.Delete();
        if (serverDown)
        {
            Environment.SetEnvironmentVariable("GAME_HOST_MAP", "gamecenter.example=127.0.0.1:1");
        }

        Boot();
        Type("LoginMenu/Login/Email", "ada@mail.test");
        Type("LoginMenu/Login/Password", password);
        Tap("LoginMenu/Login/LoginButton");
        RunUntil(() => Message() != null);

        // Message() must equal the text for the key, and LoginMenu must still be up, so a failed
        // sign-in never moves on to MainMenu.
        Assert.Equal(Text(message), Message());
        Assert.True(Showing("LoginMenu"));
    }

    // Job 3: the create-account screen makes the account, then the avatar screen shows.
    [Fact]
    public void CreateAccountScreenMakesTheAccount()
    {
        // A server with no account and no stored token, so Boot stops at the login screen.
        GameServer server = StartServer();

        Boot();
        CreateAccount("grace@mail.test", "Grace");
        RunUntil(() => Message() != null);

        Assert.Equal(Text("LOGIN_ACCOUNT_CREATED_SUCCESSFULLY"), Message());
        Assert.True(Scene("LoginMenu/SelectAvatar").activeSelf);
        GameServer.Account grace = server.Accounts.Single();
        // The server is expected to hold the password as Utils.Encrypt("password1"), the password
        // CreateAccount always types, never as plain text.
        Assert.Equal(new[] { "grace@mail.test", Utils.Encrypt("password1"), "Grace" }, new[] { grace.Email, grace.Password, grace.Username });
    }

    // The server's refusals show beside the field they concern.
    [Theory]
    [InlineData("ada@mail.test", "Grace", "CreateEmail", "WEB_ERROR_USER_ALREADY_EXISTS")]
    [InlineData("grace@mail.test", "Ada", "Nick", "WEB_ERROR_USER_NAME_EXISTS")]
    [InlineData("grace", "Grace", "CreateEmail", "WEB_EMAIL_ADRESS_IS_INVALID")]
    public void CreateAccountScreenShowsTheRefusalBesideItsField(string email, string nick, string field, string message)
    {
        // Ada's account is present so that reusing her email (first case) or her nick (second
        // case) is refused; "grace" in the third case is refused as a malformed email.
        StartServer().CreateAccount("ada@mail.test", Utils.Encrypt("password1"), "Ada");

        Boot();
        CreateAccount(email, nick);
        // The validation label is looked up once, before waiting, and RunUntil then polls its
        // activeSelf each pass.
        GameObject validation = Scene("LoginMenu/CreateAccount/" + field + "/ValidationText");
        RunUntil(() => validation.activeSelf);

        Assert.Equal(Text(message), validation.GetComponent<UILabel>().text);
    }

    // Job 10: on the avatar screen the album's picture is uploaded by photoSet and shown.
    [Fact]
    public void AvatarPickedFromTheAlbumIsUploadedAndShown()
    {
        string photo = Path.Combine(TempFolder, "me.png");
        File.WriteAllBytes(photo, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 2, 0, 0, 0, 3, 8, 6, 0, 0, 0, 0, 0, 0, 0 });
        Environment.SetEnvironmentVariable("GAME_PHOTO_FILE", photo);
        GameServer server = StartServer();
        Boot();
        CreateAccount("grace@mail.test", "Grace");
        RunUntil(() => Scene("LoginMenu/SelectAvatar").activeSelf);

        Tap("LoginMenu/SelectAvatar/AvatarButton");
        GameServer.Account grace = server.Accounts.Single();
        // A PhotoUrl on the server account marks the photoSet upload as done.
        RunUntil(() => grace.PhotoUrl != null);

        Assert.Equal(2, Scene("LoginMenu/SelectAvatar/Avatar").GetComponent<UITexture>().mainTexture.width);
        // The picked file must still be on disk after the upload.
        Assert.True(File.Exists(photo));
        RunUntil(() => AuthenticationManager.Get.PlayerPhoto == grace.PhotoUrl);
    }

    // Job 4: the Facebook button signs in with the device's Facebook identity.
    [Fact]
    public void FacebookButtonSignsInWithTheDevicesIdentity()
    {
        Environment.SetEnvironmentVariable("FACEBOOK_USER_ID", "fb-1");
        Environment.SetEnvironmentVariable("FACEBOOK_USER_NAME", "Ada Lovelace");
        GameServer server = StartServer();
        // The token made here is deleted on the next line, so Boot shows the login screen and the
        // Facebook button has to do the sign-in.
        PlayedBefore(() => LoginToken.CreateFromFacebook(new FacebookUserData { Id = "fb-1", Name = "Ada Lovelace" }));
        LoginToken.Delete();

        Boot();
        Tap("LoginMenu/Login/FacebookButton");
        RunUntil(() => Showing("MainMenu"));

        Assert.Equal(LoginType.Facebook, LoginToken.Read().LoginType);
        // Single() also asserts that the Facebook sign-in produced exactly one server account.
        Assert.Equal(server.Accounts.Single().CalletorId, AuthenticationManager.Get.PlayerId);
    }

    // Job 5: the Game Center button hides itself; the cheat signs in the local Game Center player,
    // whose save is renamed to the account's id.
    [Fact]
    public void GameCenterSignInTakesTheLocalPlayer()
    {
        Environment.SetEnvironmentVariable("GAMECENTER_PLAYER_ID", "G:42");
        Environment.SetEnvironmentVariable("GAMECENTER_ALIAS", "Ada");
        GameServer server = StartServer();
        PlayedBefore(() => LoginToken.CreateFromGameCenter(new GameCenterUserData { Id = "G:42", Name = "Ada" }));
        LoginToken.Delete();

        Boot();
        // The Game Center button must be hidden on this login screen, so the test signs in through
        // the TestGameCenterLogin cheat on the options menu instead.
        Assert.False(Scene("LoginMenu/Login/GameCenterButton").activeSelf);
        // A tester opens the debug settings page from the login screen.
        MenuManager.Get.ChangeMenuTo(Menu.MenuType.OptionsMenu);
        RunCheat("TestGameCenterLogin");
        RunUntil(() => Showing("MainMenu"));

        Assert.Equal(LoginType.GameCenter, LoginToken.Read().LoginType);
        GameServer.Account ada = server.Accounts.Single();
        Assert.Equal("G:42", ada.GameCenterId);
        // The one player entry in Players.xml must carry the server account's id.
        Assert.Equal(ada.CalletorId, Serialization.FromFile<Players>(Path.Combine(Application.persistentDataPath, "Players.xml")).PlayerList.Single().Id);
    }

    // Job 6: the forgotten-password screen asks for a reset; an unknown email is refused beside it.
    [Theory]
    [InlineData("ada@mail.test", "LOGIN_RESET_PASSWORD_SUCCESSFULLY", false)]
    [InlineData("nobody@mail.test", "LOGIN_CAN_NOT_RESET_PASSWORD", true)]
    public void ForgottenPasswordScreenAsksForAReset(string email, string message, bool besideField)
    {
        StartServer().CreateAccount("ada@mail.test", Utils.Encrypt("password1"), "Ada");

        Boot();
        Tap("LoginMenu/Login/ForgotPasswordButton");
        Type("LoginMenu/RetrievePassword/ResetEmail", email);
        // Console output is captured while the reset runs, because the server prints the reset
        // mail there and the new password is read from it below.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Tap("LoginMenu/RetrievePassword/ResetPasswordButton");
        GameObject validation = Scene("LoginMenu/RetrievePassword/ResetEmail/ValidationText");
        RunUntil(() => Message() != null || validation.activeSelf);
        Console.SetOut(console);

        Assert.Equal(Text(message), besideField ? validation.GetComponent<UILabel>().text : Message());
        // Then the old password is refused, and the new one the server stand-in printed signs Ada in.
        Tap("LoginMenu/RetrievePassword/BackButton");
        Type("LoginMenu/Login/Password", "password1");
        Tap("LoginMenu/Login/LoginButton");
        // In both cases the old password is refused at sign-in: after a successful reset it no
        // longer matches.
        RunUntil(() => Message() == Text("LOGIN_USER_PAIR_NOT_FOUND"));
        var mail = Regex.Match(output.ToString(), "mail to ada@mail.test: (\\w+)");
        // A mail line is expected only when the reset succeeded, that is, when the refusal was not
        // shown beside the field.
        Assert.Equal(!besideField, mail.Success);
        if (mail.Success)
        {
            // The nine backspaces ("password1".Length is 9) erase the password typed earlier
            // before the new one from the mail is entered.
            Type("LoginMenu/Login/Password", new string('\b', "password1".Length) + mail.Groups[1].Value);
            Tap("LoginMenu/Login/LoginButton");
            RunUntil(() => AuthenticationManager.Get.IsAuthenticated());
        }
    }

    /// <summary>
    /// The password is always "password1", which the tests above compare with
    /// Utils.Encrypt("password1").
    /// </summary>
    private static void CreateAccount(string email, string nick)
    {
        Tap("LoginMenu/Login/CreateAccountButton");
        Type("LoginMenu/CreateAccount/CreateEmail", email);
        Type("LoginMenu/CreateAccount/Nick", nick);
        Type("LoginMenu/CreateAccount/CreatePassword", "password1");
        Tap("LoginMenu/CreateAccount/CreateUserButton");
    }
}

// The account menu's profile screen and log out, for Ada signed in from her token.
public class AccountMenuTests : GameTest
{
    private readonly GameServer.Account mAda;

    /// <summary>
    /// xUnit makes a fresh instance for every test, so each test starts with a new Ada signed in
    /// from her token and the AccountMenu open.
    /// </summary>
    public AccountMenuTests()
    {
        mAda = Ada();
        Boot();
        RunUntil(() => Showing("MainMenu"));
        Open(Menu.MenuType.AccountMenu);
    }

    // Job 7, and an old password that does not match.
    [Theory]
    [InlineData("password1", "PROFILE_PASSWORD_UPDATED", "password2")]
    [InlineData("password9", "WEB_ERROR_OLD_PASSWORD_DOESNT_MATCH", "password1")]
    public void ProfileScreenChangesThePassword(string oldPassword, string message, string stored)
    {
        Type("AccountMenu/ProfileInformation/Password/OldPassword", oldPassword);
        Type("AccountMenu/ProfileInformation/Password/NewPassword", "password2");
        Tap("AccountMenu/ProfileInformation/Password/ChangePasswordButton");
        RunUntil(() => Message() != null);

        Assert.Equal(Text(message), Message());
        // On a refused change, the stored password must still be the encrypted "password1".
        Assert.Equal(Utils.Encrypt(stored), mAda.Password);
    }

    // Job 8.
    [Fact]
    public void ProfileScreenChangesTheEmail()
    {
        Type("AccountMenu/ProfileInformation/ChangeEmail/NewEmail", "ada@lovelace.test");
        Type("AccountMenu/ProfileInformation/ChangeEmail/EmailPassword", "password1");
        Tap("AccountMenu/ProfileInformation/ChangeEmail/ChangeEmailButton");
        RunUntil(() => Message() != null);

        Assert.Equal(Text("PROFILE_EMAIL_UPDATED"), Message());
        // mAda is the server's account record, so reading it after the request shows the change
        // the server made.
        Assert.Equal("ada@lovelace.test", mAda.Email);
    }

    // Job 9: the token goes, and the login menu shows.
    [Fact]
    public void LogOutForgetsThePlayer()
    {
        Tap("AccountMenu/LogOutButton");

        Assert.True(Showing("LoginMenu"));
        Assert.False(Showing("AccountMenu"));
        // Logging out must remove the stored token and leave PlayerId empty, so the next start
        // shows the login screen.
        Assert.False(LoginToken.Exists());
        Assert.Equal(string.Empty, AuthenticationManager.Get.PlayerId);
    }
}
