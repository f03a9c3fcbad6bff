/*
 * A singleton behind the profile screen's password change and photo selection. Both start a
 * request on a manager, subscribe to its success and failure events, and unsubscribe from both in
 * whichever handler fires. A password must pass ValidatePassword before any request is made.
 */
using UnityEngine;
using System;
using SoundMan;

public class UIProfileScreen : CalletorBehaviour 
{	
	const int MIN_LENGTH = 8;
	const int MAX_LENGTH = 35;
	bool IsValidPassword = true;
	private static UIProfileScreen mInstance;
	
	public static UIProfileScreen Get
	{
		get { return mInstance; }
	}
	
	protected override void Awake()
	{
		base.Awake();
		mInstance = this;
	}	
	
	public void ChangePassword(string newPassword)
	{	
		if(!ValidatePassword(newPassword))
		{
			return;
		}

      string email = "testaccount";

      AuthenticationManager.Get.ChangePassword(email, newPassword);
      AuthenticationManager.Get.ChangePasswordSucceeded += new CalletorClient.EventHandler(HandleChangePasswordSucceeded);
      AuthenticationManager.Get.PasswordChangeFailed += new CalletorClient.EventHandlerError(HandlePasswordChangeFailed);
	}
	
	public bool ValidatePassword(string newPassword)
	{
		
		// Accepts lengths from 8 to 35 inclusive: 7 characters fail, 8 and 35 pass, and 36 fails;
		// null and empty fail first.
		if (newPassword == null)
			return false;
		
		if (newPassword.Equals(string.Empty))
			return false;
		
		if (newPassword.Length < MIN_LENGTH)
			return false;
		
		if (newPassword.Length > MAX_LENGTH)
			return false;
		
		return true;
	}
	
	public void ChoosePhoto()
	{
		EtcManager.Get.PromptForLoadFromLocalStorage(1f, EtcManager.PhotoPromptType.Album, 1.0f, false);
		EtcManager.Get.LoadImageFromAlbum += new EtcManager.ImagePickerChoseImageEventHandler(HandleLoadImageFromAlbum);
		EtcManager.Get.LoadImageFromAlbumCancelled += new EtcManager.EventHandler(HandleLoadImageFromAlbumCancelled);


	}

  /// <summary>
  /// A failure only detaches the handlers; no message is shown.
  /// </summary>
  private void HandlePasswordChangeFailed(object sender, EventArgsWebError e)
  {
    UnsubscribePasswordChangeEvents();
  }

  private void HandleChangePasswordSucceeded(object sender, System.EventArgs e)
  {
    MessageBox.Show("Password Change Success", true, false, new Vector3(), MessageBox.Anchor.Center, 600,180);
    UnsubscribePasswordChangeEvents();
  }

  private void UnsubscribePasswordChangeEvents()
  {
    // Removing a newly created delegate works because delegates compare equal by target and
    // method, so the handlers added earlier are detached.
    AuthenticationManager.Get.ChangePasswordSucceeded -= new CalletorClient.EventHandler(HandleChangePasswordSucceeded);
    AuthenticationManager.Get.PasswordChangeFailed -= new CalletorClient.EventHandlerError(HandlePasswordChangeFailed);
  }
	
	private void HandleLoadImageFromAlbumCancelled(object sender, System.EventArgs e)
	{
		UnsubscribeLoadImageEvents();
	}
	
	/// <summary>
	/// The chosen image in the event args is not used; the handler only detaches both album events.
	/// </summary>
	private void HandleLoadImageFromAlbum(object sender, ImagePickerChoseImageEventArgs e)
	{
		UnsubscribeLoadImageEvents();
	}
	
	private void UnsubscribeLoadImageEvents()
	{
		EtcManager.Get.LoadImageFromAlbum -= new EtcManager.ImagePickerChoseImageEventHandler(HandleLoadImageFromAlbum);
		EtcManager.Get.LoadImageFromAlbumCancelled -= new EtcManager.EventHandler(HandleLoadImageFromAlbumCancelled);
	}
}
