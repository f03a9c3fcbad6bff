using System.IO;
using UnityEngine;

/// <summary>
/// The sign-in details kept between launches so the player is signed in automatically. One token
/// at a time, stored encrypted under persistentDataPath; each Create replaces it.
/// </summary>
public class LoginToken
{
    private const string sFileName = "LoginToken.enc";

    public LoginType LoginType { get; set; }
    public string Email { get; set; }
    /// <summary>
    /// As sent to userInitialise: the callers hash the password with Utils.Encrypt before it gets
    /// here, so it is stored as given.
    /// </summary>
    public string EncryptedPassword { get; set; }
    public FacebookUserData FacebookUserData { get; set; }
    public GameCenterUserData GameCenterUserData { get; set; }

    public LoginToken()
    {
        LoginType = LoginType.NotSet;
    }

    private static string FilePath
    {
        get { return CalletorPath.Combine(Application.persistentDataPath, sFileName); }
    }

    #region Factories

    public static LoginToken Create(string email, string password)
    {
        LoginToken token = new LoginToken();
        token.LoginType = LoginType.Calletor;
        token.Email = email;
        token.EncryptedPassword = password;
        token.Write();
        return token;
    }

    public static LoginToken CreateFromFacebook(FacebookUserData facebookUserData)
    {
        LoginToken token = new LoginToken();
        token.LoginType = LoginType.Facebook;
        token.FacebookUserData = facebookUserData;
        token.Write();
        return token;
    }

    public static LoginToken CreateFromGameCenter(GameCenterUserData gameCenterUserData)
    {
        LoginToken token = new LoginToken();
        token.LoginType = LoginType.GameCenter;
        token.GameCenterUserData = gameCenterUserData;
        token.Write();
        return token;
    }

    #endregion

    #region Persistence

    public static bool Exists()
    {
        return File.Exists(FilePath);
    }

    /// <summary>
    /// Null when no token is stored.
    /// </summary>
    public static LoginToken Read()
    {
        if (!Exists())
        {
            return null;
        }
        return Serialization.FromString<LoginToken>(Serialization.ReadFile(FilePath, true));
    }

    public static void Delete()
    {
        if (Exists())
        {
            File.Delete(FilePath);
        }
    }

    private void Write()
    {
        Serialization.ToFile(this, FilePath, true);
    }

    #endregion
}
