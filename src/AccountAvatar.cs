using UnityEngine;

//Avatar pick in Account card
public class AccountAvatar : CalletorBehaviour
{
    private UITexture mAvatarTexture;
    private Texture mDefaultTexture;
    private User mPlayerUser;
    private string mAvatarTexturePath = string.Empty;
    private readonly string mDefaultAvatarTextureName = "DefaultAvatar";
   
    // Use this for initialization
    void Start()
    {
        mAvatarTexture = this.gameObject.GetComponent<UITexture>();
    }

    void OnEnable()
    {
        if (mAvatarTexture == null)
        {
            mAvatarTexture = this.gameObject.GetComponent<UITexture>();
        }

        if (UserSearchManager.Get == null || AuthenticationManager.Get == null || AuthenticationManager.Get.PlayerId == null || mAvatarTexture == null)
        {
            return;
        }

        // These subscriptions go to UserSearchManager, but the handlers unsubscribe from
        // CalletorClient.Get.
        UserSearchManager.Get.FindByCalletorIdSucceeded += HandleCalletorClientGetFindByCalletorIdSucceeded;
        UserSearchManager.Get.FindByCalletorIdFailed += HandleCalletorClientGetFindByCalletorIdFailed;

        // The default avatar shows until the download finishes or fails.
        mDefaultTexture = Resources.Load(mDefaultAvatarTextureName) as Texture;
        mAvatarTexture.mainTexture = mDefaultTexture;

        UserSearchManager.Get.SendFindByCalletorId(AuthenticationManager.Get.PlayerId);
    }

    void OnDisable()
    {
        if (UserSearchManager.Get == null)
        {
            return;
        }

        UserSearchManager.Get.FindByCalletorIdSucceeded -= HandleCalletorClientGetFindByCalletorIdSucceeded;
        UserSearchManager.Get.FindByCalletorIdFailed -= HandleCalletorClientGetFindByCalletorIdFailed;
    }

    private void HandleCalletorClientGetFindByCalletorIdFailed(object sender, EventArgsWebError e)
    {
        // Both handlers are removed here because exactly one of them fires for each request.
        CalletorClient.Get.FindByCalletorIdSucceeded -= HandleCalletorClientGetFindByCalletorIdSucceeded;
        CalletorClient.Get.FindByCalletorIdFailed -= HandleCalletorClientGetFindByCalletorIdFailed;

        // if user is not found, show an error message by a catch-all error handler
        HakitsuManager.ShowGenericErrorMessages(e.ErrorId);
    }

    private void HandleCalletorClientGetFindByCalletorIdSucceeded(object sender, EventArgsFindUser e)
    {
        mPlayerUser = e.User;
        mPlayerUser.AvatarDownloaded += HandleEUserAvatarDownloaded;
        mPlayerUser.AvatarDownloadFailed += HandleMPlayerUserAvatarDownloadFailed;
 
        // Both handlers are removed here because exactly one of them fires for each request.
        CalletorClient.Get.FindByCalletorIdSucceeded -= HandleCalletorClientGetFindByCalletorIdSucceeded;
        CalletorClient.Get.FindByCalletorIdFailed -= HandleCalletorClientGetFindByCalletorIdFailed;

        mPlayerUser.GetAvatar();
    }

    private void HandleMPlayerUserAvatarDownloadFailed(object sender, AvatarEventArgs e)
    {
        mPlayerUser.AvatarDownloaded -= HandleEUserAvatarDownloaded;
        mPlayerUser.AvatarDownloadFailed -= HandleMPlayerUserAvatarDownloadFailed;

        //if load falied, use default avatar
        mAvatarTexture.mainTexture = Resources.Load("DefaultAvatar") as Texture;
    }

