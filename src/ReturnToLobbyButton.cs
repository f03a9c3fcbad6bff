/// <summary>
/// Forwards only the first press to the lobby-return handler; the lock makes every later call
/// return at once.
/// </summary>
public class ReturnToLobbyButton : CalletorBehaviour
{
	bool mLocked = false;
	public void OnClick()
	{
		if (mLocked == true)
		{
			return;
		}
	
		DojoMenuManager.Get.ReturnToLobbyClicked ();
		mLocked = true;
		this.enabled = false;
		OnClick ();
	}
}
