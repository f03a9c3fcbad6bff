/// <summary>
/// Implements the notifications interface without doing any work: the constructor and Initialise do
/// nothing, and GetIosDeviceToken always returns null.
/// </summary>
public class AndroidNotifications : IXPlatformNotifications
{
    #region INITIALISATION
    public AndroidNotifications()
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
