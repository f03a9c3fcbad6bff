/*
 * Drives the login screen. Input stored by the Set methods is validated by Login, CreateUser or
 * ResetPassword; errors go to the matching field through LoginMenuManager, and valid input goes to
 * AuthenticationManager. Login, account creation and social sign-in show a loading popup first.
 * The authentication handlers are attached only while the screen is enabled; they hide the popup
 * and turn each WebError into a field message or a message box. The avatar flow chains three
 * stages of events: the image picker, saving to the photo album, and the PhotoSet upload. Each
 * stage adds its handlers before its call and removes them once an answer arrives.
 */
using System;
using UnityEngine;


public class LoginScreenHandler : SocialScreenHandler
{

    /// <summary>
    /// True while the six AuthenticationManager handlers are added; it keeps a repeated attach call
    /// from adding each handler a second time, which would run it twice per event.
    /// </summary>
    private bool mAttachedToEvents;

    private UITexture mAvatarTexture;
    /// <summary>
    /// Path of the image picked for the avatar; empty means there is no image to upload, which
    /// HandleSavedImageSucceeded checks before uploading.
    /// </summary>
    private string mAvatarTexturePath = string.Empty;
	// Use this for initialization
	protected override void Awake()
    {
        base.Awake();
        // First UITexture under this object; the saved avatar image is loaded into it.
        mAvatarTexture = GetComponentInChildren<UITexture>(); 
    }
	
    /// <summary>
    /// Attaching on enable and detaching on disable keeps a hidden screen from reacting to
    /// authentication results.
    /// </summary>
    protected virtual void OnEnable()
    {
        AttachToEvents();
    }  

    protected virtual void OnDisable()
    {
        DetachFromEvents();
    }

    protected void AttachToEvents()
    {        
        if(mAttachedToEvents)
        {
            return;
        }

        AuthenticationManager.Get.AuthenticationFailed += HandleAuthenticationManagerGetAuthenticationFailed;
        AuthenticationManager.Get.AuthenticationSucceeded += HandleAuthenticationManagerGetAuthenticationSucceeded;
        AuthenticationManager.Get.CreateUserSucceeded += HandleAuthenticationManagerGetCreateUserSucceeded;
        AuthenticationManager.Get.CreateUserFailed += HandleAuthenticationManagerGetCreateUserFailed;
        AuthenticationManager.Get.ResetPasswordSucceeded += HandleAuthenticationManagerGetResetPasswordSucceeded;
        AuthenticationManager.Get.ResetPasswordFailed += HandleAuthenticationManagerGetResetPasswordFailed;

        mAttachedToEvents = true;
    }

