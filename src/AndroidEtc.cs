/*
 * Adapts the Etcetera Android plugin to the game's IXPlatformEtc interface, covering photo and
 * album pickers, saving to the gallery, image scaling, review prompts and the mail composer.
 * Plugin results reach this class only after AttachToEvents subscribes its handlers to the static
 * EtceteraAndroidManager events; each handler wraps the returned path in
 * ImagePickerChoseImageEventArgs and raises the matching instance event. ImagePickerCancelled is
 * different: its subscribers are added straight onto the plugin's static event, so they receive it
 * whether or not AttachToEvents has run. DetachFromEvents removes the same three handlers.
 */
using UnityEngine;
using System.IO;
using System;

public class AndroidEtc : IXPlatformEtc {
	public event Action ImagePickerCancelled{
		add { EtceteraAndroidManager.photoChooserCancelledEvent += value; }
		remove { EtceteraAndroidManager.photoChooserCancelledEvent -= value; }
	}
	
	public event EtcManager.ImagePickerChoseImageEventHandler ImagePickerChoseImage;
	public event EtcManager.EventHandler SaveImageToPhotoAlbumSucceeded;
	public event EtcManager.SaveImageToPhotoAlbumFailedEventHandler SaveImageToPhotoAlbumFailed;
	public event EtcManager.ImagePickerChoseImageEventHandler LoadImageFromAlbum;
	public event EtcManager.EventHandler LoadImageFromAlbumCancelled;

	/// <summary>
	/// Each invoker checks for null, so raising an event with no subscribers does nothing.
	/// </summary>
	protected virtual void OnLoadImageFromAlbumCancelled(EventArgs e)
	{
		if (LoadImageFromAlbumCancelled != null) LoadImageFromAlbumCancelled(this, e);
	}
	protected virtual void OnLoadImageFromAlbum(ImagePickerChoseImageEventArgs e)
	{
		if (LoadImageFromAlbum != null) LoadImageFromAlbum(this, e);
	}
	private void OnImagePickerChoseImage(ImagePickerChoseImageEventArgs e) {
		if (ImagePickerChoseImage != null) ImagePickerChoseImage(this, e);
	}
	private void OnSaveImageToPhotoAlbumSucceeded(EventArgs e) {
		if (SaveImageToPhotoAlbumSucceeded != null) SaveImageToPhotoAlbumSucceeded(this, e);		
	}
	private void OnSaveImageToPhotoAlbumFailed(EventArgsMessage e) {
		if (SaveImageToPhotoAlbumFailed != null) SaveImageToPhotoAlbumFailed(this, e);			
	}
	
	/// <summary>
	/// Call once per instance; a second call adds the handlers again and every result would then be
	/// raised twice.
	/// </summary>
	public void AttachToEvents() {
		EtceteraAndroidManager.photoChooserSucceededEvent += HandlephotoChooserSucceededEvent;
		EtceteraAndroidManager.albumChooserSucceededEvent += HandleAlbumChooserSucceededEvent;	
		EtceteraAndroidManager.albumChooserCancelledEvent += HandlealbumChooserCancelledEvent;
	}
	public void DetachFromEvents() {
		EtceteraAndroidManager.photoChooserSucceededEvent -= HandlephotoChooserSucceededEvent;
		EtceteraAndroidManager.albumChooserSucceededEvent -= HandleAlbumChooserSucceededEvent;	
		EtceteraAndroidManager.albumChooserCancelledEvent -= HandlealbumChooserCancelledEvent;
	}

	private void HandlealbumChooserCancelledEvent() {
		OnLoadImageFromAlbumCancelled(EventArgs.Empty);
	}

	private void HandleAlbumChooserSucceededEvent(string obj) {
		OnLoadImageFromAlbum(new ImagePickerChoseImageEventArgs(obj));
	}

	private void HandlephotoChooserSucceededEvent(string path) {
		OnImagePickerChoseImage(new ImagePickerChoseImageEventArgs(path));		
	}

	public void AskForReview() {
		var title = TextManager.Get.RequestText("REVIEW_TITLE");
		var msg = TextManager.Get.RequestText("REVIEW_MSG");
		EtceteraAndroid.askForReviewNow(title, msg, false);
	}	
	public void ConditionalAskForReview() {
		var title = TextManager.Get.RequestText("REVIEW_TITLE");
		var msg = TextManager.Get.RequestText("REVIEW_MSG");
		// Unlike AskForReview, which shows the prompt immediately, this passes the numbers 0, 48
		// and 48 to the plugin and leaves it to decide whether to show the prompt.
		EtceteraAndroid.askForReview(0, 48, 48, title, msg, false);
	}
	public void ShowMailComposer(string address, string subject, string body, Boolean isHTML) {
		EtceteraAndroid.showEmailComposer(address, subject, body, isHTML);
	}	
	public void SaveImageToPhotoAlbum(string path) {
		// The gallery copy is named after the source file, e.g. "/data/shots/win.png" is saved as
		// "win.png"; the outcome is reported synchronously through the success or failure event
		// instead of a return value.
		var filename = Path.GetFileName(path);
		
		bool success = EtceteraAndroid.saveImageToGallery(path, filename);
		if (success) {
			OnSaveImageToPhotoAlbumSucceeded(EventArgs.Empty);
		}
		else {
			OnSaveImageToPhotoAlbumFailed(new EventArgsMessage("AndroidEtc.SaveImageToPhotoAlbum - failed to save to " + path));
		}
	}
	public void ResizeImageAtPath(string path, float width, float height) {
		var size = EtceteraAndroid.getImageSizeAtPath(path);
		
		// The scale is the longer side divided by its target, e.g. a 1024x768 image with width 512
		// gives 1024 / 512 = 2; a square image takes the height branch.
		var scale = 1.0f;
		if (size.x > size.y) {
			scale = size.x / width;
		}
		else {
			scale = size.y / height;
		}
		EtceteraAndroid.scaleImageAtPath(path, scale);

		size = EtceteraAndroid.getImageSizeAtPath(path);
	}	
	
	/// On Android, width is ignored
	public void PromptForPhoto(float scaledToSize, EtcManager.PhotoPromptType promptType, float jpegCompression, bool allowsEditing) {
		// The name is built from the current date and time with "/" and ":" removed so they cannot
		// act as path separators; its exact text depends on the device culture.
		var filename = System.DateTime.Now.ToShortDateString().ToString().Replace("/", "_");
		filename += "_" + System.DateTime.Now.ToShortTimeString().ToString().Replace(":",string.Empty);
		filename = "hakitsu_" + filename + ".png";
		
		EtceteraAndroid.promptToTakePhoto(filename);
	}
	public void PromptForLoadFromLocalStorage(float scaledToSize, EtcManager.PhotoPromptType promptType, float jpegCompression, bool allowsEditing) {
		var filename = System.DateTime.Now.ToShortDateString().ToString().Replace("/", "_");
		filename += "_" + System.DateTime.Now.ToShortTimeString().ToString().Replace(":",string.Empty);
		filename = "hakitsu_" + filename + ".png";		
		
		EtceteraAndroid.promptForPictureFromAlbum(filename);
	}
	public bool MailComposerAvailable() {
		// Always true, so callers on Android offer the mail composer without any runtime check.
		return true;
	}
}
