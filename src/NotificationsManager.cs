/*
 * Keeps one NotificationsManager that survives scene loads: Awake destroys later copies. It picks
 * AndroidNotifications, initialised, when HakitsuManager.RunningOnDevice is true, and
 * EmptyNotifications otherwise. GetIosDeviceToken forwards to that choice, and both
 * implementations return null.
 */
using UnityEngine;

public class NotificationsManager : CalletorBehaviour
{
	private IXPlatformNotifications mInterface;
	private static NotificationsManager mInstance = null;

	public static NotificationsManager Get
	{
		get { return mInstance; }
	}

	protected override void Awake()
	{
		Debug.Log("NotificationsManager.Awake()");
		base.Awake();
		// if an instance of this already exists, and it isn't this, then destroy self
		if (mInstance != null && mInstance != this)
		{
			Debug.Log("NotificationsManager - we were instantiating a second copy of NotificationsManager, so destroying this instance");
			DestroyImmediate(gameObject, true);
			return;
		}

		DontDestroyOnLoad(this);
		mInstance = this;

		InitialiseInterface();
	}
	#region METHODS
	public byte[] GetIosDeviceToken()
	{
		return mInterface.GetIosDeviceToken();
	}
	#endregion METHODS
	#region PRIVATEMETHODS
	private void InitialiseInterface()
	{
		// Initialise is called only on the device implementation, because the empty one does
		// nothing on initialise.
		if (!HakitsuManager.RunningOnDevice)

			mInterface = new EmptyNotifications();

		else
		{
			mInterface = new AndroidNotifications();
			mInterface.Initialise();
		}
	}
	#endregion PRIVATEMETHODS
}