    protected void DetachFromEvents()
    {
        if(!mAttachedToEvents)
        {
            return;
        }

        AuthenticationManager.Get.AuthenticationFailed -= HandleAuthenticationManagerGetAuthenticationFailed;
        AuthenticationManager.Get.AuthenticationSucceeded -= HandleAuthenticationManagerGetAuthenticationSucceeded;
        AuthenticationManager.Get.CreateUserSucceeded -= HandleAuthenticationManagerGetCreateUserSucceeded;
        AuthenticationManager.Get.CreateUserFailed -= HandleAuthenticationManagerGetCreateUserFailed;
        AuthenticationManager.Get.ResetPasswordSucceeded -= HandleAuthenticationManagerGetResetPasswordSucceeded;
        AuthenticationManager.Get.ResetPasswordFailed -= HandleAuthenticationManagerGetResetPasswordFailed;

        mAttachedToEvents = false;
    }   

 
    /// <summary>
    /// Checks the upper limit first, then the lower one, and reports only the first broken rule,
    /// with the limit formatted into the localized text. inputString must not be null, since Length
    /// is read directly.
    /// </summary>
    protected bool ValidatePassword(string inputString)
    {
        if(inputString.Length > sPasswordMaxCharacterLenght)
        {
			LoginMenuManager.Get.SetValidationText(UIField.FieldType.Password, 
			                                       string.Format(TextManager.Get.RequestText(mLOGIN_PASSWORD_HAS_MORE_CHARACTERS), 
			              sPasswordMaxCharacterLenght));
            return false;
        }
        else if(inputString.Length < sPasswordMinCharacterLenght)
        {
			LoginMenuManager.Get.SetValidationText(UIField.FieldType.Password,	string.Format(TextManager.Get.RequestText(mLOGIN_PASSWORD_HAS_LESS_CHARACTERS), 
			                      sPasswordMinCharacterLenght));
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// Rules run in order: allowed characters, then maximum length, then minimum length. The first
    /// failure puts a message under the User field, with the entered name and a limit formatted
    /// into the text, and returns false.
    /// </summary>
    protected bool ValidateUserName(string inputString)
    {
        if(!IsAlphaNumeric(inputString))
        {
			LoginMenuManager.Get.SetValidationText(UIField.FieldType.User, 
			                                       string.Format(TextManager.Get.RequestText(mLOGIN_USER_NOT_VALID), inputString, sUserNameMaxCharacterLenght));
            return false;
        }
        else if(inputString.Length > sUserNameMaxCharacterLenght)
        {
			LoginMenuManager.Get.SetValidationText(UIField.FieldType.User,	string.Format(TextManager.Get.RequestText(mLOGIN_HAS_MORE_CHARACTERS), 
			                      inputString,
			                      sUserNameMaxCharacterLenght));
            return false;
        }
        else if(inputString.Length < sUserNameMinCharacterLenght)
        {
			LoginMenuManager.Get.SetValidationText(UIField.FieldType.User,	string.Format(TextManager.Get.RequestText(mLOGIN_HAS_LESS_CHARACTERS), 
			                      inputString,
			                      sUserNameMinCharacterLenght));
            return false;
        }

        return true;
    }
    
    protected bool IsAlphaNumeric(string strToCheck)
    {
        System.Text.RegularExpressions.Regex objAlphaNumericPattern = 
                                            new System.Text.RegularExpressions.Regex("^[a-zA-Z0-9_.-]*$");
        return objAlphaNumericPattern.IsMatch(strToCheck);
    }


    /// <summary>
    /// Each of the three setters clears validation text through LoginMenuManager before it stores
    /// its value.
    /// </summary>
    protected void SetPassword(string inputString)
    {
        LoginMenuManager.Get.ClearValidationText();
        mPasswordInput = inputString;
    }

    protected void SetNick(string inputString)
    {
        LoginMenuManager.Get.ClearValidationText();
        mUserNameInput = inputString;
    }

    protected void SetEmail(string inputString)
    {
        LoginMenuManager.Get.ClearValidationText();
        mEmailInput = inputString;
    }


    public void CreateUser()
    {
        // The empty-email and empty-name messages are set without returning; only a failed
        // username or password check below stops the request.
        if(mEmailInput == string.Empty)
            LoginMenuManager.Get.SetValidationText(UIField.FieldType.Email, TextManager.Get.RequestText(mLOGIN_MUST_ENTER_EMAIL));

        if(mUserNameInput == string.Empty)
            LoginMenuManager.Get.SetValidationText(UIField.FieldType.User, TextManager.Get.RequestText(mLOGIN_MUST_ENTER_USER_NAME));

        if(!ValidateUserName(mUserNameInput))
        {         
            return;
        }

        if(!ValidatePassword(mPasswordInput))
        {
            // This is set after ValidatePassword's own message for the same field, so an empty
            // password that fails validation ends with the must-enter text.
            if(mPasswordInput == string.Empty)
                LoginMenuManager.Get.SetValidationText(UIField.FieldType.Password, TextManager.Get.RequestText(mLOGIN_MUST_ENTER_PASSWORD));

            return;
        }

        //Show loading screen
        PopUpManager.Get.ShowPopUp(PopUpManager.PopUpType.Loading);

        // The password goes through Utils.Encrypt before it is passed on; the loading popup is
        // hidden again by the CreateUser succeeded or failed handler.
        AuthenticationManager.Get.CreateUser(mEmailInput, Utils.Encrypt(mPasswordInput), mUserNameInput );
    }

    public void Login()
    {
        // As in CreateUser, an empty email only sets a message; the password check is the one that
        // can stop the login.
        if(mEmailInput == string.Empty)
            LoginMenuManager.Get.SetValidationText(UIField.FieldType.Email, TextManager.Get.RequestText(mLOGIN_MUST_ENTER_EMAIL)); 

        if(!ValidatePassword(mPasswordInput))
        {
            if(mPasswordInput == string.Empty)
                LoginMenuManager.Get.SetValidationText(UIField.FieldType.Password, TextManager.Get.RequestText(mLOGIN_MUST_ENTER_PASSWORD)); 

            return;
        }       


        //Show loading screen
        PopUpManager.Get.ShowPopUp(PopUpManager.PopUpType.Loading);

        // The AuthenticationSucceeded or AuthenticationFailed handler answers this call, and both
        // hide the loading popup.
        AuthenticationManager.Get.Authenticate(mEmailInput, Utils.Encrypt(mPasswordInput));
    }

    public void ResetPassword()
    {
        //validate
        if(mEmailInput == string.Empty)
        {
            LoginMenuManager.Get.SetValidationText(UIField.FieldType.Email, TextManager.Get.RequestText(mLOGIN_MUST_ENTER_EMAIL));
            return;
        }      

        // No loading popup is shown for this request; the result comes back through the two
        // ResetPassword handlers.
        AuthenticationManager.Get.ResetPassword(mEmailInput);
    }

    public void Facebook()
    {
        //Show loading screen
        PopUpManager.Get.ShowPopUp(PopUpManager.PopUpType.Loading);       

        // The popup shown above is hidden by the same authentication handlers that answer Login.
        AuthenticationManager.Get.AuthenticationViaFacebook();
    }

    public void GameCenter()
    {
        //Show loading screen
        PopUpManager.Get.ShowPopUp(PopUpManager.PopUpType.Loading);
        AuthenticationManager.Get.AuthenticationViaGameCenter();
    }

   
    public void Avatar()
    {     
        // Whichever one of these four picker handlers runs removes all four, so each prompt keeps
        // them for a single answer.
        EtcManager.Get.ImagePickerChoseImage += HandleEtcManagerGetImagePickerChoseImage;
        EtcManager.Get.ImagePickerCancelled += HandleEtcManagerGetImagePickerCancelled;

        EtcManager.Get.LoadImageFromAlbum += HandleEtcManagerGetLoadImageFromAlbum;
        EtcManager.Get.LoadImageFromAlbumCancelled += HandleEtcManagerGetLoadImageFromAlbumCancelled;

        EtcManager.Get.PromptForLoadFromLocalStorage(1.0f,EtcManager.PhotoPromptType.Album,0f, true);
    }

    /// <summary>
    /// Only hides the loading popup; nothing else on this screen reacts to a successful login.
    /// </summary>
    void HandleAuthenticationManagerGetAuthenticationSucceeded (object sender, AuthenticationEventArgs e)
    {
        //Hide loading screen
        PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.Loading);
    }

    void HandleAuthenticationManagerGetAuthenticationFailed(object sender, EventArgsWebError e)
    {
        //Hide loading screen
        PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.Loading);

        // Http errors get the connect-to-internet text, and every other error id gets the
        // user-pair-not-found text.
        switch (e.ErrorId)
		{       
    		case WebError.Http:
				MessageBox.Show(TextManager.Get.RequestText(mWEB_ERROR_CONNECT_TO_INTERNET),
					true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
    			break;

			default: //user pair not found
				MessageBox.Show(TextManager.Get.RequestText(mLOGIN_USER_PAIR_NOT_FOUND),
					true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
				break;
		}
    }   

    void HandleAuthenticationManagerGetResetPasswordFailed(object sender, EventArgsWebError e)
    {
        // An Http error opens a message box; any other error is shown under the Email field.
        switch (e.ErrorId)
		{       
    		case WebError.Http:
				MessageBox.Show(TextManager.Get.RequestText(mWEB_ERROR_HTTP), true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
    			break;

			default:
				LoginMenuManager.Get.SetValidationText(UIField.FieldType.Email, TextManager.Get.RequestText(mLOGIN_CAN_NOT_RESET_PASSWORD));
				break;
		}
    }

    void HandleAuthenticationManagerGetResetPasswordSucceeded(object sender, EventArgs e)
    {
        //Hide loading screen
        PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.Loading);
        MessageBox.Show(TextManager.Get.RequestText(mLOGIN_RESET_PASSWORD_SUCCESSFULLY), true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
    }
     
    void HandleAuthenticationManagerGetCreateUserSucceeded(object sender, EventArgs e)
    {
        //PopUp - Account Created
        //Hide loading screen
        PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.Loading);
        MessageBox.Show(TextManager.Get.RequestText(mLOGIN_ACCOUNT_CREATED_SUCCESSFULLY), true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
    }
    void HandleAuthenticationManagerGetCreateUserFailed(object sender, EventArgsWebError e)
    {  
        //Hide loading screen
        PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.Loading);
        // Username problems go to the User field and address problems to the Email field; only
        // Http and unlisted errors open a message box.
        switch (e.ErrorId)
		{
			case WebError.UsernameIsNotAcceptable:
				LoginMenuManager.Get.SetValidationText(UIField.FieldType.User, TextManager.Get.RequestText(mWEB_ERROR_USER_IS_NOT_ACCEPTABLE));
				break;
			
            case WebError.EmailAdressIsInvalid:
        		LoginMenuManager.Get.SetValidationText(UIField.FieldType.Email, TextManager.Get.RequestText(mWEB_EMAIL_ADRESS_IS_INVALID));
				break;
            
    		case WebError.UsernameExists:
				LoginMenuManager.Get.SetValidationText(UIField.FieldType.User,TextManager.Get.RequestText(mWEB_ERROR_USER_NAME_EXISTS));
				break;

			case WebError.UserAlreadyExists:
                LoginMenuManager.Get.SetValidationText(UIField.FieldType.Email, TextManager.Get.RequestText(mWEB_ERROR_USER_ALREADY_EXISTS));
				break;

            case WebError.Http:
    			MessageBox.Show(TextManager.Get.RequestText(mWEB_ERROR_CONNECT_TO_INTERNET),
					true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
                break;

            default:
                MessageBox.Show(TextManager.Get.RequestText(mLOGIN_CAN_NOT_CONNECT), true, false, Vector3.zero, MessageBox.Anchor.Center, 600, 180);
                break;
		}
    }



    /// <summary>
    /// Ends the picker stage without an image and removes all four picker handlers, so the next
    /// Avatar call does not add them a second time.
    /// </summary>
    void HandleEtcManagerGetImagePickerCancelled()
    {
        EtcManager.Get.ImagePickerChoseImage -= HandleEtcManagerGetImagePickerChoseImage;
        EtcManager.Get.ImagePickerCancelled -= HandleEtcManagerGetImagePickerCancelled;

        EtcManager.Get.LoadImageFromAlbum -= HandleEtcManagerGetLoadImageFromAlbum;
        EtcManager.Get.LoadImageFromAlbumCancelled -= HandleEtcManagerGetLoadImageFromAlbumCancelled;

        //Hide loading screen
        PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.Loading);
    }

	/// <summary>
	/// Ends the picker stage with an image: it remembers the path, starts the save stage, and then
	/// removes the picker handlers.
	/// </summary>
	void HandleEtcManagerGetImagePickerChoseImage(object sender, ImagePickerChoseImageEventArgs e)
    {
        //Hide loading screen
        PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.Loading);

        mAvatarTexturePath = e.Path;

        // The save reply handlers are added before SaveImageToPhotoAlbum, which answers inside the
        // call.
        EtcManager.Get.SaveImageToPhotoAlbumFailed += HandleSavedImageFailed;
        EtcManager.Get.SaveImageToPhotoAlbumSucceeded += HandleSavedImageSucceeded;
        EtcManager.Get.SaveImageToPhotoAlbum(e.Path);

        EtcManager.Get.ImagePickerChoseImage -= HandleEtcManagerGetImagePickerChoseImage;
        EtcManager.Get.ImagePickerCancelled -= HandleEtcManagerGetImagePickerCancelled;

        EtcManager.Get.LoadImageFromAlbum -= HandleEtcManagerGetLoadImageFromAlbum;
        EtcManager.Get.LoadImageFromAlbumCancelled -= HandleEtcManagerGetLoadImageFromAlbumCancelled;
    }

    void HandleEtcManagerGetLoadImageFromAlbumCancelled(object sender, EventArgs e)
    {
        EtcManager.Get.ImagePickerChoseImage -= HandleEtcManagerGetImagePickerChoseImage;
        EtcManager.Get.ImagePickerCancelled -= HandleEtcManagerGetImagePickerCancelled;

        EtcManager.Get.LoadImageFromAlbum -= HandleEtcManagerGetLoadImageFromAlbum;
        EtcManager.Get.LoadImageFromAlbumCancelled -= HandleEtcManagerGetLoadImageFromAlbumCancelled;

        //Hide loading screen
        PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.Loading);
    }