    private void HandleEUserAvatarDownloaded(object sender, AvatarEventArgs e)
    {
        mPlayerUser.AvatarDownloaded -= HandleEUserAvatarDownloaded;
        mPlayerUser.AvatarDownloadFailed -= HandleMPlayerUserAvatarDownloadFailed;

        // protection against avatar download completing after we've gone to the main menu
        if (mAvatarTexture == null)
        {
            Debug.Log("mAvatarTexture is null");
            return;
        }

        mAvatarTexture.mainTexture = e.Avatar;
    }

    private void Update()
    {
    }


    void OnClick()
    {
        Avatar();
    }

    private void Avatar()
    {
        // set up callbacks for event handlers
        EtcManager.Get.ImagePickerChoseImage += HandleEtcManagerGetImagePickerChoseImage;
        EtcManager.Get.ImagePickerCancelled += HandleEtcManagerGetImagePickerCancelled;

        EtcManager.Get.LoadImageFromAlbum += HandleEtcManagerGetLoadImageFromAlbum;
        EtcManager.Get.LoadImageFromAlbumCancelled += HandleEtcManagerGetLoadImageFromAlbumCancelled;

        // Both the picker events and the album events are subscribed, because either source may
        // answer.
        EtcManager.Get.PromptForLoadFromLocalStorage(1.0f, EtcManager.PhotoPromptType.Album, 0f, true);
    }

