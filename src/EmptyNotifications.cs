/// <summary>
/// Notifications used when not running on a device: Initialise does nothing and GetIosDeviceToken
/// always returns null.
/// </summary>
public class EmptyNotifications : IXPlatformNotifications
{
    #region INITIALISATION
    public EmptyNotifications()
    {
    }
    public void Initialise()
    {
    }
    #endregion INITIALISATION
    #region METHODS
    public byte[] GetIosDeviceToken()
    {
        return null;
    }
    #endregion METHODS
}