	/// <summary>
	/// Same steps as HandleEtcManagerGetImagePickerChoseImage, for an image that arrives through
	/// the album-load event instead.
	/// </summary>
	void HandleEtcManagerGetLoadImageFromAlbum(object sender, ImagePickerChoseImageEventArgs e)
    {
        //Hide loading screen
        PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.Loading);

        mAvatarTexturePath = e.Path;

        EtcManager.Get.SaveImageToPhotoAlbumFailed += HandleSavedImageFailed;
        EtcManager.Get.SaveImageToPhotoAlbumSucceeded += HandleSavedImageSucceeded;
        EtcManager.Get.SaveImageToPhotoAlbum(e.Path);

        EtcManager.Get.ImagePickerChoseImage -= HandleEtcManagerGetImagePickerChoseImage;
        EtcManager.Get.ImagePickerCancelled -= HandleEtcManagerGetImagePickerCancelled;

        EtcManager.Get.LoadImageFromAlbum -= HandleEtcManagerGetLoadImageFromAlbum;
        EtcManager.Get.LoadImageFromAlbumCancelled -= HandleEtcManagerGetLoadImageFromAlbumCancelled;
    }

    /// <summary>
    /// Clearing the path means no upload follows, and removing both save handlers lets the next
    /// save add them only once.
    /// </summary>
    private void HandleSavedImageFailed(object sender, EventArgsMessage e)
    {
		//Hide loading screen
		PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.Loading);
        mAvatarTexturePath = string.Empty;
        EtcManager.Get.SaveImageToPhotoAlbumFailed -= HandleSavedImageFailed;
        EtcManager.Get.SaveImageToPhotoAlbumSucceeded -= HandleSavedImageSucceeded;
    }

    /// <summary>
    /// Save stage succeeded. After the save handlers are removed, the local image is uploaded
    /// through PhotoSet and, in the same call, loaded into mAvatarTexture without waiting for the
    /// upload's answer.
    /// </summary>
    private void HandleSavedImageSucceeded(object sender, EventArgs e)
    {
		//Hide loading screen
		PopUpManager.Get.HidePopUp(PopUpManager.PopUpType.Loading);
        EtcManager.Get.SaveImageToPhotoAlbumFailed -= HandleSavedImageFailed;
        EtcManager.Get.SaveImageToPhotoAlbumSucceeded -= HandleSavedImageSucceeded;

        // An empty path stops here, so PhotoSet and LoadPhoto never receive one.
        if(mAvatarTexturePath == string.Empty)
            return;

		//Load photo to PlayerData
        AuthenticationManager.Get.PhotoLoadedFailed += HandleAuthenticationManagerGetPhotoLoadedFailed;
        // Upload handlers are added before PhotoSet, as in the save stage, and each of the two
        // handlers removes both.
        AuthenticationManager.Get.PhotoLoaded += HandleAuthenticationManagerGetPhotoLoaded;
        AuthenticationManager.Get.PhotoSet(mAvatarTexturePath);

		//Set picture to the texture
		FriendsMenuManager.Get.LoadPhoto(mAvatarTexturePath, mAvatarTexture);
    }

    void HandleAuthenticationManagerGetPhotoLoaded(object sender, EventArgs e)
    {
        AuthenticationManager.Get.PhotoLoadedFailed -= HandleAuthenticationManagerGetPhotoLoadedFailed;
        AuthenticationManager.Get.PhotoLoaded -= HandleAuthenticationManagerGetPhotoLoaded;
    }
    void HandleAuthenticationManagerGetPhotoLoadedFailed(object sender, EventArgsWebError e)
    {
        AuthenticationManager.Get.PhotoLoadedFailed -= HandleAuthenticationManagerGetPhotoLoadedFailed;
        AuthenticationManager.Get.PhotoLoaded -= HandleAuthenticationManagerGetPhotoLoaded;
        // Removes the upload handlers first, then shows the shared generic message for the error
        // id.
        HakitsuManager.ShowGenericErrorMessages(e.ErrorId);
    }
}