    private void HandleEtcManagerGetLoadImageFromAlbumCancelled(object sender, System.EventArgs e)
    {
        // remove event handlers
        EtcManager.Get.LoadImageFromAlbum -= HandleEtcManagerGetLoadImageFromAlbum;
        EtcManager.Get.LoadImageFromAlbumCancelled -= HandleEtcManagerGetLoadImageFromAlbumCancelled;

        // remove the loading indicator
        PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.Loading);
    }

    private void HandleEtcManagerGetLoadImageFromAlbum(object sender, ImagePickerChoseImageEventArgs e)
    {
        // The save events are subscribed before the path is saved and before the save is started,
        // so a result that comes back at once is not lost.
        EtcManager.Get.SaveImageToPhotoAlbumFailed += HandleSavedImageFailed;
        EtcManager.Get.SaveImageToPhotoAlbumSucceeded += HandleSavedImageSucceeded;

        // remove event handlers
        EtcManager.Get.ImagePickerChoseImage -= HandleEtcManagerGetImagePickerChoseImage;
        EtcManager.Get.ImagePickerCancelled -= HandleEtcManagerGetImagePickerCancelled;

        EtcManager.Get.LoadImageFromAlbum -= HandleEtcManagerGetLoadImageFromAlbum;
        EtcManager.Get.LoadImageFromAlbumCancelled -= HandleEtcManagerGetLoadImageFromAlbumCancelled;

        // save the path, we'll need it when we Send() the image later on
        mAvatarTexturePath = e.Path;

        // remove the loading indicator as soon as we know we have the image
        PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.Loading);

        EtcManager.Get.SaveImageToPhotoAlbum(e.Path);
    }

    private void HandleEtcManagerGetImagePickerCancelled()
    {
        // remove event handlers
        EtcManager.Get.ImagePickerChoseImage -= HandleEtcManagerGetImagePickerChoseImage;
        EtcManager.Get.ImagePickerCancelled -= HandleEtcManagerGetImagePickerCancelled;

        EtcManager.Get.LoadImageFromAlbum -= HandleEtcManagerGetLoadImageFromAlbum;
        EtcManager.Get.LoadImageFromAlbumCancelled -= HandleEtcManagerGetLoadImageFromAlbumCancelled;

        // remove the loading indicator
        PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.Loading);
    }

    private void HandleEtcManagerGetImagePickerChoseImage(object sender, ImagePickerChoseImageEventArgs e)
    {
        EtcManager.Get.SaveImageToPhotoAlbumFailed += HandleSavedImageFailed;
        EtcManager.Get.SaveImageToPhotoAlbumSucceeded += HandleSavedImageSucceeded;

        // remove event handlers
        EtcManager.Get.ImagePickerChoseImage -= HandleEtcManagerGetImagePickerChoseImage;
        EtcManager.Get.ImagePickerCancelled -= HandleEtcManagerGetImagePickerCancelled;

        EtcManager.Get.LoadImageFromAlbum -= HandleEtcManagerGetLoadImageFromAlbum;
        EtcManager.Get.LoadImageFromAlbumCancelled -= HandleEtcManagerGetLoadImageFromAlbumCancelled;

        // save the path, we'll need it when we Send() the image later on
        mAvatarTexturePath = e.Path;

        // remove the loading indicator as soon as we know we have the image
        PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.Loading);

        EtcManager.Get.SaveImageToPhotoAlbum(e.Path);
    }

    private void HandleSavedImageFailed(object sender, EventArgsMessage e)
    {
        EtcManager.Get.SaveImageToPhotoAlbumFailed -= HandleSavedImageFailed;
        EtcManager.Get.SaveImageToPhotoAlbumSucceeded -= HandleSavedImageSucceeded;

        EtcManager.Get.ImagePickerChoseImage -= HandleEtcManagerGetImagePickerChoseImage;
        EtcManager.Get.ImagePickerCancelled -= HandleEtcManagerGetImagePickerCancelled;

        EtcManager.Get.LoadImageFromAlbum -= HandleEtcManagerGetLoadImageFromAlbum;
        EtcManager.Get.LoadImageFromAlbumCancelled -= HandleEtcManagerGetLoadImageFromAlbumCancelled;

        // remove the loading indicator
        PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.Loading);

        // An empty path tells HandleSavedImageSucceeded to stop before it uploads anything.
        mAvatarTexturePath = string.Empty;
    }

    private void HandleSavedImageSucceeded(object sender, System.EventArgs e)
    {
        // remove the loading indicator as soon as we know we have the image
        PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.Loading);

        EtcManager.Get.SaveImageToPhotoAlbumFailed -= HandleSavedImageFailed;
        EtcManager.Get.SaveImageToPhotoAlbumSucceeded -= HandleSavedImageSucceeded;
        
		// An empty path means the pick failed or was cleared, so nothing is uploaded.
		if (mAvatarTexturePath == string.Empty)
        {
            return;
        }

        AuthenticationManager.Get.PhotoLoaded += HandleAuthenticationManagerGetPhotoLoaded;
        AuthenticationManager.Get.PhotoLoadedFailed += HandleAuthenticationManagerGetPhotoLoadedFailed;

        // The upload result comes back later through PhotoLoaded or PhotoLoadedFailed; the local
        // texture is shown at once without waiting for it.
        AuthenticationManager.Get.PhotoSet(mAvatarTexturePath);
        Texture t = FriendsMenuManager.Get.LoadPhoto(mAvatarTexturePath);
        mAvatarTexture.mainTexture = t;
        // mPlayerUser is set only after the lookup in OnEnable succeeds, so a pick made before
        // then skips this step.
        if (mPlayerUser != null)
        {
            mPlayerUser.ChangeAvatar(t);
        }
    }

    private void HandleAuthenticationManagerGetPhotoLoadedFailed(object sender, EventArgsWebError e)
    {
        AuthenticationManager.Get.PhotoLoaded -= HandleAuthenticationManagerGetPhotoLoaded;
        AuthenticationManager.Get.PhotoLoadedFailed -= HandleAuthenticationManagerGetPhotoLoadedFailed;

        // if the photo could not be set, show an error message by a catch-all error handler
        HakitsuManager.ShowGenericErrorMessages(e.ErrorId);
    }

    private void HandleAuthenticationManagerGetPhotoLoaded(object sender, System.EventArgs e)
    {
        AuthenticationManager.Get.PhotoLoaded -= HandleAuthenticationManagerGetPhotoLoaded;
        AuthenticationManager.Get.PhotoLoadedFailed -= HandleAuthenticationManagerGetPhotoLoadedFailed;
    }
}
