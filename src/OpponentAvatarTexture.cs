/*
 * Fills this object's UITexture with a user's avatar. Initialise subscribes to the user's download
 * event and requests the image; the handler unsubscribes and applies it; OnDisable drops a pending
 * subscription.
 */
using UnityEngine;

public class OpponentAvatarTexture : CalletorBehaviour
{
	User mPlayerUser;
	UITexture mAvatarTexture;

	protected override void Awake ()
	{
		base.Awake();
		
		mAvatarTexture = GetComponent<UITexture>();
	}


	void Start()
	{
	
	}

	void Update()
	{
	
	}

	void OnDisable()
	{
		if (mPlayerUser == null)
		{
			return;
		}
		mPlayerUser.AvatarDownloaded -= HandleEUserAvatarDownloaded;
	}

	public void Initialise (User user)
	{
		mPlayerUser = user;
		// Users without a CalletorId get no request, leaving the texture as it is.
		if (mPlayerUser == null || string.IsNullOrEmpty(mPlayerUser.CalletorId))
		{
			return;
		}
		mPlayerUser.AvatarDownloaded += HandleEUserAvatarDownloaded;
		mPlayerUser.GetAvatar();
	}

	void HandleEUserAvatarDownloaded (object sender, AvatarEventArgs e)
	{
		mPlayerUser.AvatarDownloaded -= HandleEUserAvatarDownloaded;
		if (mAvatarTexture == null)
		{
			return;
		}
		mAvatarTexture.mainTexture = e.Avatar;
	}
}
