/// <summary>
/// Implements the social interface without any Facebook access. Init and FbLogin do nothing,
/// FbCanUserUseComposer and FbPostImage return true, and FbRequestMe raises FbIdFailed at once with
/// a connection-failure message, so FbIdSucceeded is never raised.
/// </summary>
public class EmptySocial : IXPlatformSocial
{
    #region EVENTS
    public event SocialManager.EventHandlerFbId FbIdSucceeded;
    public event SocialManager.EventHandlerMessage FbIdFailed;
    private void OnFbIdFailed(EventArgsMessage e)
	{
		if (FbIdFailed != null)
			FbIdFailed(this, e);
	}
	#endregion EVENTS
	#region METHODS

	public void Init()
	{
	}
	public void FbLogin()
	{
	}
	public void FbRequestMe()
	{
        OnFbIdFailed(new EventArgsMessage("Failed to connect to Facebook Servers"));
	}
	public bool FbCanUserUseComposer()
	{
		return true;
	}
	public bool FbPostImage(string label, string imagePath)
	{
		return true;
	}
	#endregion METHODS
}
